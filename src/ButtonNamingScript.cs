/*
 * Sets one button's label text from a string.
 */
using System;
using TMPro;
using UnityEngine;

public class ButtonNamingScript : MonoBehaviour
{
    public TextMeshProUGUI textMeshProUGUI ;
    public void ApplyInfo(String text)
    {
        textMeshProUGUI.text = text;

    }
}
