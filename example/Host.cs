// Does the engine's part for UniversalScript: builds the scene a Unity scene would hold (the objects
// its public fields and the prefabs' scripts name), runs the frames (Start once, then Update, at
// Application.targetFrameRate) and delivers a user's typing and clicks between frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using TMPro;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Owns the scene under Canvas and the frame clock; build it once, then drive it through Frame,
/// Wait and Run, each of which ends up calling Frame.
/// </summary>
public class Host
{
    /// <summary>
    /// Lets Call find Start and Update whether they are declared public or private, on the script's
    /// type or a base type.
    /// </summary>
    private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Scripts that have already had Start. A script is first found on the first frame it is active
    /// in the hierarchy, so a script that sits hidden for a while gets Start only when it is shown.
    /// </summary>
    private readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Started with the Host, so the first frame's deltaTime counts from construction.
    /// </summary>
    private readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Clock reading, in seconds, taken at the start of the previous frame; 0 before the first
    /// frame.
    /// </summary>
    private double lastFrame;

    public GameObject Canvas { get; } = new GameObject("Canvas");
    public UniversalScript Script { get; }

    public Host()
    {
        // Script must be set and PanelsNS created before the first Panel call, because Panel
        // appends to Script.PanelsNS.
        var u = Script = Canvas.AddComponent<UniversalScript>();
        u.PanelsNS = new List<GameObject>();

        // Each input child is named after the field it fills, so a typed command can reach it by
        // that name.
        var login = u.LoginPanelNS = Panel("LoginPanelNS");
        u.PhoneNumberLogin = Input("PhoneNumberLogin", login);
        u.PasswordLogin = Input("PasswordLogin", login);
        u.PhoneNumber = Input("PhoneNumber", login);
        u.FullName = Input("FullName", login);
        u.WholeSalerID = Input("WholeSalerID", login);
        u.Password = Input("Password", login);

        var dashboard = u.DashboardPanelNS = Panel("DashboardPanelNS");
        u.ClientIDNS = Add<TextMeshProUGUI>("ClientIDNS", dashboard);
        u.BalanceTextNS = Add<TextMeshProUGUI>("BalanceTextNS", dashboard);
        u.BonusTextStaticNS = Add<TextMeshProUGUI>("BonusTextStaticNS", dashboard);
        u.ClientNumberInputField = Input("ClientNumberInputField", dashboard);
        // Only these two fields have change listeners wired, so each change to their text reaches
        // the script's handlers.
        u.ClientNumberInputField.onValueChanged.AddListener(u.ClientNumberInputChangeEventHandler);
        u.AmountInputfield = Input("AmountInputfield", dashboard);
        u.AmountInputfield.onValueChanged.AddListener(u.AmountInputChangeEventHandler);
        u.ClientNumberInputField2 = Input("ClientNumberInputField2", dashboard);
        u.OfferAmountNS = Add<TextMeshProUGUI>("OfferAmountNS", dashboard);
        u.OfferDiscriptionNS = Add<RTLTextMeshPro>("OfferDiscriptionNS", dashboard);
        u.PanelOfferHolderNS = Make("PanelOfferHolderNS", dashboard);

        var menu = u.MenuPanelNS = Panel("MenuPanelNS");
        u.Balance2TextNS = Add<TextMeshProUGUI>("Balance2TextNS", menu);
        u.PanelCategoryHolder = Make("PanelCategoryHolder", menu);

        // The enclosing panel is still listed in PanelsNS, although no script field holds it.
        u.panalhistoryNS = Make("panalhistoryNS", Panel("FlexyHistoryPanel"));
        u.PanelBalanceHolderNS = Make("PanelBalanceHolderNS", Panel("BalanceHistoryPanel"));
        var clients = Panel("ClientsPanel");
        u.ClientHolderNS = Make("ClientHolderNS", clients);
        u.ClientIDInputfieldNS = Input("ClientIDInputfieldNS", clients);
        u.clientAmountInputfield = Input("clientAmountInputfield", clients);

        u.ElementServicePanel = Panel("ElementServicePanel");
        // The assignment inside the argument stores the panel in ProductServicePanel before the
        // holder child is made under it.
        u.ProductServiceHolder = Make("ProductServiceHolder", u.ProductServicePanel = Panel("ProductServicePanel"));
        u.ElementGoodPanel = Panel("ElementGoodPanel");
        u.ProductGoodHolder = Make("ProductGoodHolder", u.ProductGoodPanel = Panel("ProductGoodPanel"));
        // Texts adds the script and its text children to the panel; the script field receives the
        // panel's GameObject, not the component.
        u.ProductOrderPanel = Texts<SetNamePriceBonus>(Panel("ProductOrderPanel")).gameObject;
        u.ProductOrderPanelForGood = Texts<SetNamePriceBonus>(Panel("ProductOrderPanelForGood")).gameObject;
        u.PendingHistoryPanelHolderNS = Make("PendingHistoryPanelHolderNS", Panel("ServiceHistoryPanel"));
        u.GoodHistoryPanelHolderNS = Make("GoodHistoryPanelHolderNS", Panel("GoodHistoryPanel"));
        u.ProductHistoryPanelNS = Texts<ApplyProductHistoryTemplate>(Panel("ProductHistoryPanelNS")).gameObject;
        u.ConfirmItemPanelStaticNS = Panel("ConfirmItemPanelStaticNS");

        // These overlays are direct children of Canvas but are not added to PanelsNS.
        u.MessagePanelNS = Make("MessagePanelNS", Canvas, false);
        u.MessageTextNS = Add<TextMeshProUGUI>("MessageTextNS", u.MessagePanelNS);
        u.SabaqliPanel = Texts<ApplySabaqliInfo>(Make("SabaqliPanel", Canvas, false)).gameObject;
        u.loadingAnimationPane = Make("loadingAnimationPane", Canvas, false);
        u.loadingAnimationPane.AddComponent<Image>();
        u.loadingAnimationPane.AddComponent<SimpleLoading>();
        // The only direct child of Canvas created active, so Screen lists it from the first frame.
        u.DisconnectedPanel = Make("DisconnectedPanel", Canvas);

        // Prefabs are made with no parent, outside Canvas. Frame, Find, Type, Press and Screen
        // only reach objects under Canvas, so the prefabs themselves are never run, found or
        // listed.
        u.panelHistorySuucessNS = HistoryRow("panelHistorySuucessNS");
        u.panelHistoryFailedNS = HistoryRow("panelHistoryFailedNS");
        u.panelHistoryAddedNS = HistoryRow("panelHistoryAddedNS");
        u.panelHistoryErrorNS = HistoryRow("panelHistoryErrorNS");
        // The second argument adds a Button, which Press needs to click copies of the prefab.
        u.OfferButtonNS = Prefab<OfferButtonScript>("OfferButtonNS", true);
        u.PrefabBalanceAddNS = Prefab<BalanceHoetoyScript>("PrefabBalanceAddNS", false);
        u.PrefabBalanceRemoveNS = Prefab<BalanceHoetoyScript>("PrefabBalanceRemoveNS", false);
        u.PrefabDebitAddNS = Prefab<BalanceHoetoyScript>("PrefabDebitAddNS", false);
        u.PrefabDebitRemoveNS = Prefab<BalanceHoetoyScript>("PrefabDebitRemoveNS", false);
        u.ServiceElementButtonNS = Prefab<ButtonNamingScript>("ServiceElementButtonNS", true);
        u.PendingHistoryButtonPrefabNS = Prefab<ButtonNamingScript>("PendingHistoryButtonPrefabNS", true);
        u.PrefabCategoryButton = Prefab<ButtonNamingScript>("PrefabCategoryButton", true);
        u.ItemReportPrefabNS = Prefab<ApplyProductHistoryTemplate>("ItemReportPrefabNS", false);
        // The client prefab gets a child ButtonObject carrying the Button. Its buttonName text,
        // which Texts created under the prefab root, is moved beneath ButtonObject so Press labels
        // that button with buttonName's text.
        var client = Prefab<ClientPrefabScript>("ClientPrefabNS", false).GetComponent<ClientPrefabScript>();
        client.ButtonObject = Make("ButtonObject", client.gameObject);
        client.ButtonObject.AddComponent<Button>();
        client.buttonName.transform.SetParent(client.ButtonObject.transform, false);
        u.ClientPrefabNS = client.gameObject;
    }

