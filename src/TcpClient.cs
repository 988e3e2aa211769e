/*
 * Runs a framed TCP connection with keep-alive pings and request/answer matching. Reads are
 * chained: each finished receive appends to readData, strips leading pings, decodes whole frames
 * and sends new commands to OnCommand and ComDsp. Answers go to the wait list, then the next
 * receive starts. Sends copy data into pooled SocketAsyncEventArgs that return to their pool on
 * completion. SendRequest registers a wait entry by command number and blocks until the answer
 * arrives, the timer wakes it, or the socket closes. TcpClient adds a reconnect thread and a timer
 * driving the ping checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace LogicEngine
{
    /// <summary>
    /// Data is the array handed to SetBuffer, so the buffer stays with the argument object while it
    /// sits in a pool.
    /// </summary>
    public class TPEventArg : SocketAsyncEventArgs
    {
        public byte[] Data;
    }

    /// <summary>
    /// Reuses TPEventArg objects. Each one created here gets exec attached to Completed once, so
    /// recycled arguments keep that handler and the pool should only hold arguments it created.
    /// </summary>
    public class EventArgPool
    {
        EventHandler<SocketAsyncEventArgs> onEvent;
        Queue<TPEventArg> pool = new Queue<TPEventArg>();
        object poolLocker = new object();

        public EventArgPool(EventHandler<SocketAsyncEventArgs> exec)
        {
            onEvent = exec;
        }

        #region " NEW, FREE, CLOSE "
        /// <summary>
        /// Pools arg with its buffer untouched, which suits read arguments: New() hands them out
        /// again with the same 8192-byte buffer.
        /// </summary>
        public void Free(TPEventArg arg)
        {
            lock (poolLocker)
            {
                pool.Enqueue(arg);
            }
        }
        /// <summary>
        /// Drops the buffer before pooling; used for send arguments whose buffer was sized to one
        /// message, since New(data) attaches a fresh copy next time.
        /// </summary>
        public void FreeData(TPEventArg arg)
        {
            lock (poolLocker)
            {
                arg.Data = null;
                arg.SetBuffer(null, 0, 0);
                pool.Enqueue(arg);
            }
        }
        /// <summary>
        /// The returned argument's buffer is a private copy of exactly data.Length bytes, so the
        /// caller may reuse data at once. Only taking from the pool needs the lock; building a new
        /// argument touches no shared state.
        /// </summary>
        public TPEventArg New(byte[] data)
        {

            lock (poolLocker)
            {
                if (pool.Count > 0)
                {
                    TPEventArg arg = pool.Dequeue();

                    arg.Data = new byte[data.Length];

                    Array.Copy(data, arg.Data, arg.Data.Length);

                    arg.SetBuffer(arg.Data, 0, arg.Data.Length);

                    return arg;
                }
            }
            TPEventArg newArg = new TPEventArg();

            newArg.Completed += onEvent;

            newArg.Data = new byte[data.Length];

            Array.Copy(data, newArg.Data, newArg.Data.Length);

            newArg.SetBuffer(newArg.Data, 0, newArg.Data.Length);

            return newArg;
        }
        /// <summary>
        /// A fresh read argument gets an 8192-byte buffer, while a pooled one comes back exactly as
        /// it was freed, so arguments from FreeData, which have no buffer, must not end up in this
        /// pool.
        /// </summary>
        public TPEventArg New()
        {
            lock (poolLocker)
            {
                if (pool.Count > 0)
                {
                    return pool.Dequeue();
                }
            }

            TPEventArg newArg = new TPEventArg();

            newArg.Completed += onEvent;

            newArg.Data = new byte[8192];
            newArg.SetBuffer(newArg.Data, 0, newArg.Data.Length);

            return newArg;
        }

        /// <summary>
        /// Detaches, unbuffers and disposes only the arguments currently in the pool; any argument
        /// still held by a socket operation is not touched. Errors are logged per item, so the
        /// remaining items are still released.
        /// </summary>
        public void Close()
        {
            try
            {
                lock (poolLocker)
                {
                    if (pool.Count > 0)
                    {
                        var arr = pool.ToArray();

                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (arr[i] != null)
                            {
                                try
                                {
                                    arr[i].Data = null;
                                    arr[i].Completed -= onEvent;
                                    arr[i].SetBuffer(null, 0, 0);
                                    arr[i].Dispose();
                                    arr[i] = null;
                                }
                                catch(Exception e)
                                {
                                    Error.AddError(e);
                                }
                            }
                        }

                        pool.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                Error.AddError(e);
            }
        }
        #endregion
    }

    /// <summary>
    /// Shared connection logic. A subclass assigns workSocket, calls InitRead once after
    /// connecting, and calls CheckClient periodically to send pings and detect a silent peer.
    /// </summary>
    public abstract class TcpBaseClient : ITPConnection
    {
        public long ConnectionID { get; set; }
        public long UserID { get; set; }
        public object Data { get; set; }

        EventArgPool sendPool;
        EventArgPool readPool;

        protected Socket workSocket = null;

        public OnCommandEvent OnCommand;

        /// <summary>
        /// One static stopwatch serves every connection, so the tick values in lastSendPingTick,
        /// lastReadPingTick and TimeOutTick are all on the same scale.
        /// </summary>
        static protected Stopwatch sw = Stopwatch.StartNew();

        static long pingID = 844559345335116759L;
        /// <summary>
        /// Built once by the first constructor and shared by all instances; incoming pings are
        /// recognised by their command ID alone.
        /// </summary>
        static byte[] ping_data;

        /// <summary>
        /// These values are in Stopwatch ticks: 10 seconds for a ping and 40 seconds to give up.
        /// The peer may miss about four ping intervals before the socket is closed.
        /// </summary>
        static long PING_INTERVAL = 10 * Stopwatch.Frequency;
        static long DISCONNECT_INTERVAL = 40 * Stopwatch.Frequency;

        /// <summary>
        /// Tick of the last outgoing data of any kind, since SendData refreshes it, so any send
        /// postpones the next ping.
        /// </summary>
        protected long lastSendPingTick;
        /// <summary>
        /// Tick of the last incoming ping or command; CheckClient closes the socket once this is
        /// more than DISCONNECT_INTERVAL old.
        /// </summary>
        protected long lastReadPingTick;

        #region " OPEN CLOSE SERVER "
        public Action OnConnect;
        public Action OnDisconnect;

        /// <summary>
        /// Holds received bytes that are not yet decoded, so a frame split across receives is
        /// completed by a later one; guarded by readLocker.
        /// </summary>
        protected byte[] readData = new byte[0];
        object readLocker = new object();

        public bool Connected
        {
            get { return workSocket != null && workSocket.Connected; }
        }
        public string LocalIP
        {
            // With no socket the endpoint getters give an empty address or port 0 instead of
            // throwing.
            get { return (workSocket != null ? ((System.Net.IPEndPoint)workSocket.LocalEndPoint).Address.ToString() : ""); }
        }
        public int LocalPort
        {
            get { return (workSocket != null ? ((System.Net.IPEndPoint)workSocket.LocalEndPoint).Port : 0); }
        }
        public string RemoteIP
        {
            get { return (workSocket != null ? ((System.Net.IPEndPoint)workSocket.RemoteEndPoint).Address.ToString() : ""); }
        }
        public int RemotePort
        {
            get { return (workSocket != null ? ((System.Net.IPEndPoint)workSocket.RemoteEndPoint).Port : 0); }
        }
        /// <summary>
        /// Builds the pools and wires the wait timer; no socket exists yet, so Connected stays
        /// false until a subclass assigns workSocket.
        /// </summary>
        protected TcpBaseClient()
        {
            if (ping_data == null) ping_data = TcpProtocol.BuildComID(pingID);

            sendPool = new EventArgPool(onSend);
            readPool = new EventArgPool(onRead);

            initWaitList();
        }
        /// <summary>
        /// Stops the wait timer and wakes every blocked SendRequest, so callers return with their
        /// default answer at once. OnDisconnect fires only when a socket was present, so a second
        /// call after the first raises nothing.
        /// </summary>
        protected void closeWorkSocket()
        {
            stopWaitList();
            if (workSocket != null)
            {
                try
                {
                    Socket s = null;
                    Interlocked.Exchange(ref s, workSocket);
                    Interlocked.Exchange(ref workSocket, null);
                    s.Close();
                }
                catch (Exception)
                {
                    Interlocked.Exchange(ref workSocket, null);
                }

	            if (OnDisconnect != null) OnDisconnect();
            }
        }
        /// <summary>
        /// Starts one receive; when ReceiveAsync returns false the operation finished synchronously
        /// and Completed will not fire, so onRead is called directly.
        /// </summary>
        protected void InitRead()
        {
            if (workSocket != null && workSocket.Connected)
            {
                try
                {
                    TPEventArg readArg = readPool.New();
                    if (!workSocket.ReceiveAsync(readArg)) onRead(workSocket, readArg);
                }
                catch (Exception e)
                {
                    Error.AddError(e);
                }
            }
        }
        /// <summary>
        /// Zero bytes transferred means the peer closed the connection; that or any socket error
        /// pools the argument and closes the socket, and no further receive is started.
        /// </summary>
        void onRead(object sender, SocketAsyncEventArgs e)
        {
            if (workSocket == null) return;

            if (!workSocket.Connected || e.BytesTransferred == 0 || e.SocketError != SocketError.Success)
            {
	            readPool.Free((TPEventArg) e);

				closeWorkSocket();
                return;
            }

            try
            {
                lock (readLocker)
                {
                    // Appends the new bytes to the buffer; for example, 10 buffered bytes plus 20
                    // new ones give a 30-byte readData with the new bytes starting at index 10.
                    if (readData.Length == 0)
                    {
                        readData = new byte[e.BytesTransferred];
                        Array.Copy(e.Buffer, readData, e.BytesTransferred);
                    }
                    else
                    {
                        int tail = readData.Length;

                        Array.Resize(ref readData, readData.Length + e.BytesTransferred);

                        Buffer.BlockCopy(e.Buffer, 0, readData, tail, e.BytesTransferred);
                    }
                    // Pings at the start of the buffer are stripped first. The ping frame is
                    // 16 + 8 = 24 bytes, so for example 30 buffered bytes leave 6 for the next
                    // read.
                    while (readData.Length > 0 && TcpProtocol.GetComID(readData) == pingID)
	                {
		                // A ping counts as a sign of life and refreshes the read timestamp like
		                // any command.
		                Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);

                        if (readData.Length - 16 - 8 > 0)
                        {
                            byte[] arr = new byte[readData.Length - 16 - 8];
                            Array.Copy(readData, 16 + 8, arr, 0, arr.Length);
                            readData = arr;
                        }
                        else readData = new byte[0];
                    }
                    {
                        byte[] data;
                        int comNum;

                        byte comFlags;
                        string log;
                        // GetCommand takes readData by reference and is called until it returns
                        // false, so every frame in one receive is handled before the next receive
                        // starts.
                        while (TcpProtocol.GetCommand(ref readData, out data, out comNum, out comFlags, out log))
                        {
                            if (data != null)
                            {
	                            Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);

                                // Flag bit 0 marks an answer to one of our requests. Without it,
                                // the frame is a new command from the peer.
                                if ((comFlags & 1) == 0)
                                {
                                    // Commands run on the receive callback while readLocker is
                                    // held, so a slow handler holds up all further reads on this
                                    // connection.
                                    if (OnCommand != null) OnCommand(this, comNum, data);
                                    ComDsp.ExecuteCommand(data, comNum, this);
                                }
                                else
                                {
                                    setWaitAnswer(comNum, data);
                                }
                            }
                            if (!string.IsNullOrEmpty(log)) Error.AddError(log);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Error.AddError(x);
            }
            finally
            {
                // Runs even after a decode error, so reading goes on; the disconnect path above
                // returns before the try and never gets here.
                readPool.Free((TPEventArg)e);
                InitRead();
            }
        }
        #endregion


        #region " PING "
        /// <summary>
        /// Sends a ping after PING_INTERVAL without outgoing data, and closes the socket after
        /// DISCONNECT_INTERVAL without incoming data; both checks need the connection to be up.
        /// </summary>
        protected void CheckClient()
        {
            if (Connected)
            {
                if (sw.ElapsedTicks - lastSendPingTick >= PING_INTERVAL)
                {
                    SendData(ping_data);
	                Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
				}

                if (sw.ElapsedTicks - lastReadPingTick > DISCONNECT_INTERVAL)
                {
	                closeWorkSocket();
				}
            }
        }
        #endregion

        #region " SEND DATA "
        /// <summary>
        /// Sends without waiting for completion; data is copied into a pooled argument, so the
        /// caller may reuse it. While disconnected the data is silently dropped.
        /// </summary>
        public void SendData(byte[] data)
        {
            try
            {
                if (workSocket != null && Connected)
                {
                    workSocket.SendAsync(sendPool.New(data));
                    Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
                }
            }
            catch (Exception e)
            {
                Error.AddError(e);
            }
        }
        /// <summary>
        /// A failed send closes the connection; the argument is released with FreeData in every
        /// case, dropping its message-sized buffer.
        /// </summary>
        void onSend(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                if (e.SocketError != SocketError.Success)
                {
                    if (Connected) closeWorkSocket();
                }
            }
            catch (Exception e2)
            {
                Error.AddError(e2);
            }

            finally
            {
                sendPool.FreeData((TPEventArg)e);
            }
        }
        #endregion

        #region " SEND COMMAND "
        public void SendCommand(ITPCommand com)
        {
            SendCommand(com.CommandID, com.Serialize());
        }
        public void SendCommand(ITPCommand com, EComFlag comFlags)
        {
            SendData(TcpProtocol.BuildCommand(com.CommandID, com.Serialize(), 0, (byte)comFlags));
        }
        public void SendCommand(long comID, byte[] data)
        {
            SendData(TcpProtocol.BuildCommand(comID, data));
        }

        public void SendAnswer(ITPCommand com, int comNum)
        {
            SendAnswer(com.CommandID, com.Serialize(), comNum);
        }
        /// <summary>
        /// Flag 1 marks the frame as an answer, and comNum must be the number taken from the
        /// request so the peer's setWaitAnswer finds its waiting entry.
        /// </summary>
        public void SendAnswer(long comID, byte[] data, int comNum)
        {
            SendData(TcpProtocol.BuildCommand(comID, data, comNum, 1));
        }

        /// <summary>
        /// Blocks the calling thread; the serialized answerCommand is the default result and is
        /// what gets deserialized when no reply arrives in time.
        /// </summary>
        public ITPCommand SendRequest(ITPCommand com, int timeOut, ITPCommand answerCommand)
        {
            byte[] res = SendRequest(com.CommandID, com.Serialize(), timeOut, answerCommand.Serialize());
            return ComDsp.DeserializeCommand(res);
        }

        /// <summary>
        /// The wait entry is registered before sending, so a quick reply is not missed. timeOut is
        /// in milliseconds for both WaitOne and the timer's deadline. The result is the peer's
        /// reply bytes, or answerCommand on timeout, disconnect or exception.
        /// </summary>
        public byte[] SendRequest(long comID, byte[] data, int timeOut, byte[] answerCommand)
        {
            try
            {
                int com_num = TcpProtocol.GetComNum;

                AutoResetEvent evWait = new AutoResetEvent(false);

                addWaitList(answerCommand, evWait, com_num, timeOut);

                SendData(TcpProtocol.BuildCommand(comID, data, com_num, 0));

                // The wait ends on the reply, the timer's wake-up or a close; its bool result is
                // ignored because getWaitList returns whatever Answer holds by then.
                evWait.WaitOne(timeOut);

                return getWaitList(com_num);
            }
            catch (Exception e)
            {
                Error.AddError(e);
                return answerCommand;
            }
        }
        #endregion
        #region " WAIT LIST "
        /// <summary>
        /// One pending request: ComNum keys it in waitList, Answer starts as the default and is
        /// replaced by the reply, and TimeOutTick is its stopwatch deadline.
        /// </summary>
        class WaitComItem
        {
            public int ComNum;
            public byte[] Answer;
            public long TimeOutTick;
            public AutoResetEvent WaitEvent;
        }

        Queue<WaitComItem> waitPool = new Queue<WaitComItem>();
        object waitLocker = new object();

        /// <summary>
        /// timeOut * Stopwatch.Frequency is computed as long because Frequency is a long; for
        /// example, 500 ms at 10,000,000 ticks per second adds 5,000,000 ticks.
        /// </summary>
        WaitComItem waitNew(byte[] answer, AutoResetEvent waitEvent, int comNum, int timeOut)
        {
            lock (waitLocker)
            {
                if (waitPool.Count > 0)
                {
                    WaitComItem item = waitPool.Dequeue();

                    item.Answer = answer;

                    item.ComNum = comNum;
                    item.WaitEvent = waitEvent;
                    // timeOut is in milliseconds, turned into Stopwatch ticks.
                    item.TimeOutTick = sw.ElapsedTicks + timeOut * Stopwatch.Frequency / 1000;

                    return item;
                }
            }
            return new WaitComItem()
            {
                Answer = answer,
                ComNum = comNum,
                WaitEvent = waitEvent,
                TimeOutTick = sw.ElapsedTicks + timeOut * Stopwatch.Frequency / 1000
            };
        }
        void waitFree(WaitComItem item)
        {
            Interlocked.Exchange(ref item.Answer, null);
            Interlocked.Exchange(ref item.WaitEvent, null);
            Interlocked.Exchange(ref item.ComNum, 0);
            Interlocked.Exchange(ref item.TimeOutTick, 0L);
            item.Answer = null;

            lock (waitLocker)
            {
                waitPool.Enqueue(item);
            }
        }

        /// <summary>
        /// Pending requests by command number; a second request with the same number replaces the
        /// first entry.
        /// </summary>
        Dictionary<int, WaitComItem> waitList = new Dictionary<int, WaitComItem>();
        object wListLocker = new object();

        System.Timers.Timer waitTimer = new System.Timers.Timer();

        /// <summary>
        /// onWaitTimer re-enables the timer only while waitStarted is true, so with no request
        /// pending it stops after its first tick.
        /// </summary>
        void initWaitList()
        {
            waitTimer.Interval = 100;
            waitTimer.Elapsed += onWaitTimer;
            waitTimer.Start();
        }

        bool waitStarted;
        /// <summary>
        /// Wakes every waiting request but leaves the entries in place, so each woken caller still
        /// collects its own default answer through getWaitList.
        /// </summary>
        void stopWaitList()
        {
            waitStarted = false;
            waitTimer.Enabled = false;
            lock (wListLocker)
            {
                foreach (var s in waitList.Values)
                {
                    s.WaitEvent.Set();
                }
            }
        }
        /// <summary>
        /// Wakes at most one timed-out request per 100 ms tick, on a background worker. The timer is
        /// disabled while it runs, so ticks never overlap.
        /// </summary>
        void onWaitTimer(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            waitTimer.Enabled = false;
            try
            {
                WaitComItem expired = null;
                lock (wListLocker)
                {
                    foreach (var wci in waitList.Values)
                    {
                        // Expired entries are not removed here; the woken caller removes its own
                        // through getWaitList, and until then the same entry can be found again on
                        // later ticks.
                        if (wci.TimeOutTick < sw.ElapsedTicks)
                        {
                            expired = wci;
                            break;
                        }
                    }
                }

                if (expired != null)
                {
                    using (BackgroundWorker bgw = new BackgroundWorker())
                    {
                        bgw.DoWork += (a, args) =>
                           {
                               ((WaitComItem)args.Argument).WaitEvent.Set();
                           };
                        bgw.RunWorkerAsync(expired);
                    }
                }
            }
            finally { if (waitStarted) waitTimer.Enabled = true; }
        }

        void addWaitList(byte[] answer, AutoResetEvent waitEvent, int com_num, int timeOut)
        {
            lock (wListLocker)
            {
                var wci = waitNew(answer, waitEvent, com_num, timeOut);

                waitList[com_num] = wci;
                // The timer runs while requests wait; a closed connection stops it.
                if (!waitStarted) { waitStarted = true; waitTimer.Enabled = true; }
            }
        }
        /// <summary>
        /// Removes and recycles the entry for com_num and returns its Answer, or null when no such
        /// entry exists.
        /// </summary>
        byte[] getWaitList(int com_num)
        {
            lock (wListLocker)
            {
                byte[] res = null;
                if (waitList.ContainsKey(com_num))
                {
                    var wci = waitList[com_num];
                    res = wci.Answer;

                    waitList.Remove(wci.ComNum);
                    waitFree(wci);
                }
                return res;
            }
        }
        /// <summary>
        /// Stores the reply and wakes the waiter outside the lock; a reply with no matching entry,
        /// for example one whose request was already collected, is dropped.
        /// </summary>
        void setWaitAnswer(int com_num, byte[] answer)
        {
            WaitComItem wci = null;
            lock (wListLocker)
            {
                if (waitList.ContainsKey(com_num))
                {
                    waitList[com_num].Answer = answer;
                    wci = waitList[com_num];
                }
            }
            if (wci != null) wci.WaitEvent.Set();
        }
        #endregion

        /// <summary>
        /// Empties the undecoded-byte buffer so a later connection starts clean, then closes the
        /// socket.
        /// </summary>
        public virtual void Close()
        {
            try
            {
                Interlocked.Exchange(ref readData, new byte[0]);

                closeWorkSocket();
            }
	        catch (Exception e)
	        {
				Error.AddError(e);
	        }
		}
    }

    /// <summary>
    /// Client side of the connection. After Connect, a background thread retries the connection
    /// every checkConnectTime ms while it is down, and checkTimer calls CheckClient every 100 ms
    /// while it is up.
    /// </summary>
    public class TcpClient : TcpBaseClient, IDisposable
    {
        string workIP;
        int workPort;

        /// <summary>
        /// Closes the connection, then disposes the check timer.
        /// </summary>
        public void Dispose()
        {
            Close();

            checkTimer.Dispose();
            checkTimer = null;
        }

        System.Timers.Timer checkTimer = new System.Timers.Timer();

        /// <summary>
        /// Pause in milliseconds between connection checks and after a failed attempt.
        /// </summary>
        int checkConnectTime = 2 * 1000;
        const int CHECK_INTERVAL = 100;

        #region " CHECK CONNECT "
        Thread conThread = null;
        bool checkConnect = false;

        /// <summary>
        /// Set by StopCheckConnect and Close to cut the connect thread's wait short.
        /// </summary>
        AutoResetEvent autoEvent = new AutoResetEvent(false);

        bool threadConnecting;

        /// <summary>
        /// Stores the target and starts the reconnect thread; connecting happens on that thread, so
        /// this returns at once. Ping timestamps are reset so old ticks cannot trip the disconnect
        /// check.
        /// </summary>
        public void Connect(string ip, int port)
        {

            workIP = ip; workPort = port;

	        Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
			Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);

			StartCheckConnect();
        }

        public void StopCheckConnect()
        {
            checkConnect = false;

            autoEvent.Set();
        }
        public void StartCheckConnect()
        {
            conThread = new Thread(onConnectThread);

            checkConnect = true;
            conThread.Start();
        }

        void onConnectThread(object o)
        {
            while (checkConnect)
            {
                // threadConnecting keeps attempts from overlapping; a new attempt is made only
                // while the socket is down.
                if (!Connected && !threadConnecting)
                {
                    try
                    {
                        threadConnecting = true;

                        // Old unread bytes and the previous socket are dropped first, which also
                        // raises OnDisconnect if a socket was still assigned.
                        Interlocked.Exchange(ref readData, new byte[0]);

                        closeWorkSocket();

                        bool connected;
                        try
                        {
                            workSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                            // Blocks this thread until the connect succeeds or fails; on failure
                            // it waits checkConnectTime before the next loop pass, so with the
                            // 2000 ms default an unreachable server is retried about every 2
                            // seconds.
                            workSocket.Connect(workIP, workPort);

                            connected = workSocket.Connected;
                        }
                        catch (Exception e)
                        {
                            connected = false;

                            Error.AddError(e);

                            autoEvent.WaitOne(checkConnectTime);
                        }

                        if (connected)
                        {
                            Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
							Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);

							if (OnConnect != null)
                            {
	                            // OnConnect runs on a background worker, so the first receive
	                            // below starts without waiting for the handler.
	                            using (BackgroundWorker bgw = new BackgroundWorker())
	                            {
		                            bgw.DoWork += (a, b) =>
			                            {
				                            OnConnect();
                                        };
		                            bgw.RunWorkerAsync();
	                            }
                            }

                            InitRead();

                            // checkTimer starts only after a successful connect; onCheckTimer
                            // stops re-arming it once Connected turns false.
                            checkTimer.Enabled = true;
                        }

                        threadConnecting = false;
                    }
                    catch (Exception e)
                    {
                        threadConnecting = false;

                        Error.AddError(e);

                        autoEvent.WaitOne(checkConnectTime);
                    }
                }
                else
                {
                    // While connected or already connecting the thread only waits, so a dropped
                    // connection is noticed within checkConnectTime ms.
                    autoEvent.WaitOne(checkConnectTime);
                }
            }
        }
        #endregion
        #region " CREATE - DESTROY "
        /// <summary>
        /// Wires the check timer without starting it; nothing connects until Connect is called.
        /// </summary>
        public TcpClient()
        {
            checkTimer.Interval = CHECK_INTERVAL;
            checkTimer.Elapsed += onCheckTimer;
        }

        public TcpClient(string ip, int port)
        {
            checkTimer.Interval = CHECK_INTERVAL;
            checkTimer.Elapsed += onCheckTimer;

            Connect(ip, port);
        }
        #endregion

        /// <summary>
        /// The timer stays disabled while CheckClient runs so ticks cannot overlap, and it is
        /// re-armed only while still connected.
        /// </summary>
        void onCheckTimer(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            checkTimer.Enabled = false;

            try
            {
                CheckClient();
            }
            finally { if (Connected) checkTimer.Enabled = true; }
        }

        #region " CLOSE "
        /// <summary>
        /// The connect thread is stopped and joined first, so it cannot create a new socket after
        /// base.Close shuts the current one.
        /// </summary>
        public override void Close()
        {
            try
            {
                StopCheckConnect();

                checkTimer.Enabled = false;

                checkConnect = false;

                autoEvent.Set();

                conThread.Join();
                conThread = null;

                base.Close();
            }
            catch (Exception e)
            {
                Error.AddError(e);
            }
        }

        #endregion

    }
}
