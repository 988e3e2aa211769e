/*
 * Adds a record-based save path and a tagged text path to clAbilityMod. Save writes a stream of
 * FSItem records: an 'O' opener, 'P' field records and an 'E' closer. Load consumes these records
 * up to the closer and matches fields by fixed field ID strings, and CalcMaxSize counts the same
 * records in advance for a ProgressCalc. Serialize and Deserialize use GStringWriter and
 * GStringReader, while LoadMod and InitMod overlay selected values from such text onto an existing
 * object. In every path a nested object is written as a static ID, as a hash reference, or in full
 * on first occurrence, with a per-writer set and a per-reader map keeping shared instances shared.
 */
using System;
using System.IO;
using LogicEngine;

namespace LogicEngine
{
	public partial class clAbilityMod : ISerializeBin 
	{
	  /// <summary>
	  /// In the binary writers shown, a nonzero static ID makes a reference write -2 and the ID
	  /// instead of the object's body.
	  /// </summary>
	  public long Static_ObjectID { get { return clAbilityMod_ObjectID; } }
	  /// <summary>
	  /// Adds to pc the number of FSItem records Save will write for this object. That is one for
	  /// the opener and one for the closer, one per scalar Save does not omit, one per static or
	  /// repeated reference, and the recursive count for a nested object seen for the first time.
	  /// Example: Priority 5, Chance 100, Safe true and all references null give 2 + 3 = 5.
	  /// </summary>
	  public void CalcMaxSize(ProgressCalc pc)
	  {
		pc.MaxValue++;
	    if (Priority != 0)
          pc.IncMax(1);
	    if (Chance != 0)
          pc.IncMax(1);
	    if (Safe)
          pc.IncMax(1);
	    if (AbilityItem != null)
        {
          if (AbilityItem.clAbilityItem_ObjectID != 0)
          {
            pc.IncMax(1);
          }
          else
          {
            // pc.ObjSet tracks counted objects the way fs.ObjSet tracks written ones, so a shared
            // nested object is counted in full only once, just as Save writes it in full only
            // once.
            if (!pc.ObjSet.Contains(AbilityItem.GetHashCode()))
			{
			  pc.ObjSet.Add(AbilityItem.GetHashCode());
              AbilityItem.CalcMaxSize(pc);
			}
            else
              pc.IncMax(1);
          }
        }
	    if (Owner != null)
        {
          if (Owner.BaseObject_ObjectID != 0)
          {
            pc.IncMax(1);
          }
          else
          {
            if (!pc.ObjSet.Contains(Owner.GetHashCode()))
			{
			  pc.ObjSet.Add(Owner.GetHashCode());
              Owner.CalcMaxSize(pc);
			}
            else
              pc.IncMax(1);
          }
        }
	    if (AbilityData != null)
        {
          if (AbilityData.clScriptData_ObjectID != 0)
          {
            pc.IncMax(1);
          }
          else
          {
            if (!pc.ObjSet.Contains(AbilityData.GetHashCode()))
			{
			  pc.ObjSet.Add(AbilityData.GetHashCode());
              AbilityData.CalcMaxSize(pc);
			}
            else
              pc.IncMax(1);
          }
        }
		pc.MaxValue++;
	  }
	  
	  /// <summary>
	  /// The progress total is set before the saver starts, so CalcMaxSize runs first when a
	  /// ProgressCalc is given. The whole text is built in memory and written in one call, so an
	  /// exception during Save leaves the existing file untouched.
	  /// </summary>
	  public void Save(string fileName, ProgressCalc prg = null)
	  {
	    if (prg != null)
          CalcMaxSize(prg);
		byte[] data = null;
        using (FileStringSaver stg = new FileStringSaver(prg))
        {
		  // The root record uses the class ID string as its field ID. Its hash is the HashID cast
		  // to uint and printed in decimal, so a HashID of -5 becomes "4294967291".
		  Save(stg, "clAbilityMod", "63888B7DE80609E9", ((uint)this.GetHashCode()).ToString());
		  data = stg.ToArray();
        }
		File.WriteAllBytes(fileName, data);
	  }
	  
