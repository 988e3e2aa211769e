/*
 * Writes the object in the item-stream text format that Load reads, through FileStringSaver. Save
 * emits an 'O' header item, one 'P' item per non-zero field carrying its name, type Int and hex
 * FieldID, and an 'E' item that closes the object. CalcMaxSize counts those same items into a
 * ProgressCalc so progress can be sized before writing.
 */
using System;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        //Calc struct size
        public void CalcMaxSize(ProgressCalc pc)
        {
            // Adds 1 to MaxValue for the header and 1 for the end item, plus IncMax(1) per
            // non-zero field; for example, Hour 5, Health 0, Damage 2 gives two IncMax calls.
            pc.MaxValue++;
            if (Hour != 0) pc.IncMax(1);
            if (Health != 0) pc.IncMax(1);
            if (Damage != 0) pc.IncMax(1);
            pc.MaxValue++;
        }


        public void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            byte[] data = null;
            using (var fs = new FileStringSaver(prg))
            {
                // The object hash is HashID reinterpreted as unsigned, so a HashID of -1 is
                // written as "4294967295".
                this.Save(fs, "clHealthItem", "23C3BE52CB06B171", ((UInt32)(this.GetHashCode())).ToString());
                data = fs.ToArray();
            }
            System.IO.File.WriteAllBytes(fileName, data);
        }

        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            using (var fs = new FileStringSaver(fileName, prg))
            {
                this.Save(fs, "clHealthItem", "23C3BE52CB06B171", ((UInt32)(this.GetHashCode())).ToString());
            }
        }

        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // An empty objID writes a bare header without class or field IDs, and the closing 'E'
            // item then carries an empty FieldID.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "23C3BE52CB06B171", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (Hour != 0) fs.Write(new FSItem('P') { Name = "Hour", FieldType = "Int", FieldID = "7AC3BE5A4706B39A", Value = Hour.ToString() });
            if (Health != 0) fs.Write(new FSItem('P') { Name = "Health", FieldType = "Int", FieldID = "2AC3BE61DC06B4BC", Value = Health.ToString() });
            if (Damage != 0) fs.Write(new FSItem('P') { Name = "Damage", FieldType = "Int", FieldID = "7EC4B7DE6504734F", Value = Damage.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }
    }
}
