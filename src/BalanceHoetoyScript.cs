/*
 * Fills one balance-history row's six labels from the string fields of a BalanceOperation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BalanceHoetoyScript : MonoBehaviour
{

    public TextMeshProUGUI Amount;
    public TextMeshProUGUI Balance;
    public TextMeshProUGUI Debit;
    public TextMeshProUGUI theDate;
    public TextMeshProUGUI theTime;
    public TextMeshProUGUI theID;


    public void ApplyInfo(BalanceOperation balanceOperation)
    {
        // Only the new balance and the new debit are shown; the old values and the operation kind
        // are not read here.
        Amount.text = balanceOperation.Amount;
        Balance.text = balanceOperation.NewBalance;
        Debit.text = balanceOperation.NewDebit;
        
        theDate.text=balanceOperation.TheDate;
        theTime.text=balanceOperation.TheTime;
        theID.text=balanceOperation.TheID;



    }
}
