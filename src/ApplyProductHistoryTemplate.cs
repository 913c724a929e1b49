/*
 * Fills one product-history row's labels from nine strings: a name, a price, and three output and
 * three input values.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ApplyProductHistoryTemplate : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Price;
    public TextMeshProUGUI Bonus;
    public TextMeshProUGUI outV1;
    public TextMeshProUGUI outV2;
    public TextMeshProUGUI outV3;
    public TextMeshProUGUI inV1;
    public TextMeshProUGUI inV2;
    public TextMeshProUGUI inV3;
    
    public void ApplyInfo(String name,String price,String bonuss,String ov1,String ov2,String ov3,String iv1,String iv2,String iv3)
    {
        Name.text = name;
        // A " DZD" suffix is added, so "500" shows as "500 DZD".
        Price.text = price + " DZD";
        // The bonuss argument is not used; this label is always set to a single space.
        Bonus.text = " ";
        outV1.text = ov1;
        outV2.text = ov2;
        outV3.text = ov3;
        inV1.text = iv1;
        inV2.text = iv2;
        inV3.text = iv3;
       

    
    
    
    }


}
