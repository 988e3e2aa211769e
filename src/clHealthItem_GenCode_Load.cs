/*
 * Reads the object from the item-stream text format written by Save, through FileStringLoader.
 * Load(FileStringLoader) reads items until end of file or an 'E' item and matches each one by its
 * hex FieldID. A field typed Int is parsed with AsInt; a field of any other type is skipped by
 * reading ahead to the 'E' item with the same FieldID. Save writes only non-zero fields, so a
 * field it omitted is absent from the stream and keeps whatever value the object already had.
 */
namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        //File load/save
        public void Load(string fileName, ProgressCalc prg = null)
        {
            // LoadStr below differs only in passing the path, rather than the file's bytes, to
            // FileStringLoader.
            if (System.IO.File.Exists(fileName))
            {
                var data = System.IO.File.ReadAllBytes(fileName);
                using (var sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }

        public void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (System.IO.File.Exists(fileName))
            {
                using (var sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        public void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var item = sr.Read();
                // The 'O' header item matches no case and is passed over; the first 'E' at this
                // level is the object's closing item, so reading stops there with the loader
                // positioned after it.
                if (item.Mode == 'E') return;
                switch (item.FieldID)
                {
                    case "7AC3BE5A4706B39A": // Hour
                        if (item.FieldType == "Int")
                        {
                            var fs = item;
                            if (!(fs.Mode == 'E' && fs.FieldID == "7AC3BE5A4706B39A")) Hour = fs.AsInt();
                        }
                        else
                        {
                            // A non-Int item is treated as the start of a nested block: items are
                            // read until the 'E' with the same FieldID or end of file, consuming
                            // the block without assigning Hour.
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7AC3BE5A4706B39A") ) do {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || item.FieldID != "7AC3BE5A4706B39A") && !sr.EndFile) ;
                        }
                        break;

                    // Health and Damage repeat the Hour pattern, each with its own FieldID.
                    case "2AC3BE61DC06B4BC": // Health
                        if (item.FieldType == "Int")
                        {
                            var fs = item;
                            if (!(fs.Mode == 'E' && fs.FieldID == "2AC3BE61DC06B4BC")) Health = fs.AsInt();
                        }
                        else
                        {
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "2AC3BE61DC06B4BC") ) do {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || item.FieldID != "2AC3BE61DC06B4BC") && !sr.EndFile) ;
                        }
                        break;

                    case "7EC4B7DE6504734F": // Damage
                        if (item.FieldType == "Int")
                        {
                            var fs = item;
                            if (!(fs.Mode == 'E' && fs.FieldID == "7EC4B7DE6504734F")) Damage = fs.AsInt();
                        }
                        else
                        {
                            if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7EC4B7DE6504734F") ) do {
                                item = sr.Read();
                            } while ((item.Mode != 'E' || item.FieldID != "7EC4B7DE6504734F") && !sr.EndFile) ;
                        }
                        break;
                }
            }
        }
    }
}
