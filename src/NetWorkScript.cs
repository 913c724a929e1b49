using System;
using System.Threading;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Single shared TCP link to the server with ping based liveness checks.
/// </summary>
public static class NetWorkScript
{

    public static Socket _socket;
    
    /// <summary>
    /// Refreshed on every receive and every pong; the watchdog measures silence from here.
    /// </summary>
    public static DateTime LastConnectedTime;

    public static object SenderLocker = new object();
    public  static bool ConnectionError = false;

    public static bool IsConnected = false;
    public static bool FireDisconected = false;

    public static string ServerIP = "192.168.1.7";
    public static int Port = 64123;
    public static int ConnectErrorCount = 0;
    /// <summary>
    /// Receives are read in chunks of at most 1024 bytes, so one message may span several
    /// callbacks.
    /// </summary>
    public static byte[] globalBuffer = new byte[1024];
    public static string message = string.Empty;
    
    public static bool KeepConnectionAlive = true;
    public static AutoResetEvent PingReplyEvent = new AutoResetEvent(false);
    
    /// <summary>
    /// Retries every 3 seconds until a connect succeeds or KeepConnectionAlive turns false.
    /// </summary>
    public static void Connect() 
    {
       

       

        do
        {
            try
            {
                Debug.Log("Trying to create socket");
                _socket = new Socket(SocketType.Stream, ProtocolType.Tcp);


                _socket.Connect(ServerIP, Port);
                ConnectionError = false ;
                IsConnected = true;
                Debug.Log("Connected");

               

              
                // With a saved session the server is asked to resume it; without one the login
                // panel is queued instead.
                if (UniversalScript.sessionInfo != null)
                {
                    Debug.Log("session is not null");
                    SendData(new ReconnectFromSmallSaler { sessionInfo = UniversalScript.sessionInfo });
                }
                else
                {
                    Debug.Log("session is nnnull");
                    lock (UniversalScript.Qlock)
                    {
                        UniversalScript.MessageQueue.Enqueue(new LogOutRequestSmallSaler { });
                    }
                }



            }
            catch
            {

               
               
               

                Debug.Log("number of errors : " + ConnectErrorCount.ToString());
                // Counts failed attempts across all calls; it is never reset.
                ConnectErrorCount++;
                _socket?.Close();
                ConnectionError = true;
                IsConnected = false;
                Thread.Sleep(3000);





            }

        } while (ConnectionError && KeepConnectionAlive);
     


    }
    /// <summary>
    /// Runs on its own thread per complete message.
    /// </summary>
    public static void TreatOrder(object obj)
    {
        try
        {
            // I will received CARGO in string form so I will cast it first
            string s = (string)obj;
            UniversalScript.DGR(s);
            // deserialise it to be an instance of cargo
           Cargo cargo= (Cargo)Serializer.DeSerialiseFromString(typeof(Cargo),s);
            // call execute method
            cargo.Exeute();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    public static void ReceiveData()
    {

        try
        {
            // let's wait for server request
            message = String.Empty;
            // Clears any partial text first so leftovers from a previous socket are not glued onto
            // new data.
            _socket.BeginReceive(globalBuffer, 0, globalBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), null);
            Debug.Log("beginreceive invoked");

        }
        catch (Exception e)
        {

            Debug.Log(e.ToString());
            // if there is exception it means that socket is closed most probably so time to 
            UniversalScript.ReconnectEvent.Set();
        }
    }

    /// <summary>
    /// An empty read means the peer closed the link, which flags the watchdog to disconnect.
    /// </summary>
    public static void ReceiveCallBack(IAsyncResult ar)
    {
        try
        {//END RECEIVE WILL RECEIVE AND RETURN THE NUMBER OF BYTES 
            LastConnectedTime = DateTime.Now;
            int received_numbers  = _socket.EndReceive(ar);
            // read only the amount of bytes received
            byte[] data_received = new byte[received_numbers];
            // copy the clean global buffer to the clean data holder
            Array.Copy(globalBuffer, data_received, received_numbers);
            // convert the data cleaned into a string
            string msgReceived = System.Text.Encoding.UTF8.GetString(data_received);
            if (String.IsNullOrEmpty(msgReceived))
            {
                UniversalScript.DGR("data from server is null or empty");
                FireDisconected = true;
                IsConnected = false;
            }
            else
            {
                // Messages are split on the closing Cargo tag; text after the last tag stays in
                // message until more arrives.
                IsConnected = true;

                // catch the whole messages in message global variable (if split)
                message += msgReceived;
                //okay data received time to treat it 
                // check if the message is not fully received yet 
                while (message.Contains("</Cargo>"))
                {
                    try
                    {
                        // it's a complete get the first order and apply it 
                        string s = message.Substring(0, message.IndexOf("</Cargo>") + "</Cargo>".Length);
                        // remove th eorder being send to be applied 
                        message = message.Substring(message.IndexOf("</Cargo>") + "</Cargo>".Length);
                        // apply the order
                        // Each message gets its own thread, so handling order between messages is
                        // not guaranteed.
                        new Thread(TreatOrder).Start(s);

                    }
                    catch (Exception e)
                    {
                        UniversalScript.DGR(e.ToString());
                    }


                }

                // in all cases this method is the chain that should complete itself if data is received so it will be called a server call back
                // now we have treated the order completely, it it time to receive the next order
                LastConnectedTime = DateTime.Now;
                UniversalScript.DGR(LastConnectedTime.ToString());
                // Re-arms the receive only on data; after an empty read or exception the chain
                // stops.
                _socket.BeginReceive(globalBuffer, 0, globalBuffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), null);
            }

        }
        catch (Exception)
        {
            // socket is probably closed
            // if connection lost
            UniversalScript.DGR("Receive callback exception  :");

            IsConnected = false;

        }


    }


