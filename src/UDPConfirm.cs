namespace LogicEngine
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Timers;

	/// <summary>
	/// Datagrams sent with ComConfirm wait here until the peer confirms them. Each is keyed like
	/// UdpComData.ID, the sequence in the low 32 bits and the command ID in the high 32 bits, and
	/// is sent again every RESEND_INTERVAL ms until DelConfirm removes it or MAX_RESENDS is spent.
	/// </summary>
	public class UDPConfirm
	{
		const int RESEND_INTERVAL = 500;
		const int MAX_RESENDS = 10;

		class ConfirmItem
		{
			public byte[] Data;
			public IPEndPoint Addr;
			public DUdpSend Send;
			public DUdpSendTo SendTo;
			public int Resends;
		}

		Dictionary<long, ConfirmItem> confirmList = new Dictionary<long, ConfirmItem>();
		object listLocker = new object();
		Timer resendTimer;

		/// <summary>
		/// sendTo is used when given, with addr; otherwise send, for a connection with one peer.
		/// </summary>
		public void AddConfirmList(int comID, int sequence, byte[] data, IPEndPoint addr, DUdpSend send, DUdpSendTo sendTo)
		{
			long id = (uint)sequence | ((long)comID << 32);
			lock (listLocker) {
				confirmList[id] = new ConfirmItem { Data = data, Addr = addr, Send = send, SendTo = sendTo };
				if (resendTimer == null) {
					resendTimer = new Timer(RESEND_INTERVAL);
					resendTimer.Elapsed += onResendTimer;
					resendTimer.Start();
				}
			}
		}

		public void DelConfirm(long id)
		{
			lock (listLocker) {
				confirmList.Remove(id);
			}
		}

		private void onResendTimer(object sender, ElapsedEventArgs e)
		{
			resendTimer.Stop();
			try {
				var due = new List<ConfirmItem>();
				lock (listLocker) {
					foreach (var id in new List<long>(confirmList.Keys)) {
						var item = confirmList[id];
						if (++item.Resends > MAX_RESENDS) {
							confirmList.Remove(id);
							Error.AddError("UDPConfirm: no confirmation for ID = " + id);
						} else due.Add(item);
					}
				}
				// Sent outside the lock, so a confirmation arriving meanwhile is not held up.
				foreach (var item in due) {
					if (item.SendTo != null) item.SendTo(item.Addr, item.Data);
					else if (item.Send != null) item.Send(item.Data);
				}
			} finally {
				resendTimer.Start();
			}
		}
	}
}
