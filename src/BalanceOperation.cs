/*
 * One balance change, held as display strings, which BalanceHoetoyScript shows as a history row.
 */
using System;


public class BalanceOperation
{
    public BalanceOperationEnum balanceOperationEnum;

    public String Amount;
    public String OldBalance;
    public String NewBalance;
    public String OldDebit;
    public String NewDebit;
    public String TheDate;
    public String TheTime;
    public String TheID;





}
