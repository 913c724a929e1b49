/*
 * Client-to-server sign-up request with contact details, a password and two parent account ids;
 * its Exeute is empty.
 */
using System;

public class SignUpRequestSmallSaler : GlobalNetWorkClass
{
    public String PhoneNumber;
    public String FullName;
    public String Password;
    public int WholeSalerID;
    public int ResellerID;
    public override void Exeute()
    {
        
    }
}
