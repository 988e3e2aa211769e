/*
 * Tests of the engine's UDP and TCP command transport, driven by NoteCommand, a test command
 * registered with ComDsp. Each executed NoteCommand is queued in a static collection; one with a
 * nonzero sequence and any text other than "silent" answers "re <text>" through its client. Tests
 * read that queue with Ran to see which commands ran and in what order. The UDP server is started
 * once on a free loopback port and kept in a static field for all UDP tests. Raw UdpClient sockets
 * act as users that build frames with UdpProtocol, while Connect builds a UdpUser the way the
 * start program does. The TCP tests pair LogicEngine.TcpClient or TcpServerClient with a plain
 * listener or socket.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace LogicEngine.Tests
{
	/// <summary>The tests' own command: a text. Each one run is kept; a request is answered unless its text is "silent".</summary>
	class NoteCommand : ITPCommand
	{
		/// <summary>
		/// This queue is static and shared by every test; Register empties it before each test.
		/// </summary>
		public static readonly BlockingCollection<NoteCommand> Run = new BlockingCollection<NoteCommand>();
		/// <summary>
		/// Shared by all instances. Interlocked makes concurrent GetNewSequence calls each get a
		/// distinct number.
		/// </summary>
		static int newSequence, lastSequence;
		public string Text = "";
		public int CommandID => 77;
		public int Sequence { get; set; }
		public string CommandName => "note";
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
			var n = (NoteCommand)data;
			Run.Add(n);
			// The text "silent" suppresses the answer, which lets tests observe request timeouts
			// and default answers.
			if (n.Sequence != 0 && n.Text != "silent") n.Client.SendAnswer(new NoteCommand { Text = "re " + n.Text }, n.Sequence);
		}

		/// <summary>
		/// The wire form is the 4 bytes of CommandID as written by BitConverter, followed by the
		/// UTF-8 text; Deserialize skips those 4 bytes. For example, "hi" becomes 6 bytes.
		/// </summary>
		public byte[] Serialize() => BitConverter.GetBytes(CommandID).Concat(Encoding.UTF8.GetBytes(Text)).ToArray();
		public ITPCommand Deserialize(byte[] data) => new NoteCommand { Text = Encoding.UTF8.GetString(data, 4, data.Length - 4) };
	}

	public class NetworkTests
	{
		const string Host = "127.0.0.1";
		static IPEndPoint server;

		static void Register()
		{
			ComDsp.AddCom(new NoteCommand());
			// Clears commands left over from earlier tests so that Ran sees only this test's
			// commands.
			while (NoteCommand.Run.TryTake(out _)) { }
		}

		/// <summary>The UDP command server (static in the engine) on a free loopback port, started once.</summary>
		static IPEndPoint Server()
		{
			Register();
			if (server == null)
			{
				// Binding to port 0 makes the OS pick a free port. The probe socket is closed
				// before the server binds that port.
				using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) server = (IPEndPoint)probe.Client.LocalEndPoint;
				// The engine's server is static, so it is started only once per test run.
				UdpComServer.Start(Host, server.Port);
			}
			return server;
		}

		static UdpClient User() => new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

		static void Send(UdpClient u, EComFlag flags, int seq, string text)
		{
			var d = UdpProtocol.BuildData(flags, seq, new NoteCommand { Text = text });
			u.Send(d, d.Length, server);
		}

		static byte[] Receive(UdpClient u, int timeOut = 1500)
		{
			// On timeout, Receive throws a SocketException, which is turned into null; the tests
			// read null as "nothing arrived".
			u.Client.ReceiveTimeout = timeOut;
			var from = new IPEndPoint(IPAddress.Any, 0);
			try { return u.Receive(ref from); }
			catch (SocketException) { return null; }
		}

		static string Text(byte[] d) => ((NoteCommand)ComDsp.DeserializeCommand(UdpProtocol.GetCommand(d))).Text;
		/// <summary>
		/// Waits up to 2 s and returns null if no command ran.
		/// </summary>
		static NoteCommand Ran() => NoteCommand.Run.TryTake(out var n, 2000) ? n : null;

		/// <summary>A user as the start program makes one: its own socket, its connection to the server, confirmations both ways.</summary>
		static UdpUser Connect(BlockingCollection<byte[]> got)
		{
			var sock = new UDPServer();
			sock.OnRead = (s, from, data) =>
			{
				// A confirmation removes the pending resend, and a frame that asks for
				// confirmation is confirmed back. Every frame is also queued for the test.
				var d = new UdpComData(data);
				if (d.IsConfirm) UdpComServer.Confirm.DelConfirm(d.ID);
				else if (d.IsNeedConfirm) s.Send(from, UdpProtocol.BuildConfirmation(d.ComID, d.Sequence));
				got.Add(data);
			};
			sock.Start(Host, 0);
			// Addr is the server endpoint, so this user's commands go to the server from the
			// user's own socket.
			return new UdpUser { Server = sock, Addr = server, Use = 1 };
		}

		static byte[] Take(BlockingCollection<byte[]> got) => got.TryTake(out var d, 2000) ? d : null;

		[Fact]
		public void TwoUdpUsersExchangeCommandsThroughTheServer()
		{
			Server();
			BlockingCollection<byte[]> gotA = new BlockingCollection<byte[]>(), gotB = new BlockingCollection<byte[]>();
			UdpUser a = Connect(gotA), b = Connect(gotB);
			b.SendCommand(new NoteCommand { Text = "b joins" }, EComFlag.ComConfirm);
			// The server confirms b's join back to b and runs the command.
			Assert.True(new UdpComData(Take(gotB)).IsConfirm);
			Assert.Equal("b joins", Ran().Text);

			// With SendAll, a gets a confirmation, and b gets the relayed command, which asks for
			// confirmation. The server runs the command with the UdpUser as its client.
			a.SendCommand(new NoteCommand { Text = "hi b" }, EComFlag.ComConfirm | EComFlag.SendAll);
			Assert.True(new UdpComData(Take(gotA)).IsConfirm);
			var relayed = Take(gotB);
			Assert.True(new UdpComData(relayed).IsNeedConfirm);
			Assert.Equal("hi b", Text(relayed));
			var ran = Ran();
			Assert.Equal("hi b", ran.Text);
			Assert.IsType<UdpUser>(ran.Client);
		}

		[Fact]
		public void ServerRunsEachUsersCommandsInSequenceOrder()
		{
			Server();
			using (var u1 = User())
			using (var u2 = User())
			{
				// Sequences 5, 5, 4 and 6 are all confirmed, but the repeated 5 and the older 4 do
				// not run.
				foreach (int seq in new[] { 5, 5, 4, 6 }) Send(u1, EComFlag.ComConfirm, seq, "u1 " + seq);
				// every one is confirmed, only the newer ones run
				for (int i = 0; i < 4; i++) Assert.True(new UdpComData(Receive(u1)).IsConfirm);
				Assert.Equal("u1 5", Ran().Text);
				Assert.Equal("u1 6", Ran().Text);
				// each user has its own last sequence
				Send(u2, EComFlag.None, 1, "u2 1");
				Assert.Equal("u2 1", Ran().Text);
				// async commands are not checked; self-sequenced ones against the command's own last sequence
				Send(u1, EComFlag.Async, 1, "async");
				Send(u1, EComFlag.SelfSequence, 1, "self 1");
				Send(u1, EComFlag.SelfSequence, 1, "self 1 again");
				Send(u1, EComFlag.None, 7, "u1 7");
				// The async command runs even though 1 is below u1's last sequence of 6. The
				// second self-sequenced 1 is dropped, and 7 runs.
				Assert.Equal(new[] { "async", "self 1", "u1 7" }, new[] { Ran().Text, Ran().Text, Ran().Text });
				// a sequence that wraps past the int range goes on
				Send(u2, EComFlag.None, int.MaxValue, "u2 max");
				Send(u2, EComFlag.None, int.MinValue, "u2 wrapped");
				// With ?. a command that never ran shows as null instead of throwing, so the
				// assertion reports which one is missing.
				Assert.Equal(new[] { "u2 max", "u2 wrapped" }, new[] { Ran()?.Text, Ran()?.Text });
			}
		}

		[Fact]
		public void CommandToAUserIsResentUntilConfirmed()
		{
			Server();
			using (var u = User())
			{
				Send(u, EComFlag.ComConfirm, 1, "hello");
				Assert.True(new UdpComData(Receive(u)).IsConfirm);
				int port = ((IPEndPoint)u.Client.LocalEndPoint).Port;
				// Finds the server's record of this socket by matching its port.
				var user = UdpComServer.AllUsers.First(x => x.Use == 1 && x.Addr.Port == port);

				user.SendCommand(new NoteCommand { Text = "to u" }, EComFlag.ComConfirm);
				var first = Receive(u);
				Assert.Equal("to u", Text(first));
				// The identical bytes arrive again because the server resends until the command is
				// confirmed.
				Assert.Equal(first, Receive(u));
				var d = new UdpComData(first);
				var confirm = UdpProtocol.BuildConfirmation(d.ComID, d.Sequence);
				u.Send(confirm, confirm.Length, server);
				// The wait and the drain remove resends already in flight; after that, nothing
				// more may come within 1.2 s.
				Thread.Sleep(200);
				while (u.Available > 0) Receive(u);
				Assert.Null(Receive(u, 1200));
			}
		}

		[Fact]
		public void SendAllIsRelayedToEveryOtherUserOnly()
		{
			Server();
			using (var a = User())
			using (var b = User())
			using (var c = User())
			{
				foreach (var u in new[] { a, b, c })
				{
					// Each user first sends a confirmed command so the server knows it as a user.
					Send(u, EComFlag.ComConfirm, 1, "join");
					Assert.NotNull(Receive(u));
				}
				Send(a, EComFlag.ComConfirm | EComFlag.SendAll, 2, "to all");
				Assert.True(new UdpComData(Receive(a)).IsConfirm);
				Assert.Equal("to all", Text(Receive(b)));
				Assert.Equal("to all", Text(Receive(c)));
				// without SendAll nothing is relayed, and the sender never got its own command back
				Send(a, EComFlag.ComConfirm, 3, "to server");
				// a's next frame is the confirmation for sequence 3, so a never received its own
				// "to all".
				Assert.Equal(3, new UdpComData(Receive(a)).Sequence);
				// b gets nothing within 300 ms.
				Assert.Null(Receive(b, 300));
			}
		}

		[Fact]
		public void TcpClientSendsAndRequestsAndReconnectsAfterThePeerDrops()
		{
			Register();
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var peers = new BlockingCollection<TcpServerClient>();
			new Thread(() =>
			{
				// Adds each accepted socket as a TcpServerClient. The loop ends when listener.Stop
				// makes AcceptSocket throw.
				try { while (true) peers.Add(new TcpServerClient(listener.AcceptSocket())); }
				catch (SocketException) { }
			}) { IsBackground = true }.Start();
			var connects = new SemaphoreSlim(0);
			var client = new LogicEngine.TcpClient { OnConnect = () => connects.Release() };
			// Sends a request that waits up to 2 s and falls back to a "none" answer.
			Func<string, string> request = t => ((NoteCommand)client.SendRequest(new NoteCommand { Text = t }, 2000, new NoteCommand { Text = "none" })).Text;
			try
			{
				client.Connect(Host, ((IPEndPoint)listener.LocalEndpoint).Port);
				// Both the listener's accept and the client's OnConnect must happen before
				// commands are sent.
				Assert.True(peers.TryTake(out var peer, 3000) && connects.Wait(3000));
				client.SendCommand(new NoteCommand { Text = "cmd" });
				var ran = Ran();
				Assert.Equal("cmd", ran.Text);
				Assert.IsType<TcpServerClient>(ran.Client);
				// The peer's ExecuteCommand answers "re " + the request text.
				Assert.Equal("re req", request("req"));

				peer.Close();
				// After the peer drops, the client reconnects: a new peer is accepted and
				// OnConnect fires a second time.
				Assert.True(peers.TryTake(out peer, 5000) && connects.Wait(5000));
				Assert.Equal("re again", request("again"));

				client.Close();
				Assert.False(client.Connected);
				// Closing the client closes the server end within 2 s.
				Assert.True(SpinWait.SpinUntil(() => !peer.Connected, 2000));
			}
			finally { listener.Stop(); }
		}

		[Fact]
		public void TcpServerEndRunsACommandThatArrivedBeforeItStartedReading()
		{
			Register();
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try
			{
				using (var user = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
				{
					user.Connect((IPEndPoint)listener.LocalEndpoint);
					var note = new NoteCommand { Text = "early" };
					// The command is sent before the server accepts the socket, so the data is
					// already waiting when the TcpServerClient is built, and it must still run.
					user.Send(TcpProtocol.BuildCommand(note.CommandID, note.Serialize()));
					var sock = listener.AcceptSocket();
					Assert.True(SpinWait.SpinUntil(() => sock.Available > 0, 2000));
					var peer = new TcpServerClient(sock);
					Assert.Equal("early", Ran()?.Text);
					peer.Close();
				}
			}
			finally { listener.Stop(); }
		}

		/// <summary>The next frame a plain socket peer receives: its flags and its command's text.</summary>
		static (byte, string) Frame(Socket peer)
		{
			var buf = new byte[0];
			byte[] data;
			byte flags;
			// GetCommand returns false until buf holds a whole frame, so more chunks are read and
			// appended. n > 0 checks that the peer has not closed.
			while (!TcpProtocol.GetCommand(ref buf, out data, out _, out flags, out _))
			{
				var chunk = new byte[8192];
				int n = peer.Receive(chunk);
				Assert.True(n > 0);
				buf = buf.Concat(chunk.Take(n)).ToArray();
			}
			return (flags, ((NoteCommand)ComDsp.DeserializeCommand(data)).Text);
		}

		[Fact]
		public void TcpSendsFlagsDefaultsUnansweredRequestsAndNoPingInAnIdleSecond()
		{
			Register();
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var client = new LogicEngine.TcpClient();
			try
			{
				client.Connect(Host, ((IPEndPoint)listener.LocalEndpoint).Port);
				Assert.True(SpinWait.SpinUntil(listener.Pending, 3000));
				var peer = listener.AcceptSocket();
				peer.ReceiveTimeout = 1000;

				client.SendCommand(new NoteCommand { Text = "flagged" }, EComFlag.Async);
				// The frame's flags byte carries the Async flag that was passed to SendCommand.
				Assert.Equal(((byte)EComFlag.Async, "flagged"), Frame(peer));

				var sw = Stopwatch.StartNew();
				var answer = (NoteCommand)client.SendRequest(new NoteCommand { Text = "silent" }, 300, new NoteCommand { Text = "none" });
				Assert.Equal("none", answer.Text);
				// "silent" gets no answer, so the 300 ms timeout returns the default; the range
				// allows for scheduling delay.
				Assert.InRange(sw.ElapsedMilliseconds, 250, 1500);
				Assert.Equal("silent", Frame(peer).Item2);

				// an idle second sends no ping and leaves the connection open
				Assert.Throws<SocketException>(() => peer.Receive(new byte[64]));

				// a request cut off by the peer's drop gets its default answer at once
				System.Threading.Tasks.Task.Run(() => { Frame(peer); peer.Close(); });
				sw.Restart();
				answer = (NoteCommand)client.SendRequest(new NoteCommand { Text = "silent" }, 2000, new NoteCommand { Text = "none" });
				Assert.Equal("none", answer.Text);
				// Finishing under 1.5 s, below the 2 s timeout, shows that the drop ended the
				// wait.
				Assert.True(sw.ElapsedMilliseconds < 1500);
				client.Close();
			}
			finally { listener.Stop(); }
		}
	}
}
