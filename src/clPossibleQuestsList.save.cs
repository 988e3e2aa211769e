/*
 * Adds three text-based persistence paths to clPossibleQuestsList. Save and Load stream FSItem
 * records, where 'O' opens an object, 'P' holds a single value or reference, and 'E' closes; when
 * a ProgressCalc is passed, CalcMaxSize sizes it before a save. Serialize and Deserialize work on
 * GStringWriter fields and GStringReader items, and LoadMod and InitMod parse a string and pass
 * the root item to their ReadItem overloads. In each path a nested object is stored either by its
 * static ID, or by its hash with its body written inline only the first time it is met, and
 * readers resolve later hashes to the instance they have already built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;

namespace LogicEngine
{
    public partial class clPossibleQuestsList
	{
		#region Save
		/// <summary>
		/// Counts progress for Save. MaxValue rises once at the start and once at the end. When
		/// Quests is present, one IncMax(1) is added for the count and one for each bracket. Each
		/// value then adds either one IncMax(1) or, for a non-static value not yet seen, that
		/// value's own count. Keys add nothing. Example: two entries with static values give two
		/// MaxValue increments and five IncMax(1) calls.
		/// </summary>
		public void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (Quests != null)
			{
				pc.IncMax(1);//count

				pc.IncMax(1); //(
				{
					int i = 0;
					foreach (var kvp1 in Quests)
					{
						if (kvp1.Value != null)
						{
							if (kvp1.Value.clPossibleQuests_ObjectID != 0)
							{
								pc.IncMax(1);
							}
							else
							{
								// Uses GetHashCode, the HashID, to avoid counting an object twice.
								if (!pc.ObjSet.Contains(kvp1.Value.GetHashCode()))
								{
									pc.ObjSet.Add(kvp1.Value.GetHashCode());
									kvp1.Value.CalcMaxSize(pc);
								}
								else
									pc.IncMax(1);
							}
						}
						else
							pc.IncMax(1);

						i++;
					}
				}
				pc.IncMax(1); //)
			}
			pc.MaxValue++;
		}

		/// <summary>
		/// Sizes the progress calculator first when one is given, builds the whole record stream in
		/// memory and writes it in one call; SaveStr instead hands the file name to
		/// FileStringSaver.
		/// </summary>
		public void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver f = new FileStringSaver(prg))
			{
				Save(f, "clPossibleQuestsList", "2F3971BF67035534", ((uint) GetHashCode()).ToString(), "");

				data = f.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, data);
		}
		public void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clPossibleQuestsList", "2F3971BF67035534", ((uint) GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// A non-empty objID marks a top-level object and adds the class and field identifiers to
		/// its opening item; nested objects are saved with an empty objID and carry only their
		/// name, key and hash. Each entry is a key item followed by a value item. Each of these is
		/// a static-ID item, an inline object the first time its hash is met, a hash-only 'P' item
		/// after that, or a 'P' item whose value is "null".
		/// </summary>
		public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2F3971BF67035534", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			if (Quests != null)
			{
				fs.Write(new FSItem('O') { Name = "Quests", FieldID = "2B397444CE05D267", ListType = "Dict", FieldType = "Class", ClassID = "1D3971140F011D5E", Hash =  ((uint) Quests.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Quests.Count.ToString()});
				{
					int i = 0;
					foreach (var kvp1 in Quests)
					{
						if (kvp1.Key != null)
						{
							if (kvp1.Key.clQuestType_ObjectID != 0)
							{
								fs.Write(new FSItem('P') { Name = "Quests[" + i + "].Key", StaticID = kvp1.Key.clQuestType_ObjectID.ToString()});
							}
							else
							{
								if (!fs.ObjSet.Contains(kvp1.Key.GetHashCode()))
								{
									// The hash is recorded before the nested save, so a reference
									// back to this key from inside that save is written as a hash
									// item instead of being saved again.
									fs.ObjSet.Add(kvp1.Key.GetHashCode());
									kvp1.Key.Save(fs, "Quests[" + i + "].Key", "", ((uint) kvp1.Key.GetHashCode()).ToString());
								}
								else
									fs.Write(new FSItem('P') { Name = "Quests[" + i + "].Key", Hash =  ((uint) kvp1.Key.GetHashCode()).ToString()});
							}
						}
						else
							fs.Write(new FSItem('P') { Name = "Quests[" + i + "].Key", Value = "null" });

						if (kvp1.Value != null)
						{
							if (kvp1.Value.clPossibleQuests_ObjectID != 0)
							{
								fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", StaticID = kvp1.Value.clPossibleQuests_ObjectID.ToString()});
							}
							else
							{
								if (!fs.ObjSet.Contains(kvp1.Value.GetHashCode()))
								{
									fs.ObjSet.Add(kvp1.Value.GetHashCode());
									kvp1.Value.Save(fs, "Quests[" + i + "]", "", ((uint) kvp1.Value.GetHashCode()).ToString());
								}
								else
									fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", Hash =  ((uint) kvp1.Value.GetHashCode()).ToString()});
							}
						}
						else
							fs.Write(new FSItem('P') { Name = "Quests[" + i + "]", Value = "null" });

						i++;
					}
				}
				fs.Write(new FSItem('E') { Name = "Quests", FieldID = "2B397444CE05D267" });
			}
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}

		#endregion Save

		#region Load
		/// <summary>
		/// A missing file is ignored, and the existing fields are left as they are.
		/// </summary>
		public void Load(string fileName, ProgressCalc prg  = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fr = new FileStringLoader(data, prg))
				{
					Load(fr);
				}
			}
		}
		public void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fr = new FileStringLoader(fileName, prg))
				{
					Load(fr);
				}
			}
		}
		
		/// <summary>
		/// Reads items until this object's closing 'E' item or the end of input. Only the Quests
		/// field ID is handled; items with any other field ID are skipped one at a time through
		/// continue.
		/// </summary>
		public void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem item = sr.Read();
				if (item.Mode == 'E')
					return;
				switch (item.FieldID)
{
case "2B397444CE05D267":
{
	// The Count item follows the field's opening item; a count that cannot be parsed becomes 0 and
	// leaves an empty dictionary.
	if ((item.ListType == "Dict") && (item.FieldType == "Class") && (item.ClassID == "1D3971140F011D5E"))
	{
		item = sr.Read();
		int qc;
		int.TryParse(item.Value, out qc);
		Quests = new Dictionary<clQuestType,clPossibleQuests>(qc);
		for (int i = 0; i < qc; i++)
		{
			item = sr.Read(); // read Key or Item

			// Stops early if the field's closing item arrives before Count entries have been read.
			if ((item.Mode == 'E') && (item.FieldID == "2B397444CE05D267"))
			{
				break;
			}

			long klsid = 0;
			uint kldid = 0;
			clQuestType kl = null;
			// The key and the value are each resolved from their own item, the value's item
			// being read after the key. Resolution order is static ID, then the hash of an
			// already-loaded object, then an inline load when the item is not a 'P' item.
			if (!string.IsNullOrEmpty(item.StaticID) && (item.StaticID != "0"))
				long.TryParse(item.StaticID, out klsid);
			if ((klsid != 0) && (ClassCreator.StaticObjects.ContainsKey(klsid)))
			kl =(clQuestType)ClassCreator.StaticObjects[klsid];
			else
			{
				if (!string.IsNullOrEmpty(item.Hash) && (item.Hash != "0"))
					uint.TryParse(item.Hash, out kldid);
				if ((kldid != 0) && (sr.Exists(kldid)))
				kl =(clQuestType)sr.Objects[kldid];
				else
				{
					// Only an opening item carries an inline body; a 'P' item that matched neither
					// lookup, such as a "null" value, leaves the key null. The new object is
					// registered under its hash before Load, so references back to it during its
					// own load resolve.
					if (item.Mode != 'P')
					{
						kl = new clQuestType();
						if (kldid != 0)
							sr.Objects[kldid] = kl;

						kl.Load(sr);
					}
				}
			}

			item = sr.Read(); // read Value

			long klvsid = 0;
			uint klvdid = 0;
			clPossibleQuests klv = null;
			if (!string.IsNullOrEmpty(item.StaticID) && (item.StaticID != "0"))
				long.TryParse(item.StaticID, out klvsid);
			if ((klvsid != 0) && (ClassCreator.StaticObjects.ContainsKey(klvsid)))
			klv =(clPossibleQuests)ClassCreator.StaticObjects[klvsid];
			else
			{
				if (!string.IsNullOrEmpty(item.Hash) && (item.Hash != "0"))
					uint.TryParse(item.Hash, out klvdid);
				if ((klvdid != 0) && (sr.Exists(klvdid)))
				klv =(clPossibleQuests)sr.Objects[klvdid];
				else
				{
					// The value is resolved the same way as the key.
					if (item.Mode != 'P')
					{
						klv = new clPossibleQuests();
						if (klvdid != 0)
							sr.Objects[klvdid] = klv;

						klv.Load(sr);
					}
				}
			}


			Quests[kl] = klv;
		}

	}


	}
break;
default:
continue;
}


				// After the field is handled, reads forward to the Quests closing item, so the
				// next loop pass starts at the following field; when the entry loop stopped early,
				// item is already that closing item and nothing is skipped.
				if ((item.Mode != 'E') || ((item.Mode == 'E') && (item.FieldID != "2B397444CE05D267")))
				{ 
					do
					{
						 item = sr.Read(); // read loop fields
					} while (((item.Mode != 'E') || ((item.Mode == 'E') && (item.FieldID != "2B397444CE05D267"))) && (!sr.EndFile));
				}
			}



		}
		#endregion Load
		
		#region LoadMod/InitMod
		/// <summary>
		/// Parses the string and passes on the item named clPossibleQuestsList only when it has at
		/// least one field; the finally block frees the root object whether or not that call
		/// throws.
		/// </summary>
		public void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ritem = sr.RootObject.ReadObject("clPossibleQuestsList");
					try
					{
					if ((ritem != null) && (ritem.Fields != null) && (ritem.Fields.Count > 0))
					{
						LoadMod(ritem);
					}
					}
					catch (Exception ex)
					{
						throw ex;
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
			if ( sr == null)
				return;
			int j = 0;
			long ldid = 0;
			ReadItem sq0;


		}
		/// <summary>
		/// Follows the same steps as LoadMod(string), but calls InitMod on the item it finds.
		/// </summary>
		public void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ritem = sr.RootObject.ReadObject("clPossibleQuestsList");
					try
					{
					if ((ritem != null) && (ritem.Fields != null) && (ritem.Fields.Count > 0))
					{
						InitMod(ritem);
					}
					}
					catch (Exception ex)
					{
						throw ex;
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
			if ( sr == null)
				return;
			int j = 0;
			long ldid = 0;
			ReadItem sq0;
		}
		#endregion Init
//------------------------------------------------------

		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clPossibleQuestsList";
			
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the object with a fixed ClassID field that Deserialize checks, then a Quests
		/// object holding Count and, for each index i, a key reference and a value reference; a
		/// null key or value writes no field for that side. A static object is written as its
		/// ObjectID; any other object is written as its hash plus, the first time, its body nested
		/// under "Quests[i]".
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clPossibleQuestsList";
			
			if (sw == null)
				sw = new GStringWriter();
			
            sw.WriteObject(tag_name);
			
            sw.WriteField("ClassID", 3402876060336084276L);

			#region serialize list field Quests
			if (Quests != null)
			{
				{
					sw.WriteObject("Quests");

					sw.WriteField("Count", Quests.Count);
					{
						int i = 0;
						foreach (var kvp1 in Quests)
						{
							if (kvp1.Key != null)
							{
							if (kvp1.Key.clQuestType_ObjectID != 0)
							{
								sw.WriteField("Quests[" + i + "].KeyObjectID", kvp1.Key.clQuestType_ObjectID);
							}
							else
							{
								sw.WriteField("Quests[" + i + "].KeyHash", kvp1.Key.GetHashCode());
								if (!sw.ObjSet.Contains(kvp1.Key.GetHashCode()))
								{
									kvp1.Key.Serialize(sw, "Quests[" + i + "]");
									sw.ObjSet.Add(kvp1.Key.GetHashCode());
								}
							}
							}

							if (kvp1.Value != null)
							{
							if (kvp1.Value.clPossibleQuests_ObjectID != 0)
							{
								sw.WriteField("Quests[" + i + "].ObjectID", kvp1.Value.clPossibleQuests_ObjectID);
							}
							else
							{
								sw.WriteField("Quests[" + i + "].Hash", kvp1.Value.GetHashCode());
								if (!sw.ObjSet.Contains(kvp1.Value.GetHashCode()))
								{
									kvp1.Value.Serialize(sw, "Quests[" + i + "]");
									sw.ObjSet.Add(kvp1.Value.GetHashCode());
								}
							}
							}

							i++;
						}
					}
				}
				{
					sw.WriteEndObject("Quests");
				}
			}//if
			#endregion serialize list field Quests

            sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the data has no root, or when the tagged item is missing or has no
		/// fields. When the ClassID does not match, it returns a new object that keeps the empty
		/// dictionary from its field initializer.
		/// </summary>
		public static clPossibleQuestsList Deserialize(string data, string tag_name, bool isStatic=false)
		{
			if (tag_name == "")
				tag_name = "clPossibleQuestsList";
			
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ritem = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((ritem != null) && (ritem.Fields != null) && (ritem.Fields.Count > 0))
						{
							clPossibleQuestsList obj = new clPossibleQuestsList();
							long classID = ritem.ReadInt64("ClassID");
							if (classID == 3402876060336084276L)
								obj.Deserialize(ritem, isStatic);
							return obj;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Sets Quests to null first, so a null item or a missing Quests object leaves Quests null.
		/// With isStatic set and a StaticObjectID present, the object takes that ID and is added to
		/// ClassCreator.AllStaticObjects unless the ID is zero or already taken.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic=false)
		{
			Quests = null;
			if (sr != null)
			{
				int id1 = 0;
				long id2 = 0;
				ReadItem sq0 = null;

				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clPossibleQuestsList_ObjectID = sr.ReadInt64("StaticObjectID"); 
					if ((clPossibleQuestsList_ObjectID != 0) && (!ClassCreator.AllStaticObjects.ContainsKey(clPossibleQuestsList_ObjectID)))
						ClassCreator.AllStaticObjects[clPossibleQuestsList_ObjectID] = this;
				}

				#region deserialize list field Quests
				sq0 = sr.ReadObject("Quests");
				if (sq0 != null)
				{
					int qc = sq0.ReadInt32("Count");
					Quests = new Dictionary<clQuestType,clPossibleQuests>(qc);
					for (int i = 0; i < qc; i++)
					{
						id1 = 0;
						id2 = 0;
						clQuestType klobj = null;
						// Keys are looked up in this order. A KeyObjectID field resolves through
						// ClassCreator.StaticObjects and leaves the key null if the ID is absent.
						// Otherwise a KeyHash already in the reader's object table is reused.
						// Otherwise a new clQuestType is read from the nested "Quests[i]" object
						// and recorded under its hash when the hash is non-zero.
						if (sq0.Exists("Quests[" + i + "].KeyObjectID"))
						{
							id2 = sq0.ReadInt64("Quests[" + i + "].KeyObjectID");
							if ((id2 != 0) && (ClassCreator.StaticObjects.ContainsKey(id2)))
							klobj = (clQuestType)ClassCreator.StaticObjects[id2];
						}
						else if (sq0.Exists("Quests[" + i + "]") || sq0.Exists("Quests[" + i + "].KeyHash"))
						{
							id1 = sq0.ReadInt32("Quests[" + i + "].KeyHash");
							if ((id1 != 0) && (sq0.StringReader.Exists(id1)))
							{
							klobj = (clQuestType)sq0.StringReader.Objects[id1];
							}
							else
							{
							klobj = new clQuestType();
							ReadItem ri0 = sq0.ReadObject("Quests[" + i + "]");
							klobj.Deserialize(ri0);
							if (id1 != 0)
							sq0.StringReader.Objects[id1] = klobj;

							}
						}
						

						// The value is resolved in the same order from the ObjectID and Hash
						// fields; when neither field exists, or a static value ID is not found, no
						// entry is added for this index.
						if (sq0.Exists("Quests[" + i + "].ObjectID"))
						{
							id2 = sq0.ReadInt64("Quests[" + i + "].ObjectID");
							if ((id2 != 0) && (ClassCreator.StaticObjects.ContainsKey(id2)))
							Quests[klobj] = (clPossibleQuests)ClassCreator.StaticObjects[id2];
						}
						else if (sq0.Exists("Quests[" + i + "]") || sq0.Exists("Quests[" + i + "].Hash"))
						{
							id1 = sq0.ReadInt32("Quests[" + i + "].Hash");
							if ((id1 != 0) && (sq0.StringReader.Exists(id1)))
							{
							Quests[klobj] = (clPossibleQuests)sq0.StringReader.Objects[id1];
							}
							else
							{
							Quests[klobj] = new clPossibleQuests();
							ReadItem ri0 = sq0.ReadObject("Quests[" + i + "]");
							// Unlike the key's nested read, the value's nested read passes
							// isStatic on.
							Quests[klobj].Deserialize(ri0, isStatic);
							if (id1 != 0)
							sq0.StringReader.Objects[id1] = Quests[klobj];

							}
						}
					}
				}
				#endregion deserialize list field Quests
			}
		}
	}
}
