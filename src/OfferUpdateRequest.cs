/*
 * Client-to-server catalogue request that sends the session and the cached version number.
 */
using System;
using Assets.Scripts.Operations;

public class OfferUpdateRequest : GlobalNetWorkClass
{
    public SessionInfo SessionInfo;
    public int Version;
    public override void Exeute()
    {
       
    }
}
