/*
 * Labels a client button with the client's ID, full name and grouped balance.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClientPrefabScript : MonoBehaviour
{
    public TextMeshProUGUI buttonName;
    public GameObject ButtonObject;

    public void ApplyName(SmallToSend sm)
    {
        NumberFormatInfo nfi = new NumberFormatInfo();
        nfi.NumberGroupSeparator = " ";            // To display as 1 000 000



        String Balance = sm.Balance.ToString("n", nfi);
        // For example, ID 7, name "A" and balance 1500 give "ID-7-A", then a new line, then "1
        // 500.00DZD"; no space comes before DZD.
        buttonName.text = "ID-" + sm.ID.ToString() + "-" + sm.FullName + Environment.NewLine+
            Balance + "DZD" 
            ;

    }




}
