/*
 * Persists a biome type in two text formats. The first is a flat stream of FSItems: Save writes an
 * opening item, one item per nonzero field tagged with a fixed field ID, list blocks and a closing
 * item, and Load walks that stream by field ID until it meets a closing item, skipping any field
 * whose stored type no longer matches. The second is a nested object format: Serialize writes
 * every field through GStringWriter, Deserialize rebuilds an object from it, and LoadMod and
 * InitMod apply partial overrides in that format onto an existing object. In both formats a static
 * ability item is stored by its static ID, and a non-static one is written in full once and then
 * referenced by hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
	public partial class clBiomeType
	{
		/// <summary>
		/// Builds the whole stream in memory and writes the file in one call. When a progress
		/// tracker is passed, CalcMaxSize runs first so the maximum is set before the saver starts
		/// reporting.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			byte[] data = null;
			using (FileStringSaver fss = new FileStringSaver(prg))
			{
				// The hash is GetHashCode cast to uint, so it is written without a minus sign, the
				// same way element hashes are written and later parsed back with UInt32.TryParse.
				Save(fss, "clBiomeType", "6E8284C56B024469", ((uint)GetHashCode()).ToString(), "");
				data = fss.ToArray();
			}
			File.WriteAllBytes(fileName, data);
		}

		/// <summary>
		/// Same items as Save, but the saver is given the file name and writes the file itself
		/// instead of returning bytes.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg!=null) CalcMaxSize(prg);
			using (FileStringSaver fss = new FileStringSaver(fileName, prg))
			{
				Save(fss, "clBiomeType", "6E8284C56B024469", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes this object as one block: an opening 'O' item, a 'P' item per field, a nested
		/// block per list and a closing 'E' item. Fields equal to zero or false are left out, so
		/// Load keeps whatever value the target already holds for them; load into a fresh object to
		/// get the defaults back.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// A nonempty objID gives a header with class data. List elements are saved with an
			// empty objID and get only name, key and hash, and their closing item then carries an
			// empty FieldID.
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "6E8284C56B024469", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

			// ID is written only when nonzero, so an ID of 0 comes back only if the target already
			// holds 0.
			if (ID != 0)
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });

			if (AbItems != null)
			{	
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID ="1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for(int i=0; i<AbItems.Count; i++)
				{
					// Element encoding, read back by Load: a static element becomes a 'P' item
					// with StaticID; the first occurrence of a non-static element is written in
					// full; a later occurrence of the same hash is a 'P' item with only Hash; a
					// null is a 'P' item with Value "null".
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0) //static
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							// The hash goes into fs.ObjSet before the recursive Save, so any
							// reference to the same object met during that save is written as a
							// hash item.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i.ToString() + "]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "AbItems[" + i.ToString() + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID ="1759FEC925AAF072" });
			}

			
			if (Name_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "1A8284C58D6E7707", Value = Name_TagID.ToString() });
			
			
			if (Text_TagID != 0)
				fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "4B8284C62927C92B", Value = Text_TagID.ToString() });
			
			
			if (Priority != 0)
				fs.Write(new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "1502C91B42791131", Value = Priority.ToString() });
			
			
			if (EmpireGen != 0)
				fs.Write(new FSItem('P') { Name = "EmpireGen", FieldType = "Int", FieldID = "2D82DCBAC9E56A6D", Value = EmpireGen.ToString() });
			
			
			if (WildGen != 0)
				fs.Write(new FSItem('P') { Name = "WildGen", FieldType = "Int", FieldID = "5D02DCBAD5FDA584", Value = WildGen.ToString() });
			
			
			if (DistortedGen != 0)
				fs.Write(new FSItem('P') { Name = "DistortedGen", FieldType = "Int", FieldID = "3D82DCBADDC7485D", Value = DistortedGen.ToString() });
			
			
			if (MoveCost != 0)
				fs.Write(new FSItem('P') { Name = "MoveCost", FieldType = "Int", FieldID = "0902E226DF402B68", Value = MoveCost.ToString() });
			
			
			if (GatherRadius != 0)
				fs.Write(new FSItem('P') { Name = "GatherRadius", FieldType = "Int", FieldID = "6E030592D59D21D9", Value = GatherRadius.ToString() });
			
			
			if (ScoutingBonus != 0)
				fs.Write(new FSItem('P') { Name = "ScoutingBonus", FieldType = "Int", FieldID = "7583372294498C75", Value = ScoutingBonus.ToString() });
			
			
			if (HideLevel != 0)
				fs.Write(new FSItem('P') { Name = "HideLevel", FieldType = "Int", FieldID = "4702ED90AE0A109A", Value = HideLevel.ToString() });
			
			
			// Written only when true, as the text of bool.ToString, which Load reads back with
			// AsBool.
			if (Unique)
				fs.Write(new FSItem('P') { Name = "Unique", FieldType = "Bool", FieldID = "5383065FEF51AD1D", Value = Unique.ToString() });

			if (PredictableEvents != null)
			{	
				fs.Write(new FSItem('O') { Name = "PredictableEvents", FieldID ="3597BBAA3B06D1CB", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)PredictableEvents.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = PredictableEvents.Count.ToString()});
				for(int i=0; i<PredictableEvents.Count; i++)
				{
					if (PredictableEvents[i] != null)
					{
						if (PredictableEvents[i].clAbilityItem_ObjectID != 0) //static
						{
							fs.Write(new FSItem('P') { Name = "PredictableEvents[" + i.ToString() + "]", StaticID = PredictableEvents[i].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(PredictableEvents[i].GetHashCode()))
							{
								fs.ObjSet.Add(PredictableEvents[i].GetHashCode());
								PredictableEvents[i].Save(fs, "PredictableEvents[" + i.ToString() + "]", "", ((uint)PredictableEvents[i].GetHashCode()).ToString(), "");
							}
							else
								fs.Write(new FSItem('P') { Name = "PredictableEvents[" + i.ToString() + "]", Hash = ((uint)PredictableEvents[i].GetHashCode()).ToString() });
						}
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "PredictableEvents[" + i.ToString() + "]", Value = "null" });
					}
				}
				fs.Write(new FSItem('E') { Name = "PredictableEvents", FieldID ="3597BBAA3B06D1CB" });
			}
			
			// The closing item repeats objID; the matching Load stops at the first 'E' it reaches
			// at this level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// Reads the whole file and replays it onto this object; a missing file is ignored and
		/// leaves the object unchanged.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				byte[] data = File.ReadAllBytes(fileName);
				using (FileStringLoader fss = new FileStringLoader(data, prg))
				{
					Load(fss);
				}
			}
		}

		/// <summary>
		/// Same as Load, but the loader opens the file itself.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (File.Exists(fileName))
			{
				using (FileStringLoader fss = new FileStringLoader(fileName, prg))
				{
					Load(fss);
				}
			}
		}

		/// <summary>
		/// Consumes items until the first 'E' at this level, assigning each field it recognises.
		/// Field IDs that no case matches, including the object's own opening item, fall through
		/// the switch and are ignored.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem FCurItem = sr.Read();
				//Если загрузка, то загружаем все что есть без проверки имени. Нет смысла проверять. 
				//Если end. то end класса.
				if (FCurItem.Mode == 'E') return;

				switch (FCurItem.FieldID)
				{
					// Every field case has this shape. If the stored FieldType still matches, the
					// value is read. Otherwise the item is taken as the start of something else,
					// and the loader reads forward to the 'E' item carrying this field ID, or to
					// the end of the stream, so a changed type does not derail the rest of the
					// load.
					case "31826FA7165422C5": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Long")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "31826FA7165422C5") continue;
							ID = curItem.AsLong();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "31826FA7165422C5"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "31826FA7165422C5") && !sr.EndFile);
						}
					}
					break;
					case "1759FEC925AAF072": 
					{

						FSItem curItem = FCurItem;
						// The list is read only if the header still describes a class list with
						// the expected element class ID; otherwise the skip loop below passes over
						// the whole block.
						if (FCurItem.ListType == "List" && FCurItem.FieldType == "Class" && FCurItem.ClassID == "3B59FE6DC544EA69")
						{
							curItem = sr.Read();
							int count;
							// A missing or unparsable Count leaves count at 0 and gives an empty
							// list.
							int.TryParse(curItem.Value, out count);
							// Pre-sized with count nulls so each element can be stored at its
							// index; a slot whose item cannot be resolved stays null.
							AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[count]);
							for(int signal=0; signal<count; signal++)
							{
								curItem = sr.Read();
								// An early end item stops the loop and leaves the remaining slots
								// null; curItem is then that end item, so the skip below reads
								// nothing more.
								if (curItem.Mode == 'E' && curItem.FieldID == "1759FEC925AAF072") break; //End List;
								
								long staticID = 0;
								UInt32 hash = 0;
								clAbilityItem sub_obj = null;
								// Resolution order: a static ID found in
								// ClassCreator.StaticObjects first, then a hash this loader has
								// already seen, then a full nested object. A 'P' item that
								// resolves by neither, such as the "null" value item, leaves the
								// slot null.
								if (string.IsNullOrEmpty(curItem.StaticID) == false && curItem.StaticID != "0") long.TryParse(curItem.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
									sub_obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
								else
								{
									if (string.IsNullOrEmpty(curItem.Hash) == false && curItem.Hash != "0") UInt32.TryParse(curItem.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										sub_obj = (clAbilityItem)sr.Objects[hash];
									else
									{
										if (curItem.Mode != 'P')
										{
											sub_obj = new clAbilityItem();
											// The new element is registered under its hash before
											// its contents are loaded, so later references to that
											// hash, including any inside the element, resolve to
											// this instance.
											if (hash != 0) sr.Objects[hash] = sub_obj;
											// The element's own Load consumes its items up to and
											// including its closing item.
											sub_obj.Load(sr);
										}
									}
								}
								AbItems[signal] = sub_obj;
							}
						}
						// After the elements, curItem is the last item read and not the list's end
						// item, so this reads forward to that end item. Example: Count 2 with two
						// 'P' references reads Count, item 0 and item 1, and one more read reaches
						// the 'E' for AbItems. With a mismatched header, curItem is the header and
						// the whole block is skipped.
						if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "1759FEC925AAF072"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "1759FEC925AAF072") && !sr.EndFile);
						}
					}
					break;
					case "1A8284C58D6E7707": 
					{

						FSItem curItem = FCurItem;
						// The stream holds the raw tag ID, not the resolved text.
						if (FCurItem.FieldType == "Long")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "1A8284C58D6E7707") continue;
							Name_TagID = curItem.AsLong();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "1A8284C58D6E7707"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "1A8284C58D6E7707") && !sr.EndFile);
						}
					}
					break;
					case "4B8284C62927C92B": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Long")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "4B8284C62927C92B") continue;
							Text_TagID = curItem.AsLong();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "4B8284C62927C92B"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "4B8284C62927C92B") && !sr.EndFile);
						}
					}
					break;
					case "1502C91B42791131": 
					{

						FSItem curItem = FCurItem;
						// Int fields follow the ID pattern with FieldType "Int" and AsInt.
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "1502C91B42791131") continue;
							Priority = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "1502C91B42791131"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "1502C91B42791131") && !sr.EndFile);
						}
					}
					break;
					case "2D82DCBAC9E56A6D": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "2D82DCBAC9E56A6D") continue;
							EmpireGen = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "2D82DCBAC9E56A6D"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "2D82DCBAC9E56A6D") && !sr.EndFile);
						}
					}
					break;
					case "5D02DCBAD5FDA584": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "5D02DCBAD5FDA584") continue;
							WildGen = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "5D02DCBAD5FDA584"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "5D02DCBAD5FDA584") && !sr.EndFile);
						}
					}
					break;
					case "3D82DCBADDC7485D": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "3D82DCBADDC7485D") continue;
							DistortedGen = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "3D82DCBADDC7485D"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "3D82DCBADDC7485D") && !sr.EndFile);
						}
					}
					break;
					case "0902E226DF402B68": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "0902E226DF402B68") continue;
							MoveCost = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "0902E226DF402B68"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "0902E226DF402B68") && !sr.EndFile);
						}
					}
					break;
					case "6E030592D59D21D9": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "6E030592D59D21D9") continue;
							GatherRadius = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "6E030592D59D21D9"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "6E030592D59D21D9") && !sr.EndFile);
						}
					}
					break;
					case "7583372294498C75": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "7583372294498C75") continue;
							ScoutingBonus = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "7583372294498C75"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "7583372294498C75") && !sr.EndFile);
						}
					}
					break;
					case "4702ED90AE0A109A": 
					{

						FSItem curItem = FCurItem;
						if (FCurItem.FieldType == "Int")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "4702ED90AE0A109A") continue;
							HideLevel = curItem.AsInt();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "4702ED90AE0A109A"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "4702ED90AE0A109A") && !sr.EndFile);
						}
					}
					break;
					case "5383065FEF51AD1D": 
					{

						FSItem curItem = FCurItem;
						// Present only if Unique was true at save time, so a stream without it
						// leaves Unique as it was.
						if (FCurItem.FieldType == "Bool")
						{
							if (curItem.Mode == 'E' && curItem.FieldID == "5383065FEF51AD1D") continue;
							Unique = curItem.AsBool();
						}
						else if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "5383065FEF51AD1D"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "5383065FEF51AD1D") && !sr.EndFile);
						}
					}
					break;
					case "3597BBAA3B06D1CB": 
					{

						FSItem curItem = FCurItem;
						// Same list handling as AbItems, with this list's field ID as the end
						// marker.
						if (FCurItem.ListType == "List" && FCurItem.FieldType == "Class" && FCurItem.ClassID == "3B59FE6DC544EA69")
						{
							curItem = sr.Read();
							int count;
							int.TryParse(curItem.Value, out count);
							PredictableEvents = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[count]);
							for(int signal=0; signal<count; signal++)
							{
								curItem = sr.Read();
								if (curItem.Mode == 'E' && curItem.FieldID == "3597BBAA3B06D1CB") break; //End List;
								
								long staticID = 0;
								UInt32 hash = 0;
								clAbilityItem sub_obj = null;
								if (string.IsNullOrEmpty(curItem.StaticID) == false && curItem.StaticID != "0") long.TryParse(curItem.StaticID, out staticID);
								if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
									sub_obj = (clAbilityItem)ClassCreator.StaticObjects[staticID];
								else
								{
									if (string.IsNullOrEmpty(curItem.Hash) == false && curItem.Hash != "0") UInt32.TryParse(curItem.Hash, out hash);
									if (hash != 0 && sr.Exists(hash))
										sub_obj = (clAbilityItem)sr.Objects[hash];
									else
									{
										if (curItem.Mode != 'P')
										{
											sub_obj = new clAbilityItem();
											if (hash != 0) sr.Objects[hash] = sub_obj;
											sub_obj.Load(sr);
										}
									}
								}
								PredictableEvents[signal] = sub_obj;
							}
						}
						if (curItem.Mode != 'E' || (curItem.Mode == 'E' && curItem.FieldID != "3597BBAA3B06D1CB"))
						{
							do
							{
								curItem = sr.Read();
							}
							while ((curItem.Mode != 'E' || curItem.FieldID != "3597BBAA3B06D1CB") && !sr.EndFile);
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Parses text in the nested format, finds the object tagged "clBiomeType" under the root
		/// and applies it as a partial update; a missing or empty object changes nothing. The root
		/// is freed in the finally block whether or not applying throws, and any exception is
		/// passed on to the caller.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clBiomeType");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							LoadMod(ri);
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

		/// <summary>
		/// Partial update: only fields present in sr overwrite current values and absent ones keep
		/// theirs. Lists are merged rather than replaced.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr==null) return;
			long staticID;
			ReadItem ri2 = null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}

			ri2 = sr.ReadObject("AbItems");
			if (ri2 != null)
			{
				// Each entry is matched to an existing element by its StaticObjectID. Entries
				// without one, or with 0, are ignored, so non-static elements cannot be added or
				// edited this way.
				foreach(KeyValuePair<string, ReadItem> kv in ri2.Fields)
				{
					staticID = 0;
					if (kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem foundObj = null;
						// Assumes the list is non-null.
						foreach(clAbilityItem obj in AbItems)
						{
							// The first element with the same Static_ObjectID wins; null slots are
							// passed over.
							if (obj != null && obj.Static_ObjectID == staticID) { foundObj = obj; break; }
						}
						if (foundObj != null) //Пробуем изменить уже существующий. Либо добавить как новый.
						{
							foundObj.LoadMod(kv.Value);
						}
						else //добавляем как новый.
						{
							// With no match, a new element is created only when sr reports
							// AbItems. It is loaded from the entry, appended, and registered under
							// its static ID in both ClassCreator.StaticObjects and
							// ClassCreator.AllStaticObjects, replacing any object already
							// registered under that ID.
							if (sr.Exists("AbItems"))
							{
								foundObj = new clAbilityItem();
								foundObj.LoadMod(kv.Value);
								AbItems.Add(foundObj);
								if (kv.Value.Exists("StaticObjectID"))
								{
									foundObj.clAbilityItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[foundObj.clAbilityItem_ObjectID] = foundObj;
									ClassCreator.AllStaticObjects[foundObj.clAbilityItem_ObjectID] = foundObj;
								}
							}
						}
					}
				}
			}

			// Tag IDs and scalars are overwritten only when present; Name and Text carry tag IDs,
			// not text.
			if (sr.Exists("Name"))
			{
				Name_TagID = sr.ReadInt64("Name");
			}

			if (sr.Exists("Text"))
			{
				Text_TagID = sr.ReadInt64("Text");
			}

			if (sr.Exists("Priority"))
			{
				Priority = sr.ReadInt32("Priority");
			}

			if (sr.Exists("EmpireGen"))
			{
				EmpireGen = sr.ReadInt32("EmpireGen");
			}

			if (sr.Exists("WildGen"))
			{
				WildGen = sr.ReadInt32("WildGen");
			}

			if (sr.Exists("DistortedGen"))
			{
				DistortedGen = sr.ReadInt32("DistortedGen");
			}

			if (sr.Exists("MoveCost"))
			{
				MoveCost = sr.ReadInt32("MoveCost");
			}

			if (sr.Exists("GatherRadius"))
			{
				GatherRadius = sr.ReadInt32("GatherRadius");
			}

			if (sr.Exists("ScoutingBonus"))
			{
				ScoutingBonus = sr.ReadInt32("ScoutingBonus");
			}

			if (sr.Exists("HideLevel"))
			{
				HideLevel = sr.ReadInt32("HideLevel");
			}

			if (sr.Exists("Unique"))
			{
				Unique = sr.ReadBoolean("Unique");
			}

			// Same merge rule as AbItems.
			ri2 = sr.ReadObject("PredictableEvents");
			if (ri2 != null)
			{
				foreach(KeyValuePair<string, ReadItem> kv in ri2.Fields)
				{
					staticID = 0;
					if (kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem foundObj = null;
						foreach(clAbilityItem obj in PredictableEvents)
						{
							if (obj != null && obj.Static_ObjectID == staticID) { foundObj = obj; break; }
						}
						if (foundObj != null) //Пробуем изменить уже существующий. Либо добавить как новый.
						{
							foundObj.LoadMod(kv.Value);
						}
						else //добавляем как новый.
						{
							if (sr.Exists("PredictableEvents"))
							{
								foundObj = new clAbilityItem();
								foundObj.LoadMod(kv.Value);
								PredictableEvents.Add(foundObj);
								if (kv.Value.Exists("StaticObjectID"))
								{
									foundObj.clAbilityItem_ObjectID = kv.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[foundObj.clAbilityItem_ObjectID] = foundObj;
									ClassCreator.AllStaticObjects[foundObj.clAbilityItem_ObjectID] = foundObj;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it hands the object to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject("clBiomeType");
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							InitMod(ri);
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

		/// <summary>
		/// Narrower than LoadMod: scalar fields are left alone, and each list entry only updates an
		/// existing element matched by StaticObjectID through that element's own InitMod. Unmatched
		/// entries are ignored, never added.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr==null) return;
			long staticID;
			ReadItem ri2 = null;
			ri2 = sr.ReadObject("AbItems");
			if (ri2 != null)
			{
				foreach(KeyValuePair<string, ReadItem> kv in ri2.Fields)
				{
					staticID = 0;
					if (kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem foundObj = null;
						foreach(clAbilityItem obj in AbItems)
						{
							if (obj != null && obj.Static_ObjectID == staticID) { foundObj = obj; break; }
						}
						if (foundObj != null)
						{
							foundObj.InitMod(kv.Value);
						}
					}
				}
			}

			ri2 = sr.ReadObject("PredictableEvents");
			if (ri2 != null)
			{
				foreach(KeyValuePair<string, ReadItem> kv in ri2.Fields)
				{
					staticID = 0;
					if (kv.Value.Exists("StaticObjectID")) staticID = kv.Value.ReadInt64("StaticObjectID");
					if (staticID != 0)
					{
						clAbilityItem foundObj = null;
						foreach(clAbilityItem obj in PredictableEvents)
						{
							if (obj != null && obj.Static_ObjectID == staticID) { foundObj = obj; break; }
						}
						if (foundObj != null)
						{
							foundObj.InitMod(kv.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// An empty tag name defaults to the class name; the result is the writer's text for this
		/// object.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name=="") tag_name = "clBiomeType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Unlike Save, every scalar field is written even when zero, and a ClassID is written so
		/// Deserialize can check the type before reading.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name=="") tag_name = "clBiomeType";
			if (sw==null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7963073074583192681L);
			sw.WriteField("ID", ID);
			
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for(int i=0; i<AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// A static element is written only as its object ID. A non-static one
						// always gets a Hash field, but its body only the first time the hash is
						// met in sw.ObjSet. A null element writes nothing, so its index has no
						// entries at all.
						if (AbItems[i].clAbilityItem_ObjectID != 0) //static
						{
							sw.WriteField("AbItems[" + i.ToString() + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("AbItems[" + i.ToString() + "].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems[" + i.ToString() + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}

			sw.WriteField("Name", Name_TagID);
			
			
			sw.WriteField("Text", Text_TagID);
			
			
			sw.WriteField("Priority", Priority);
			
			
			sw.WriteField("EmpireGen", EmpireGen);
			
			
			sw.WriteField("WildGen", WildGen);
			
			
			sw.WriteField("DistortedGen", DistortedGen);
			
			
			sw.WriteField("MoveCost", MoveCost);
			
			
			sw.WriteField("GatherRadius", GatherRadius);
			
			
			sw.WriteField("ScoutingBonus", ScoutingBonus);
			
			
			sw.WriteField("HideLevel", HideLevel);
			
			
			sw.WriteField("Unique", Unique, false);
			
			
			if (PredictableEvents != null)
			{
				sw.WriteObject("PredictableEvents");
				sw.WriteField("Count", PredictableEvents.Count);
				for(int i=0; i<PredictableEvents.Count; i++)
				{
					if (PredictableEvents[i] != null)
					{
						if (PredictableEvents[i].clAbilityItem_ObjectID != 0) //static
						{
							sw.WriteField("PredictableEvents[" + i.ToString() + "].ObjectID", PredictableEvents[i].clAbilityItem_ObjectID);
						}
						else
						{
							sw.WriteField("PredictableEvents[" + i.ToString() + "].Hash", PredictableEvents[i].GetHashCode());
							if (!sw.ObjSet.Contains(PredictableEvents[i].GetHashCode()))
							{
								PredictableEvents[i].Serialize(sw, "PredictableEvents[" + i.ToString() + "]");
								sw.ObjSet.Add(PredictableEvents[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("PredictableEvents");
			}
			
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when the text has no root or the tagged object is missing or empty. When
		/// the stored ClassID differs from the value Serialize writes, a default object comes back
		/// with no fields read.
		/// </summary>
		public static clBiomeType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name=="") tag_name = "clBiomeType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							clBiomeType retObj = new clBiomeType();
							// Compared with the constant that Serialize writes as ClassID.
							long sign = ri.ReadInt64("ClassID");
							if (sign == 7963073074583192681L) retObj.Deserialize(ri, isStatic);
							return retObj;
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
		/// Both lists are replaced with empty lists first, so a null sr or a missing list block
		/// leaves empty lists, not null and not the previous contents.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new System.Collections.Generic.List<clAbilityItem>();
			PredictableEvents = new System.Collections.Generic.List<clAbilityItem>();
			if (sr!=null)
			{
				int hash;
				long staticID;
				ReadItem ri1 = null;
				// Only when isStatic is set: the object takes the stored static ID and is
				// registered in ClassCreator.AllStaticObjects unless that ID is already there, in
				// which case the earlier object keeps the entry.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clBiomeType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clBiomeType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clBiomeType_ObjectID)) ClassCreator.AllStaticObjects[clBiomeType_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");

				ri1 = sr.ReadObject("AbItems");
				if (ri1 != null)
				{
					int count = ri1.ReadInt32("Count");
					// Pre-sized with count nulls. An index with neither an ObjectID entry nor a
					// Hash or body entry stays null, which is how the nulls that Serialize writes
					// as nothing come back. Example: Count 3 with entries only for [0] and [2]
					// gives [x, null, y].
					AbItems = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[count]);
					for(int i=0; i<count; i++)
					{
						if (ri1.Exists("AbItems[" + i.ToString() + "].ObjectID"))
						{
							staticID = ri1.ReadInt64("AbItems[" + i.ToString() + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
							// A static ID that is 0 or not registered leaves the slot null.
							continue;
						}

						if (ri1.Exists("AbItems[" + i.ToString() + "]") || ri1.Exists("AbItems[" + i.ToString() + "].Hash"))
						{
							hash = ri1.ReadInt32("AbItems[" + i.ToString() + "].Hash");
							// A hash this reader has already met reuses that instance. Otherwise
							// the element is built from its nested object and registered under the
							// hash afterwards, so later indices can point to it.
							if (hash != 0 && ri1.StringReader.Exists(hash))
							{
								AbItems[i] = (clAbilityItem)ri1.StringReader.Objects[hash];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem ri2 = ri1.ReadObject("AbItems[" + i.ToString() + "]");
								AbItems[i].Deserialize(ri2, isStatic);
								if (hash != 0) ri1.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}

				Name_TagID = sr.ReadInt64("Name");
				
				Text_TagID = sr.ReadInt64("Text");
				
				Priority = sr.ReadInt32("Priority");
				
				EmpireGen = sr.ReadInt32("EmpireGen");
				
				WildGen = sr.ReadInt32("WildGen");
				
				DistortedGen = sr.ReadInt32("DistortedGen");
				
				MoveCost = sr.ReadInt32("MoveCost");
				
				GatherRadius = sr.ReadInt32("GatherRadius");
				
				ScoutingBonus = sr.ReadInt32("ScoutingBonus");
				
				HideLevel = sr.ReadInt32("HideLevel");
				
				Unique = sr.ReadBoolean("Unique");
				

				// Same handling as AbItems.
				ri1 = sr.ReadObject("PredictableEvents");
				if (ri1 != null)
				{
					int count = ri1.ReadInt32("Count");
					PredictableEvents = new System.Collections.Generic.List<clAbilityItem>(new clAbilityItem[count]);
					for(int i=0; i<count; i++)
					{
						if (ri1.Exists("PredictableEvents[" + i.ToString() + "].ObjectID"))
						{
							staticID = ri1.ReadInt64("PredictableEvents[" + i.ToString() + "].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								PredictableEvents[i] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
							continue;
						}

						if (ri1.Exists("PredictableEvents[" + i.ToString() + "]") || ri1.Exists("PredictableEvents[" + i.ToString() + "].Hash"))
						{
							hash = ri1.ReadInt32("PredictableEvents[" + i.ToString() + "].Hash");
							if (hash != 0 && ri1.StringReader.Exists(hash))
							{
								PredictableEvents[i] = (clAbilityItem)ri1.StringReader.Objects[hash];
							}
							else
							{
								PredictableEvents[i] = new clAbilityItem();
								ReadItem ri2 = ri1.ReadObject("PredictableEvents[" + i.ToString() + "]");
								PredictableEvents[i].Deserialize(ri2, isStatic);
								if (hash != 0) ri1.StringReader.Objects[hash] = PredictableEvents[i];
							}
						}
					}
				}
			}
		}

	}
}
