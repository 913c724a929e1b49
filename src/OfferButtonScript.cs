/*
 * Sets an offer button's label text.
 */
using System;
using TMPro;
using UnityEngine;

public class OfferButtonScript : MonoBehaviour
{
    public TextMeshProUGUI ButtonName;

    public void ChangeButtonName(String s)
    {

        this.ButtonName.text = s;

    }


}
