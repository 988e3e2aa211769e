/*
 * Builds and splits the datagram frame read by UdpComData: byte 0 holds the flags, bytes 1..4 the
 * sequence in native byte order, and the remaining bytes the serialized command.
 */
namespace LogicEngine
{
	using System;

	public static class UdpProtocol
	{
		public static byte[] GetCommand(byte[] data)
		{
			if (data != null && data.Length > 5) {
				var comData = new byte[data.Length - 5];
				Array.Copy(data, 5, comData, 0, comData.Length);
				return comData;
			}
			return null;
		}

		public static unsafe byte[] BuildData(EComFlag flags, int sequence, ITPCommand com)
		{
			var cd = com.Serialize();
			var d = new byte[cd.Length + 5];
			d[0] = (byte)flags;
			fixed (byte* p = &d[1]) {
				*(int*)p = sequence;
			}
			Array.Copy(cd, 0, d, 5, cd.Length);
			return d;
		}

		/// <summary>
		/// A confirmation frame is 9 bytes with no command body; comID lands at bytes 5..8, where
		/// UdpComData reads ComID.
		/// </summary>
		public static unsafe byte[] BuildConfirmation(int comID, int sequence)
		{
			var d = new byte[9];
			d[0] = 1;
			fixed (byte* p = &d[1]) {
				*(int*)p = sequence;
			}
			fixed (byte* p = &d[5]) {
				*(int*)p = comID;
			}
			return d;
		}
	}
}
