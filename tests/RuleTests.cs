/*
 * Checks input rules, history rows, amount formatting and socket framing through a shared App
 * fixture that drives the UI by text commands and reads back texts and child rows. The fixture and
 * static state such as UniversalScript.chosenOffer are shared, so tests that change displayed
 * balances or NetWorkScript.Port put them back before ending.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Tools;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths the features rest on.
/// </summary>
[Collection("app")]
public class RuleTests
{
    /// <summary>
    /// Injected from the "app" collection, so every test here drives the same app.
    /// </summary>
    private readonly App app;

    public RuleTests(App app)
    {
        this.app = app;
    }

    [Fact]
    public void OperatorFollowsTheNumbersPrefixAndLength()
    {
        app.Login();
        // Ten digits starting 055 or 077 pick that operator's normal offer with the typed number
        // and three offer rows.
        foreach (var (number, normal) in new[] { ("0551234567", "Normal Ooredoo"), ("0771234567", "Normal Djezzy") })
        {
            app.Run("type ClientNumberInputField " + number);
            Assert.Equal(normal, UniversalScript.chosenOffer.name);
            Assert.Equal(number, UniversalScript.chosenOffer.targetNumber);
            Assert.Equal(3, app.Rows("PanelOfferHolderNS").Length);
        }
        // Nine digits, eleven digits and the unknown 085 prefix each clear the offer and its rows
        // and lock the amount field.
        foreach (var number in new[] { "055123456", "05512345678", "0851234567" })
        {
            app.Run("type ClientNumberInputField " + number);
            Assert.Null(UniversalScript.chosenOffer);
            Assert.Empty(app.Rows("PanelOfferHolderNS"));
            Assert.False(app.Host.Script.AmountInputfield.interactable);
        }
    }

    [Fact]
    public void TypedAmountIsTakenOnlyForAnOpenOfferAndOnlyWhenItParses()
    {
        app.Login();
        // "3x" does not parse, so the amount stays at the 300 typed before it.
        app.Run("type ClientNumberInputField 0661234567", "type AmountInputfield 300", "type AmountInputfield 3x");
        Assert.Equal(300, UniversalScript.chosenOffer.amount);

        app.Run("press Mobilis 200");
        // The handler must not change the amount of the offer chosen by pressing Mobilis 200.
        app.Host.Script.AmountInputChangeEventHandler("999");
        Assert.Equal(200, UniversalScript.chosenOffer.amount);
    }

    [Fact]
    public void BadInputShowsItsMessage()
    {
        app.Login();
        app.Run("type ClientNumberInputField 123");
        // A three-digit number counts as an unfilled form, while a full-length number with prefix
        // 086 gives the generic input message.
        app.Expect("Veuillez remplir tous les champs de saisie", "click SendFlexyButton");
        app.Expect("something wrong in input", "type ClientNumberInputField 0861234567", "click OfferRequestMethod");
        app.Run("click ActivateThisPanelOnlyNS ClientsPanel");
        app.Expect("Incorrect id or amount", "type ClientIDInputfieldNS 2", "type clientAmountInputfield 0", "click TransferBalance");
    }

    [Fact]
    public void HistoriesUseOnePrefabPerStatusAndShowOnlyBalanceMoves()
    {
        // Five statuses give four rows, listed in reverse order, and the cast value 9 adds no row.
        var statuses = new[] { ReportStatusTool.Yes, ReportStatusTool.No, ReportStatusTool.Added, ReportStatusTool.Error, (ReportStatusTool)9 };
        new FlexyHistoriesResponse { repos = statuses.Select(s => new Repo { status = s }).ToList() }.Exeute();
        Assert.Equal(new[] { "panelHistoryErrorNS(Clone)", "panelHistoryAddedNS(Clone)", "panelHistoryFailedNS(Clone)", "panelHistorySuucessNS(Clone)" }, app.Rows("panalhistoryNS").Select(r => r.name));

        var kinds = new[] { BalanceOperationEnum.AddBalance, BalanceOperationEnum.RemoveBalance, BalanceOperationEnum.AddDebit, BalanceOperationEnum.RemoveDebit };
        // Of the four operations, only balance removals and additions make rows, again in reverse
        // order.
        new BalanceHistoriesResponse { bos = kinds.Select(k => new BalanceOperation { balanceOperationEnum = k }).ToList() }.Exeute();
        Assert.Equal(new[] { "PrefabBalanceRemoveNS(Clone)", "PrefabBalanceAddNS(Clone)" }, app.Rows("PanelBalanceHolderNS").Select(r => r.name));
    }

    [Fact]
    public void AmountsUseASpaceAsGroupSeparator()
    {
        // Saves the shown balance and bonus so the finally block can restore them for later tests.
        var shown = (app.Text("BalanceTextNS"), app.Text("BonusTextStaticNS"));
        try
        {
            // 1500 renders as "1 500.00": two decimals and a space every three digits, on both
            // balance texts.
            new BalanceUpdateSmallSaler { Balance = 1500, Bonus = 1234567.5 }.Exeute();
            Assert.Equal("1 500.00 DZD", app.Text("BalanceTextNS"));
            Assert.Equal("1 500.00 DZD", app.Text("Balance2TextNS"));
            Assert.Equal("1 234 567.50 DZD", app.Text("BonusTextStaticNS"));
        }
        finally
        {
            UniversalScript.DisplayBalance(shown.Item1, shown.Item2);
        }

        UniversalScript.DisplayClientList(new List<SmallToSend> { new SmallToSend { ID = 9, FullName = "Nine", Balance = 1234567.5 } });
        // Client rows join ID and name with dashes and put DZD right after the amount, with no
        // space.
        Assert.Equal("ID-9-Nine" + System.Environment.NewLine + "1 234 567.50DZD", app.Rows("ClientHolderNS").Single().GetComponent<ClientPrefabScript>().buttonName.text);

        app.Host.Script.ProductSetter(new ProductForSmallSaler { Name = "P", Price = 12345.5, Bonus = 1000 });
        Assert.Equal("Prix: 12 345.50 DZD", app.Text("Price"));
        Assert.Equal("Bonus: 1 000.00 DZD", app.Text("Bonus"));
    }

    [Fact]
    public void ReceivedTextIsSplitOnTheCargoEndTagAcrossAndWithinReads()
    {
        app.Login();
        var peer = new TcpListener(IPAddress.Loopback, 0);
        peer.Start();
        // Port 0 takes a free port, and the restart makes the app connect to this listener.
        NetWorkScript.Port = ((IPEndPoint)peer.LocalEndpoint).Port;
        app.Server.Stop();
        app.Server.Start();
        try
        {
            var accepted = peer.AcceptTcpClientAsync();
            Assert.True(accepted.Wait(15000));
            using (var client = accepted.Result)
            {
                var first = Serializer.SerialiseToString(Cargo.GetInstance(new BalanceUpdateSmallSaler { Balance = 1111 }));
                var second = Serializer.SerialiseToString(Cargo.GetInstance(new StringMessage { Message = "two in one read" }));
                // Forty characters and a pause split the first cargo across reads; the rest
                // arrives in one write with the whole second cargo.
                client.GetStream().Write(Encoding.ASCII.GetBytes(first.Substring(0, 40)));
                Thread.Sleep(300);
                client.GetStream().Write(Encoding.ASCII.GetBytes(first.Substring(40) + second));

                Assert.True(app.Until(() => app.Text("BalanceTextNS") == "1 111.00 DZD" && app.Text("MessageTextNS") == "two in one read"));
            }
        }
        finally
        {
            // Restore the fixture's port; after the peer stops, the balance must move off the
            // peer's value.
            NetWorkScript.Port = app.Server.Port;
            peer.Stop();
        }
        Assert.True(app.Until(() => app.Text("BalanceTextNS") != "1 111.00 DZD", 20));
    }
}
