using System.Linq;
using Assets.Scripts.Tools;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the app does, run through the example's scene and the server stand-in.
/// </summary>
[Collection("app")]
public class FeatureTests
{
    /// <summary>
    /// Static because xUnit builds a new instance for each test; the count keeps every sign-up's
    /// phone and name distinct, e.g. the third call uses 0660000003 and "Client 3".
    /// </summary>
    private static int signUps;
    private readonly App app;

    public FeatureTests(App app)
    {
        this.app = app;
    }

    /// <summary>
    /// Returns the new ID parsed from the last word of the message, e.g. "Account created, ID 7"
    /// gives 7.
    /// </summary>
    private int SignUp()
    {
        var phone = "06600000" + (++signUps).ToString("00");
        app.Run("click ActivateThisPanelOnlyNS LoginPanelNS");
        app.Expect("Account created, ID ", "type PhoneNumber " + phone, "type FullName Client " + signUps, "type WholeSalerID 1", "type Password pw", "click SignUpRequest");
        return int.Parse(app.Text("MessageTextNS").Split(' ').Last());
    }

    /// <summary>
    /// Used to put known entries into the top-up and balance histories; the wait ends when the
    /// message names this amount and number.
    /// </summary>
    private void TopUp(string number, int amount)
    {
        app.Login();
        app.Expect("Flexy of " + amount + " DZD to " + number, "type ClientNumberInputField " + number, "type AmountInputfield " + amount, "click SendFlexyButton");
    }

    /// <summary>
    /// The panel name chooses the fetch button, e.g. ElementGoodPanel clicks GetGoodElement; the
    /// category and product are then pressed by their labels, and V1 is filled before sending.
    /// </summary>
    private void Order(string panel, string category, string product, string value)
    {
        app.Login();
        app.Run("click ActivateThisPanelOnlyNS " + panel, panel == "ElementServicePanel" ? "click GetServiceElement" : "click GetGoodElement", "press " + category, "press " + product);
        app.Expect(product + " ordered", "type V1 " + value, "click RequestProductFromServer");
    }

    [Fact]
    public void SignUpCreatesAnAccountUnderTheReseller()
    {
        // ID 1 is the reseller that Login uses, so an ID above 1 shows that a new account was
        // made.
        Assert.True(SignUp() > 1);
    }

    [Fact]
    public void LogInShowsTheDashboardAndCachesTheCatalogueAndSession()
    {
        // Forcing a fresh login with the version file gone makes the wait below pass only once the
        // catalogue has been written again.
        app.LoggedIn = false;
        System.IO.File.Delete(UniversalScript.VersionPath);
        app.Login();
        Assert.True(app.Until(() => System.IO.File.Exists(UniversalScript.VersionPath)));

        Assert.True(app.Shows("DashboardPanelNS"));
        // The balance shows space-grouped thousands and two decimals, e.g. "2 500.00 DZD".
        Assert.Matches(@"^[\d ]+\.\d\d DZD$", app.Text("BalanceTextNS"));
        Assert.EndsWith(" DZD", app.Text("BonusTextStaticNS"));
        Assert.Contains("<Version>1</Version>", System.IO.File.ReadAllText(UniversalScript.VersionPath));
        Assert.Equal(new[] { "PUBG 60 UC", "Free Fire 100" }, UniversalScript.ServiceProducts.Select(p => p.Name));
        Assert.Equal(new[] { "Google Play 10 USD", "Steam 20 USD" }, UniversalScript.GoodProducts.Select(p => p.Name));
        Assert.Equal(new[] { "Normal Djezzy", "Djezzy 500" }, UniversalScript.djezzyStaticOffers.Select(o => o.name));
        Assert.Equal(new[] { "Djezzy Net 1Go" }, UniversalScript.djezzyNonStaticOffers.Select(o => o.name));
        // The saved session file must deserialise to the reseller's ID.
        Assert.Equal(1, ((Assets.Scripts.Operations.SessionInfo)Serializer.DeSerialiseFromfile(typeof(Assets.Scripts.Operations.SessionInfo), UniversalScript.pathLoginData)).Id);
    }

