/*
 * Client-to-server login request with a phone number and password; its Exeute is empty.
 */
using System;

public class LoginRequestSmallSaler : GlobalNetWorkClass
{
    public String PhoneNumber;
    public String Password;

    public override void Exeute()
    {
    }
}
