/*
 * Fills a product card's name, price, bonus and info labels from strings; the V1 to V3 labels are
 * not set here.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SetNamePriceBonus : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Price;
    public TextMeshProUGUI Bonus;
    public TextMeshProUGUI Info;
    public TextMeshProUGUI V1;
    public TextMeshProUGUI V2;
    public TextMeshProUGUI V3;
   
    public void ApplyInfo(String name,String price,String bonus, String info)
    {
        Name.text = name;  
        Price.text = price;
        Bonus.text = bonus;
        Info.text = info;
     

    }
}
