/*
 * Record of one goods or service transaction with three input and three output values, as listed
 * by SendGoodHistoryToSmallSaler.
 */
using System;

public class ItemReport
{
    public int Id;
    public String ItemName ;
    public String CategoryName;
    public Double Price;
    public String InValue1;
    public String InValue2;
    public String InValue3;
    public String OutValue1;
    public String OutValue2;
    public String OutValue3;
    public String WholesallerName;
    public String SmallSalerID;
    public String SmallSallerName;
    /// <summary>
    /// Timing and WholeSalerID are nullable and may be absent.
    /// </summary>
    public DateTime? Timing;
    public int? WholeSalerID;
}
