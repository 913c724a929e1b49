/*
 * Client-to-server request to transfer Amount to the account IDToSend; its Exeute is empty.
 */
using System;
using Assets.Scripts.Operations;

public class TransferRequest : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public int IDToSend;
    public Double Amount;

    public override void Exeute()
    {
        
    }
}