    [Fact]
    public void WatchdogDropsASilentServerAndTheClientConnectsAgain()
    {
        app.Login();
        app.Run("click ActivateThisPanelOnlyNS MenuPanelNS");
        // While the server is stopped, the app is expected to notice the silence and show the
        // disconnected panel; finally restarts the server even if that wait fails, so later tests
        // still have it.
        app.Server.Stop();
        try
        {
            Assert.True(app.Until(() => app.Shows("DisconnectedPanel"), 20));
        }
        finally
        {
            app.Server.Start();
        }
        // After the server is back, the app must reconnect and return to the dashboard.
        Assert.True(app.Until(() => !app.Shows("DisconnectedPanel") && app.Shows("DashboardPanelNS"), 20));
    }

    [Fact]
    public void TypingANumberListsItsOperatorsOffers()
    {
        app.Login();
        // A number starting with 066 lists the Mobilis offers, picks the first one and leaves the
        // amount field editable.
        app.Run("type ClientNumberInputField 0661234567");

        Assert.Equal(new[] { "Normal Mobilis", "Mobilis 200", "Pix 100" }, OfferButtons());
        Assert.Equal("Normal Mobilis", UniversalScript.chosenOffer.name);
        Assert.True(app.Host.Script.AmountInputfield.interactable);
    }

    /// <summary>
    /// Labels of the offer buttons, in their holder's order.
    /// </summary>
    private string[] OfferButtons()
    {
        return app.Rows("PanelOfferHolderNS").Select(r => r.GetComponent<OfferButtonScript>().ButtonName.text).ToArray();
    }

    [Fact]
    public void PressingAnOfferShowsItsDescriptionAndAmount()
    {
        app.Login();
        app.Run("type ClientNumberInputField 0771234567", "press Djezzy 500");

        // A fixed offer fills its own amount and locks the field; pressing the normal offer
        // unlocks it, and a typed amount then goes into the chosen offer along with the number.
        Assert.Equal("Djezzy 500 offer", app.Text("OfferDiscriptionNS"));
        Assert.Equal("500", app.Text("AmountInputfield"));
        Assert.False(app.Host.Script.AmountInputfield.interactable);

        app.Run("press Normal Djezzy", "type AmountInputfield 250");
        Assert.Equal(250, UniversalScript.chosenOffer.amount);
        Assert.Equal("0771234567", UniversalScript.chosenOffer.targetNumber);
    }

    [Fact]
    public void SendingATopUpTakesItFromTheBalance()
    {
        app.Login();
        var before = app.Balance;
        // The message panel is closed first, so a message shown before this step is not read as
        // the result.
        app.Run("click DisactivateThisPanelNS MessagePanelNS", "type ClientNumberInputField 0551234567", "type AmountInputfield 120", "click SendFlexyButton");
        // The spinner must be up right after the send click, while the reply is pending.
        Assert.True(app.Shows("loadingAnimationPane"));

        // Both the exact message and the 120 DZD drop must appear; the failure message shows the
        // text and balance that were actually seen.
        Assert.True(app.Until(() => app.Text("MessageTextNS") == "Flexy of 120 DZD to 0551234567 sent" && app.Balance == before - 120), app.Text("MessageTextNS") + " " + app.Balance);
        Assert.False(app.Shows("loadingAnimationPane"));
        // A finished top-up clears the chosen offer.
        Assert.Null(UniversalScript.chosenOffer);
    }

