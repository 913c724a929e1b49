/*
 * Server message with the current balance and bonus; Exeute formats both with space group
 * separators and displays each one with a DZD suffix.
 */
using System;
using System.Globalization;

public class BalanceUpdateSmallSaler : GlobalNetWorkClass
{
    public Double Balance;
    public Double Bonus;

    public override void Exeute()
    {

        NumberFormatInfo nfi = new NumberFormatInfo();
        nfi.NumberGroupSeparator = " ";            // To display as 1 000 000
        // The "n" format keeps two decimals, so 1234567.5 becomes "1 234 567.50".
        String balanceText = this.Balance.ToString("n", nfi);
        String bonusText = Bonus.ToString("n", nfi);
        UniversalScript.DisplayBalance(balanceText+" DZD",bonusText+ " DZD");
        
         }
}