    /// <summary>
    /// A null parent gives a root object. SetParent with false keeps the local transform values as
    /// they are.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var gameObject = new GameObject(name);
        // The object is deactivated before it is parented, so a hidden object is never active
        // under its parent.
        gameObject.SetActive(active);
        gameObject.transform.SetParent(parent?.transform, false);
        return gameObject;
    }

    /// <summary>
    /// Creates an active child named name and returns only the added component.
    /// </summary>
    private static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static TMP_InputField Input(string name, GameObject parent)
    {
        return Add<TMP_InputField>(name, parent);
    }

    /// <summary>
    /// A full-screen panel, hidden at first, listed in PanelsNS.
    /// </summary>
    private GameObject Panel(string name)
    {
        // Created inactive directly under Canvas.
        var panel = Make(name, Canvas, false);
        Script.PanelsNS.Add(panel);
        return panel;
    }

    /// <summary>
    /// Adds the script and a child text object for each of its text fields.
    /// </summary>
    private static T Texts<T>(GameObject gameObject) where T : MonoBehaviour, new()
    {
        var script = gameObject.AddComponent<T>();
        // GetFields without flags returns public fields only. A field is filled only if its
        // declared type is exactly TextMeshProUGUI, so fields of a derived text type or of any
        // other type stay unset.
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(TextMeshProUGUI)))
        {
            // Each child is named after its field. For example, a field Price yields a child
            // object named Price, which Find, Type and Screen show under that name.
            field.SetValue(script, Add<TextMeshProUGUI>(field.Name, gameObject));
        }
        return script;
    }

    private static GameObject Prefab<T>(string name, bool button) where T : MonoBehaviour, new()
    {
        // Prefab roots have no parent and stay active.
        var prefab = Texts<T>(Make(name, null)).gameObject;
        if (button)
        {
            prefab.AddComponent<Button>();
        }
        return prefab;
    }

    private static GameObject HistoryRow(string name)
    {
        var prefab = Prefab<FlexyHostoryScripte>(name, true);
        // A click on the row calls RetryNumber on the row's own FlexyHostoryScripte.
        prefab.GetComponent<Button>().onClick.AddListener(prefab.GetComponent<FlexyHostoryScripte>().RetryNumber);
        return prefab;
    }

    /// <summary>
    /// One frame: waits out the target frame rate, then Start (once) and Update on each active script.
    /// </summary>
    public void Frame()
    {
        // A rate of 0 or less runs frames back to back with no sleep.
        if (Application.targetFrameRate > 0)
        {
            // Example: at a rate of 30, with the previous frame at 2.000 s, the deadline is 2.0333
            // s; a call at 2.010 s sleeps about 0.0233 s.
            var wait = lastFrame + 1.0 / Application.targetFrameRate - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }
        // deltaTime spans from the previous frame's start, so it includes the sleep and the last
        // frame's work.
        var now = clock.Elapsed.TotalSeconds;
        Time.deltaTime = (float)(now - lastFrame);
        lastFrame = now;
        // The list is gathered before any call. Scripts activated or added during this frame first
        // run next frame, and a script hidden mid-frame still runs this frame.
        var scripts = new List<MonoBehaviour>();
        Collect(Canvas, scripts);
        foreach (var script in scripts)
        {
            // HashSet.Add is true only the first time, so each script gets Start once, just before
            // its own first Update; Start is not run for all scripts before any Update.
            if (started.Add(script))
            {
                Call(script, "Start");
            }
            Call(script, "Update");
        }
    }

    private static void Collect(GameObject gameObject, List<MonoBehaviour> scripts)
    {
        // activeSelf stops the walk at any inactive object, so its whole subtree is skipped.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Pre-order walk: an object's scripts come before those of its children.
        scripts.AddRange(gameObject.GetComponents<MonoBehaviour>());
        foreach (Transform child in gameObject.transform)
        {
            Collect(child.gameObject, scripts);
        }
    }

    private static void Call(MonoBehaviour script, string method)
    {
        try
        {
            // A type without the method is skipped. Invoke passes no arguments.
            script.GetType().GetMethod(method, AnyInstance)?.Invoke(script, null);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside Start or Update arrive wrapped. Logging the inner one lets
            // the remaining scripts and later frames go on.
            Debug.Log(e.InnerException);
        }
    }

    /// <summary>
    /// Runs frames for the given time.
    /// </summary>
    public void Wait(double seconds)
    {
        // The do-while runs at least one frame, so "wait 0" still runs one frame.
        var end = clock.Elapsed.TotalSeconds + seconds;
        do
        {
            Frame();
        } while (clock.Elapsed.TotalSeconds < end);
    }

    /// <summary>
    /// Runs one typed command and returns what it prints, or null.
    /// </summary>
    public string Run(string line)
    {
        // Splitting with count 2 keeps everything after the first space in rest, so typed text may
        // contain spaces.
        var parts = line.Trim().Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1] : string.Empty;
        switch (parts[0])
        {
            case "type":
                var typed = rest.Split(' ', 2);
                // Example: "type PasswordLogin 12 34" puts "12 34" into PasswordLogin. With no
                // text given, the field is set to empty.
                return Type(typed[0], typed.Length > 1 ? typed[1] : string.Empty);
            case "click":
                var clicked = rest.Split(' ');
                // Splits on every space and uses only the first two words: the method name and the
                // name of an object to pass to it.
                return Click(clicked[0], clicked.Length > 1 ? clicked[1] : null);
            case "press":
                return Press(rest);
            case "wait":
                // The invariant culture makes "0.5" mean half a second whatever the machine's
                // locale. Text that does not parse throws out of Run.
                Wait(double.Parse(rest, CultureInfo.InvariantCulture));
                return null;
            case "show":
                return Screen();
            // A blank line, or one of spaces only, does nothing.
            case "":
                return null;
        }
        return "unknown command: " + parts[0];
    }

    public GameObject Find(string name, bool activeOnly = false)
    {
        // Searches depth-first from Canvas, including Canvas itself, and includes inactive objects
        // unless activeOnly is set. When names repeat, the first match in that order wins.
        return All(Canvas).FirstOrDefault(g => g.name == name && (!activeOnly || g.activeInHierarchy));
    }

    /// <summary>
    /// Lazy pre-order walk over the object and every descendant, inactive ones included.
    /// </summary>
    private static IEnumerable<GameObject> All(GameObject gameObject)
    {
        yield return gameObject;
        foreach (Transform child in gameObject.transform)
        {
            foreach (var descendant in All(child.gameObject))
            {
                yield return descendant;
            }
        }
    }

    private string Type(string name, string text)
    {
        // Only objects active in the hierarchy match. An input field of that name is preferred
        // over a text object, even when the text object comes first.
        var matches = All(Canvas).Where(g => g.name == name && g.activeInHierarchy).ToList();
        var input = matches.Select(g => g.GetComponent<TMP_InputField>()).FirstOrDefault(i => i != null);
        if (input != null)
        {
            if (!input.interactable)
            {
                return name + " is not interactable";
            }
            input.text = text;
            return null;
        }
        // With no input field, a plain text of that name is overwritten directly.
        var box = matches.Select(g => g.GetComponent<TextMeshProUGUI>()).FirstOrDefault(t => t != null);
        if (box == null)
        {
            return "no active input named " + name;
        }
        box.text = text;
        return null;
    }

    private string Click(string method, string argument)
    {
        // GetMethod without flags finds only public methods of UniversalScript, static or
        // instance.
        var target = typeof(UniversalScript).GetMethod(method);
        if (target == null)
        {
            return "no method " + method;
        }
        object[] arguments = null;
        // A one-parameter method gets the object named by the second word, searched under Canvas
        // whether or not it is active. A method with no parameters ignores any second word.
        if (target.GetParameters().Length == 1)
        {
            var gameObject = argument == null ? null : Find(argument);
            if (gameObject == null)
            {
                return "no object named " + argument;
            }
            arguments = new object[] { gameObject };
        }
        try
        {
            // Static methods are invoked with no instance.
            target.Invoke(target.IsStatic ? null : Script, arguments);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException);
        }
        return null;
    }

    private string Press(string text)
    {
        // Candidates are active buttons inside any active object whose name ends in "(Clone)", the
        // suffix Unity gives instantiated copies. Distinct drops a button reached through nested
        // clones. Each button's label list holds the text of every input or text object at or
        // under it.
        var buttons = All(Canvas)
            .Where(g => g.activeInHierarchy && g.name.EndsWith("(Clone)"))
            .SelectMany(g => All(g).Where(b => b.GetComponent<Button>() != null && b.activeInHierarchy))
            .Distinct()
            .Select(b => (button: b.GetComponent<Button>(), label: All(b).Select(Label).Where(l => l != null).ToList()))
            .ToList();
        // An exact label wins over a substring. For example, "press 100" picks a button labelled
        // 100 before one labelled 1000. Within each pass, the first button in walk order wins.
        var match = buttons.FirstOrDefault(b => b.label.Contains(text));
        // The default tuple has a null button, which means no button matched.
        if (match.button == null)
        {
            match = buttons.FirstOrDefault(b => b.label.Any(l => l.Contains(text)));
        }
        if (match.button == null)
        {
            return "no button shows " + text;
        }
        try
        {
            // Any exception from the listeners is logged instead of ending the command loop.
            match.button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        return null;
    }

    private static string Label(GameObject gameObject)
    {
        // An input field's text is preferred over a text component on the same object. Null means
        // the object shows no text.
        return gameObject.GetComponent<TMP_InputField>()?.text ?? gameObject.GetComponent<TextMeshProUGUI>()?.text;
    }

    /// <summary>
    /// Each active object under the canvas on its own line, indented two spaces a level.
    /// </summary>
    public string Screen()
    {
        var screen = new StringBuilder();
        // Starting at depth -1 leaves Canvas out of the listing, so its children print with no
        // indent.
        Print(Canvas, -1, screen);
        // Removes every trailing line break, so the result never ends in one.
        return screen.ToString().TrimEnd('\n');
    }

    private static void Print(GameObject gameObject, int depth, StringBuilder screen)
    {
        // Inactive objects and their whole subtrees are left out.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (depth >= 0)
        {
            var label = Label(gameObject);
            // Example: a text child of a dashboard panel showing 100 prints as "  BalanceTextNS:
            // 100". The platform's newline sequence in the text becomes a space, so each object
            // stays on one line.
            screen.Append(new string(' ', 2 * depth)).Append(gameObject.name)
                .Append(label == null ? string.Empty : ": " + label.Replace(Environment.NewLine, " ")).Append('\n');
        }
        foreach (Transform child in gameObject.transform)
        {
            Print(child.gameObject, depth + 1, screen);
        }
    }
}
