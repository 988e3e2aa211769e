using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace LogicEngine
{
    public static class Utils
    {
        private const ulong FnvOffset = 14695981039346656037UL;
        private const ulong FnvPrime = 1099511628211UL;

        #region Field keys
        /// <summary>
        /// Keys of the version-safe field readers: a 64-bit FNV-1a hash in hex, the same in every
        /// process. Keys made from names start with "S" and keys made from numbers start with "N",
        /// so the two keys a reader registers for one field never collide with each other.
        /// </summary>
        public static string GetHash(string text)
        {
            return "S" + Fnv(FnvOffset, text).ToString("X16");
        }

        /// <summary>
        /// Key of a field from its name and type. A zero char between them keeps ("ab", "c") and
        /// ("a", "bc") apart.
        /// </summary>
        public static string GetHash(this string name, string type)
        {
            return "S" + Fnv(FnvOffset, name + "\0" + type).ToString("X16");
        }

        /// <summary>
        /// Key of a field from its precomputed class and field numbers.
        /// </summary>
        public static string GetHash(long classHash, long fieldHash)
        {
            ulong h = FnvOffset;
            for (int i = 0; i < 64; i += 8) h = (h ^ (byte)(classHash >> i)) * FnvPrime;
            for (int i = 0; i < 64; i += 8) h = (h ^ (byte)(fieldHash >> i)) * FnvPrime;
            return "N" + h.ToString("X16");
        }

        public static string GetHash(long classHash, int fieldHash)
        {
            return GetHash(classHash, (long)fieldHash);
        }

        public static string GetHash(ulong classHash, ulong fieldHash)
        {
            return GetHash(unchecked((long)classHash), unchecked((long)fieldHash));
        }

        private static ulong Fnv(ulong h, string text)
        {
            foreach (char c in text)
            {
                h = (h ^ (byte)c) * FnvPrime;
                h = (h ^ (byte)(c >> 8)) * FnvPrime;
            }
            return h;
        }
        #endregion

        #region Compression
        public static byte[] CompressData(this byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(ms, CompressionMode.Compress))
                    zip.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static byte[] DecompressData(this byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                zip.CopyTo(ms);
                return ms.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// The folder of the running program, ending in a directory separator, so file names can
        /// be appended directly.
        /// </summary>
        public static string GetCurrAppDir()
        {
            string dir = AppContext.BaseDirectory;
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString())) dir += Path.DirectorySeparatorChar;
            return dir;
        }

        /// <summary>
        /// " line N" for the frame that threw, or an empty string when the build has no line
        /// information.
        /// </summary>
        public static string GetLineNum(Exception e)
        {
            StackFrame frame = new StackTrace(e, true).GetFrame(0);
            int line = frame == null ? 0 : frame.GetFileLineNumber();
            return line == 0 ? "" : " line " + line;
        }

        public static string Base64Decode(string data)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(data));
        }

        public static int GetMin(this int a, int b)
        {
            return a < b ? a : b;
        }
    }
}
