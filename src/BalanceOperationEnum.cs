/*
 * Add and remove operations for balance and for debit, numbered 0 to 3.
 */
using UnityEngine;

public enum BalanceOperationEnum
{
    AddBalance = 0,
    RemoveBalance = 1,
    AddDebit = 2,
    RemoveDebit = 3
}
