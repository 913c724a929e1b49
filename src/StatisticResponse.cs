using Assets.Scripts.Operations;
using UnityEngine;





/// <summary>
/// Server statistics message whose Exeute does nothing.
/// </summary>
public class StatisticResponse : GlobalNetWorkClass
{
    public override void Exeute()
    {

    }
}
