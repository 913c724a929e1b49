/*
 * Drives a Unity client app and holds its shared static state: the session info saved to a file,
 * the cached offer data, the current offer and product choice, and static copies of UI objects set
 * in the inspector. Start loads both files, queues the cached offers, copies the inspector
 * references into statics and starts a background thread that connects, receives, and reconnects
 * when ReconnectEvent is set. That thread and the static DGR hand work to the main thread through
 * MessageQueue under Qlock. Update runs at most one queued message per frame. The UI handlers send
 * request objects through NetWorkScript. The static Display methods rebuild a holder panel's
 * children from prefabs, one row per item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts.Operations;
using Assets.Scripts.Tools;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UniversalScript : MonoBehaviour
{
	/// <summary>
	/// ConnectToserver waits on this after each connection ends. An AutoResetEvent releases one
	/// waiter and then resets itself, so each Set allows one reconnect attempt.
	/// </summary>
	public static AutoResetEvent ReconnectEvent = new AutoResetEvent(false);
	/// <summary>
	/// Holds the offer data read from VersionPath. When that file is missing or can't be read, it
	/// is an empty holder with Version 0.
	/// </summary>
	public static AllOfferHolder OfferHolder;

	public static string pathLoginData;

	public static string pathOffersStatic;

	public static string pathOffer;

	public static string VersionPath;

	/// <summary>
	/// Backing field for sessionInfo. It stays null until the file loads successfully or a value is
	/// assigned.
	/// </summary>
	private static SessionInfo _sessionInfo;

	/// <summary>
	/// These lists are indexed by number prefix in ClientNumberInputChangeEventHandler. They must
	/// be filled before a valid ten-digit number is typed, because Find and foreach on a null list
	/// throw NullReferenceException.
	/// </summary>
	public static List<Offer> djezzyStaticOffers, ooredooStaticOffers, mobilisStaticOffers, pixXStaticOffers, djezzyNonStaticOffers, ooredooNonStaticOffers;
	
	public static List<ProductForSmallSaler> ServiceProducts;
	public static List<ProductForSmallSaler> GoodProducts;
	
	/// <summary>
	/// This is the offer that SendFlexyButton sends. ChoseOffer and the number handler set it. A
	/// successful send or any change to the number field clears it, and
	/// AmountInputChangeEventHandler writes the typed amount into it.
	/// </summary>
	public static Offer chosenOffer;
	/// <summary>
	/// The Sabaqli panel buttons mark this offer and send it as chosenOffer. AnullerSabaqli clears
	/// it.
	/// </summary>
	public static Offer chosenOfferSabaqli;

	public static ProductForSmallSaler chosenPrductForSmallSaler;
	/// <summary>
	/// The getter loads the session lazily from pathLoginData on first read. If deserialising
	/// throws, it returns null and leaves the backing field null, so every later read tries the
	/// file again. The setter writes each assigned value through to the file as well as storing it.
	/// </summary>
	public static SessionInfo sessionInfo
	{
		get
		{
			if (_sessionInfo == null)
			{
				try
				{
					return _sessionInfo = (SessionInfo)Serializer.DeSerialiseFromfile(typeof(SessionInfo), pathLoginData);
				}
				catch (Exception)
				{
					return null;
				}
			}
			return _sessionInfo;
		}
		set
		{
			_sessionInfo = value;
			Serializer.SerialiseToFile(value, pathLoginData);
		}
	}

	/// <summary>
	/// Guards MessageQueue, which the network thread and Update share.
	/// </summary>
	public static object Qlock;
	public static Queue<GlobalNetWorkClass> MessageQueue;

	void Start()
	{
		// Update dequeues at most one message per frame, so at 10 fps about ten queued messages
		// are handled per second.
		Application.targetFrameRate = 10;
		// Both paths are built by joining the ApplicationData folder and the file name with a
		// backslash.
		pathLoginData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\LoginDataSmallSaler.txt";
		VersionPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OfferVersionSmall.xml";

		MessageQueue = new Queue<GlobalNetWorkClass>();
		
		
		if (!File.Exists(pathLoginData))
		{
			// File.Create returns an open stream. Disposing it at once releases the handle, so the
			// serializer can open the file later.
			File.Create(pathLoginData).Dispose();
		}
		// With no offer file, nothing is queued and the holder starts at version 0. This branch
		// does not assign productForSmallSalers; the failure branch below does.
		if (!File.Exists(VersionPath))
		{
			OfferHolder = new AllOfferHolder
			{
				NonStaticOffers = new List<Offer>(),
				offers = new List<Offer>(),
				Version = 0
			};
		}
		else
		{
			Debug.Log("offer file found");
			try
			{
				OfferHolder = (AllOfferHolder)Serializer.DeSerialiseFromfile(typeof(AllOfferHolder), VersionPath);
				// The loaded data is wrapped in an OfferUpdate and queued rather than applied
				// here. Update then applies it on the main thread through Exeute.
				var newOffer = new OfferUpdate
				{
					offers = OfferHolder.offers,
					NonStaticOffers = OfferHolder.NonStaticOffers,
					productForSmallSalers = OfferHolder.productForSmallSalers,
					Version = OfferHolder.Version
				};
				// Enqueuing without the lock is possible here because the network thread only
				// starts at the end of Start. Until then, only the main thread touches the queue.
				MessageQueue.Enqueue(newOffer);
				Debug.Log("offer version " + OfferHolder.Version);
			}
			catch (Exception)
			{
				Debug.Log("error from OfferHolder deserialization");
				OfferHolder = new AllOfferHolder
				{
					NonStaticOffers = new List<Offer>(),
					offers = new List<Offer>(),
					productForSmallSalers = new List<ProductForSmallSaler>(),
					Version = 0
				};
				var newOffer = new OfferUpdate
				{
					offers = OfferHolder.offers,
					NonStaticOffers = OfferHolder.NonStaticOffers,
					productForSmallSalers = OfferHolder.productForSmallSalers,
					Version = OfferHolder.Version
				};
				MessageQueue.Enqueue(newOffer);
			}
		}


		// Reading sessionInfo here triggers its lazy load from pathLoginData.
		if (sessionInfo != null)
		{
			Debug.Log("sesion  info found");
		}

		// Qlock is created only after MessageQueue has received the cached offers, so anything that
		// locks on it before Start reaches this point finds it null.
		Qlock = new object();

		// Static methods, including those called by queued messages, reach the UI only through
		// these static copies of the inspector fields. The copies are valid only after Start has
		// run, and another instance's Start would overwrite them.
		Panels = PanelsNS;
		DashboardPanel = DashboardPanelNS;
		LoginPanel = LoginPanelNS;
		MessagePanel = MessagePanelNS;
		MessageText = MessageTextNS;
		MenuPanel = MenuPanelNS;

		
		panalhistory = panalhistoryNS;
		panelHistorySuucess = panelHistorySuucessNS;
		panelHistoryFailed = panelHistoryFailedNS;
		panelHistoryAdded = panelHistoryAddedNS;
		panelHistoryError = panelHistoryErrorNS;

		PanelOfferHolder = PanelOfferHolderNS;
		OfferButton = OfferButtonNS;
		OfferDiscription = OfferDiscriptionNS;
		OfferAmount = OfferAmountNS;
		ClientNumberToGetOfferForIt = string.Empty;

		PanelBalanceHolder = PanelBalanceHolderNS;
		PrefabBalanceAdd = PrefabBalanceAddNS;
		PrefabBalanceRemove = PrefabBalanceRemoveNS;
		PrefabDebitAdd = PrefabDebitAddNS;
		PrefabDebitRemove = PrefabDebitRemoveNS;

		AmountInputfieldStatic = AmountInputfield;
		ClientNumberInputFieldStatic = ClientNumberInputField;
		ClientNumberInputField2Static = ClientNumberInputField2;
		BalanceTextStatic = BalanceTextNS;
		BonusTextStatic = BonusTextStaticNS;
		Balance2TextStatic = Balance2TextNS;
		ClientIDStatic = ClientIDNS;

		PanelCategoryHolderStatic = PanelCategoryHolder;
		PrefabCategoryButtonStatic = PrefabCategoryButton;

		ConfirmItemPanelStatic = ConfirmItemPanelStaticNS;
		ItemReportPrefabStatic = ItemReportPrefabNS;

		ServiceElementButtonStatic = ServiceElementButtonNS;
		PendingHistoryButtonPrefabStatic = PendingHistoryButtonPrefabNS;
		PendingHistoryPanelHolderStatic = PendingHistoryPanelHolderNS;
		ProductHistoryPaneStatic = ProductHistoryPanelNS;

		GoodHistoryPanelHolderStatic = GoodHistoryPanelHolderNS;

		SabaqliPanelStatic = SabaqliPanel;

		LoadingAnimationPanelStatic = loadingAnimationPane;

		ClientPrefabStatic = ClientPrefabNS;
		ClientHolderStatic = ClientHolderNS;
		ClientIDInputfieldStatic = ClientIDInputfieldNS;
		
		
		// Networking runs on a separate thread because Connect and ReceiveData block; results
		// reach the UI only through MessageQueue, since Unity objects may be touched only from the main
		// thread.
		var thread = new Thread(ConnectToserver);
		thread.Start();
	}


	/// <summary>
	/// Runs on the background thread started in Start. Each pass connects, runs ReceiveData, calls
	/// DisconectIfConnetionLostp once that returns, and then waits. The loop ends only when
	/// KeepConnectionAlive is false at the top of a pass.
	/// </summary>
	public void ConnectToserver()
	{
		while (NetWorkScript.KeepConnectionAlive)
		{
			Debug.Log("Start connecting to the server");
			NetWorkScript.Connect();
			NetWorkScript.ReceiveData();
			NetWorkScript.DisconectIfConnetionLostp();
			Debug.Log("ReconnectEvent wait one");
			// Blocks until another thread sets ReconnectEvent, then waits three seconds before
			// reconnecting; without the Set call this loop never retries.
			ReconnectEvent.WaitOne();
			Debug.Log("event set sleepig 300");
			Thread.Sleep(3000);
		}
	}

	// Update is called once per frame
	void Update()
	{
		// The disconnected panel follows NetWorkScript.IsConnected, which is re-read every frame.
		if (NetWorkScript.IsConnected == false)
		{
			DisconnectedPanel.SetActive(true);
		}
		else
		{
			DisconnectedPanel.SetActive(false);
		}
		// The lock is held while Exeute runs, so an enqueue from the network thread waits until
		// that message finishes. Messages are handled in first-in order: five queued messages at
		// 10 fps take about half a second.
		lock (Qlock)
		{
			if (MessageQueue.Count >= 1)
			{
				var message = MessageQueue.Dequeue();
				if (message != null)
				{
					message.Exeute();
				}
			}
		}
	}

	public static void SetclientID(int id)
	{
		// For id 42 this shows "ID - 42".
		ClientIDStatic.text = "ID - " + id;
	}

	public void GetClientList()
	{
		// Sends the current session info (null if none was loaded) with the request.
		NetWorkScript.SendData(new GetListForResseller {SessionInfo = sessionInfo});	
	}
    
	public GameObject PanelCategoryHolder, PrefabCategoryButton;
	public static GameObject PanelCategoryHolderStatic, PrefabCategoryButtonStatic;

	public GameObject PanelBalanceHolderNS, PrefabBalanceAddNS, PrefabBalanceRemoveNS, PrefabDebitAddNS, PrefabDebitRemoveNS;
	public static GameObject PanelBalanceHolder, PrefabBalanceAdd, PrefabBalanceRemove, PrefabDebitAdd, PrefabDebitRemove;

	/// <summary>
	/// These are filled from the NS fields in Start and used by DisplayOffers and ChoseOffer.
	/// </summary>
	public static GameObject PanelOfferHolder, OfferButton;

	public static RTLTextMeshPro OfferDiscription;

	public static TextMeshProUGUI OfferAmount;

	private string ClientNumberToGetOfferForIt;
	
	public GameObject panalhistoryNS, panelHistorySuucessNS, panelHistoryFailedNS, panelHistoryAddedNS, panelHistoryErrorNS;

	public static GameObject panalhistory, panelHistorySuucess, panelHistoryFailed, panelHistoryAdded, panelHistoryError;

	public GameObject PanelOfferHolderNS, OfferButtonNS;

	public RTLTextMeshPro OfferDiscriptionNS;

	public TextMeshProUGUI OfferAmountNS;
	public TextMeshProUGUI BalanceTextNS, BonusTextStaticNS, Balance2TextNS, ClientIDNS;
	public static TMP_InputField AmountInputfieldStatic, ClientNumberInputFieldStatic, ClientNumberInputField2Static ;
	public static TextMeshProUGUI BalanceTextStatic, Balance2TextStatic, BonusTextStatic, ClientIDStatic;


	public GameObject ItemReportPrefabNS;
	public static GameObject ItemReportPrefabStatic;


	public GameObject OffebyOrderButtonPrefab;
	public GameObject OfferbyIDPanelHolder;

	public TMP_InputField IDinput;

	public GameObject ServiceElementButtonNS;
	public static GameObject ServiceElementButtonStatic;

	public GameObject ElementServicePanel, ProductServicePanel, ProductServiceHolder;
	
	public GameObject ElementGoodPanel, ProductGoodPanel, ProductGoodHolder;

	public GameObject DisconnectedPanel;

	public GameObject ProductOrderPanel, ProductOrderPanelForGood; 

	public GameObject PendingHistoryButtonPrefabNS;
	public static GameObject PendingHistoryButtonPrefabStatic;

	public GameObject PendingHistoryPanelHolderNS;
	public static GameObject PendingHistoryPanelHolderStatic;

	public GameObject ProductHistoryPanelNS;
	public static GameObject ProductHistoryPaneStatic;
	
	public GameObject GoodHistoryPanelHolderNS;
	public static GameObject GoodHistoryPanelHolderStatic;

	
	/// <summary>
	/// This is the set of panels that ActivateThisPanelOnly hides.
	/// </summary>
	public List<GameObject> PanelsNS;
	
	public GameObject DashboardPanelNS, LoginPanelNS, MessagePanelNS, MenuPanelNS, ConfirmItemPanelStaticNS;

	public GameObject SabaqliPanel;
	public GameObject loadingAnimationPane;
	public static GameObject LoadingAnimationPanelStatic;
	
	public TextMeshProUGUI MessageTextNS;
	public static GameObject DashboardPanel, LoginPanel, MessagePanel, MenuPanel, ConfirmItemPanelStatic;

	public static TextMeshProUGUI MessageText;

	public TMP_InputField PhoneNumber, FullName, WholeSalerID, Password;

	public TMP_InputField PhoneNumberLogin, PasswordLogin;

	public TMP_InputField ClientNumberInputField, ClientNumberInputField2;

	public TMP_InputField AmountInputfield;
	public static List<GameObject> Panels;
    
	/// <summary>
	/// Gives inspector button events an instance method to call, which forwards to the static
	/// version.
	/// </summary>
	public void ActivateThisPanelOnlyNS(GameObject panelTarget)
	{
		ActivateThisPanelOnly(panelTarget);
	}
	/// <summary>
	/// Every panel in Panels other than the target is deactivated. The target itself is activated
	/// inside the loop, so with an empty Panels list the target is not activated. The target does
	/// not have to be in the list.
	/// </summary>
	public static void ActivateThisPanelOnly(GameObject panelTarget)
	{
		foreach (var panel in Panels)
		{
			if (panel != panelTarget)
			{
				panel.SetActive(false);
			}
			panelTarget.SetActive(true);
		}
	}
	
	public static void ActivateThisPanel(GameObject panelTarget)
	{
		panelTarget.SetActive(true);
	}
	public void DisactivateThisPanelNS(GameObject panelTarget)
	{
		panelTarget.SetActive(false);
	}

	/// <summary>
	/// Flips the object's own active flag, based on activeSelf and not on its parents.
	/// </summary>
	public void ViceversaActivationPanel(GameObject gameObject)
	{
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// WholeSalerID is fixed at 1, and the text of the WholeSalerID field is sent as ResellerID.
	/// Convert.ToInt32 throws FormatException for empty or non-numeric text and OverflowException
	/// beyond int range. Either exception happens before SendData, so no request goes out.
	/// </summary>
	public void SignUpRequest()
	{
		NetWorkScript.SendData(new SignUpRequestSmallSaler
		{
			PhoneNumber = PhoneNumber.text,
			FullName = FullName.text,
			WholeSalerID = 1,
			ResellerID = Convert.ToInt32(WholeSalerID.text),
			Password = Password.text
		});
	}

	public void LoginRequest()
	{
		NetWorkScript.SendData(new LoginRequestSmallSaler
		{
			PhoneNumber = PhoneNumberLogin.text,
			Password = PasswordLogin.text
		});
	}

	/// <summary>
	/// Without a session, no logout request is sent and only the login panel is shown.
	/// </summary>
	public void LogOutRequest()
	{
		var item = new LogOutRequestSmallSaler();
		if (sessionInfo != null)
		{
			item.SessionInfo = sessionInfo;
			NetWorkScript.SendData(item);
		}
		else
		{
			ActivateThisPanelOnlyNS(LoginPanelNS);
		}
	}

	/// <summary>
	/// Every change clears the selection, empties and locks the amount field, and clears the offer
	/// buttons. Only a ten-character number starting with 05, 06 or 07 repopulates them. A
	/// nine-character entry such as "051234567" leaves the list empty.
	/// </summary>
	public void ClientNumberInputChangeEventHandler(string s)
	{
		chosenOffer = null;
		AmountInputfield.text = string.Empty;
		AmountInputfield.interactable = false;
		
		Debug.Log("chosen offer set to null");
		Debug.Log("input field amount empty");
		
		DisplayOffers(new List<Offer>());
		
		// The prefix chooses two lists: a static list, plus either a non-static list or, for 06,
		// pixXStaticOffers. The default offer is taken from the static list by exact name, and
		// Find returns null if none matches. For "0712345678", the 07 lists are shown, static
		// offers first.
		if (s.StartsWith("05") && s.Length == 10)
		{
			chosenOffer = ooredooStaticOffers.Find(x => x.name == "Normal Ooredoo");
			Debug.Log("Normal ooredoo chosen");
			foreach (var offer in ooredooStaticOffers)
			{
				// The number is written into the shared Offer objects themselves. Clearing the
				// field does not reset it, so each offer keeps the last valid number until a new
				// one is typed.
				offer.targetNumber = s;
			}

			foreach (var offer in ooredooNonStaticOffers)
			{
				offer.targetNumber = s;
			}
			AmountInputfield.interactable = true;
			var offersToDisplay = new List<Offer>();
			offersToDisplay.AddRange(ooredooStaticOffers);
			offersToDisplay.AddRange(ooredooNonStaticOffers);

			DisplayOffers(offersToDisplay);
		}
		else if (s.StartsWith("06") && s.Length == 10)
		{
			chosenOffer = mobilisStaticOffers.Find(x => x.name == "Normal Mobilis");
			Debug.Log("Mobilis normal chosen");
			
			foreach (var offer in mobilisStaticOffers)
			{
				offer.targetNumber = s;
			}
			foreach (var offer in pixXStaticOffers)
			{
				offer.targetNumber = s;
			}
						
			AmountInputfield.interactable = true;
			var offersToDisplay = new List<Offer>();
			offersToDisplay.AddRange(mobilisStaticOffers);
			offersToDisplay.AddRange(pixXStaticOffers);
			DisplayOffers(offersToDisplay);
		}
		else if (s.StartsWith("07") && s.Length == 10)
		{
			chosenOffer = djezzyStaticOffers.Find(x => x.name == "Normal Djezzy");
			Debug.Log("djezzy normal chosen");
			
			foreach (var offer in djezzyStaticOffers)
			{
				offer.targetNumber = s;
			}

			foreach (var offer in djezzyNonStaticOffers)
			{
				offer.targetNumber = s;
			}

			AmountInputfield.interactable = true;
			var offersToDisplay = new List<Offer>();
			offersToDisplay.AddRange(djezzyStaticOffers);
			offersToDisplay.AddRange(djezzyNonStaticOffers);
			
			DisplayOffers(offersToDisplay);
		}
		
	}

	public void AmountInputChangeEventHandler(string s)
	{
		// The amount changes only when an offer is chosen, its amount is not fixed, and the text
		// parses as an int. "1500" sets 1500; "15.5" or an empty string leaves the previous
		// amount.
		if (chosenOffer != null)
		{
			if (!chosenOffer.fixedAmount && int.TryParse(s, out var amount))
			{
				chosenOffer.amount = amount;
			}
		}
	}

	/// <summary>
	/// Sends chosenOffer with the session, shows the loading panel, then clears the number field,
	/// the description and the choice. An exception thrown while building or sending is shown as a
	/// StringMessage right away; that is possible because button handlers run on the main thread.
	/// </summary>
	public void SendFlexyButton()
	{
		if (chosenOffer != null)
		{
			Debug.Log($"Client number: {chosenOffer.targetNumber}");
			Debug.Log($"Amount: {chosenOffer.amount}");
			Debug.Log($"Offer Name: {chosenOffer.name}");
			
			try
			{
				var flexyItem = new FlexyFromSmallSaler
				{
					SessionInfo = sessionInfo,
					offer = chosenOffer
				};
				NetWorkScript.SendData(flexyItem);
				LoadingAnimationPanelStatic.SetActive(true);
				ClientNumberInputField.text = string.Empty;
				OfferDiscription.text = string.Empty;
				chosenOffer = null;

			}
			catch (Exception)
			{
				var message = new StringMessage{Message = "something wrong in input"};
				message.Exeute();
			}
		}
		else
		{
			var message = new StringMessage{Message = " Veuillez remplir tous les champs de saisie"};
			message.Exeute();
		}
	}

	public void RequestFlexyHistory()
	{
		// The reply handling is not here; this only sends the session with the request.
		NetWorkScript.SendData(new FlexyHistoryRequest
		{
			SessionInfo = sessionInfo
		});
	}

	public void RequestBalanceHistory()
	{
		NetWorkScript.SendData(new BalanceHistoryRequest
		{
			SessionInfo = sessionInfo
		});
	}
	/// <summary>
	/// Each repo gets a row from the prefab that matches its status. A status other than the four
	/// checked adds no row.
	/// </summary>
	public static void DisplayFlexyHistories(List<Repo> repos)
	{
		// Unity's Destroy takes effect at the end of the frame. Old children therefore still exist
		// while the new rows are added in the same call. Every Display method here clears its
		// holder this way.
		foreach (Transform child in panalhistory.transform)
		{
			Destroy(child.gameObject);
		}
		foreach (var repo in repos)
		{
			if (repo.status == ReportStatusTool.Yes)
			{
				var newItem = Instantiate(panelHistorySuucess);
				newItem.transform.SetParent(panalhistory.transform, false);
				newItem.GetComponent<FlexyHostoryScripte>().ApplyInfo(repo);
				
			}
			else if (repo.status == ReportStatusTool.No)
			{
				var newItem = Instantiate(panelHistoryFailed);
				newItem.transform.SetParent(panalhistory.transform, false);
				newItem.GetComponent<FlexyHostoryScripte>().ApplyInfo(repo);
			}
			else if (repo.status == ReportStatusTool.Added)
			{
				var newItem = Instantiate(panelHistoryAdded);
				newItem.transform.SetParent(panalhistory.transform, false);
				newItem.GetComponent<FlexyHostoryScripte>().ApplyInfo(repo);
			}
			else if (repo.status == ReportStatusTool.Error)
			{
				var newItem = Instantiate(panelHistoryError);
				newItem.transform.SetParent(panalhistory.transform, false);
				newItem.GetComponent<FlexyHostoryScripte>().ApplyInfo(repo);
			}
		}
	}

	/// <summary>
	/// Each foreach iteration has its own sm, so each row's click handler writes that row's client
	/// ID into ClientIDInputfieldStatic. After Start that is the same input field that
	/// TransferBalance reads as ClientIDInputfieldNS.
	/// </summary>
	public static void DisplayClientList(List<SmallToSend> smalls)
	{
		foreach (Transform child in ClientHolderStatic.transform)
		{
			Destroy(child.gameObject);
		}
		foreach (var sm in smalls)
		{
			var newClient = Instantiate(ClientPrefabStatic);
			newClient.transform.SetParent(ClientHolderStatic.transform, false);
			newClient.GetComponent<ClientPrefabScript>().ApplyName(sm);
			newClient.GetComponent<ClientPrefabScript>().ButtonObject.GetComponent<Button>().onClick.AddListener(() => SetIDInTextBox(sm));
		}
	}

	public static void SetIDInTextBox(SmallToSend sm)
	{
		ClientIDInputfieldStatic.text = sm.ID.ToString();
	}

	public void OfferRequestMethod()
	{
		// The number must be exactly ten characters long and start with 05, 06 or 07. "0712345678"
		// is sent; "0812345678" or an eleven-character entry shows the input error instead.
		if (ClientNumberInputField.text.Length == 10)
		{
			if (ClientNumberInputField.text.StartsWith("05") ||
			    ClientNumberInputField.text.StartsWith("06") ||
			    ClientNumberInputField.text.StartsWith("07"))
			{

				var offerRequestToServer = new OfferRequestToServer();
				offerRequestToServer.SessionInfo = sessionInfo;
				offerRequestToServer.ClientNumber = ClientNumberInputField.text;
				NetWorkScript.SendData(offerRequestToServer);
				Debug.Log("offer request sent number: " + offerRequestToServer.ClientNumber);
				return;
			}
		}
		var message = new StringMessage {Message = "something wrong in input"};
		message.Exeute();
	}

	/// <summary>
	/// Called by the offer buttons. A fixed-amount offer shows its amount read-only. Otherwise the
	/// field is emptied and enabled, and the offer keeps its old amount until
	/// AmountInputChangeEventHandler parses new text.
	/// </summary>
	public static void ChoseOffer(Offer offer)
	{
		chosenOffer = offer;
		OfferDiscription.text = offer.description;
		if (!chosenOffer.fixedAmount)
		{
			AmountInputfieldStatic.interactable = true;
			AmountInputfieldStatic.text = string.Empty;
		}
		else
		{
			AmountInputfieldStatic.interactable = false;
			AmountInputfieldStatic.text = chosenOffer.amount.ToString();
		}
	}

	public void LoadCHosenOfferToDashBoard()
	{
		if (chosenOffer != null)
		{
			// The number's change handler clears chosenOffer, so the offer is kept across it.
			var offer = chosenOffer;
			ClientNumberInputField.text = offer.targetNumber;
			chosenOffer = offer;
			if (chosenOffer.fixedAmount)
			{
				AmountInputfield.text = chosenOffer.amount.ToString();
				AmountInputfield.interactable = false;
			}
			else
			{
				AmountInputfield.text = string.Empty;
				AmountInputfield.interactable = true;
			}

		}
	}
	/// <summary>
	/// Each button's handler captures its own offer. An empty list only clears the holder, which is
	/// how the number handler blanks the offers.
	/// </summary>
	public static void DisplayOffers(List<Offer> offers)
	{
		foreach (Transform child in PanelOfferHolder.transform)
		{
			Destroy(child.gameObject);
		}
		foreach (var offer in offers)
		{
			var offerButton = Instantiate(OfferButton);
			offerButton.GetComponent<OfferButtonScript>().ChangeButtonName(offer.name);
			offerButton.transform.SetParent(PanelOfferHolder.transform, false);
			offerButton.GetComponent<Button>().onClick.AddListener(() => ChoseOffer(offer));
		}
	}
	
	
	public TMP_InputField clientAmountInputfield;
	
	public void TransferBalance()
	{
		// Both fields must parse or nothing happens and no message is shown. double.TryParse uses
		// the current culture, so the accepted decimal separator depends on the device.
		if (double.TryParse(clientAmountInputfield.text, out var amount) && int.TryParse(ClientIDInputfieldNS.text, out var id))
		{
			// If parsing works but a value is not positive, the request is not sent; for example,
			// amount "0" with id "5" shows the error message. The fields are cleared only after a
			// send.
			if (amount > 0 && id > 0)
			{
				NetWorkScript.SendData(new TransferRequest
				{
					SessionInfo = sessionInfo,
					IDToSend = id,
					Amount = amount
				});
				clientAmountInputfield.text = null;
				ClientIDInputfieldNS.text = null;
			}
			else
			{
				new StringMessage{Message = "Incorrect id or amount"}.Exeute();
			}
		}
	}

	/// <summary>
	/// Only AddBalance and RemoveBalance get a row; any other balanceOperationEnum value adds
	/// nothing.
	/// </summary>
	public static void DisplayBalancceHistory(List<BalanceOperation> balanceOperations)
	{
		foreach (Transform child in PanelBalanceHolder.transform)
		{
			Destroy(child.gameObject);
		}
		foreach (var balanceOperation in balanceOperations)
		{
			if (balanceOperation.balanceOperationEnum == BalanceOperationEnum.AddBalance)
			{
				var newOperation = Instantiate(PrefabBalanceAdd);
				newOperation.transform.SetParent(PanelBalanceHolder.transform, false);
				newOperation.GetComponent<BalanceHoetoyScript>().ApplyInfo(balanceOperation);
			}
			else if (balanceOperation.balanceOperationEnum == BalanceOperationEnum.RemoveBalance)
			{
				var newOperation = Instantiate(PrefabBalanceRemove);
				newOperation.transform.SetParent(PanelBalanceHolder.transform, false);
				newOperation.GetComponent<BalanceHoetoyScript>().ApplyInfo(balanceOperation);
			}
		}
	}

	/// <summary>
	/// The same balance text is written to both balance labels.
	/// </summary>
	public static void DisplayBalance(string text, string bonus)
	{
		BalanceTextStatic.text = text;
		BonusTextStatic.text = bonus;
		Balance2TextStatic.text = text;
	}
	

	public TMP_InputField ClientIDInputfieldNS;
	public static TMP_InputField ClientIDInputfieldStatic;

	public GameObject ClientPrefabNS, ClientHolderNS;
	public static GameObject ClientPrefabStatic, ClientHolderStatic;

	public static void DebugThreadsafeM(string message)
	{
		// Logs directly, without going through the queue.
		Debug.Log(message);
	}

	/// <summary>
	/// For callers off the main thread: the message is queued under Qlock and logged when Update
	/// executes it.
	/// </summary>
	public static void DGR(string message)
	{
		var debugMessage = new DebugThreadsafe {Message = message};
		lock (Qlock)
		{
			MessageQueue.Enqueue(debugMessage);
		}
	}

	/// <summary>
	/// Collects the distinct Services categories in first-seen order; the Where/Any check is a
	/// linear search over those collected so far. Products in categories A, B, A give two buttons,
	/// A then B, and each opens its own category.
	/// </summary>
	public void GetServiceElement()
	{
		var categories = new List<Categories>();

		foreach (var ps in ServiceProducts)
		{
			if (ps.GoodOrService == GoodOrService.Services)
			{
				if (!categories.Where(u => u == ps.Categories).Any())
				{
					categories.Add(ps.Categories);
				}
			}
		}

		foreach (Transform child in ElementServicePanel.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var category in categories)
		{
			var instance = Instantiate(ServiceElementButtonNS);
			instance.GetComponent<ButtonNamingScript>().ApplyInfo(category.ToString());
			instance.transform.SetParent(ElementServicePanel.transform, false);
			instance.GetComponent<Button>().onClick.AddListener(() => GetServiceProductElement(category));
		}
	}

	/// <summary>
	/// Lists every entry in ServiceProducts with the given category, without checking GoodOrService
	/// here. Service and good lists both use ServiceElementButtonNS as the button prefab.
	/// </summary>
	public void GetServiceProductElement(Categories category)
	{
		ActivateThisPanelOnly(ProductServicePanel);
		foreach (Transform child in ProductServiceHolder.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var ps in ServiceProducts)
		{
			if (ps.Categories == category)
			{
				var instance = Instantiate(ServiceElementButtonNS);
				instance.GetComponent<ButtonNamingScript>().ApplyInfo(ps.Name);
				instance.transform.SetParent(ProductServiceHolder.transform, false);
				instance.GetComponent<Button>().onClick.AddListener(() => ProductSetter(ps));
			}
		}
	}

	/// <summary>
	/// Does the same as GetServiceElement but over GoodProducts, filtered to Goods, with buttons
	/// that open GetGoodProductElement.
	/// </summary>
	public void GetGoodElement()
	{
		var categories = new List<Categories>();

		foreach (var ps in GoodProducts)
		{
			if (ps.GoodOrService == GoodOrService.Goods)
			{
				if (!categories.Where(u => u == ps.Categories).Any())
				{
					categories.Add(ps.Categories);
				}
			}
		}
		Debug.Log("goods cat count " + categories.Count);
		foreach (Transform child in ElementGoodPanel.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var category in categories)
		{
			var instance = Instantiate(ServiceElementButtonNS);
			instance.GetComponent<ButtonNamingScript>().ApplyInfo(category.ToString());
			instance.transform.SetParent(ElementGoodPanel.transform, false);
			instance.GetComponent<Button>().onClick.AddListener(() => GetGoodProductElement(category));
		}
	}

	/// <summary>
	/// Does the same as GetServiceProductElement but fills ProductGoodHolder and selects with
	/// ProductSetterForgood.
	/// </summary>
	public void GetGoodProductElement(Categories category)
	{
		ActivateThisPanelOnly(ProductGoodPanel);
		foreach (Transform child in ProductGoodHolder.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var ps in GoodProducts)
		{
			if (ps.Categories == category)
			{
				var instance = Instantiate(ServiceElementButtonNS);
				instance.GetComponent<ButtonNamingScript>().ApplyInfo(ps.Name);
				instance.transform.SetParent(ProductGoodHolder.transform, false);
				instance.GetComponent<Button>().onClick.AddListener(() => ProductSetterForgood(ps));
			}
		}
	}
	
	

	/// <summary>
	/// Stores the product for RequestProductFromServer and shows the service order panel. The "n"
	/// format uses a new NumberFormatInfo in which only the group separator is changed, so it keeps
	/// two decimals and a "." decimal point. A price of 12500 shows as "Prix: 12 500.00 DZD". The
	/// fourth text passed is empty.
	/// </summary>
	public void ProductSetter(ProductForSmallSaler ps)
	{
		chosenPrductForSmallSaler = ps;
		ActivateThisPanelOnly(ProductOrderPanel);
		string price =ps.Price.ToString("n", new NumberFormatInfo
		{
			NumberGroupSeparator = " "
		});
		string bonus = ps.Bonus.ToString("n", new NumberFormatInfo
		{
			NumberGroupSeparator = " "
		});
		
		ProductOrderPanel.GetComponent<SetNamePriceBonus>().ApplyInfo(ps.Name, "Prix: " +
		                                                                       price
		                                                                       + " DZD",
			"Bonus: " +
			bonus
			+ " DZD", string.Empty);
	}

	/// <summary>
	/// Works like ProductSetter but fills the goods order panel; the formatting is the same.
	/// </summary>
	public void ProductSetterForgood(ProductForSmallSaler ps)
	{
		chosenPrductForSmallSaler = ps;
		ActivateThisPanelOnly(ProductOrderPanelForGood);
		string price =ps.Price.ToString("n", new NumberFormatInfo
		{
			NumberGroupSeparator = " "
		});
		string bonus = ps.Bonus.ToString("n", new NumberFormatInfo
		{
			NumberGroupSeparator = " "
		});
		
		ProductOrderPanelForGood.GetComponent<SetNamePriceBonus>().ApplyInfo(ps.Name, "Prix: " +
		                                                                              price
		                                                                              + " DZD",
			"Bonus: " +
			bonus
			+ " DZD", string.Empty);
	}

	public void RequestProductFromServer()
	{
		// A good is ordered from its own panel, so its values are read there.
		var orderPanel = chosenPrductForSmallSaler.GoodOrService == GoodOrService.Goods ? ProductOrderPanelForGood : ProductOrderPanel;
		NetWorkScript.SendData(new RequestItemFromSmallSaler
		{
			ProductName = chosenPrductForSmallSaler.Name,
			SessionInfo = UniversalScript.sessionInfo,
			FirstValue = orderPanel.GetComponent<SetNamePriceBonus>().V1.text,
			SecondValue = orderPanel.GetComponent<SetNamePriceBonus>().V2.text,
			ThirdValue = orderPanel.GetComponent<SetNamePriceBonus>().V3.text
		});
	}

	public void GetServiceHistories()
	{
		NetWorkScript.SendData(new RequestServiceHistories
		{
			SessionInfo = UniversalScript.sessionInfo
		});
	}
	/// <summary>
	/// Each row is labelled with the item name, two spaces and the status report. Clicking a row
	/// opens its details.
	/// </summary>
	public static void DisplayPendingServiceHistory(List<PendingService> pendings)
	{
		foreach (Transform child in PendingHistoryPanelHolderStatic.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var pending in pendings)
		{
			var instance = Instantiate(PendingHistoryButtonPrefabStatic);
			instance.GetComponent<ButtonNamingScript>().ApplyInfo(pending.ItemName + "  " + pending.StatusReport);
			instance.transform.SetParent(PendingHistoryPanelHolderStatic.transform, false);
			instance.GetComponent<Button>().onClick.AddListener(() => HistoryServiceExplainer(pending));
		}
	}

	/// <summary>
	/// Shows the detail panel alone, with an empty third field, followed by the three out values
	/// and the three in values.
	/// </summary>
	public static void HistoryServiceExplainer(PendingService pending)
	{
		ActivateThisPanelOnly(ProductHistoryPaneStatic);
		ProductHistoryPaneStatic.GetComponent<ApplyProductHistoryTemplate>().ApplyInfo(pending.ItemName, pending.Price.ToString(), string.Empty,
			pending.OutValue1, pending.OutValue2, pending.OutValue3,
			pending.InValue1, pending.InValue2, pending.InValue3);
	}

	public void GetGooodHistories()
	{
		NetWorkScript.SendData(new RequestGoodHistories
		{
			SessionInfo = sessionInfo
		});
	}

	/// <summary>
	/// Good history reuses the pending-history button prefab, and each row is labelled with the
	/// item name only.
	/// </summary>
	public static void DisplayGoodServiceHistory(List<ItemReport> itemReports)
	{
		foreach (Transform child in GoodHistoryPanelHolderStatic.transform)
		{
			Destroy(child.gameObject);
		}

		foreach (var itemReport in itemReports)
		{
			var instance = Instantiate(PendingHistoryButtonPrefabStatic);
			instance.GetComponent<ButtonNamingScript>().ApplyInfo(itemReport.ItemName);
			instance.transform.SetParent(GoodHistoryPanelHolderStatic.transform, false);
			instance.GetComponent<Button>().onClick.AddListener(() => HistoryGoodExplainer(itemReport));
		}
	}

	public static void HistoryGoodExplainer(ItemReport itemReport)
	{
		ActivateThisPanelOnly(ProductHistoryPaneStatic);
		ProductHistoryPaneStatic.GetComponent<ApplyProductHistoryTemplate>().ApplyInfo(itemReport.ItemName, itemReport.Price.ToString(),
			string.Empty,
			itemReport.OutValue1, itemReport.OutValue2, itemReport.OutValue3, 
			itemReport.InValue1, itemReport.InValue2, itemReport.InValue3);
	}

	public static GameObject SabaqliPanelStatic;

	/// <summary>
	/// Needs chosenOfferSabaqli to be non-null; a null value throws on the first line. The offer is
	/// sent with both set to true. SendFlexyButton then clears chosenOffer, but chosenOfferSabaqli
	/// still points to the same object with its flags set.
	/// </summary>
	public void AvecSabaqli()
	{
		chosenOfferSabaqli.sabaqli = true;
		chosenOffer = chosenOfferSabaqli;
		chosenOffer.both = true;
		Debug.Log("avec BOTH IS " +  chosenOffer.both);
		SendFlexyButton();
		DisactivateThisPanelNS(SabaqliPanel);
	}

	/// <summary>
	/// Works like AvecSabaqli, except that both is set to false before sending.
	/// </summary>
	public void SansSabaqliNormal()
	{
		chosenOfferSabaqli.sabaqli = true;
		chosenOffer = chosenOfferSabaqli;
		chosenOffer.both = false;
		Debug.Log("sans BOTH IS " + chosenOffer.both);
		SendFlexyButton();
		DisactivateThisPanelNS(SabaqliPanel);
	}

	/// <summary>
	/// Cancels without sending and only drops the pending Sabaqli offer.
	/// </summary>
	public void AnullerSabaqli()
	{
		chosenOfferSabaqli = null;
		DisactivateThisPanelNS(SabaqliPanel);
	}

	public void ConvertBonusRequest()
	{
		NetWorkScript.SendData(new ConvertBonusFromSmallSaler
		{
			SessionInfo = sessionInfo
		});
	}
}
