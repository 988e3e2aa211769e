/*
 * Applies a partial override from text read by GStringReader. LoadMod finds the clHealthItem
 * object under the root and copies only the fields it contains, leaving the others untouched.
 * InitMod parses the same way, but its ReadItem overload applies no fields. Both free the root
 * object in a finally block, so it is released whether or not applying the fields throws.
 */
using System;

namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public void LoadMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var srr = sr.RootObject.ReadObject("clHealthItem");
                    try
                    {
                        // A missing object, or one with no fields, changes nothing.
                        if (srr != null && srr.Fields != null && srr.Fields.Count > 0)
                        {
                            LoadMod(srr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }


        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            // Each field is checked with Exists, so a mod that lists only Damage changes only
            // Damage.
            if (sr.Exists("Hour")) Hour = sr.ReadInt32("Hour");
            if (sr.Exists("Health")) Health = sr.ReadInt32("Health");
            if (sr.Exists("Damage")) Damage = sr.ReadInt32("Damage");
        }

        public void InitMod(string data)
        {
            using (var sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var srr = sr.RootObject.ReadObject("clHealthItem");
                    try
                    {
                        if (srr != null && srr.Fields != null && srr.Fields.Count > 0)
                        {
                            InitMod(srr);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
        }
    }
}
