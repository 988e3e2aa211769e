/*
 * Runs the UDP command endpoint. A received datagram is matched to a pooled UdpUser by address and
 * port; confirmations are cleared from Confirm, and commands are decoded, checked for order,
 * optionally relayed to the other users and executed through ComDsp. A user's Use field goes from
 * 0 (free) to 1 (active) when claimed, to 2 after IDLE_INTERVAL without traffic, and back to 0
 * after RELEASE_INTERVAL more. A one-second timer started by Start drives that cycle, and Start
 * also wires onRead to the server.
 */
namespace LogicEngine {
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Timers;
	using System.Net;

	public static class UdpComServer {

		/// <summary>
		/// DateTime ticks are 100 ns, so 1e9 ticks is 100 seconds of silence before a user is
		/// marked idle, and 1e8 ticks is 10 further seconds before it is released.
		/// </summary>
		static long IDLE_INTERVAL = 1000000000L;
		static long RELEASE_INTERVAL = 100000000L;
		static UDPServer server = new UDPServer();

		public static UDPConfirm Confirm = new UDPConfirm();

		static object clientListLocker = new object();
		static List<UdpUser> clientPool = new List<UdpUser>();

		public static Action<string> OnLog;

		/// <summary>
		/// Returns a snapshot taken under the lock, so callers iterate a copy while the pool may
		/// grow.
		/// </summary>
		public static UdpUser[] AllUsers
		{
			get {
				lock (clientListLocker) {
					return clientPool.ToArray();
				}
			}
		}

		/// <summary>
		/// CompareExchange lets exactly one caller claim a given free user. When none is free, a
		/// new user is added already marked in use; users are never removed from the pool.
		/// </summary>
		static UdpUser GetFreeUser { 
			get {
				var cList = AllUsers;
				foreach (var c in cList) { if (Interlocked.CompareExchange(ref c.Use, 1, 0) == 0) {
						return c;
					} 
				}
				var user = new UdpUser { Use = 1 };
				lock (clientListLocker) {
					clientPool.Add(user);
				}
				return user;
			}
		}

		/// <summary>
		/// This returns true only when comSeq is strictly greater than lastSeq. An equal value
		/// returns false, so a repeated datagram is not executed twice. A negative comSeq after a
		/// positive lastSeq is compared by its wrapped distance from lastSeq.
		/// </summary>
		private static bool checkSequence(int lastSeq, int comSeq)
		{
			if (lastSeq > 0 && comSeq < 0) {
				// Example: lastSeq int.MaxValue and comSeq int.MinValue give an unchecked
				// difference of 1, so the wrapped value counts as newer.
				return unchecked(comSeq - lastSeq) > 0;
			}
			return (comSeq > lastSeq);
		}

		static System.Timers.Timer checkTimer = null;

		/// <summary>
		/// On release the user is cleared before Use goes back to 0, so whoever claims it next gets
		/// an empty user.
		/// </summary>
		private static void CheckUser(UdpUser user)
		{
			if (user.Use == 1) {
				if (DateTime.Now.Ticks - user.LastPingTick > IDLE_INTERVAL) {
					// Marking the user idle restarts LastPingTick, so the release interval counts
					// from this point.
					Interlocked.Exchange(ref user.LastPingTick, DateTime.Now.Ticks);
					Interlocked.Exchange(ref user.Use, 2);
				}
			} else if(user.Use == 2) {
				if (DateTime.Now.Ticks - user.LastPingTick > RELEASE_INTERVAL) {
					user.Clear();
					Interlocked.Exchange(ref user.Use, 0);
				}
			}
		}

		public static void Start(string ip, int port)
		{
			server.OnRead = onRead;
			server.Start(ip, port);

			checkTimer = new System.Timers.Timer();
			checkTimer.Interval = 1000;
			checkTimer.Elapsed += onCheckTimer;
			checkTimer.Start();
		}

