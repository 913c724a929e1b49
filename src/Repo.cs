/*
 * One history entry held as display strings; FlexyHostoryScripte shows it and can reuse its phone
 * number.
 */
using System;
using Assets.Scripts.Tools;







public class Repo
{

    public string PhoneNumber;
    public String Amount;
    public String theDate;
    public String theTime;
    public String theID;
    public String offerName;
    public ReportStatusTool status;

}
