/*
 * Stores and restores clEffectSystem in three text forms. Save and SaveStr emit FSItem records
 * through FileStringSaver: 'O' opens an object or list, 'P' carries a value and 'E' closes it.
 * Load walks the same records by FieldID until this object's 'E'. LoadMod and InitMod apply a
 * parsed modification tree onto the existing lists, matching elements by static object id.
 * Serialize and Deserialize use GStringWriter and GStringReader keyed by field names. In the Save
 * and Serialize forms a static element is written as its id and resolved through
 * ClassCreator.StaticObjects, and a shared non-static element is written in full once and
 * afterwards referenced by hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			// The progress total is filled in before any record is written so that prg holds the
			// expected step count for this save.
			if(prg != null)
				CalcMaxSize(prg);

			byte[] Data = null;
			using(FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root hash is the unsigned text of the hash code; for example, a GetHashCode
				// of -1 is written as 4294967295.
				Save(fs, "clEffectSystem", "2E84F325960AC3E7", ((uint)GetHashCode()).ToString());
				Data = fs.ToArray();
			}
			// The whole record tree is built in memory and then written to the file in one call;
			// SaveStr instead gives the file name to the saver.
			File.WriteAllBytes(fileName, Data);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null)
				CalcMaxSize(prg);
				
			using(FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clEffectSystem", "2E84F325960AC3E7", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// Writes this object's header, its fields and then the closing 'E' record carrying objID;
		/// callers nest element objects by calling the element's own Save with an empty objID.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			// When objID is empty, a bare header without class information is written, as for
			// nested list elements.
			if(objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "2E84F325960AC3E7", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

				//Запись ID
			if(ID != 0)
				{
			// An ID of 0 writes no record, so a later Load leaves ID at whatever value the object
			// already had.
			fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
		}

		//Запись AbItems
		if(AbItems != null)
		{
			// The list header's FieldID lets Load select this case, and Load checks ClassID
			// against the expected element type before reading any element.
			fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
			// The count record follows the header directly; Load reads it as the very next record.
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
			for(int i = 0; i < AbItems.Count; i++)
			{
				if(AbItems[i] != null)
				{
					// A static element is written as its id alone and is resolved on load through
					// ClassCreator.StaticObjects.
					if(AbItems[i].clAbilityItem_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
					}
					else
					{
						// On a first occurrence the hash code is recorded in fs.ObjSet and the
						// element is written in full under its unsigned hash. Repeats, in this
						// list or a later one, write only the hash, which Load resolves through
						// sr.Objects.
						if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					// A null element becomes a 'P' record with no static id or hash, so Load
					// leaves that slot null.
					fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
				}
			}
			// The list's closing 'E' carries its FieldID; Load's skip loop stops on exactly this
			// record.
			fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
		}

		//Запись AlchemyEffects
		if(AlchemyEffects != null)
		{
			fs.Write(new FSItem('O') { Name = "AlchemyEffects", FieldID = "3F84F32E5F0AC65F", ListType = "List", FieldType = "Class", ClassID = "568410DF8A0999A0", Hash = ((uint)AlchemyEffects.GetHashCode()).ToString() });
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AlchemyEffects.Count.ToString() });
			for(int i = 0; i < AlchemyEffects.Count; i++)
			{
				if(AlchemyEffects[i] != null)
				{
					if(AlchemyEffects[i].clEffect_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "AlchemyEffects[" + i + "]", StaticID = AlchemyEffects[i].clEffect_ObjectID.ToString() });
					}
					else
					{
						if(!fs.ObjSet.Contains(AlchemyEffects[i].GetHashCode()))
						{
							fs.ObjSet.Add(AlchemyEffects[i].GetHashCode());
							AlchemyEffects[i].Save(fs, "AlchemyEffects[" + i + "]", "", ((uint)AlchemyEffects[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "AlchemyEffects[" + i + "]", Hash = ((uint)AlchemyEffects[i].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "AlchemyEffects[" + i + "]", Value = "null" });
				}
			}
			fs.Write(new FSItem('E') { Name = "AlchemyEffects", FieldID = "3F84F32E5F0AC65F" });
		}

		//Запись SpellEffects
		if(SpellEffects != null)
		{
			fs.Write(new FSItem('O') { Name = "SpellEffects", FieldID = "7D84F3455E0AC9A7", ListType = "List", FieldType = "Class", ClassID = "568410DF8A0999A0", Hash = ((uint)SpellEffects.GetHashCode()).ToString() });
			fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = SpellEffects.Count.ToString() });
			for(int i = 0; i < SpellEffects.Count; i++)
			{
				if(SpellEffects[i] != null)
				{
					if(SpellEffects[i].clEffect_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "SpellEffects[" + i + "]", StaticID = SpellEffects[i].clEffect_ObjectID.ToString() });
					}
					else
					{
						if(!fs.ObjSet.Contains(SpellEffects[i].GetHashCode()))
						{
							fs.ObjSet.Add(SpellEffects[i].GetHashCode());
							SpellEffects[i].Save(fs, "SpellEffects[" + i + "]", "", ((uint)SpellEffects[i].GetHashCode()).ToString());
						}
						else
						{
							fs.Write(new FSItem('P') { Name = "SpellEffects[" + i + "]", Hash = ((uint)SpellEffects[i].GetHashCode()).ToString() });
						}
					}
				}
				else
				{
					fs.Write(new FSItem('P') { Name = "SpellEffects[" + i + "]", Value = "null" });
				}
			}
			fs.Write(new FSItem('E') { Name = "SpellEffects", FieldID = "7D84F3455E0AC9A7" });
		}

			// Closes this object; Load returns on the first 'E' it meets at this level.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}

		/// <summary>
		/// A missing file leaves the object unchanged.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				byte[] d = File.ReadAllBytes(fileName);
				using(FileStringLoader fs = new FileStringLoader(d, prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if(File.Exists(fileName))
			{
				using(FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}

		public override void Load(FileStringLoader sr)
		{
			// Reads records until end of file or an 'E' at this level. Each list case must
			// therefore consume its own closing 'E', or this loop would return early.
			while(!sr.EndFile)
			{
				FSItem tmp = sr.Read();
				if(tmp.Mode == 'E')
					return;

				// Only the four known FieldIDs are handled; any other record is read and passed
				// over.
				switch(tmp.FieldID)
				{
					case "31826FA7165422C5": //ID:clEffectSystem
						// If the ID record has an unexpected FieldType, records are skipped until
						// an 'E' with the ID FieldID appears.
						if(tmp.FieldType == "Long")
						{
							if(tmp.Mode == 'E' && tmp.FieldID == "31826FA7165422C5")
								continue;

							ID = tmp.AsLong();
						}
						else
						{
							if(tmp.Mode == 'E' && tmp.FieldID == "31826FA7165422C5")
								continue;

							// The loop stops at the matching 'E' or at end of file, and in the
							// end-of-file case the whole Load returns.
							while(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "31826FA7165422C5"))
							{
								tmp = sr.Read();
								if(sr.EndFile)
									break;
							}
							if(sr.EndFile)
								return;
						}

						break;

					case "1759FEC925AAF072": //AbItems:clEffectSystem
						// If the header does not match the list type, element type and element
						// class, nothing is read here and the skip loop below discards the list's
						// records.
						if(tmp.ListType == "List" && tmp.FieldType == "Class" && tmp.ClassID == "3B59FE6DC544EA69")
						{
							FSItem tmpFS = sr.Read();
							int count;
							// A missing or unparsable count leaves count at 0, which gives an
							// empty list.
							int.TryParse(tmpFS.Value, out count);
							// The list is pre-sized with nulls, so slots never assigned, through
							// null records or an early end, stay null.
							AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

							for(int i = 0; i < count; i++)
							{
								tmpFS = sr.Read();
								// The list's 'E' arrived before count elements were read; the
								// remaining slots stay null.
								if(tmpFS.FieldID == "1759FEC925AAF072" && tmpFS.Mode == 'E')
								{
									//Список закончился, а количество элементов указано не правильно
									break;
								}
								else
								{
									long ObjID = 0;
									uint hash = 0;
									clAbilityItem tmpAbilityItem = null;

									// An element is resolved in this order: first a static id,
									// then a hash already present in sr.Objects, then an inline
									// object.
									if(!string.IsNullOrEmpty(tmpFS.StaticID) && tmpFS.StaticID != "0")
										long.TryParse(tmpFS.StaticID, out ObjID);

									if(ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
										tmpAbilityItem = (clAbilityItem)ClassCreator.StaticObjects[ObjID];
									else
									{
										if(!string.IsNullOrEmpty(tmpFS.Hash) && tmpFS.Hash != "0")
											uint.TryParse(tmpFS.Hash, out hash);
										// A hash seen earlier in the file returns the same
										// instance, so shared elements stay shared after loading.
										if(hash != 0 && sr.Exists(hash))
											tmpAbilityItem = (clAbilityItem)sr.Objects[hash];
										else
										{
											//Тут считываем строку не присвоенного объекта
											if(tmpFS.Mode != 'P')
											{
												// Only a non-'P' record opens an inline object; a
												// 'P' record with no usable static id or hash leaves
												// the slot null.
												tmpAbilityItem = new clAbilityItem();
												if(hash != 0)
													sr.Objects[hash] = tmpAbilityItem;
												// The element registered under its hash before
												// loading lets later references reach it; its Load
												// consumes records through the element's own closing
												// 'E'.
												tmpAbilityItem.Load(sr);
											}
										}
									}
									AbItems[i] = tmpAbilityItem;
								}
							}
							// tmp keeps the last record read so that the check below knows whether
							// the list's 'E' was already consumed. Example: for count 2, tmp ends
							// on the second element's record, so the skip loop reads on to the
							// list's 'E'. A nested object's 'E' carries an empty FieldID and does
							// not stop the loop.
							tmp = tmpFS;
						}

						// When the early-end break already consumed the list's 'E', no further
						// records are read.
						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "1759FEC925AAF072"))
						{
							while(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "1759FEC925AAF072"))
							{
								tmp = sr.Read();
								if(sr.EndFile)
									break;
							}
							// Reaching end of file inside a list ends the whole Load.
							if(sr.EndFile)
								return;
						}

						break;

					case "3F84F32E5F0AC65F": //AlchemyEffects:clEffectSystem
						// Uses the same procedure as AbItems, with clEffect elements and this
						// list's FieldID and ClassID.
						if(tmp.ListType == "List" && tmp.FieldType == "Class" && tmp.ClassID == "568410DF8A0999A0")
						{
							FSItem tmpFS = sr.Read();
							int count;
							int.TryParse(tmpFS.Value, out count);
							AlchemyEffects = new clList<clEffect>(new clEffect[count]);

							for(int i = 0; i < count; i++)
							{
								tmpFS = sr.Read();
								if(tmpFS.FieldID == "3F84F32E5F0AC65F" && tmpFS.Mode == 'E')
								{
									//Список закончился, а количество элементов указано не правильно
									break;
								}
								else
								{
									long ObjID = 0;
									uint hash = 0;
									clEffect tmpEffect = null;

									if(!string.IsNullOrEmpty(tmpFS.StaticID) && tmpFS.StaticID != "0")
										long.TryParse(tmpFS.StaticID, out ObjID);

									if(ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
										tmpEffect = (clEffect)ClassCreator.StaticObjects[ObjID];
									else
									{
										if(!string.IsNullOrEmpty(tmpFS.Hash) && tmpFS.Hash != "0")
											uint.TryParse(tmpFS.Hash, out hash);
										if(hash != 0 && sr.Exists(hash))
											tmpEffect = (clEffect)sr.Objects[hash];
										else
										{
											//Тут считываем строку не присвоенного объекта
											if(tmpFS.Mode != 'P')
											{
												tmpEffect = new clEffect();
												if(hash != 0)
													sr.Objects[hash] = tmpEffect;
												tmpEffect.Load(sr);
											}
										}
									}
									AlchemyEffects[i] = tmpEffect;
								}
							}
							tmp = tmpFS;
						}

						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "3F84F32E5F0AC65F"))
						{
							while(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "3F84F32E5F0AC65F"))
							{
								tmp = sr.Read();
								if(sr.EndFile)
									break;
							}
							if(sr.EndFile)
								return;
						}

						break;

					case "7D84F3455E0AC9A7": //SpellEffects:clEffectSystem
						// Uses the same procedure as AbItems, with clEffect elements and this
						// list's FieldID and ClassID.
						if(tmp.ListType == "List" && tmp.FieldType == "Class" && tmp.ClassID == "568410DF8A0999A0")
						{
							FSItem tmpFS = sr.Read();
							int count;
							int.TryParse(tmpFS.Value, out count);
							SpellEffects = new clList<clEffect>(new clEffect[count]);

							for(int i = 0; i < count; i++)
							{
								tmpFS = sr.Read();
								if(tmpFS.FieldID == "7D84F3455E0AC9A7" && tmpFS.Mode == 'E')
								{
									//Список закончился, а количество элементов указано не правильно
									break;
								}
								else
								{
									long ObjID = 0;
									uint hash = 0;
									clEffect tmpEffect = null;

									if(!string.IsNullOrEmpty(tmpFS.StaticID) && tmpFS.StaticID != "0")
										long.TryParse(tmpFS.StaticID, out ObjID);

									if(ObjID != 0 && ClassCreator.StaticObjects.ContainsKey(ObjID))
										tmpEffect = (clEffect)ClassCreator.StaticObjects[ObjID];
									else
									{
										if(!string.IsNullOrEmpty(tmpFS.Hash) && tmpFS.Hash != "0")
											uint.TryParse(tmpFS.Hash, out hash);
										if(hash != 0 && sr.Exists(hash))
											tmpEffect = (clEffect)sr.Objects[hash];
										else
										{
											//Тут считываем строку не присвоенного объекта
											if(tmpFS.Mode != 'P')
											{
												tmpEffect = new clEffect();
												if(hash != 0)
													sr.Objects[hash] = tmpEffect;
												tmpEffect.Load(sr);
											}
										}
									}
									SpellEffects[i] = tmpEffect;
								}
							}
							tmp = tmpFS;
						}

						if(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "7D84F3455E0AC9A7"))
						{
							while(tmp.Mode != 'E' || (tmp.Mode == 'E' && tmp.FieldID != "7D84F3455E0AC9A7"))
							{
								tmp = sr.Read();
								if(sr.EndFile)
									break;
							}
							if(sr.EndFile)
								return;
						}

						break;
				}
			}
		}

		/// <summary>
		/// Parses data, takes the child named clEffectSystem and applies it only if it has fields;
		/// the parsed tree is freed in finally, even when applying throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem rObj = sr.RootObject.ReadObject(nameof(clEffectSystem));
					try
					{
						if(rObj != null && rObj.Fields != null && rObj.Fields.Count > 0)
						{
							LoadMod(rObj);
						}
					}
					catch(Exception ex)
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
		/// Changes only what the modification tree names. ID is replaced if present, and list
		/// entries update existing elements matched by static id or add new static elements.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if(sr == null)
				return;

			int tmpInt = 0;
			long ObjID = 0;

			//Элементы ReadItem
			ReadItem tmpObj = null;
			ReadItem tmpList = null;
			ReadItem tmpItem = null;

			//Проверка поля и считывание поля ID
			if(sr.Exists(nameof(ID)))
			{
				// ID is overwritten only when the modification tree contains it.
				ID = sr.ReadInt64(nameof(ID));
			}

			//Проверка списка и обработка
			//Считывание списка AbItems
			tmpList = sr.ReadObject(nameof(AbItems));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					// Entries without a nonzero StaticObjectID are ignored, so modifications can
					// address only static elements.
					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clAbilityItem tmpAbilityItem = null;
						// Matching is by static id. Null elements are skipped. This throws if
						// AbItems is null.
						foreach(var addict in AbItems)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpAbilityItem = addict;
								break;
							}
						}

						// A matching element is modified in place; it keeps its list position and
						// identity.
						if(tmpAbilityItem != null)
						{
							tmpAbilityItem.LoadMod(item.Value);
						}
						else
						{
							//Если список присутствует
							if(sr.Exists(nameof(AbItems)))
							{
								//Объект не присутствовал в списке, тогда создаем новый
								tmpAbilityItem = new clAbilityItem();
								// A new element is created and filled from the entry only when
								// sr.Exists reports the list; otherwise the entry is dropped.
								tmpAbilityItem.LoadMod(item.Value);


								if(item.Value.Exists("StaticObjectID"))
								{
									// The new element is registered under the entry's id in
									// StaticObjects and AllStaticObjects, replacing any earlier
									// object with that id, so later lookups by that id reach it.
									tmpAbilityItem.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpAbilityItem.clAbilityItem_ObjectID] = tmpAbilityItem;
									ClassCreator.AllStaticObjects[tmpAbilityItem.clAbilityItem_ObjectID] = tmpAbilityItem;
								}
								//Добавление нового объекта в список
								AbItems.Add(tmpAbilityItem);
							}
							else
							{
								//Не добавляем в список, т.к. нельзя добавлять в сериализованный список
							}
						}
					}
				}
			}

			//Проверка списка и обработка
			//Считывание списка AlchemyEffects
			tmpList = sr.ReadObject(nameof(AlchemyEffects));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clEffect tmpEffect = null;
						// AlchemyEffects must be non-null here for the foreach to run, as with
						// AbItems; the matching and addition rules are the same.
						foreach(var addict in AlchemyEffects)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpEffect = addict;
								break;
							}
						}

						if(tmpEffect != null)
						{
							tmpEffect.LoadMod(item.Value);
						}
						else
						{
							//Если список присутствует
							if(sr.Exists(nameof(AlchemyEffects)))
							{
								//Объект не присутствовал в списке, тогда создаем новый
								tmpEffect = new clEffect();
								tmpEffect.LoadMod(item.Value);


								if(item.Value.Exists("StaticObjectID"))
								{
									tmpEffect.clEffect_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpEffect.clEffect_ObjectID] = tmpEffect;
									ClassCreator.AllStaticObjects[tmpEffect.clEffect_ObjectID] = tmpEffect;
								}
								//Добавление нового объекта в список
								AlchemyEffects.Add(tmpEffect);
							}
							else
							{
								//Не добавляем в список, т.к. нельзя добавлять в сериализованный список
							}
						}
					}
				}
			}

			//Проверка списка и обработка
			//Считывание списка SpellEffects
			tmpList = sr.ReadObject(nameof(SpellEffects));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clEffect tmpEffect = null;
						// Follows the same rules as AlchemyEffects, including the need for a
						// non-null SpellEffects.
						foreach(var addict in SpellEffects)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpEffect = addict;
								break;
							}
						}

						if(tmpEffect != null)
						{
							tmpEffect.LoadMod(item.Value);
						}
						else
						{
							//Если список присутствует
							if(sr.Exists(nameof(SpellEffects)))
							{
								//Объект не присутствовал в списке, тогда создаем новый
								tmpEffect = new clEffect();
								tmpEffect.LoadMod(item.Value);


								if(item.Value.Exists("StaticObjectID"))
								{
									tmpEffect.clEffect_ObjectID = item.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tmpEffect.clEffect_ObjectID] = tmpEffect;
									ClassCreator.AllStaticObjects[tmpEffect.clEffect_ObjectID] = tmpEffect;
								}
								//Добавление нового объекта в список
								SpellEffects.Add(tmpEffect);
							}
							else
							{
								//Не добавляем в список, т.к. нельзя добавлять в сериализованный список
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Parses data and applies the clEffectSystem child through InitMod, freeing the parsed
		/// tree in finally as LoadMod does.
		/// </summary>
		public override void InitMod(string data)
		{
			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					ReadItem rObj = sr.RootObject.ReadObject(nameof(clEffectSystem));
					try
					{
						if(rObj != null && rObj.Fields != null && rObj.Fields.Count > 0)
						{
							InitMod(rObj);
						}
					}
					catch(Exception ex)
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
		/// Unlike LoadMod, this does not read ID or add elements; it only passes entries to
		/// existing elements whose static id matches.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if(sr == null)
				return;

			int tmpInt = 0;
			long ObjID = 0;

			//Элементы ReadItem
			ReadItem tmpObj = null;
			ReadItem tmpList = null;
			ReadItem tmpItem = null;

			//Проверка списка и обработка
			//Считывание списка AbItems
			tmpList = sr.ReadObject(nameof(AbItems));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clAbilityItem tmpAbilityItem = null;
						foreach(var addict in AbItems)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpAbilityItem = addict;
								break;
							}
						}

						if(tmpAbilityItem != null)
						{
							// Entries with no matching element are ignored.
							tmpAbilityItem.InitMod(item.Value);
						}
					}
				}
			}

			//Проверка списка и обработка
			//Считывание списка AlchemyEffects
			tmpList = sr.ReadObject(nameof(AlchemyEffects));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clEffect tmpEffect = null;
						foreach(var addict in AlchemyEffects)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpEffect = addict;
								break;
							}
						}

						if(tmpEffect != null)
						{
							tmpEffect.InitMod(item.Value);
						}
					}
				}
			}

			//Проверка списка и обработка
			//Считывание списка SpellEffects
			tmpList = sr.ReadObject(nameof(SpellEffects));
			if(tmpList != null)
			{
				foreach(var item in tmpList.Fields)
				{
					ObjID = 0;

					if(item.Value.Exists("StaticObjectID"))
						ObjID = item.Value.ReadInt64("StaticObjectID");

					if(ObjID != 0)
					{
						//Объект присутствел в списке
						clEffect tmpEffect = null;
						foreach(var addict in SpellEffects)
						{
							if(addict != null && addict.Static_ObjectID == ObjID)
							{
								tmpEffect = addict;
								break;
							}
						}

						if(tmpEffect != null)
						{
							tmpEffect.InitMod(item.Value);
						}
					}
				}
			}
		}

		// Стандартная сериализация СonverterX
		public override string Serialize(string tag_name)
		{
			// An empty tag defaults to the class name, which is also the tag Deserialize looks up
			// by default.
			if(tag_name == "")
				tag_name = nameof(clEffectSystem);
			using(GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "")
				tag_name = nameof(clEffectSystem);

			if(sw == null)
				sw = new GStringWriter();

			//Запись объекта
			sw.WriteObject(tag_name);

			//Запись типа класса
			sw.WriteField("ClassID", 0x2E84F325960AC3E7);
			//Запись поля ID
			sw.WriteField(nameof(ID), ID);

			//Запись списка AbItems
			if(AbItems != null)
			{
				// Layout: Count, then for each element either "[i].ObjectID" for a static element,
				// or "[i].Hash" followed on first occurrence by an embedded object tagged "[i]". A
				// null element writes nothing.
				sw.WriteObject(nameof(AbItems));
				sw.WriteField("Count", AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++)
				{
					if(AbItems[i] != null)
					{
						if(AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField(nameof(AbItems) + "[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash is written for every occurrence, but the object is embedded
							// only while its hash code is not yet in sw.ObjSet.
							sw.WriteField(nameof(AbItems) + "[" + i + "].Hash", AbItems[i].GetHashCode());
							if(!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, nameof(AbItems) + "[" + i + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject(nameof(AbItems));
			}
			//Запись списка AlchemyEffects
			if(AlchemyEffects != null)
			{
				sw.WriteObject(nameof(AlchemyEffects));
				sw.WriteField("Count", AlchemyEffects.Count);
				for(int i = 0; i < AlchemyEffects.Count; i++)
				{
					if(AlchemyEffects[i] != null)
					{
						if(AlchemyEffects[i].clEffect_ObjectID != 0)
						{
							sw.WriteField(nameof(AlchemyEffects) + "[" + i + "].ObjectID", AlchemyEffects[i].clEffect_ObjectID);
						}
						else
						{
							sw.WriteField(nameof(AlchemyEffects) + "[" + i + "].Hash", AlchemyEffects[i].GetHashCode());
							if(!sw.ObjSet.Contains(AlchemyEffects[i].GetHashCode()))
							{
								AlchemyEffects[i].Serialize(sw, nameof(AlchemyEffects) + "[" + i + "]");
								sw.ObjSet.Add(AlchemyEffects[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject(nameof(AlchemyEffects));
			}
			//Запись списка SpellEffects
			if(SpellEffects != null)
			{
				sw.WriteObject(nameof(SpellEffects));
				sw.WriteField("Count", SpellEffects.Count);
				for(int i = 0; i < SpellEffects.Count; i++)
				{
					if(SpellEffects[i] != null)
					{
						if(SpellEffects[i].clEffect_ObjectID != 0)
						{
							sw.WriteField(nameof(SpellEffects) + "[" + i + "].ObjectID", SpellEffects[i].clEffect_ObjectID);
						}
						else
						{
							sw.WriteField(nameof(SpellEffects) + "[" + i + "].Hash", SpellEffects[i].GetHashCode());
							if(!sw.ObjSet.Contains(SpellEffects[i].GetHashCode()))
							{
								SpellEffects[i].Serialize(sw, nameof(SpellEffects) + "[" + i + "]");
								sw.ObjSet.Add(SpellEffects[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject(nameof(SpellEffects));
			}

			//Запись конца объекта
			sw.WriteEndObject(tag_name);
		}

		// Стандартная десериализация СonverterX
		public static clEffectSystem Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "")
				tag_name = nameof(clEffectSystem);

			using(GStringReader sr = new GStringReader(data))
			{
				if(sr.RootObject != null)
				{
					// Looks up the object under the given tag in the parsed root.
					ReadItem rObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if(rObj != null && rObj.Fields != null && rObj.Fields.Count > 0)
						{
							clEffectSystem nObj = new clEffectSystem();
							// A ClassID that differs still returns the new object, with its fields
							// not read from the data.
							long classID = rObj.ReadInt64("ClassID");
							if(classID == 0x2E84F325960AC3E7)
								nObj.Deserialize(rObj, isStatic);

							return nObj;
						}
					}
					catch(Exception ex)
					{
						throw ex;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			// Returns null when the data has no root, or the tag is missing or has no fields.
			return null;
		}

		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			// Lists are reset to empty first, so a list absent from sr ends empty rather than
			// null, and any old contents are dropped.
			AbItems = new List<clAbilityItem>();
			AlchemyEffects = new clList<clEffect>();
			SpellEffects = new clList<clEffect>();

			if(sr != null)
			{
				int hash = 0;
				long ObjID = 0;

				//Элементы ReadItem
				ReadItem tmpObj = null;
				ReadItem tmpList = null;

				//Проверка ссылки на статический объект и чтение идентификатора статического объекта
				if(sr.Exists("StaticObjectID") & isStatic)
				{
					// This runs only when isStatic is set and the id is present. The id is
					// recorded on this object, and it enters AllStaticObjects only if no object
					// holds that id yet, so the first object registered keeps it.
					clEffectSystem_ObjectID = sr.ReadInt64("StaticObjectID");
					if(clEffectSystem_ObjectID != 0)
						if(!ClassCreator.AllStaticObjects.ContainsKey(clEffectSystem_ObjectID))
							ClassCreator.AllStaticObjects[clEffectSystem_ObjectID] = this;
				}

				//чтение поля ID
				ID = sr.ReadInt64(nameof(ID));


				//чтение списка AbItems (Class)
				tmpList = sr.ReadObject(nameof(AbItems));
				if(tmpList != null)
				{
					// The Count key sets the slot count; any slot whose keys are missing stays
					// null, which matches how Serialize writes null elements.
					int count = tmpList.ReadInt32("Count");

					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

					for(int i = 0; i < count; i++)
					{
						//Чтение и присваивание статических объектов
						if(tmpList.Exists(nameof(AbItems) + "[" + i + "].ObjectID"))
						{
							// A zero id, or one not in ClassCreator.StaticObjects, leaves the slot
							// null.
							ObjID = tmpList.ReadInt64(nameof(AbItems) + "[" + i + "].ObjectID");
							if(ObjID != 0)
								if(ClassCreator.StaticObjects.ContainsKey(ObjID))
									AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[ObjID];
						}
						else if(tmpList.Exists(nameof(AbItems) + "[" + i + "]") || tmpList.Exists(nameof(AbItems) + "[" + i + "].Hash"))
						{
							// A nonzero hash already in the reader's Objects table reuses that
							// instance; otherwise a new element is read from the "[i]" object and,
							// for a nonzero hash, registered for later references.
							hash = tmpList.ReadInt32(nameof(AbItems) + "[" + i + "].Hash");

							if(hash != 0 && tmpList.StringReader.Exists(hash))
							{
								AbItems[i] = (clAbilityItem)tmpList.StringReader.Objects[hash];
							}
							else
							{
								AbItems[i] = new clAbilityItem();
								ReadItem tmpItem = tmpList.ReadObject(nameof(AbItems) + "[" + i + "]");
								AbItems[i].Deserialize(tmpItem, isStatic);
								if(hash != 0)
									tmpList.StringReader.Objects[hash] = AbItems[i];
							}
						}
					}
				}

				//чтение списка AlchemyEffects (Class)
				tmpList = sr.ReadObject(nameof(AlchemyEffects));
				// Uses the same procedure as AbItems, with clEffect elements.
				if(tmpList != null)
				{
					int count = tmpList.ReadInt32("Count");

					AlchemyEffects = new clList<clEffect>(new clEffect[count]);

					for(int i = 0; i < count; i++)
					{
						//Чтение и присваивание статических объектов
						if(tmpList.Exists(nameof(AlchemyEffects) + "[" + i + "].ObjectID"))
						{
							ObjID = tmpList.ReadInt64(nameof(AlchemyEffects) + "[" + i + "].ObjectID");
							if(ObjID != 0)
								if(ClassCreator.StaticObjects.ContainsKey(ObjID))
									AlchemyEffects[i] = (clEffect)ClassCreator.StaticObjects[ObjID];
						}
						else if(tmpList.Exists(nameof(AlchemyEffects) + "[" + i + "]") || tmpList.Exists(nameof(AlchemyEffects) + "[" + i + "].Hash"))
						{
							hash = tmpList.ReadInt32(nameof(AlchemyEffects) + "[" + i + "].Hash");

							if(hash != 0 && tmpList.StringReader.Exists(hash))
							{
								AlchemyEffects[i] = (clEffect)tmpList.StringReader.Objects[hash];
							}
							else
							{
								AlchemyEffects[i] = new clEffect();
								ReadItem tmpItem = tmpList.ReadObject(nameof(AlchemyEffects) + "[" + i + "]");
								AlchemyEffects[i].Deserialize(tmpItem, isStatic);
								if(hash != 0)
									tmpList.StringReader.Objects[hash] = AlchemyEffects[i];
							}
						}
					}
				}

				//чтение списка SpellEffects (Class)
				tmpList = sr.ReadObject(nameof(SpellEffects));
				// Uses the same procedure as AbItems, with clEffect elements.
				if(tmpList != null)
				{
					int count = tmpList.ReadInt32("Count");

					SpellEffects = new clList<clEffect>(new clEffect[count]);

					for(int i = 0; i < count; i++)
					{
						//Чтение и присваивание статических объектов
						if(tmpList.Exists(nameof(SpellEffects) + "[" + i + "].ObjectID"))
						{
							ObjID = tmpList.ReadInt64(nameof(SpellEffects) + "[" + i + "].ObjectID");
							if(ObjID != 0)
								if(ClassCreator.StaticObjects.ContainsKey(ObjID))
									SpellEffects[i] = (clEffect)ClassCreator.StaticObjects[ObjID];
						}
						else if(tmpList.Exists(nameof(SpellEffects) + "[" + i + "]") || tmpList.Exists(nameof(SpellEffects) + "[" + i + "].Hash"))
						{
							hash = tmpList.ReadInt32(nameof(SpellEffects) + "[" + i + "].Hash");

							if(hash != 0 && tmpList.StringReader.Exists(hash))
							{
								SpellEffects[i] = (clEffect)tmpList.StringReader.Objects[hash];
							}
							else
							{
								SpellEffects[i] = new clEffect();
								ReadItem tmpItem = tmpList.ReadObject(nameof(SpellEffects) + "[" + i + "]");
								SpellEffects[i].Deserialize(tmpItem, isStatic);
								if(hash != 0)
									tmpList.StringReader.Objects[hash] = SpellEffects[i];
							}
						}
					}
				}
			}
		}
	}
}
