/*
 * Represents one remote endpoint in UdpComServer's pool, holding its address, last activity tick
 * and the UDPServer to reply through. It sends commands framed by UdpProtocol. Use holds the pool
 * state that UdpComServer claims and releases, and Clear resets the per-connection fields before a
 * release.
 */
namespace LogicEngine {
	using System.Net;

	public class UdpUser : ITPConnection {
		/// <summary>
		/// Starts as the any-address endpoint with port 0 until UdpComServer stores the sender's
		/// endpoint.
		/// </summary>
		public IPEndPoint Addr = new IPEndPoint(IPAddress.Any, 0);
		public long LastPingTick;
		public UDPServer Server;

		/// <summary>
		/// The counter is static: every UdpUser draws from one shared counter, and Clear on any
		/// user resets it for all users. The last sequence received is each user's own.
		/// </summary>
		static int currNewSequence;
		int lastSequence;
		public int GetNewSequence { 
			get { return System.Threading.Interlocked.Increment(ref currNewSequence); } 
		}

		public int LastSequence { 
			get {return lastSequence;} 
			set {System.Threading.Interlocked.Exchange(ref lastSequence, value);}
		}

		/// <summary>
		/// 0 means free, 1 active and 2 idle; UdpComServer changes it with Interlocked calls.
		/// </summary>
		public int Use;

		public long ConnectionID { get; set; }
		public long UserID { get; set; }
		public string RemoteIP { get { return Addr.Address.ToString(); } }
		public object Data { get; set; }
		public void Clear()
		{
			currNewSequence = 0;
			lastSequence = 0;
			LastPingTick = 0;
			ConnectionID = 0;
			UserID = 0;
			Data = null;
			Server = null;
		}

		public void SendCommand(ITPCommand com)
		{
			if (Server != null) {
				int comSeq;
				if (com.SelfSequence) comSeq = com.GetNewSequence;
				else comSeq = GetNewSequence;
				EComFlag fl = EComFlag.None;
				if (com.SelfSequence) fl |= EComFlag.SelfSequence;
				if (com.Async) fl |= EComFlag.Async;
				if (com.NeedConfirm) fl |= EComFlag.ComConfirm;
				if (com.SendAll) fl |= EComFlag.SendAll;
				var d = UdpProtocol.BuildData(fl, comSeq, com);
				Server.Send(Addr, d);
			}
		}

		/// <summary>
		/// Uses the given flags unchanged. When ComConfirm is set, the frame is registered with
		/// Confirm, with sendData as its send callback, before the first send.
		/// </summary>
		public void SendCommand(ITPCommand com, EComFlag comFlags)
		{
			if (Server != null) {
				int comSeq;
				if ((comFlags & EComFlag.SelfSequence) != 0) comSeq = com.GetNewSequence;
				else comSeq = GetNewSequence;
				var d = UdpProtocol.BuildData(comFlags, comSeq, com);
				if (comFlags.HasFlag(EComFlag.ComConfirm)) UdpComServer.Confirm.AddConfirmList(com.CommandID, comSeq, d, this.Addr, null, sendData);
				Server.Send(Addr, d);
			}
		}

		private void sendData(IPEndPoint addr, byte[] data)
		{
			Server.Send(addr, data);
		}

		public void SendAnswer(ITPCommand com, int comSequence)
		{

		}

		public ITPCommand SendRequest(ITPCommand data, int timeOut, ITPCommand answerCommand)
		{
			return null;
		}
	}
}