    [Fact]
    public void SabaqliAsksForTheAdvanceAndResendsOrCancels()
    {
        app.Login();
        // Starts a top-up of the Djezzy 500 offer that leads to the Sabaqli panel, offering 600
        // with the advance or 500 without it.
        void Send()
        {
            app.Run("type ClientNumberInputField 0770000001", "press Djezzy 500", "click SendFlexyButton");
            Assert.True(app.Until(() => app.Shows("SabaqliPanel")));
            Assert.Equal("Flexy avec SABAQLI: 600", app.Text("AvecSabaqli"));
            Assert.Equal("Flexy Sans SABAQLI: 500", app.Text("SansSabaqli"));
        }

        Send();
        // Cancelling hides the panel and drops the pending Sabaqli offer.
        app.Run("click AnullerSabaqli");
        Assert.False(app.Shows("SabaqliPanel"));
        Assert.Null(UniversalScript.chosenOfferSabaqli);

        // The two other buttons each send one amount: without the advance 500, with it 600.
        Send();
        app.Expect("Flexy of 500 DZD", "click SansSabaqliNormal");
        Assert.False(app.Shows("SabaqliPanel"));

        Send();
        app.Expect("Flexy of 600 DZD", "click AvecSabaqli");
    }

    [Fact]
    public void OfferRequestListsTheServersOffersAndLoadsOneToTheDashboard()
    {
        app.Login();
        // The server's offer list lacks Pix 100, so its disappearance shows that the reply has
        // replaced the local list.
        app.Run("type ClientNumberInputField 0661234567", "click OfferRequestMethod");
        Assert.True(app.Until(() => !OfferButtons().Contains("Pix 100")));
        Assert.Equal(new[] { "Normal Mobilis", "Mobilis 200" }, OfferButtons());

        // Loading the pressed offer fills the dashboard's number and amount fields.
        app.Run("press Mobilis 200", "click LoadCHosenOfferToDashBoard");

        Assert.Equal("0661234567", app.Text("ClientNumberInputField"));
        Assert.Equal("200", app.Text("AmountInputfield"));
        Assert.Equal("Mobilis 200", UniversalScript.chosenOffer.name);
    }

    [Fact]
    public void TopUpHistoryListsNewestFirstAndRetriesANumber()
    {
        // Two top-ups in order; the history must list the later number first.
        TopUp("0551000001", 101);
        TopUp("0551000002", 102);
        app.Run("click ActivateThisPanelOnlyNS FlexyHistoryPanel", "click RequestFlexyHistory");
        Assert.True(app.Until(() => app.Rows("panalhistoryNS").FirstOrDefault()?.GetComponent<FlexyHostoryScripte>().PhoneNumber.text == "0551000002"));
        Assert.Equal("0551000001", app.Rows("panalhistoryNS")[1].GetComponent<FlexyHostoryScripte>().PhoneNumber.text);

        // Pressing a history row by its number returns to the dashboard with that number filled
        // in.
        app.Run("press 0551000001");

        Assert.True(app.Shows("DashboardPanelNS"));
        Assert.Equal("0551000001", app.Text("ClientNumberInputField"));
    }

    [Fact]
    public void BalanceHistoryShowsTheMoneyMoves()
    {
        TopUp("0551000003", 103);
        app.Run("click ActivateThisPanelOnlyNS BalanceHistoryPanel", "click RequestBalanceHistory");

        // The newest move is the 103 DZD top-up, and its row is a copy of the removal prefab,
        // named with "(Clone)" as Instantiate names copies.
        Assert.True(app.Until(() => app.Rows("PanelBalanceHolderNS").FirstOrDefault()?.GetComponent<BalanceHoetoyScript>().Amount.text == "103"));
        Assert.Equal("PrefabBalanceRemoveNS(Clone)", app.Rows("PanelBalanceHolderNS")[0].name);
    }

