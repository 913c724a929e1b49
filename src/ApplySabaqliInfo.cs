/*
 * Shows an Offer's amount with and without its Sabaqli expected amount.
 */
using Assets.Scripts.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ApplySabaqliInfo : MonoBehaviour
{
    public TextMeshProUGUI AvecSabaqli;
    public TextMeshProUGUI SansSabaqli;

    public void Apply(Offer offer)
    {

        // For example, amount 100 with sabaqliExpectedAount 20 shows 120 on the first label.
        double amountwithsabqli = offer.amount + offer.sabaqliExpectedAount;
        AvecSabaqli.text = "Flexy avec SABAQLI: " + amountwithsabqli;
        SansSabaqli.text = "Flexy Sans SABAQLI: " + offer.amount;

    }
}
