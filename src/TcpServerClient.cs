using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace LogicEngine
{
    /// <summary>
    /// The server's end of an accepted connection: the same frames, commands, answers and pings
    /// as TcpClient, on the socket a listener accepted. The ping check runs every 100 ms until
    /// the connection ends.
    /// </summary>
    public class TcpServerClient : TcpBaseClient
    {
        System.Timers.Timer checkTimer = new System.Timers.Timer(100);

        public TcpServerClient(Socket sock)
        {
            workSocket = sock;
            Interlocked.Exchange(ref lastReadPingTick, sw.ElapsedTicks);
            Interlocked.Exchange(ref lastSendPingTick, sw.ElapsedTicks);
            checkTimer.Elapsed += onCheckTimer;
            checkTimer.Start();
            InitRead();
        }

        void onCheckTimer(object sender, ElapsedEventArgs e)
        {
            checkTimer.Enabled = false;
            try
            {
                CheckClient();
            }
            finally { if (Connected) checkTimer.Enabled = true; }
        }
    }
}
