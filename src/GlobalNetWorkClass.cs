/*
 * Base class of all network messages; each subclass's Exeute holds its effect on receipt.
 */
using System;


public abstract class GlobalNetWorkClass
{
    public Object obj;

    protected GlobalNetWorkClass()
    {

    }



    public abstract void Exeute();

}
