/*
 * Converts the object to and from the tagged text format of GStringWriter and GStringReader.
 * Serialize writes an object tag, a ClassID field and all three values, whether zero or not. The
 * static Deserialize reads the tagged object back into a new instance and fills it only when the
 * stored ClassID matches. With isStatic set, a StaticObjectID field also registers the instance in
 * ClassCreator.AllStaticObjects.
 */
using System;


namespace LogicEngine
{
    public partial class clHealthItem : ISerializeBin
    {
        public string Serialize(string tag_name)
        {
            // An empty tag name falls back to the class name, here and in Deserialize, so both
            // sides agree when no tag is given.
            if (tag_name == "") tag_name = "clHealthItem";
            using (var saver = new GStringWriter())
            {
                this.Serialize(saver, tag_name);
                return saver.ToString();
            }
        }

        public void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clHealthItem";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);

            sw.WriteField("ClassID", 2577112674588864881L); //TagHash ClassID

            sw.WriteField("Hour", Hour);
            sw.WriteField("Health", Health);
            sw.WriteField("Damage", Damage);

            sw.WriteEndObject(tag_name);
        }

        public static clHealthItem Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clHealthItem";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var srr = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (srr != null && srr.Fields != null && srr.Fields.Count > 0)
                        {
                            var retVal = new clHealthItem();
                            long cid = srr.ReadInt64("ClassID");
                            // On a ClassID mismatch the method still returns the new object, with
                            // zero values; null comes back only when the root or the tagged object
                            // is missing or has no fields.
                            if (cid == 2577112674588864881L) retVal.Deserialize(srr, isStatic);
                            return retVal;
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
            return null;
        }

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            if (sr != null)
            {
                if (sr.Exists("StaticObjectID") && isStatic)
                {
                    this.clHealthItem_ObjectID = sr.ReadInt64("StaticObjectID");
                    // Only a non-zero ID not already present is registered, so the first instance
                    // loaded with a given ID stays in the table.
                    if (this.clHealthItem_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(this.clHealthItem_ObjectID)) ClassCreator.AllStaticObjects[this.clHealthItem_ObjectID] = this;
                }
                // Unlike LoadMod, the three fields are read without Exists checks.
                Hour = sr.ReadInt32("Hour");
                Health = sr.ReadInt32("Health");
                Damage = sr.ReadInt32("Damage");
            }
        }
    }
}
