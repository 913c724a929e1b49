/// <summary>
/// Summary of one client account sent to a reseller: identity, string permission flags per service,
/// balance, debit and an IsTrue reseller flag.
/// </summary>
public class SmallToSend
{
    public int ID;
    public string PhoneNumber;
    public string FullName;
    public string AllowDjezzy;
    public string AllowOoredoo;
    public string AllowdMobilis;
    public string Allowd4G;
    public string AllowdAdsl;
    public string AllowdGoogle;
    public string AllowdSteam;
    public string AllowdHuwawei;
    public double Balance;
    public double Debit;
    public IsTrue IsRsseller;

}