		/// <summary>
		/// Sends to each active user that has a server. The sequence comes from the command's
		/// counter when SelfSequence is set, otherwise from the counter shared by all UdpUser
		/// instances.
		/// </summary>
		public static void SendCommand(ITPCommand com)
		{
			EComFlag fl = EComFlag.None;
			if (com.SelfSequence) fl |= EComFlag.SelfSequence;
			if (com.Async) fl |= EComFlag.Async;
			if (com.NeedConfirm) fl |= EComFlag.ComConfirm;
			if (com.SendAll) fl |= EComFlag.SendAll;
			var uList = AllUsers;
			for (int i=0;i<uList.Length;i++) {
				if (uList[i].Use == 1 && uList[i].Server != null) {
					int comSeq;
					if (com.SelfSequence) comSeq = com.GetNewSequence;
					else comSeq = uList[i].GetNewSequence;
					var d = UdpProtocol.BuildData(fl, comSeq, com);
					uList[i].Server.Send(uList[i].Addr, d);
				}
			}
		}

		/// <summary>
		/// Relays to every active user except the one at addr, compared by address text and port.
		/// The argument order selects this overload rather than the single-target one below.
		/// </summary>
		public static void SendData(byte[] b, IPEndPoint addr)
		{
			var uList = AllUsers;
			for (int i = 0; i < uList.Length; i++) {
				if (uList[i].Use == 1 && uList[i].Server != null) {
					if (uList[i].Addr.Address.ToString() != addr.Address.ToString() || uList[i].Addr.Port != addr.Port) {
						uList[i].Server.Send(uList[i].Addr, b);
					}
				}
			}
		}

		/// <summary>
		/// Sends only to the first active user whose address and port match addr.
		/// </summary>
		public static void SendData(IPEndPoint addr, byte[] b)
		{
			var uList = AllUsers;
			for (int i = 0; i < uList.Length; i++) {
				if (uList[i].Use == 1 && uList[i].Server != null) {
					if (uList[i].Addr.Address.ToString() == addr.Address.ToString() && uList[i].Addr.Port == addr.Port) {
						uList[i].Server.Send(uList[i].Addr, b);
						return;
					}
				}
			}
		}

