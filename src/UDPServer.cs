namespace LogicEngine
{
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;

	/// <summary>
	/// A UDP socket bound to one local endpoint. Every datagram that arrives is handed to OnRead
	/// with its sender, on a background receive thread, so a reply can be sent back with Send.
	/// </summary>
	public class UDPServer
	{
		public DOnUdpServerRead OnRead;

		UdpClient udp;
		Thread readThread;

		public void Start(string ip, int port)
		{
			udp = new UdpClient(new IPEndPoint(IPAddress.Parse(ip), port));
			readThread = new Thread(readLoop) { IsBackground = true };
			readThread.Start();
		}

		public void Send(IPEndPoint addr, byte[] data)
		{
			try {
				udp.Send(data, data.Length, addr);
			} catch (Exception e) {
				Error.AddError(e);
			}
		}

		private void readLoop()
		{
			while (true) {
				var from = new IPEndPoint(IPAddress.Any, 0);
				byte[] data;
				try {
					data = udp.Receive(ref from);
				} catch (SocketException e) {
					// A reset reported for an earlier send to a closed port ends only that receive.
					if (e.SocketErrorCode == SocketError.ConnectionReset) continue;
					Error.AddError(e);
					return;
				} catch (ObjectDisposedException) {
					return;
				}
				try {
					if (OnRead != null) OnRead(this, from, data);
				} catch (Exception e) {
					Error.AddError(e);
				}
			}
		}
	}
}
