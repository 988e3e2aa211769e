/*
 * Decodes a received datagram header. Byte 0 is read as EComFlag bits, Sequence comes from bytes
 * 1..4 and ComID from bytes 5..8, while ID reads bytes 1..8 as one long.
 */
namespace LogicEngine
{
	public struct UdpComData
	{
		public bool IsCommand;
		public bool IsConfirm;
		public bool IsNeedConfirm;
		public bool IsSelfSequence;
		public bool IsSendAll;
		public bool IsAsync;

		public int Sequence;
		public int ComID;
		public long ID;

		public unsafe UdpComData(byte[] comData)
		{
			// Shorter input is zero-padded to 9 bytes so every read stays in range.
			if (comData.Length < 9) {
				var padded = new byte[9];
				System.Array.Copy(comData, padded, comData.Length);
				comData = padded;
			}
			var fl = (EComFlag)(comData[0]);
			IsConfirm = fl.HasFlag(EComFlag.TypeConfirm);
			IsCommand = !IsConfirm;
			IsNeedConfirm = fl.HasFlag(EComFlag.ComConfirm);
			IsSelfSequence = fl.HasFlag(EComFlag.SelfSequence);
			IsSendAll = fl.HasFlag(EComFlag.SendAll);
			IsAsync = fl.HasFlag(EComFlag.Async);
			fixed(byte* p = &comData[1]){
				ID = *(long*)p;
			}
			fixed (byte* p = &comData[1]) {
				Sequence = *(int*)p;
			}
			fixed (byte* p = &comData[5]) {
				ComID = *(int*)p;
			}
		}
	}
}
