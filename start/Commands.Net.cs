// Network commands on this machine's loopback address: the UDP command server and its users,
// a TCP peer that listens, and the TCP client that connects to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>The program's own command: a line of text, confirmed and relayed to the other users; a request gets "re: text" back.</summary>
		class ChatCommand : ITPCommand
		{
			static int newSequence, lastSequence;
			public string Text = "";
			public int CommandID => 1;
			public int Sequence { get; set; }
			public string CommandName => "chat";
			public ITPConnection Client { get; set; }
			public int GetNewSequence => Interlocked.Increment(ref newSequence);
			public int LastSequence { get => lastSequence; set => lastSequence = value; }
			public bool NeedConfirm => true;
			public bool Async => false;
			public bool SelfSequence => false;
			public bool SendAll => true;
			public void ExecuteCommand() => ExecuteCommand(this);

			public void ExecuteCommand(ITPCommand data)
			{
				var c = (ChatCommand)data;
				Console.WriteLine("chat '" + c.Text + "' via " + (c.Client == null ? "-" : c.Client.GetType().Name));
				// a TCP request carries its command number as the sequence
				if (c.Sequence != 0 && c.Client != null) c.Client.SendAnswer(new ChatCommand { Text = "re: " + c.Text }, c.Sequence);
			}

			public byte[] Serialize() => BitConverter.GetBytes(CommandID).Concat(Encoding.UTF8.GetBytes(Text)).ToArray();
			public ITPCommand Deserialize(byte[] data) => new ChatCommand { Text = Encoding.UTF8.GetString(data, 4, data.Length - 4) };
		}

		// the address every network command uses: this machine
		static readonly string Host = IPAddress.Loopback.ToString();

		// UDP users by name: each one's own socket and its connection to the server
		static readonly Dictionary<string, UdpUser> udpUsers = new Dictionary<string, UdpUser>();
		static System.Net.Sockets.TcpListener tcpListener;
		static TcpServerClient tcpPeer;
		static TcpClient tcpClient;

		/// <summary>A UDP user's receive: a confirmation ends the resends, a command is confirmed to the server and shown.</summary>
		static void UdpUserRead(string name, UDPServer sock, IPEndPoint from, byte[] data)
		{
			var d = new UdpComData(data);
			if (d.IsConfirm)
			{
				UdpComServer.Confirm.DelConfirm(d.ID);
				Console.WriteLine("udp " + name + ": confirmed " + d.Sequence);
				return;
			}
			if (d.IsNeedConfirm) sock.Send(from, UdpProtocol.BuildConfirmation(d.ComID, d.Sequence));
			var com = (ChatCommand)ComDsp.DeserializeCommand(UdpProtocol.GetCommand(data));
			Console.WriteLine("udp " + name + ": received " + com.CommandName + " '" + com.Text + "' " + d.Sequence);
		}

		static bool NoTcp(object o, string what)
		{
			if (o == null) Console.WriteLine("no " + what + " yet");
			return o == null;
		}

		static partial void AddNetCommands()
		{
			ComDsp.AddCom(new ChatCommand());
			Add("udpserver", "<port>", a =>
			{
				int port = Int(a, 0);
				UdpComServer.OnLog = Console.WriteLine;
				UdpComServer.Start(Host, port);
				Console.WriteLine("udp server on " + Host + ":" + port);
			});
			Add("udpuser", "<name> <server port>", a =>
			{
				var server = new IPEndPoint(IPAddress.Parse(Host), Int(a, 1));
				var sock = new UDPServer { OnRead = (s, from, data) => UdpUserRead(a[0], s, from, data) };
				sock.Start(Host, 0);
				udpUsers[a[0]] = new UdpUser { Server = sock, Addr = server, Use = 1 };
				Console.WriteLine("udp user " + a[0] + " for " + server);
			});
			Add("udpsend", "<name> <text>", a => udpUsers[a[0]].SendCommand(new ChatCommand { Text = string.Join(" ", a.Skip(1)) }, EComFlag.ComConfirm | EComFlag.SendAll));
			Add("tcplisten", "<port>", a =>
			{
				tcpListener = new System.Net.Sockets.TcpListener(IPAddress.Parse(Host), Int(a, 0));
				tcpListener.Start();
				var listener = tcpListener;
				new Thread(() =>
				{
					try
					{
						while (true)
						{
							tcpPeer = new TcpServerClient(listener.AcceptSocket()) { OnDisconnect = () => Console.WriteLine("tcp peer: disconnected") };
							Console.WriteLine("tcp peer: accepted");
						}
					}
					catch (Exception) { }
				}) { IsBackground = true }.Start();
				Console.WriteLine("tcp peer listening on " + tcpListener.LocalEndpoint);
			});
			Add("tcpdrop", "", a => { if (!NoTcp(tcpPeer, "tcp peer")) tcpPeer.Close(); });
			Add("tcpconnect", "<port>", a =>
			{
				int port = Int(a, 0);
				tcpClient = new TcpClient
				{
					OnConnect = () => Console.WriteLine("tcp: connected to " + Host + ":" + port),
					OnDisconnect = () => Console.WriteLine("tcp: disconnected")
				};
				tcpClient.Connect(Host, port);
			});
			Add("tcpsend", "<text>", a => { if (!NoTcp(tcpClient, "tcp client")) tcpClient.SendCommand(new ChatCommand { Text = string.Join(" ", a) }); });
			Add("tcprequest", "<text>", a =>
			{
				if (NoTcp(tcpClient, "tcp client")) return;
				var answer = (ChatCommand)tcpClient.SendRequest(new ChatCommand { Text = string.Join(" ", a) }, 2000, new ChatCommand { Text = "(no answer)" });
				Console.WriteLine("tcp answer: " + answer.Text);
			});
			Add("tcpclose", "", a =>
			{
				if (NoTcp(tcpClient, "tcp client")) return;
				tcpClient.Close();
				tcpClient = null;
				Console.WriteLine("tcp client closed");
			});
		}
	}
}
