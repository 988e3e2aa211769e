/*
 * Both methods load this character from a file by wrapping it in a FileStringLoader and passing
 * that to Load; if the file does not exist, they do nothing.
 */
using System.IO;


namespace LogicEngine
{
    public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
    {
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // Here the whole file is read into memory first, whereas LoadStr hands the loader
                // the path instead.
                byte[] b = File.ReadAllBytes(fileName);
                // The using block disposes the loader once Load returns or throws.
                using (FileStringLoader fl = new FileStringLoader(b, prg))
                {
                    this.Load(fl);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader fl = new FileStringLoader(fileName, prg))
                {
                    this.Load(fl);
                }
            }
        }        
    }
}
