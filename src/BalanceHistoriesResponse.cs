/*
 * Server message with balance operations; Exeute reverses the list in place and then displays it.
 */
using System;
using System.Collections.Generic;


public class BalanceHistoriesResponse : GlobalNetWorkClass
{

    public List<BalanceOperation> bos;
    public override void Exeute()
    {
        bos.Reverse();

        UniversalScript.DisplayBalancceHistory(bos);

    }
}
