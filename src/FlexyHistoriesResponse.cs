/*
 * Server message with Repo records; Exeute reverses them in place and then passes them to the
 * history display.
 */
using System;
using System.Collections.Generic;


public class FlexyHistoriesResponse : GlobalNetWorkClass
{

    public List<Repo> repos;
    public override void Exeute()
    {
        repos.Reverse();

        UniversalScript.DisplayFlexyHistories(repos);

    }
}