    [Fact]
    public void ClientListPutsAPressedClientsIdInTheTransferForm()
    {
        // A freshly created client is searched for by the "ID-<id>-" prefix; the trailing dash
        // keeps, for example, ID-12 from matching a search for ID-1.
        var id = SignUp();
        app.Login();
        app.Run("click ActivateThisPanelOnlyNS ClientsPanel", "click GetClientList");
        Assert.True(app.Until(() => app.Rows("ClientHolderNS").Any(r => r.GetComponent<ClientPrefabScript>().buttonName.text.StartsWith("ID-" + id + "-"))));

        app.Run("press ID-" + id + "-");

        Assert.Equal(id.ToString(), app.Text("ClientIDInputfieldNS"));
    }

    [Fact]
    public void TransferMovesBalanceToAClient()
    {
        var id = SignUp();
        app.Login();
        var before = app.Balance;
        app.Run("click ActivateThisPanelOnlyNS ClientsPanel");

        // The amount text before " DZD" is not pinned down, so any number format passes.
        app.Expect(" DZD sent to ID " + id, "type ClientIDInputfieldNS " + id, "type clientAmountInputfield 300", "click TransferBalance");

        Assert.True(app.Until(() => app.Balance == before - 300));
        // A finished transfer empties the amount field.
        Assert.Equal(string.Empty, app.Text("clientAmountInputfield"));
    }

    [Fact]
    public void ServiceOrderShowsPriceAndBonusAndIsCharged()
    {
        app.Login();
        var before = app.Balance;
        app.Run("click ActivateThisPanelOnlyNS ElementServicePanel", "click GetServiceElement");
        // Service categories appear as buttons under the panel, in the order the server gives
        // them.
        Assert.Equal(new[] { "Pubg", "FreeFire" }, app.Rows("ElementServicePanel").Select(r => r.GetComponent<ButtonNamingScript>().textMeshProUGUI.text));

        app.Run("press Pubg", "press PUBG 60 UC");
        Assert.Equal("PUBG 60 UC", app.Text("Name"));
        // The order panel shows price and bonus with two decimals.
        Assert.Equal("Prix: 250.00 DZD", app.Text("Price"));
        Assert.Equal("Bonus: 10.00 DZD", app.Text("Bonus"));

        // Services take three input values, V1 to V3.
        app.Expect("PUBG 60 UC ordered", "type V1 player42", "type V2 server", "type V3 x", "click RequestProductFromServer");
        Assert.True(app.Until(() => app.Balance == before - 250));
    }

    [Fact]
    public void GoodsOrderShowsTheGoodsPanelAndIsCharged()
    {
        app.Login();
        var before = app.Balance;
        app.Run("click ActivateThisPanelOnlyNS ElementGoodPanel", "click GetGoodElement", "press GooglePlayStore", "press Google Play 10 USD");

        // Goods open a panel of their own, and 2500 shows with a grouping space as "2 500.00".
        Assert.True(app.Shows("ProductOrderPanelForGood"));
        Assert.Equal("Prix: 2 500.00 DZD", app.Text("Price"));

        // No values are typed before this goods order is sent.
        app.Expect("Google Play 10 USD ordered", "click RequestProductFromServer");
        Assert.True(app.Until(() => app.Balance == before - 2500));
    }

    [Fact]
    public void ServiceHistoryShowsAnOrdersValues()
    {
        Order("ElementServicePanel", "FreeFire", "Free Fire 100", "id-77");
        app.Run("click ActivateThisPanelOnlyNS ServiceHistoryPanel", "click GetServiceHistories");
        Assert.True(app.Until(() => app.Rows("PendingHistoryPanelHolderNS").Length > 0));

        // A history row's label joins the product name and its status with two spaces.
        app.Run("press Free Fire 100  Pending");

        Assert.True(app.Shows("ProductHistoryPanelNS"));
        Assert.Equal("Free Fire 100", app.Text("Name"));
        Assert.Equal("id-77", app.Text("inV1"));
        // History prices show without decimals, unlike the order panel.
        Assert.Equal("200 DZD", app.Text("Price"));
    }

