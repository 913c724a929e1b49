/*
 * Server message with goods transaction reports; Exeute passes them to the history display in the
 * order received.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools;

public class SendGoodHistoryToSmallSaler : GlobalNetWorkClass
{
    public List<ItemReport> itemReports;

    public override void Exeute()
    {
        UniversalScript.DisplayGoodServiceHistory(itemReports);
    }
}
