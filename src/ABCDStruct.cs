/*
 * Four unsigned 32-bit fields laid out sequentially in declaration order.
 */
using System.Runtime.InteropServices;

namespace LogicEngine
{
	[ComVisible(false), StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct ABCDStruct
	{
		public uint A;
		public uint B;
		public uint C;
		public uint D;
	}
}
