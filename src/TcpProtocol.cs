using System;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// Frame layout, all integers in native byte order:
    /// bytes 0..3 the signature FRAME_SIGNATURE, 4..7 the body length (the 8-byte command ID plus
    /// the payload), 8..11 the command number, 12 the flags (bit 0 marks an answer), 13..15 zero;
    /// then 16..23 the command ID and from 24 on the payload. A frame with no payload carries only
    /// its command ID, as the ping does.
    /// </summary>
    public static class TcpProtocol
    {
        const int FRAME_SIGNATURE = 0x4D465054;
        const int HEADER_SIZE = 16;
        const int ID_SIZE = 8;

        static int lastComNum;

        /// <summary>
        /// A new command number on every read, for matching an answer to its request.
        /// </summary>
        public static int GetComNum
        {
            get { return Interlocked.Increment(ref lastComNum); }
        }

        public static byte[] BuildComID(long comID)
        {
            return BuildCommand(comID, null);
        }

        public static byte[] BuildCommand(long comID, byte[] data, int comNum = 0, byte comFlags = 0)
        {
            int dataLength = data == null ? 0 : data.Length;
            var frame = new byte[HEADER_SIZE + ID_SIZE + dataLength];
            Buffer.BlockCopy(BitConverter.GetBytes(FRAME_SIGNATURE), 0, frame, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(ID_SIZE + dataLength), 0, frame, 4, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(comNum), 0, frame, 8, 4);
            frame[12] = comFlags;
            Buffer.BlockCopy(BitConverter.GetBytes(comID), 0, frame, HEADER_SIZE, ID_SIZE);
            if (dataLength > 0) Buffer.BlockCopy(data, 0, frame, HEADER_SIZE + ID_SIZE, dataLength);
            return frame;
        }

        /// <summary>
        /// The command ID of the frame at the start of buf, or 0 while that frame's ID has not
        /// fully arrived or buf does not start with a frame.
        /// </summary>
        public static long GetComID(byte[] buf)
        {
            if (buf == null || buf.Length < HEADER_SIZE + ID_SIZE || BitConverter.ToInt32(buf, 0) != FRAME_SIGNATURE) return 0;
            return BitConverter.ToInt64(buf, HEADER_SIZE);
        }

        /// <summary>
        /// Takes the first whole frame off buf and returns true; data is its payload, or null for
        /// a frame without one. Returns false while the frame is incomplete. Bytes that do not
        /// start with a frame are dropped, with log saying so, and true is returned.
        /// </summary>
        public static bool GetCommand(ref byte[] buf, out byte[] data, out int comNum, out byte comFlags, out string log)
        {
            data = null;
            comNum = 0;
            comFlags = 0;
            log = null;
            if (buf == null || buf.Length < HEADER_SIZE) return false;
            int bodyLength = BitConverter.ToInt32(buf, 4);
            if (BitConverter.ToInt32(buf, 0) != FRAME_SIGNATURE || bodyLength < ID_SIZE)
            {
                log = "TcpProtocol: " + buf.Length + " bytes without a frame header dropped";
                buf = new byte[0];
                return true;
            }
            if (buf.Length - HEADER_SIZE < bodyLength) return false;

            comNum = BitConverter.ToInt32(buf, 8);
            comFlags = buf[12];
            if (bodyLength > ID_SIZE)
            {
                data = new byte[bodyLength - ID_SIZE];
                Buffer.BlockCopy(buf, HEADER_SIZE + ID_SIZE, data, 0, data.Length);
            }
            var rest = new byte[buf.Length - HEADER_SIZE - bodyLength];
            Buffer.BlockCopy(buf, HEADER_SIZE + bodyLength, rest, 0, rest.Length);
            buf = rest;
            return true;
        }
    }
}