	  /// <summary>
	  /// Passes the file name to FileStringSaver instead of writing the bytes afterwards as Save
	  /// does.
	  /// </summary>
	  public void SaveStr(string fileName, ProgressCalc prg = null)
	  {
	    if (prg != null)
          CalcMaxSize(prg);
        using (FileStringSaver stg = new FileStringSaver(fileName, prg))
        {
		  Save(stg, "clAbilityMod", "63888B7DE80609E9", ((uint)this.GetHashCode()).ToString());
        }
	  }
	  
      /// <summary>
      /// Writes one 'O' record, the field records and one 'E' record carrying objName and objID.
      /// Priority and Chance of 0 and Safe false are not written, so loading such data leaves those
      /// fields at whatever the target object already holds.
      /// </summary>
      public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	  {
        if (objID != "")
          fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "63888B7DE80609E9", FieldID = objID, KeyValue = key, Hash = objHash });
        else
          fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
        if (Priority != 0)
          fs.Write(new FSItem('P') {Name = "Priority", FieldType = "Int", FieldID = "75888B9CE4060BB5", Value = Priority.ToString() });
        if (Chance != 0)
          fs.Write(new FSItem('P') {Name = "Chance", FieldType = "Int", FieldID = "76FF0E18180A6576", Value = Chance.ToString() });
        if (Safe)
          fs.Write(new FSItem('P') {Name = "Safe", FieldType = "Bool", FieldID = "1B05AEF04F04C2CC", Value = Safe.ToString() });
        // A nested object is written in one of three ways. It becomes a 'P' record with its static
        // ID, a full nested block the first time its hash is met in fs.ObjSet, or otherwise a 'P'
        // record carrying only the hash.
        if (AbilityItem != null)
        {
          if (AbilityItem.clAbilityItem_ObjectID != 0)
          {
            fs.Write(new FSItem('P') {Name = "AbilityItem", ClassID = "3B59FE6DC544EA69", FieldType = "Class", FieldID = "03888BA448060BDB", StaticID = AbilityItem.clAbilityItem_ObjectID.ToString() });
          }
          else
          {
            if (!fs.ObjSet.Contains(AbilityItem.GetHashCode()))
			{
			  // Added before the nested Save, so a path back to the same object inside it writes a
			  // hash record and does not recurse.
			  fs.ObjSet.Add(AbilityItem.GetHashCode());
              AbilityItem.Save(fs, "AbilityItem", "03888BA448060BDB", ((uint)AbilityItem.GetHashCode()).ToString());
			}
            else
              fs.Write(new FSItem('P') {Name = "AbilityItem", Hash = ((uint)AbilityItem.GetHashCode()).ToString(), ClassID = "3B59FE6DC544EA69", FieldType = "Class", FieldID = "03888BA448060BDB" });
          }
        }
        if (Owner != null)
        {
          if (Owner.BaseObject_ObjectID != 0)
          {
            fs.Write(new FSItem('P') {Name = "Owner", ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "03888BE16D060DE3", StaticID = Owner.BaseObject_ObjectID.ToString() });
          }
          else
          {
            if (!fs.ObjSet.Contains(Owner.GetHashCode()))
			{
			  fs.ObjSet.Add(Owner.GetHashCode());
              Owner.Save(fs, "Owner", "03888BE16D060DE3", ((uint)Owner.GetHashCode()).ToString());
			}
            else
              fs.Write(new FSItem('P') {Name = "Owner", Hash = ((uint)Owner.GetHashCode()).ToString(), ClassID = "2D8241F64EB42F67", FieldType = "Class", FieldID = "03888BE16D060DE3" });
          }
        }
        if (AbilityData != null)
        {
          if (AbilityData.clScriptData_ObjectID != 0)
          {
            fs.Write(new FSItem('P') {Name = "AbilityData", ClassID = "01831EA9C855FBFE", FieldType = "Class", FieldID = "76B6A449EE07ECEC", StaticID = AbilityData.clScriptData_ObjectID.ToString() });
          }
          else
          {
            if (!fs.ObjSet.Contains(AbilityData.GetHashCode()))
			{
			  fs.ObjSet.Add(AbilityData.GetHashCode());
              AbilityData.Save(fs, "AbilityData", "76B6A449EE07ECEC", ((uint)AbilityData.GetHashCode()).ToString());
			}
            else
              fs.Write(new FSItem('P') {Name = "AbilityData", Hash = ((uint)AbilityData.GetHashCode()).ToString(), ClassID = "01831EA9C855FBFE", FieldType = "Class", FieldID = "76B6A449EE07ECEC" });
          }
        }
        // Load stops at an 'E' record, so every nested block has already written its own closer
        // before the parent writes this one.
        fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
	  }
	  
	  /// <summary>
	  /// A missing file leaves the object unchanged, and fields absent from the file are not reset.
	  /// </summary>
	  public void Load(string fileName, ProgressCalc prg = null)
	  {
		if (File.Exists(fileName))
        {
		  byte[] data = File.ReadAllBytes(fileName);
          using (FileStringLoader fs = new FileStringLoader(data, prg))
          {
            Load(fs);
          }
        }
      }
	  
	  public void LoadStr(string fileName, ProgressCalc prg = null)
	  {
		if (File.Exists(fileName))
        {
          using (FileStringLoader fs = new FileStringLoader(fileName, prg))
          {
            Load(fs);
          }
        }
      }
	  
      /// <summary>
      /// Reads records until the first 'E' or the end of the data and assigns fields by their fixed
      /// field IDs. Records with other IDs, including the root 'O' record when called from
      /// Load(fileName), fall to the default branch and are ignored. When called for a nested
      /// object, the parent has already consumed that object's 'O' record. Each nested Load
      /// consumes its own 'E', so the 'E' that ends this loop is this object's closer.
      /// </summary>
      public void Load(FileStringLoader sr)
      {
        while (!sr.EndFile)
        {
          FSItem FSI = sr.Read();
          if (FSI.Mode == 'E') return;
          switch (FSI.FieldID)
          {
            case "75888B9CE4060BB5":
              if (FSI.FieldType == "Int")
                Priority = FSI.AsInt();
              else
              {
                // A record with this field ID but an unexpected type is treated as the opener of a
                // differently shaped block. Records are discarded up to the 'E' with the same
                // field ID, or to the end of the data.
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "75888B9CE4060BB5")) && (!sr.EndFile));
              }
              break;
            case "76FF0E18180A6576":
              if (FSI.FieldType == "Int")
                Chance = FSI.AsInt();
              else
              {
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "76FF0E18180A6576")) && (!sr.EndFile));
              }
              break;
            case "1B05AEF04F04C2CC":
              if (FSI.FieldType == "Bool")
                Safe = FSI.AsBool();
              else
              {
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "1B05AEF04F04C2CC")) && (!sr.EndFile));
              }
              break;
            case "03888BA448060BDB":
              if ((FSI.FieldType == "Class") && (FSI.ClassID == "3B59FE6DC544EA69"))
              {
                // Resolution order: first a nonzero static ID found in ClassCreator.StaticObjects,
                // then a nonzero hash already known to the loader, then, for an 'O' record only, a
                // new object loaded from the records that follow. A 'P' record that matches
                // neither sets the field to null. An unparsable ID counts as 0, since TryParse
                // leaves 0 on failure.
                long staticID = 0;
                uint hash = 0;
                clAbilityItem temp = null;
                if (!String.IsNullOrEmpty(FSI.StaticID) && FSI.StaticID != "0") long.TryParse(FSI.StaticID, out staticID);
                if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID))) temp = (clAbilityItem)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!String.IsNullOrEmpty(FSI.Hash) && FSI.Hash != "0") uint.TryParse(FSI.Hash, out hash);
                  if ((hash != 0) && (sr.Exists(hash))) temp = (clAbilityItem)sr.Objects[hash];
                  else if (FSI.Mode != 'P')
                  {
                    temp = new clAbilityItem();
                    // Registered under its hash before loading, so hash-only records met inside
                    // its block or later resolve to this instance.
                    if (hash != 0) sr.Objects[hash] = temp;
                    temp.Load(sr);
                  }
                }
                AbilityItem = temp;
              }
              else
              {
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "03888BA448060BDB")) && (!sr.EndFile));
              }
              break;
            case "03888BE16D060DE3":
              if ((FSI.FieldType == "Class") && (FSI.ClassID == "2D8241F64EB42F67"))
              {
                // Resolved the same way as AbilityItem, creating a BaseObject when a full block
                // follows.
                long staticID = 0;
                uint hash = 0;
                BaseObject temp = null;
                if (!String.IsNullOrEmpty(FSI.StaticID) && FSI.StaticID != "0") long.TryParse(FSI.StaticID, out staticID);
                if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID))) temp = (BaseObject)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!String.IsNullOrEmpty(FSI.Hash) && FSI.Hash != "0") uint.TryParse(FSI.Hash, out hash);
                  if ((hash != 0) && (sr.Exists(hash))) temp = (BaseObject)sr.Objects[hash];
                  else if (FSI.Mode != 'P')
                  {
                    temp = new BaseObject();
                    if (hash != 0) sr.Objects[hash] = temp;
                    temp.Load(sr);
                  }
                }
                Owner = temp;
              }
              else
              {
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "03888BE16D060DE3")) && (!sr.EndFile));
              }
              break;
            case "76B6A449EE07ECEC":
              if ((FSI.FieldType == "Class") && (FSI.ClassID == "01831EA9C855FBFE"))
              {
                long staticID = 0;
                uint hash = 0;
                clScriptData temp = null;
                if (!String.IsNullOrEmpty(FSI.StaticID) && FSI.StaticID != "0") long.TryParse(FSI.StaticID, out staticID);
                if ((staticID != 0) && (ClassCreator.StaticObjects.ContainsKey(staticID))) temp = (clScriptData)ClassCreator.StaticObjects[staticID];
                else
                {
                  if (!String.IsNullOrEmpty(FSI.Hash) && FSI.Hash != "0") uint.TryParse(FSI.Hash, out hash);
                  if ((hash != 0) && (sr.Exists(hash))) temp = (clScriptData)sr.Objects[hash];
                  else if (FSI.Mode != 'P')
                  {
                    temp = new clScriptData();
                    if (hash != 0) sr.Objects[hash] = temp;
                    temp.Load(sr);
                  }
                }
                AbilityData = temp;
              }
              else
              {
                do
                {
                  FSI = sr.Read();
                }
                while (((FSI.Mode != 'E') || (FSI.FieldID != "76B6A449EE07ECEC")) && (!sr.EndFile));
              }
              break;
          default: continue;
          }
        }
      }

      /// <summary>
      /// Parses the text and applies the record tagged clAbilityMod under the root, but only if
      /// that record has fields. The parsed tree is freed whether or not applying it throws.
      /// </summary>
      public void LoadMod(string data)
      {
        using (GStringReader sr = new GStringReader(data))
        {
          if (sr.RootObject != null)
          {
            ReadItem ri = sr.RootObject.ReadObject("clAbilityMod");
            try
            {
              if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
              {
                LoadMod(ri);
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
		
	  /// <summary>
	  /// Overlay: only keys present in the record are applied, and everything else keeps its
	  /// current value. A reference with ValueID is replaced by the object registered under that ID
	  /// in ClassCreator.AllStaticObjects; a ValueID of 0, or one that is not registered, leaves
	  /// the reference as it is. Without ValueID the nested record patches the existing nested
	  /// object, so any other holder of it sees the change.
	  /// </summary>
	  public void LoadMod(ReadItem sr)
	  {
        if (sr == null) return;
	    long temp_int64 = 0;
	    ReadItem ri = null;
        if (sr.Exists("Priority"))
        {
          Priority = sr.ReadInt32("Priority");
        }
        if (sr.Exists("Chance"))
        {
          Chance = sr.ReadInt32("Chance");
        }
        if (sr.Exists("Safe"))
        {
          Safe = sr.ReadBoolean("Safe");
        }
        if (sr.Exists("AbilityItem"))
        {
		  ri = sr.ReadObject("AbilityItem");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[temp_int64];
            }
            else
            {
           // The nested record is applied to the current object, if there is one.
           if (AbilityItem != null) AbilityItem.LoadMod(ri);
            }
          }
        }
        if (sr.Exists("Owner"))
        {
		  ri = sr.ReadObject("Owner");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 Owner = (BaseObject)ClassCreator.AllStaticObjects[temp_int64];
            }
            else
            {
           if (Owner != null) Owner.LoadMod(ri);
            }
          }
        }
        if (sr.Exists("AbilityData"))
        {
		  ri = sr.ReadObject("AbilityData");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 AbilityData = (clScriptData)ClassCreator.AllStaticObjects[temp_int64];
            }
            else
            {
           AbilityData.LoadMod(ri);
            }
          }
        }
	  }

      /// <summary>
      /// Parses the text the same way as LoadMod but applies InitMod's narrower rules.
      /// </summary>
      public void InitMod(string data)
      {
        using (GStringReader sr = new GStringReader(data))
        {
          if (sr.RootObject != null)
          {
            ReadItem ri = sr.RootObject.ReadObject("clAbilityMod");
            try
            {
              if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0))
              {
                InitMod(ri);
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
		
	  /// <summary>
	  /// Only rebinds references: each of the three fields whose record carries a nonzero ValueID
	  /// registered in ClassCreator.AllStaticObjects is pointed at that object. Scalars and nested
	  /// records without ValueID are ignored.
	  /// </summary>
	  public void InitMod(ReadItem sr)
	  {
        if (sr == null) return;
	    long temp_int64 = 0;
	    ReadItem ri = null;
        if (sr.Exists("AbilityItem"))
        {
		  ri = sr.ReadObject("AbilityItem");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 AbilityItem = (clAbilityItem)ClassCreator.AllStaticObjects[temp_int64];
            }
          }
        }
        if (sr.Exists("Owner"))
        {
		  ri = sr.ReadObject("Owner");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 Owner = (BaseObject)ClassCreator.AllStaticObjects[temp_int64];
            }
          }
        }
        if (sr.Exists("AbilityData"))
        {
		  ri = sr.ReadObject("AbilityData");
		  if (ri != null)
		  {
            if (ri.Exists("ValueID"))
		    {
              temp_int64 = ri.ReadInt64("ValueID");
              if ((temp_int64 != 0) && (ClassCreator.AllStaticObjects.ContainsKey(temp_int64)))
                 AbilityData = (clScriptData)ClassCreator.AllStaticObjects[temp_int64];
            }
          }
        }
	  }

	  /// <summary>
	  /// An empty tag name falls back to clAbilityMod, the tag that Deserialize uses by default and
	  /// that LoadMod looks for.
	  /// </summary>
	  public string Serialize(string tag_name)
	  {
		if (tag_name == "") tag_name = "clAbilityMod";
	   	using (GStringWriter writer = new GStringWriter()) 
	    { 
		  Serialize(writer, tag_name);
		  return writer.ToString(); 
		}
	  }
		
	  /// <summary>
	  /// Writes a tagged object with a class ID field and all three scalars, including default
	  /// values, unlike Save. A static nested object is written as X.ObjectID. Any other nested
	  /// object is written as X.Hash, plus the nested object under tag X the first time that hash
	  /// appears in sw.ObjSet.
	  /// </summary>
	  public void Serialize(GStringWriter sw, string tag_name)
	  {
		if (tag_name == "") tag_name = "clAbilityMod";
		if (sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name);
	    // Deserialize compares this class ID and fills the object only when it matches.
	    sw.WriteField("ClassID", 7172135779467397609L);
		sw.WriteField("Priority", Priority);
		sw.WriteField("Chance", Chance);
		sw.WriteField("Safe", Safe, false);
	    if (AbilityItem != null)
		{
	      if (AbilityItem.clAbilityItem_ObjectID != 0)
		  {
			sw.WriteField("AbilityItem.ObjectID", AbilityItem.clAbilityItem_ObjectID);
		  }
		  else 
		  {
		    sw.WriteField("AbilityItem.Hash", AbilityItem.GetHashCode());
            if (!sw.ObjSet.Contains(AbilityItem.GetHashCode()))
            {
		      AbilityItem.Serialize(sw, "AbilityItem");
              sw.ObjSet.Add(AbilityItem.GetHashCode());
            }
		  }
		}
	    if (Owner != null)
		{
	      if (Owner.BaseObject_ObjectID != 0)
		  {
			sw.WriteField("Owner.ObjectID", Owner.BaseObject_ObjectID);
		  }
		  else 
		  {
		    sw.WriteField("Owner.Hash", Owner.GetHashCode());
            if (!sw.ObjSet.Contains(Owner.GetHashCode()))
            {
		      Owner.Serialize(sw, "Owner");
              sw.ObjSet.Add(Owner.GetHashCode());
            }
		  }
		}
	    if (AbilityData != null)
		{
	      if (AbilityData.clScriptData_ObjectID != 0)
		  {
			sw.WriteField("AbilityData.ObjectID", AbilityData.clScriptData_ObjectID);
		  }
		  else 
		  {
		    sw.WriteField("AbilityData.Hash", AbilityData.GetHashCode());
            if (!sw.ObjSet.Contains(AbilityData.GetHashCode()))
            {
		      AbilityData.Serialize(sw, "AbilityData");
              sw.ObjSet.Add(AbilityData.GetHashCode());
            }
		  }
		}
	    sw.WriteEndObject(tag_name);
	  }

	  /// <summary>
	  /// Returns null when the text has no root or no tag_name record with fields. Otherwise it
	  /// returns a new object, filled only when the ClassID matches, so a different ClassID yields
	  /// an object with initializer defaults. isStatic is passed down to nested reads.
	  /// </summary>
	  public static clAbilityMod Deserialize(string data, string tag_name, bool isStatic = false)
	  {
		if (tag_name == "") tag_name = "clAbilityMod";
	   	using (GStringReader sr = new GStringReader(data)) 
	    { 
	      if (sr.RootObject != null) 
		  { 
		    ReadItem ri = sr.RootObject.ReadObject(tag_name);
		    try 
			{
              if ((ri != null) && (ri.Fields != null) && (ri.Fields.Count > 0)) 
			  {
                clAbilityMod result = new clAbilityMod();
                long newClassID = ri.ReadInt64("ClassID");
                if (newClassID == 7172135779467397609L) result.Deserialize(ri, isStatic);
  			    return result; 
  			  } 
		    } 
	        catch (Exception e) { throw e; } 
	        finally { sr.RootObject.Free(); } 
		  } 
		} 
	    return null;
	  }

	  /// <summary>
	  /// References are reset first, so a missing key yields a null AbilityItem and Owner and an
	  /// empty AbilityData. Scalars are read without checking that their keys exist.
	  /// </summary>
	  public void Deserialize(ReadItem sr, bool isStatic = false)
	  {
		 
		AbilityItem = null;
		 
		Owner = null;
		 
		AbilityData = new clScriptData();
	  
        if (sr != null) 
		{
		  int temp_int32 = 0;
		  long temp_int64 = 0;
		  // Only when isStatic is set does a record register itself in
		  // ClassCreator.AllStaticObjects under its StaticObjectID. If that ID is already
		  // registered, the first object keeps the entry, although this instance still takes the
		  // ID.
		  if ((sr.Exists("StaticObjectID")) & isStatic)
          { 
			clAbilityMod_ObjectID = sr.ReadInt64("StaticObjectID");
			if ((clAbilityMod_ObjectID != 0)&&(!ClassCreator.AllStaticObjects.ContainsKey(clAbilityMod_ObjectID))) ClassCreator.AllStaticObjects[clAbilityMod_ObjectID] = this;
		  }
	      Priority = sr.ReadInt32("Priority");
	      Chance = sr.ReadInt32("Chance");
	      Safe = sr.ReadBoolean("Safe");
		  if (sr.Exists("AbilityItem.ObjectID"))
		  {
            temp_int64 = sr.ReadInt64("AbilityItem.ObjectID");
            if ((temp_int64 != 0) && (ClassCreator.StaticObjects.ContainsKey(temp_int64)))
               AbilityItem = (clAbilityItem)ClassCreator.StaticObjects[temp_int64];
		  }
	      else if ((sr.Exists("AbilityItem"))||(sr.Exists("AbilityItem.Hash")))
          {
            // A nonzero hash already seen by this reader reuses that instance. Otherwise a new
            // object is read from the nested record and, if the hash is nonzero, registered after
            // its fields are read so that later references share it.
            temp_int32 = sr.ReadInt32("AbilityItem.Hash");
			if ((temp_int32 != 0)&&(sr.StringReader.Exists(temp_int32)))
			{
 			  AbilityItem = ((clAbilityItem)sr.StringReader.Objects[temp_int32]);
			}
			else
			{
 			  AbilityItem = new clAbilityItem();
			  ReadItem ri = sr.ReadObject("AbilityItem");
              AbilityItem.Deserialize(ri, isStatic);
			  if (temp_int32 != 0) sr.StringReader.Objects[temp_int32] = AbilityItem;
			}
		  }
		  if (sr.Exists("Owner.ObjectID"))
		  {
            temp_int64 = sr.ReadInt64("Owner.ObjectID");
            if ((temp_int64 != 0) && (ClassCreator.StaticObjects.ContainsKey(temp_int64)))
               Owner = (BaseObject)ClassCreator.StaticObjects[temp_int64];
		  }
	      else if ((sr.Exists("Owner"))||(sr.Exists("Owner.Hash")))
          {
            temp_int32 = sr.ReadInt32("Owner.Hash");
			if ((temp_int32 != 0)&&(sr.StringReader.Exists(temp_int32)))
			{
 			  Owner = ((BaseObject)sr.StringReader.Objects[temp_int32]);
			}
			else
			{
 			  Owner = new BaseObject();
			  ReadItem ri = sr.ReadObject("Owner");
              Owner.Deserialize(ri, isStatic);
			  if (temp_int32 != 0) sr.StringReader.Objects[temp_int32] = Owner;
			}
		  }
		  if (sr.Exists("AbilityData.ObjectID"))
		  {
            temp_int64 = sr.ReadInt64("AbilityData.ObjectID");
            if ((temp_int64 != 0) && (ClassCreator.StaticObjects.ContainsKey(temp_int64)))
               AbilityData = (clScriptData)ClassCreator.StaticObjects[temp_int64];
		  }
	      else if ((sr.Exists("AbilityData"))||(sr.Exists("AbilityData.Hash")))
          {
            temp_int32 = sr.ReadInt32("AbilityData.Hash");
			if ((temp_int32 != 0)&&(sr.StringReader.Exists(temp_int32)))
			{
 			  AbilityData = ((clScriptData)sr.StringReader.Objects[temp_int32]);
			}
			else
			{
 			  AbilityData = new clScriptData();
			  ReadItem ri = sr.ReadObject("AbilityData");
              AbilityData.Deserialize(ri, isStatic);
			  if (temp_int32 != 0) sr.StringReader.Objects[temp_int32] = AbilityData;
			}
		  }
	    } 
	  }
	}
  
}
