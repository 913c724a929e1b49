// Plain stand-in for the wholesaler's server, which commands the SIM machines that dial the
// operators and is not rebuilt. It listens on 127.0.0.1, reads the client's Cargo envelopes with the
// project's own Serializer and message classes, and answers each request from its in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Scripts.Operations;
using Assets.Scripts.Tools;

public class StandInServer
{
    private class Account
    {
        public int ID;
        public string PhoneNumber, FullName, Password;
        public int ResellerID;
        public double Balance, Bonus;
        public readonly List<Repo> Repos = new List<Repo>();
        public readonly List<BalanceOperation> Operations = new List<BalanceOperation>();
        public readonly List<PendingService> Services = new List<PendingService>();
        public readonly List<ItemReport> Goods = new List<ItemReport>();
    }

    private static readonly Dictionary<string, Type> MessageTypes = typeof(GlobalNetWorkClass).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(GlobalNetWorkClass)) && !t.IsAbstract)
        .ToDictionary(t => t.Name);

    private readonly object state = new object();
    private readonly List<Account> accounts = new List<Account>();
    private readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
    private readonly Dictionary<string, double> sabaqliAdvances = new Dictionary<string, double>();
    private readonly AllOfferHolder catalogue;
    private readonly List<TcpClient> clients = new List<TcpClient>();
    private readonly List<TcpClient> silenced = new List<TcpClient>();
    private TcpListener listener;

    public int Port { get; private set; }

    public StandInServer(int port)
    {
        Port = port;
        accounts.Add(new Account { ID = 1, PhoneNumber = "0550000000", FullName = "Reseller One", Password = "1234", Balance = 100000 });
        sabaqliAdvances["0770000001"] = 100;
        catalogue = new AllOfferHolder
        {
            Version = 1,
            offers = new List<Offer>
            {
                Offer(Operator.Djezzy, "Normal Djezzy", 0, true),
                Offer(Operator.Ooredoo, "Normal Ooredoo", 0, true),
                Offer(Operator.Mobilis, "Normal Mobilis", 0, true),
                Offer(Operator.Djezzy, "Djezzy 500", 500, true),
                Offer(Operator.Ooredoo, "Ooredoo 1000", 1000, true),
                Offer(Operator.Mobilis, "Mobilis 200", 200, true),
                Offer(Operator.Pix, "Pix 100", 100, true)
            },
            NonStaticOffers = new List<Offer>
            {
                Offer(Operator.Djezzy, "Djezzy Net 1Go", 100, false),
                Offer(Operator.Ooredoo, "Ooredoo Net 1Go", 150, false)
            },
            productForSmallSalers = new List<ProductForSmallSaler>
            {
                new ProductForSmallSaler { Name = "PUBG 60 UC", Price = 250, Bonus = 10, GoodOrService = GoodOrService.Services, Categories = Categories.Pubg },
                new ProductForSmallSaler { Name = "Free Fire 100", Price = 200, Bonus = 8, GoodOrService = GoodOrService.Services, Categories = Categories.FreeFire },
                new ProductForSmallSaler { Name = "Google Play 10 USD", Price = 2500, Bonus = 50, GoodOrService = GoodOrService.Goods, Categories = Categories.GooglePlayStore },
                new ProductForSmallSaler { Name = "Steam 20 USD", Price = 5000, Bonus = 100, GoodOrService = GoodOrService.Goods, Categories = Categories.Steam }
            }
        };
    }

    /// <summary>
    /// An offer with amount 0 has its amount typed by the user.
    /// </summary>
    private static Offer Offer(Operator opt, string name, int amount, bool isStatic)
    {
        return new Offer { opt = opt, name = name, description = name + " offer", amount = amount, fixedAmount = amount > 0, IsStatic = isStatic };
    }

    public static void Main(string[] args)
    {
        var server = new StandInServer(args.Length > 0 ? int.Parse(args[0]) : NetWorkScript.Port);
        server.Start();
        Console.WriteLine("Server stand-in listening on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Listens again; connections kept from before a Stop are closed.
    /// </summary>
    public void Start()
    {
        listener = new TcpListener(IPAddress.Loopback, Port);
        listener.Start();
        lock (clients)
        {
            silenced.ForEach(c => c.Close());
            silenced.Clear();
        }
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var listenerNow = listener;
        new Thread(() => Accept(listenerNow)) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Stops listening and answering; open connections are left open but get no reply.
    /// </summary>
    public void Stop()
    {
        listener.Stop();
        lock (clients)
        {
            silenced.AddRange(clients);
            clients.Clear();
        }
    }

    private void Accept(TcpListener from)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = from.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            lock (clients)
            {
                clients.Add(client);
            }
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    private void Serve(TcpClient client)
    {
        var buffer = new byte[4096];
        var text = string.Empty;
        try
        {
            var stream = client.GetStream();
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                text += Encoding.UTF8.GetString(buffer, 0, read);
                int end;
                while ((end = text.IndexOf("</Cargo>", StringComparison.Ordinal)) >= 0)
                {
                    var envelope = text.Substring(0, end + "</Cargo>".Length);
                    text = text.Substring(end + "</Cargo>".Length);
                    lock (clients)
                    {
                        if (!clients.Contains(client))
                        {
                            continue;
                        }
                    }
                    var cargo = (Cargo)Serializer.DeSerialiseFromString(typeof(Cargo), envelope);
                    Console.WriteLine(client.Client.RemoteEndPoint + " <- " + cargo.TypeOfCargo);
                    if (!MessageTypes.TryGetValue(cargo.TypeOfCargo, out var type))
                    {
                        continue;
                    }
                    var request = (GlobalNetWorkClass)Serializer.DeSerialiseFromString(type, cargo.CargoContent);
                    foreach (var reply in Answer(request))
                    {
                        Console.WriteLine(client.Client.RemoteEndPoint + " -> " + reply.GetType().Name);
                        var bytes = Encoding.UTF8.GetBytes(Serializer.SerialiseToString(Cargo.GetInstance(reply)));
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("connection ended: " + e.Message);
        }
        client.Close();
    }

    private List<GlobalNetWorkClass> Answer(GlobalNetWorkClass request)
    {
        lock (state)
        {
            switch (request)
            {
                case PingToServer _:
                    return Reply(new PongToClient());
                case SignUpRequestSmallSaler signUp:
                    return SignUp(signUp);
                case LoginRequestSmallSaler login:
                    return Login(login);
            }
            var field = request.GetType().GetField("SessionInfo") ?? request.GetType().GetField("sessionInfo");
            var session = (SessionInfo)field?.GetValue(request);
            if (session == null || session.RandomString == null || !sessions.TryGetValue(session.RandomString, out var id) || id != session.Id)
            {
                return Reply(new LogOutResponse());
            }
            var account = accounts.Find(a => a.ID == id);
            switch (request)
            {
                case ReconnectFromSmallSaler _:
                    return Reply(new ConnectedResponse(), BalanceOf(account));
                case OfferUpdateRequest update:
                    return update.Version < catalogue.Version
                        ? Reply(new OfferUpdate { offers = catalogue.offers, NonStaticOffers = catalogue.NonStaticOffers, productForSmallSalers = catalogue.productForSmallSalers, Version = catalogue.Version })
                        : Reply();
                case LogOutRequestSmallSaler _:
                    sessions.Remove(session.RandomString);
                    return Reply(new LogOutResponse());
                case OfferRequestToServer offerRequest:
                    return Reply(new SendListOfOffersToSmallSaler { offers = OffersFor(offerRequest.ClientNumber ?? string.Empty) });
                case FlexyFromSmallSaler flexy:
                    return Flexy(account, flexy.offer);
                case FlexyHistoryRequest _:
                    return Reply(new FlexyHistoriesResponse { repos = account.Repos });
                case BalanceHistoryRequest _:
                    return Reply(new BalanceHistoriesResponse { bos = account.Operations });
                case GetListForResseller _:
                    return Reply(new SendActiveClientsListToResseller
                    {
                        smallToSends = accounts.Where(a => a.ResellerID == account.ID)
                            .Select(a => new SmallToSend { ID = a.ID, PhoneNumber = a.PhoneNumber, FullName = a.FullName, Balance = a.Balance, IsRsseller = IsTrue.No })
                            .ToList()
                    });
                case TransferRequest transfer:
                    return Transfer(account, transfer);
                case RequestItemFromSmallSaler item:
                    return Order(account, item);
                case RequestServiceHistories _:
                    return Reply(new SendPendingServiceToSmallSaler { pendingServices = account.Services });
                case RequestGoodHistories _:
                    return Reply(new SendGoodHistoryToSmallSaler { itemReports = account.Goods });
                case ConvertBonusFromSmallSaler _:
                    var bonus = account.Bonus;
                    Move(account, bonus, BalanceOperationEnum.AddBalance);
                    account.Bonus = 0;
                    return Reply(new StringMessage { Message = "Bonus of " + bonus + " DZD converted" }, BalanceOf(account));
            }
            return Reply();
        }
    }

    private static List<GlobalNetWorkClass> Reply(params GlobalNetWorkClass[] replies)
    {
        return replies.ToList();
    }

    private static BalanceUpdateSmallSaler BalanceOf(Account account)
    {
        return new BalanceUpdateSmallSaler { Balance = account.Balance, Bonus = account.Bonus };
    }

    private List<GlobalNetWorkClass> SignUp(SignUpRequestSmallSaler signUp)
    {
        if (accounts.Any(a => a.PhoneNumber == signUp.PhoneNumber))
        {
            return Reply(new StringMessage { Message = "Phone number already used" });
        }
        var account = new Account
        {
            ID = accounts.Max(a => a.ID) + 1,
            PhoneNumber = signUp.PhoneNumber,
            FullName = signUp.FullName,
            Password = signUp.Password,
            ResellerID = signUp.ResellerID
        };
        accounts.Add(account);
        return Reply(new StringMessage { Message = "Account created, ID " + account.ID });
    }

    private List<GlobalNetWorkClass> Login(LoginRequestSmallSaler login)
    {
        var account = accounts.Find(a => a.PhoneNumber == login.PhoneNumber && a.Password == login.Password);
        if (account == null)
        {
            return Reply(new StringMessage { Message = "Wrong phone number or password" });
        }
        var session = new SessionInfo { Id = account.ID, RandomString = Guid.NewGuid().ToString("N") };
        sessions[session.RandomString] = account.ID;
        return Reply(new LoginResponse { SessionInfo = session }, BalanceOf(account));
    }

    /// <summary>
    /// The operator follows the number's prefix: 05 Ooredoo, 06 Mobilis, 07 Djezzy.
    /// </summary>
    private List<Offer> OffersFor(string number)
    {
        var prefixes = new Dictionary<string, Operator> { ["05"] = Operator.Ooredoo, ["06"] = Operator.Mobilis, ["07"] = Operator.Djezzy };
        var offers = new List<Offer>();
        if (number.Length == 10 && prefixes.TryGetValue(number.Substring(0, 2), out var opt))
        {
            foreach (var offer in catalogue.offers.Concat(catalogue.NonStaticOffers).Where(o => o.opt == opt))
            {
                var copy = (Offer)Serializer.DeSerialiseFromString(typeof(Offer), Serializer.SerialiseToString(offer));
                copy.targetNumber = number;
                offers.Add(copy);
            }
        }
        return offers;
    }

    private List<GlobalNetWorkClass> Flexy(Account account, Offer offer)
    {
        var number = offer.targetNumber ?? string.Empty;
        var hasAdvance = sabaqliAdvances.TryGetValue(number, out var advance);
        if (hasAdvance && offer.opt == Operator.Djezzy && !offer.sabaqli)
        {
            offer.sabaqliExpectedAount = advance;
            return Reply(new SabaqliToSmallSaller { offer = offer });
        }
        var cost = offer.amount + (hasAdvance && offer.both ? advance : 0);
        if (cost > account.Balance)
        {
            return Reply(new StringMessage { Message = "Balance too low" });
        }
        if (hasAdvance && offer.both)
        {
            sabaqliAdvances.Remove(number);
        }
        Move(account, -cost, BalanceOperationEnum.RemoveBalance);
        var now = DateTime.Now;
        account.Repos.Add(new Repo
        {
            PhoneNumber = number,
            Amount = cost.ToString(),
            theDate = now.ToString("yyyy-MM-dd"),
            theTime = now.ToString("HH:mm:ss"),
            theID = (account.Repos.Count + 1).ToString(),
            offerName = offer.name,
            status = ReportStatusTool.Added
        });
        return Reply(new StringMessage { Message = "Flexy of " + cost + " DZD to " + number + " sent" }, BalanceOf(account));
    }

    private List<GlobalNetWorkClass> Transfer(Account account, TransferRequest transfer)
    {
        var target = accounts.Find(a => a.ID == transfer.IDToSend && a.ResellerID == account.ID);
        if (target == null || transfer.Amount <= 0 || transfer.Amount > account.Balance)
        {
            return Reply(new StringMessage { Message = "Transfer refused" });
        }
        Move(account, -transfer.Amount, BalanceOperationEnum.RemoveBalance);
        Move(target, transfer.Amount, BalanceOperationEnum.AddBalance);
        return Reply(new StringMessage { Message = transfer.Amount + " DZD sent to ID " + target.ID }, BalanceOf(account));
    }

    private List<GlobalNetWorkClass> Order(Account account, RequestItemFromSmallSaler item)
    {
        var product = catalogue.productForSmallSalers.Find(p => p.Name == item.ProductName);
        if (product == null || product.Price > account.Balance)
        {
            return Reply(new StringMessage { Message = "Order refused" });
        }
        Move(account, -product.Price, BalanceOperationEnum.RemoveBalance);
        account.Bonus += product.Bonus;
        if (product.GoodOrService == GoodOrService.Services)
        {
            account.Services.Add(new PendingService
            {
                Id = account.Services.Count + 1, StatusReport = "Pending", ItemName = product.Name, CategoryName = product.Categories.ToString(),
                Price = product.Price, InValue1 = item.FirstValue, InValue2 = item.SecondValue, InValue3 = item.ThirdValue,
                OutValue1 = string.Empty, OutValue2 = string.Empty, OutValue3 = string.Empty, SmallSalerID = account.ID, TimingIn = DateTime.Now
            });
        }
        else
        {
            account.Goods.Add(new ItemReport
            {
                Id = account.Goods.Count + 1, ItemName = product.Name, CategoryName = product.Categories.ToString(), Price = product.Price,
                InValue1 = item.FirstValue, InValue2 = item.SecondValue, InValue3 = item.ThirdValue,
                OutValue1 = string.Empty, OutValue2 = string.Empty, OutValue3 = string.Empty, SmallSalerID = account.ID.ToString(), Timing = DateTime.Now
            });
        }
        return Reply(new StringMessage { Message = product.Name + " ordered" }, BalanceOf(account));
    }

    /// <summary>
    /// Changes the balance and records the operation in the balance history.
    /// </summary>
    private static void Move(Account account, double amount, BalanceOperationEnum kind)
    {
        var now = DateTime.Now;
        account.Operations.Add(new BalanceOperation
        {
            balanceOperationEnum = kind,
            Amount = Math.Abs(amount).ToString(),
            OldBalance = account.Balance.ToString(),
            NewBalance = (account.Balance + amount).ToString(),
            OldDebit = "0",
            NewDebit = "0",
            TheDate = now.ToString("yyyy-MM-dd"),
            TheTime = now.ToString("HH:mm:ss"),
            TheID = (account.Operations.Count + 1).ToString()
        });
        account.Balance += amount;
    }
}
