/*
 * Server message with client summaries; Exeute passes the whole list to the client list display.
 */
using System.Collections.Generic;

public class SendActiveClientsListToResseller : GlobalNetWorkClass
{
    public List<SmallToSend> smallToSends;
    public override void Exeute()
    {
        UniversalScript.DisplayClientList(this.smallToSends);
    }
}
