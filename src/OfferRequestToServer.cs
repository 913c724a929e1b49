/*
 * Client-to-server request that pairs the session with a client number; its Exeute is empty.
 */
using System;
using Assets.Scripts.Operations;

public class OfferRequestToServer : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public String ClientNumber;
    public  override void Exeute()
    {
       
    }
}
