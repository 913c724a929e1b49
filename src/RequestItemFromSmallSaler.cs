/*
 * Client-to-server request for a named product with three input values and the session; its Exeute
 * does nothing.
 */
using System;
using Assets.Scripts.Operations;

public class RequestItemFromSmallSaler : GlobalNetWorkClass
{

    public SessionInfo SessionInfo;
    public String ProductName;
    public String FirstValue;
    public String SecondValue;
    public String ThirdValue;



    public override void Exeute()
    {
        //no implemnetaion
    }
}
