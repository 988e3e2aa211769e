/*
 * Both methods build a FileStringLoader from a file path and hand it to another Load overload; a
 * missing file is skipped silently.
 */
using System;
using System.IO;

namespace LogicEngine
{
    public static partial class SM
    {
        public static void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // The whole file is read into memory before the loader is created.
                byte[] all = File.ReadAllBytes(fileName);
                using (FileStringLoader sl = new FileStringLoader(all, prg))
                {
                    Load(sl);
                }
            }
        }

        public static void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if(File.Exists(fileName))
            {
                // Unlike Load, this passes the path itself to the loader instead of the file's
                // bytes.
                using(FileStringLoader fsl = new FileStringLoader(fileName, prg))
                {
                    Load(fsl);
                }
            }
        }
    }
}