    [Fact]
    public void GoodsHistoryShowsAnOrdersValues()
    {
        Order("ElementGoodPanel", "Steam", "Steam 20 USD", "ref-9");
        app.Run("click ActivateThisPanelOnlyNS GoodHistoryPanel", "click GetGooodHistories");
        Assert.True(app.Until(() => app.Rows("GoodHistoryPanelHolderNS").Length > 0));

        app.Run("press Steam 20 USD");

        Assert.True(app.Shows("ProductHistoryPanelNS"));
        Assert.Equal("Steam 20 USD", app.Text("Name"));
        Assert.Equal("ref-9", app.Text("inV1"));
        Assert.Equal("5000 DZD", app.Text("Price"));
    }

    [Fact]
    public void ConvertingTheBonusAddsItToTheBalance()
    {
        // A PUBG 60 UC order earns a 10 DZD bonus, so at least 10 is there to convert; Settle lets
        // the balance and bonus updates arrive before they are read.
        Order("ElementServicePanel", "Pubg", "PUBG 60 UC", "p");
        app.Settle();
        var before = app.Balance;
        var bonus = app.Money("BonusTextStaticNS");
        Assert.True(bonus >= 10);

        // The amount is joined from a double, so a bonus of 10 appears as "10", not "10.00".
        app.Expect("Bonus of " + bonus + " DZD converted", "click ConvertBonusRequest");

        Assert.True(app.Until(() => app.Text("BonusTextStaticNS") == "0.00 DZD" && app.Balance == before + bonus));
    }

    [Fact]
    public void LogOutShowsTheLoginPanel()
    {
        app.Login();
        app.Run("click LogOutRequest");
        // Cleared so that the next Login signs in again instead of reusing the ended session.
        app.LoggedIn = false;

        Assert.True(app.Until(() => app.Shows("LoginPanelNS") && !app.Shows("DashboardPanelNS")));
    }

    [Fact]
    public void PanelsShowHideAndToggle()
    {
        app.Run("click ActivateThisPanelOnlyNS MenuPanelNS");
        // Activating one panel alone leaves it the only active one of all panels.
        Assert.Equal(new[] { "MenuPanelNS" }, UniversalScript.Panels.Where(p => p.activeSelf).Select(p => p.name));

        // Each click of ViceversaActivationPanel flips the panel's state.
        app.Run("click ViceversaActivationPanel SabaqliPanel");
        Assert.True(app.Shows("SabaqliPanel"));
        app.Run("click ViceversaActivationPanel SabaqliPanel");
        Assert.False(app.Shows("SabaqliPanel"));
        app.Run("click DisactivateThisPanelNS MenuPanelNS");
        Assert.False(app.Shows("MenuPanelNS"));

        // The spinner is turned on by hand, to check that a failed login turns it off again.
        UniversalScript.LoadingAnimationPanelStatic.SetActive(true);
        app.Expect("Wrong phone number or password", "click ActivateThisPanelOnlyNS LoginPanelNS", "type PhoneNumberLogin 0550000000", "type PasswordLogin bad", "click LoginRequest");
        Assert.False(app.Shows("loadingAnimationPane"));
    }

    [Fact]
    public void LoadingSpinnerTurnsClockwiseAtItsSpeed()
    {
        var spinner = app.Host.Find("loadingAnimationPane");
        spinner.SetActive(true);
        app.Host.Frame();
        var before = spinner.transform.eulerAngles.z;

        app.Host.Frame();

        // Clockwise turning lowers z, and angles stay within 0 to 360, so the drop is wrapped:
        // from 10 to 350 gives (10 - 350 + 360) % 360 = 20 degrees; it must match rotateSpeed
        // times the frame time to two decimals.
        var turned = (before - spinner.transform.eulerAngles.z + 360f) % 360f;
        Assert.Equal(spinner.GetComponent<SimpleLoading>().rotateSpeed * Time.deltaTime, turned, 2);
        spinner.SetActive(false);
    }
}