    /// <summary>
    /// Close is called twice before Dispose.
    /// </summary>
    public static void StopListening()
    {

        _socket.Close();
        _socket.Close();
        _socket.Dispose();

        Debug.Log("stopped lsitening");
    }

    /// <summary>
    /// Sending happens on a new thread so the caller never blocks on the socket.
    /// </summary>
    public static void SendData(GlobalNetWorkClass networkInterface)
    {
        new Thread(SendDataInnewThread).Start(networkInterface);

    }

    static void SendDataInnewThread(object obj)
    {
        GlobalNetWorkClass networkInterface = (GlobalNetWorkClass)obj;
        try
        {
            // now work with copies not global one

            string s = Serializer.SerialiseToString(Cargo.GetInstance(networkInterface));

         

            // SenderLocker stops two send threads from interleaving bytes on the socket.
            lock (SenderLocker)
            {

                try
                {
                    _socket.Send(System.Text.Encoding.UTF8.GetBytes(s));
                }
                catch (Exception e)
                {


                    Debug.Log(e.ToString());
                }
            }

            Debug.Log("Data Sent: " + networkInterface.ToString());
        }
        
        catch (Exception e)
        {

            Debug.Log(e.ToString());

        }

    }

   

    /// <summary>
    /// Watchdog loop: pings after 5 seconds of silence and closes the socket after 10.
    /// </summary>
    static void DisconectIfConnetionLost()
    {
        // this is initially set to true
        while (KeepConnectionAlive)
        {
            // if no data reveived from server
            if (FireDisconected)
            {
                FireDisconected = false;
                // fire auto reset event 1
                UniversalScript.ReconnectEvent.Set();
                // return from this thread 
                return;

            }
            // if not time to send ping of disconeect
            if ((DateTime.Now - LastConnectedTime).TotalSeconds > 5)
            {
                UniversalScript.DGR("going to send ping to server");
                // time to send ping 
                SendData(new PingToServer { });
                UniversalScript.DGR("waiting 10000 to send ping to server");
                // wait for ping 
                PingReplyEvent.WaitOne(3000);


            }

            // if we haven't received ping back on time
            if ((DateTime.Now - LastConnectedTime).TotalSeconds > 10)
            {
                // time to disconect and return from this thread

                UniversalScript.DGR("socket will be closed******************************");
                // Closing makes the pending receive fail, so the receive chain ends too.
                _socket.Close();
                UniversalScript.DGR("socket closed by the client");
              
                // shoudl fire it beacuse server doesnt respond
                UniversalScript.DGR("NetWorkScript  : auto reset event 1 will trigger");
                UniversalScript.ReconnectEvent.Set();
                IsConnected = false;
                return;
       

            }

        }




    }

    /// <summary>
    /// Starts the watchdog on its own thread; each call adds another loop.
    /// </summary>
    public static void DisconectIfConnetionLostp()
    {
        new Thread(DisconectIfConnetionLost).Start();



    }



}
