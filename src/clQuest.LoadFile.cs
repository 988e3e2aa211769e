/*
 * Both methods wrap the file in a FileStringLoader and pass it to the loader-based Load, silently
 * doing nothing when the file is absent.
 */
using System.IO;

namespace LogicEngine
{
	public partial class clQuest:BaseObject, ISerializeBin, ILoggable
	{
	    public override void Load(string fileName,ProgressCalc prg=null){
	      if(File.Exists(fileName))
	      {
          // The whole file is read into memory before parsing.
          byte[] b=File.ReadAllBytes(fileName);
	          using(FileStringLoader mem = new FileStringLoader(b,prg))
	          {
              Load(mem);
	          }
	        }
	    }
	    
     public override void LoadStr(string fileName,ProgressCalc prg=null)
	    {
	      if(File.Exists(fileName))
	      {
	          // Unlike Load, this passes the path to the loader rather than the bytes.
	          using(FileStringLoader mem = new FileStringLoader(fileName,prg))
	          {
              Load(mem);
            }
	      }
	    }

  
	
	}
}