		/// <summary>
		/// A datagram from an unknown endpoint claims a user, whose ConnectionID becomes the tick
		/// of first contact. A null payload only registers or refreshes the user. Only users with
		/// Use 1 are matched, so an endpoint whose user went idle claims a new one.
		/// </summary>
		private unsafe static void onRead(UDPServer srv, IPEndPoint addr, byte[] data)
		{
			UdpUser client = null;
			var cList = AllUsers;
			for (int i = 0; i < cList.Length; i++) {
				if (cList[i].Use == 1 && cList[i].Addr != null) {
					if (cList[i].Addr.Address.ToString() == addr.Address.ToString() && cList[i].Addr.Port == addr.Port) {
						client = cList[i];
						client.LastPingTick = DateTime.Now.Ticks;
						break;
					}
				}
			}
			if (client == null) {
				client = GetFreeUser;
				client.LastPingTick = DateTime.Now.Ticks;
				client.ConnectionID = client.LastPingTick;
				client.Server = srv;
				client.Addr = addr;
			}
			if (data == null) return;
			var comData = new UdpComData(data);

			if (OnLog != null) {
				string kindFlag = comData.IsCommand ? "1" : comData.IsConfirm ? "2" : "0";
				string confirmFlag = comData.IsNeedConfirm ? "1" : "0";
				string selfSequenceFlag = comData.IsSelfSequence ? "1" : "0";
				string asyncFlag = comData.IsAsync ? "1" : "0";
				string sendAllFlag = comData.IsSendAll ? "1" : "0";
				string length = data.Length.ToString("000");
				OnLog("Server: Received data length = " + length + " Flags = " + kindFlag + confirmFlag + selfSequenceFlag + asyncFlag + sendAllFlag + " Sequence = " + comData.Sequence + " ComID = " + comData.ComID + " ID = " + comData.ID);
			}

			if (comData.IsConfirm) {
				// Confirmations are matched by ID, which spans bytes 1..8 of the datagram.
				Confirm.DelConfirm(comData.ID);
				if (OnLog != null) OnLog("Server: Command Confirmation ComID = " + comData.ComID);
			} else {
				if (comData.IsNeedConfirm) {
					// The confirmation goes out before the command is checked or executed, so a
					// command later rejected as out of order is still confirmed.
					SendData(client.Addr, UdpProtocol.BuildConfirmation(comData.ComID, comData.Sequence));
					if (OnLog != null) OnLog("Server: Need Confirm for ComID = " + comData.ComID + " Sequence = " + comData.Sequence + " sended.");
				}

				var com = UdpProtocol.GetCommand(data);

				if (com != null) {
					// Async commands skip the sequence check and run on arrival.
					if (comData.IsAsync) {
						var command = ComDsp.DeserializeCommand(com);
						if (OnLog != null) OnLog("Server: Command " + command.CommandName + " received ");
						command.Client = client;
						if (comData.IsSendAll) {
							int newSeq = command.GetNewSequence;
							// The relayed copy gets a fresh sequence written in place over bytes
							// 1..4. com was copied out of data earlier, so the command body is
							// unaffected.
							fixed (byte* p = &(data[1])) {
								*(int*)p = newSeq;
							}
							SendData(data, addr);
							if (OnLog != null) OnLog("Server: Command " + command.CommandName + " Sendeed to All Users in group.");
						}

						ComDsp.ExecuteCommand(command, null);
						if (OnLog != null) OnLog("Server: Command " + command.CommandName + " Async executed.");
					} else {
						if (comData.IsSelfSequence) {
							var command = ComDsp.DeserializeCommand(com);
							command.Client = client;
							// For self-sequenced commands, ordering is tracked on the deserialized
							// command's LastSequence rather than on the user.
							bool inOrder = checkSequence(command.LastSequence, comData.Sequence);
							if (inOrder) {
								if (comData.IsSendAll) {
									int newSeq = command.GetNewSequence;
									fixed (byte* p = &(data[1])) {
										*(int*)p = newSeq;
									}
									SendData(data, addr);
									if (OnLog != null) OnLog("Server: Command " + command.CommandName + " Sendeed to All Users in group.");
								}
								command.LastSequence = comData.Sequence;
								ComDsp.ExecuteCommand(command, null);
								if (OnLog != null) OnLog("Server: Command " + command.CommandName + " ComSequence executed.");
							} else {
								if (OnLog != null) OnLog("Server: Command " + command.CommandName + " Failed ComSequence <= LastSequence. " + comData.Sequence + " <= " + command.LastSequence);
							}
						} else {
							// The user's own LastSequence is checked and advanced before relaying
							// and execution, so a duplicate or older datagram is only logged.
							if (checkSequence(client.LastSequence, comData.Sequence)) {
								client.LastSequence = comData.Sequence;
								if (comData.IsSendAll) {
									int newSeq = client.GetNewSequence;
									fixed (byte* p = &(data[1])) {
										*(int*)p = newSeq;
									}
									SendData(data, addr);
									if (OnLog != null) OnLog("Server: Command Sended to All Users in group.");
								}
								var command = ComDsp.DeserializeCommand(com);
								command.Client = client;
								ComDsp.ExecuteCommand(command, null);
								if (OnLog != null) OnLog("Server: Command " + command.CommandName + " ServerSequence executed.");
							} else {
								if (OnLog != null) OnLog("Server: Command Failed ServerSequence <= LastSequence. " + comData.Sequence + " <= " + client.LastSequence);
							}
						}
					}
				} else {
					// Reached by non-confirmation datagrams of 5 bytes or fewer.
					Error.AddError("Garbage Data length = " + data.Length, "");
				}
			}
		}

		/// <summary>
		/// The timer is stopped while users are checked and restarted in finally, so checks never
		/// overlap, even when a pass takes longer than the interval.
		/// </summary>
		private static void onCheckTimer(object sender, ElapsedEventArgs e)
		{
			checkTimer.Stop();
			try {
				var uList = AllUsers;
				foreach (var u in uList) {
					CheckUser(u);
				}
			} finally {
				checkTimer.Start();
			}
		}

	}
}
