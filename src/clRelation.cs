/*
 * Stores an emotional relation (Love and Fear scores, a Character reference and an AbItems list)
 * and moves it through several formats. It has a plain binary form, a version-safe binary form
 * with per-field keys and end offsets, a tagged FSItem stream (Save/Load), and a text form
 * (Serialize/Deserialize, plus LoadMod/InitMod for patching). Every format encodes object
 * references the same way: null, a static object by its Static_ObjectID, or a per-stream hash,
 * with the full body written only the first time that hash appears. Each reader registers a new
 * object under its hash before reading its body, so later references resolve to the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace LogicEngine
{
	/// <summary>
	/// Эмоциональная связь между код-классом и персонажем
	/// </summary>
	public partial class clRelation: BaseObject, ISerializeBin
	{
		/// <summary>
		/// Hook raised by the parameterless constructor for every instance it creates, including
		/// those built by DeserializeObject and DeserializeObjectVersionSafe.
		/// </summary>
		public static System.Action<clRelation> OnObjectCreated;
		
		/// <summary>
		/// Returned as Static_ObjectID and set by Deserialize when isStatic is true. When a child's
		/// Static_ObjectID is nonzero, this class's serializers write that child as an ID reference
		/// instead of a body.
		/// </summary>
		public long clRelation_ObjectID;
		
		public override string EditorObjectName { get; set; }
		
		/// <summary>
		/// Персонаж
		/// </summary>
		public clCharacter Character=null;
		/// <summary>
		/// Степень любви
		/// </summary>
		public int Love=0;
		/// <summary>
		/// Степень страха
		/// </summary>
		public int Fear=0;
		/// <summary>
		/// The hook runs after base construction, so handlers see a fully constructed base object
		/// with default field values.
		/// </summary>
		public clRelation():base()
		{
			if (OnObjectCreated != null) OnObjectCreated(this);
		}
		#region Serialization
		#region VersionSafe 



		public override long Static_ObjectID { get { return clRelation_ObjectID; } } 
		/// <summary>
		/// Fills ReadField once per type, before any instance exists. Each field reader is stored
		/// under two keys: the numeric-pair hash and the hash of its name and type string.
		/// DeserializeFieldVersionSafe can then fall back to the second key when the first is not
		/// found.
		/// </summary>
		static clRelation()
		{
			ReadField = new Dictionary<string, DReadclRelationField>();
			DReadclRelationField reader;
			// Reader for ID. The same delegate is registered again under the name key on the next
			// statement.
			ReadField[Utils.GetHash((Int64)3567536618255688389, (Int64)8)] = reader = (GBufferReader br, clRelation obj) =>
			{
				obj.ID = br.ReadInt64() ;
			};
			ReadField[Utils.GetHash("ID", "long")] = reader;
			// Reader for AbItems. A count of -1 restores a null list. Each entry code is -1 for
			// null, -2 for a static ID that follows, or otherwise a per-stream index whose body
			// follows only on first occurrence.
			ReadField[Utils.GetHash((Int64)1682656075673432178, (Int64)4276729068579514985)] = reader = (GBufferReader br, clRelation obj) =>
			{
				int ind = 0;
				int ind1 = 0;
				ind1 = br.ReadInt32();
				if (ind1 == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for (int i = 0; i < ind1; i++)
					{
						ind = br.ReadInt32();
						if (ind == -1) obj.AbItems.Add(null);
						else if (ind == -2) 
                        {
                            Int64 id = br.ReadInt64();
                            // An ID of zero, or one not present in StaticObjects, yields a null
                            // entry instead of failing.
                            if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                                obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                            else
                                obj.AbItems.Add(null);
                        }
						else
						{
							if (br.ContainReadObject(ind))
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(ind));
							else
							{
								// The nested body begins with its type name, so ClassCreator
								// builds the concrete type before the version-safe body is read.
								clAbilityItem obj_i = ClassCreator.Create(br.ReadString()) as clAbilityItem;;
								if (obj_i != null)
								{
									// Registering before reading the body lets references inside
									// that body back to the same index resolve to this instance.
									br.AddToReadObject(ind, (object)obj_i);
									obj_i.DeserializeBinVersionSafe(br);
								}
								obj.AbItems.Add(obj_i);
							}
						}
					}
				}
			};
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;
			// Reader for Character. It uses the same -1 / -2 / index encoding as the AbItems
			// entries, but for a single reference.
			ReadField[Utils.GetHash((Int64)5729302250829031906, (Int64)8503402090408999174)] = reader = (GBufferReader br, clRelation obj) =>
			{
				int ind = 0;
				ind = br.ReadInt32();
				if (ind == -1) obj.Character = null;
				else if (ind == -2)
                {
                    Int64 id = br.ReadInt64();
                    if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                        obj.Character = (clCharacter)ClassCreator.StaticObjects[id];
                    else
                        obj.Character = null;
                }
				else
				{
					if (br.ContainReadObject(ind))
						obj.Character = (clCharacter)br.GetReadObject(ind);
					else
					{
						obj.Character = ClassCreator.Create(br.ReadString()) as clCharacter;;
						if (obj.Character != null)
						{
							br.AddToReadObject(ind, (object)obj.Character);
							obj.Character.DeserializeBinVersionSafe(br);
						}
					}
				}
			};
			ReadField[Utils.GetHash("Character", "clCharacter")] = reader;
			ReadField[Utils.GetHash((Int64)1333789014583334968, (Int64)1)] = reader = (GBufferReader br, clRelation obj) =>
			{
				obj.Love = br.ReadInt32() ;
			};
			ReadField[Utils.GetHash("Love", "int")] = reader;
			ReadField[Utils.GetHash((Int64)1549961796872155539, (Int64)1)] = reader = (GBufferReader br, clRelation obj) =>
			{
				obj.Fear = br.ReadInt32() ;
			};
			ReadField[Utils.GetHash("Fear", "int")] = reader;
		}

		/// <summary>
		/// Always passes false to the base, so goInDeep has no effect for this type.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetFieldList(list, false);
		}
		public override void GetAbilityFieldList(List<object> list, bool goInDeep=false)
		{
			base.GetAbilityFieldList(list, goInDeep);
		}
		~clRelation()
		{
		}
		/// <summary>
		/// Shallow copy. ID is copied unchanged, and the AbItems list instance and Character object
		/// are shared, not duplicated. A null argument leaves this object untouched.
		/// </summary>
		public void CopyFrom(clRelation obj)
		{
			if (obj == null) return;
			ID = obj.ID;
			
			AbItems = obj.AbItems;
			
			this.Character = obj.Character;

			Love = obj.Love;
			
			Fear = obj.Fear;
			
		}
		/// <summary>
		/// Deep copy used by Clone. It assigns a fresh ID from Uin.NewUIN. Children registered in
		/// StaticObjects are shared, and the rest are copied through their own copy constructors.
		/// This constructor does not chain to the parameterless one, so OnObjectCreated is not
		/// raised.
		/// </summary>
		public clRelation(clRelation obj)
		{
			if (obj == null) return;
			ID = Uin.NewUIN;

			// A null source list stays null and null entries stay null, so list length and
			// positions match the source.
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int ind = 0;ind<obj.AbItems.Count;ind++)
				{		
					if (obj.AbItems[ind] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[ind].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[ind]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[ind]));
						}
					}
					else AbItems.Add(null);
				}
			}
			else AbItems = null;
		
			if (obj.Character != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID))
				{
					this.Character = obj.Character;
				}
				else
				{
					this.Character=new clCharacter(obj.Character);
				}
			}
			else this.Character=null;
			Love = obj.Love;
			
			Fear = obj.Fear;
			
		}
		/// <summary>
		/// Calls Clear on the referenced Character object itself, so any other holder of that same
		/// character sees it cleared too. Love and Fear are reset to 0 before the base clears its
		/// own state.
		/// </summary>
		public override void Clear()
		{
			if (this.Character != null) this.Character.Clear();
			
			Love = 0;
			
			Fear = 0;
			
			base.Clear();
		}
		public clRelation Clone()
		{
			return new clRelation(this);
		}
		public override void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}
		public override void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		/// <summary>
		/// The writer's bytes are copied out with ToArray before the using block disposes it.
		/// </summary>
		public override byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		/// <summary>
		/// Layout is the type name, ID, AbItems, Character, Love, Fear, and DeserializeBin reads in
		/// exactly this order. Example: AbItems [null, static item 7, new item with HashID H, the
		/// same item again] writes count 4, then -1; -2, 7; H plus its full body; and finally H
		/// alone.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write("clRelation");
			bw.Write(ID);
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0;i<AbItems.Count;i++)
				{
					if (AbItems[i] == null) bw.Write(-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int obj_hash = AbItems[i].HashID;
						bw.Write(obj_hash);
						// ContainSavedObject is per writer, so a shared object's body appears once
						// per byte array however many fields point at it.
						if (!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			if (this.Character== null) bw.Write(-1);
			else if (this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int obj_hash = this.Character.HashID;
				bw.Write(obj_hash);
				if (!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					this.Character.SerializeBin(bw);
				}
			}
			bw.Write(Love);
			
			bw.Write(Fear);
			
		}
		public override void  SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
        }
		/// <summary>
		/// Each of the 5 records is a numeric-pair hash key, a name/type hash key, an end-offset
		/// slot, then the value. The count written first must equal the number of records that
		/// follow, or the reader's loop will misalign.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clRelation");
			bw.Write( 5);// Кол-во полей
			bw.Write(Utils.GetHash((Int64)3567536618255688389, (Int64)8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Writes a placeholder, writes the value, then seeks back and overwrites the
			// placeholder with the end position. Example: a slot at position 40 with a value
			// ending at 52 ends up holding 52, which the reader jumps to if it cannot decode the
			// field.
			int p1 = bw.Position;
			bw.Write( p1);
			bw.Write(ID);
			int p = bw.Position;
			bw.Position = p1;
			bw.Write( p);
			bw.Position = p;
			
			bw.Write(Utils.GetHash((Int64)1682656075673432178, (Int64)4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			p1 = bw.Position;
			bw.Write( p1);
			if (AbItems== null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0;i<AbItems.Count;i++)
				{
					if (AbItems[i] == null) bw.Write(-1);
					else if (AbItems[i].Static_ObjectID != 0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int obj_hash = AbItems[i].HashID;
						bw.Write(obj_hash);
						if (!bw.ContainSavedObject(obj_hash))
						{
							bw.AddToSaveObject(obj_hash);
							// Nested objects use the version-safe form here.
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			p = bw.Position;
			bw.Position = p1;
			bw.Write( p);
			bw.Position = p;
			
			bw.Write(Utils.GetHash((Int64)5729302250829031906, (Int64)8503402090408999174));
			bw.Write(Utils.GetHash("Character", "clCharacter"));
			p1 = bw.Position;
			bw.Write( p1);
			if (this.Character== null) bw.Write(-1);
			else if (this.Character.Static_ObjectID != 0)
			{
				bw.Write(-2);
				bw.Write(this.Character.Static_ObjectID);
			}
			else
			{
				int obj_hash = this.Character.HashID;
				bw.Write(obj_hash);
				if (!bw.ContainSavedObject(obj_hash))
				{
					bw.AddToSaveObject(obj_hash);
					this.Character.SerializeBinVersionSafe(bw);
				}
			}
			p = bw.Position;
			bw.Position = p1;
			bw.Write( p);
			bw.Position = p;
			
			bw.Write(Utils.GetHash((Int64)1333789014583334968, (Int64)1));
			bw.Write(Utils.GetHash("Love", "int"));
			p1 = bw.Position;
			bw.Write( p1);
			bw.Write(Love);
			p = bw.Position;
			bw.Position = p1;
			bw.Write( p);
			bw.Position = p;
			
			bw.Write(Utils.GetHash((Int64)1549961796872155539, (Int64)1));
			bw.Write(Utils.GetHash("Fear", "int"));
			p1 = bw.Position;
			bw.Write( p1);
			bw.Write(Fear);
			p = bw.Position;
			bw.Position = p1;
			bw.Write( p);
			bw.Position = p;
			
		}
		/// <summary>
		/// A missing file is silently ignored and leaves the object unchanged.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		/// <summary>
		/// Skips the leading type-name string written by SerializeBin, because
		/// DeserializeBin(GBufferReader) expects the reader to be positioned at ID.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))  { br.ReadString(); DeserializeBin(br); }
		}
		public override void DeserializeBinZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1))  { br.ReadString(); DeserializeBin(br); }
		}
		/// <summary>
		/// Must mirror SerializeBin field for field. There are no field keys in this form, so any
		/// change in order or type misreads everything after it.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int ind = 0;
			int items1 = 0;
			
			ID = br.ReadInt64() ;
			items1 = br.ReadInt32();
			if (items1 == -1) AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < items1; i++)
				{
					ind = br.ReadInt32();
					if (ind == -1) AbItems.Add(null);
					else if (ind == -2) 
                    {
                        Int64 id = br.ReadInt64();
                        if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                            AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
                        else
                            AbItems.Add(null);
                    }
					else
					{
						if (br.ContainReadObject(ind))
							AbItems.Add((clAbilityItem)br.GetReadObject(ind));
						else
						{
							// Nested objects here use the plain DeserializeBin, matching the plain
							// form their SerializeBin wrote.
							clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;;
							if (obj != null)
							{
								br.AddToReadObject(ind, (object)obj);
								obj.DeserializeBin(br);
							}
							AbItems.Add(obj);
						}
					}
				}
			}
			
			ind = br.ReadInt32();
			if (ind == -1) this.Character = null;
			else if (ind == -2)
            {
                Int64 id = br.ReadInt64();
                if (id != 0 && ClassCreator.StaticObjects.ContainsKey(id))
                    this.Character = (clCharacter)ClassCreator.StaticObjects[id];
                else
                    this.Character = null;
            }
			else
			{
				if (br.ContainReadObject(ind))
					this.Character = (clCharacter)br.GetReadObject(ind);
				else
				{
					// The Character is registered under its index before its body is read, the
					// same as the list entries.
					this.Character = ClassCreator.Create(br.ReadString()) as clCharacter;;
					if (this.Character != null)
					{
						br.AddToReadObject(ind, (object)this.Character);
						this.Character.DeserializeBin(br);
					}
				}
			}
			
			Love = br.ReadInt32() ;
			
			Fear = br.ReadInt32() ;
			
		}
		public static clRelation DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Expects the type name to be consumed already, just as the byte-array overload does
		/// before calling it.
		/// </summary>
		public static clRelation DeserializeObject(GBufferReader br)
		{
			clRelation obj = new clRelation();
			obj.DeserializeBin(br);
			return obj;
		}
		/// <summary>
		/// Reads the field count, then one keyed record per field. Any exception stops reading,
		/// logs its message through Error.AddError and returns false. Fields decoded before the
		/// failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool ok = true;
			try
			{
				int num_fields = br.ReadInt32();
				for (int ind = 0;ind<num_fields;ind++)
				{
					DeserializeFieldVersionSafe(br);
				}
		}
			catch (Exception e)
			{
				ok = false;
				Error.AddError(e.Message);
			}
			return ok;
			
		}
	
		delegate void DReadclRelationField(GBufferReader br, clRelation obj);
		static Dictionary<string, DReadclRelationField> ReadField;
		/// <summary>
		/// Tries the numeric-pair hash key first, then the name/type key. If neither key is
		/// registered, the recorded end offset lets the reader skip the unknown field's value
		/// without understanding it.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string name = br.ReadString();
			int endPos = br.ReadInt32();
			if (ReadField.ContainsKey(hashID)) ReadField[hashID](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clRelation."+name+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(name)) ReadField[name](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clRelation."+name+" not found. Goto next field.");
					br.Position = endPos;
				}
			}
		}
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Skips the leading type name before reading the field count.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] data1 = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(data1))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		public static clRelation DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		public static clRelation DeserializeObjectVersionSafe(GBufferReader br)
		{
			clRelation obj = new clRelation();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
		#endregion //Версия с поддержкой смены версий сборки
		/// <summary>
		/// Adds one progress unit for each FSItem that Save will write. That means one each for the
		/// opening and closing items, one for ID, Love and Fear when nonzero, and three for the
		/// AbItems block frame. Children count one unit per reference or recurse on first
		/// occurrence, using pc.ObjSet the same way Save uses fs.ObjSet.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			if (ID != 0) pc.IncMax(1);
			if (AbItems != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax(1);
						}
						else
						{
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else pc.IncMax(1);
						}
					}
					else pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (this.Character!= null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(this.Character.GetHashCode()))
					{
						pc.ObjSet.Add(this.Character.GetHashCode());
						this.Character.CalcMaxSize(pc);
					}
					else pc.IncMax(1);
				}
			}
			if (Love != 0) 	pc.IncMax(1);
			if (Fear != 0) 	pc.IncMax(1);
			pc.MaxValue++;
		}
		/// <summary>
		/// Progress totals are computed only when a ProgressCalc is given. The whole stream is
		/// built in memory and written to the file in one call.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			byte[] ss;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				Save(fs, "clRelation", "1D42920ABCE350CB", ((uint)GetHashCode()).ToString(), "");
				ss = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, ss);
		}
		/// <summary>
		/// Unlike Save, the FileStringSaver writes directly to the named file.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null) CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
				Save(fs, "clRelation", "1D42920ABCE350CB", ((uint)GetHashCode()).ToString(), "");
		}
		/// <summary>
		/// An empty objID produces a bare opening item without class or field IDs, which is how
		/// list entries are written. Items are 'O' to open a block, 'P' for a property and 'E' to
		/// close the block. ID, Love and Fear are omitted when zero.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "") fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1D42920ABCE350CB", FieldID = objID, KeyValue = key, Hash = objHash}); else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			if (AbItems != null)
			{
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int" , Value = AbItems.Count.ToString()});
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
						}
						else
						{
							// fs.ObjSet is keyed by GetHashCode. The first occurrence writes the
							// full block, and later ones write only a 'P' carrying the hash, which
							// Load resolves through sr.Objects.
							if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString(), "");
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
							}
						}
					}
					else fs.Write(new FSItem('P') { Name = "AbItems["+i+"]", Value = "null"});
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			if (this.Character != null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Character", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4F82920ABF82A9E2", StaticID = this.Character.clCharacter_ObjectID.ToString()});
				}
				else
				{
					if (!fs.ObjSet.Contains(this.Character.GetHashCode()))
					{
						fs.ObjSet.Add(this.Character.GetHashCode());
						this.Character.Save(fs, "Character", "4F82920ABF82A9E2", ((uint)this.Character.GetHashCode()).ToString(), "");
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Character", Hash = ((uint)this.Character.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4F82920ABF82A9E2"});
					}
				}
			}
			if (Love != 0) fs.Write(new FSItem('P') { Name = "Love", FieldType = "Int", FieldID = "1282920AC38ED838", Value = Love.ToString()});
			if (Fear != 0) fs.Write(new FSItem('P') { Name = "Fear", FieldType = "Int", FieldID = "1582920ACDFDB193", Value = Fear.ToString()});
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}
		/// <summary>
		/// A missing file is ignored, and the whole file is read into memory before parsing.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				byte[] buf = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(buf, prg))
					Load(fs);
			}
		}
		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
					Load(fs);
			}
		}
		/// <summary>
		/// Reads items until the closing 'E' of this object and dispatches on FieldID. A field
		/// whose type or class does not match is skipped up to its own 'E'. Fields absent from the
		/// stream, such as a zero Love that Save omitted, keep whatever value the object already
		/// had.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fi = sr.Read();
				if (fi.Mode == 'E') return;
				switch (fi.FieldID)
				{
					case "31826FA7165422C5":				///ID
						{
							FSItem item = fi;
							if (fi.FieldType == "Long" && !(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
							{
								ID = item.AsLong();
							}
							else
							{
								while (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") && !sr.EndFile)
								   item = sr.Read();
							}
						}
						
						break;
					case "1759FEC925AAF072":				///AbItems
						{
							FSItem item = fi;
							if (fi.ListType == "List" && fi.FieldType == "Class" && fi.ClassID == "3B59FE6DC544EA69")
							{
								// The first item inside the list block is the Count property
								// written by Save.
								item = sr.Read();
								int cnt = 0;
								int.TryParse(item.Value, out cnt);
								// The list is pre-filled with cnt nulls, so entries can be
								// assigned by index and any entry left unresolved stays null.
								this.AbItems = new List<clAbilityItem>(new clAbilityItem[cnt]);
								for (int i1 = 0; i1 < cnt; i1++)
								{
									item = sr.Read();
									// A closing item met before cnt entries ends the list early,
									// and the remaining slots stay null.
									if (item.Mode == 'E' && item.FieldID == "1759FEC925AAF072")
									{
										break; // выход из цикла
									}
									long st_id = 0;
									uint hash = 0;
									clAbilityItem obj = null;
									if (item.StaticID != "" && item.StaticID != "0") long.TryParse(item.StaticID, out st_id);
									if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) obj = (clAbilityItem)ClassCreator.StaticObjects[st_id];
									else
									{
										if (item.Hash != "" && item.Hash != "0") uint.TryParse(item.Hash, out hash);
										if (hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
										else
										{
											// A 'P' item that matched neither a static ID nor a
											// known hash, such as Value "null", produces a null
											// entry. Only an 'O' block is loaded as a new object.
											if (item.Mode != 'P')
											{
												obj = new clAbilityItem();
												// Registered before Load so references inside the
												// nested block back to this hash reuse the instance.
												if (hash != 0) sr.Objects[hash] = obj;
												obj.Load(sr);
											}
										}
									}
									this.AbItems[i1] = obj;
								}
							}
							// Consumes items up to and including the list's closing 'E'. If the
							// loop already stopped on that 'E', nothing more is read.
							while (!(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") && !sr.EndFile)
							   item = sr.Read();
						}
						
						break;
					case "4F82920ABF82A9E2":				///Character
						{
							FSItem item = fi;
							if (fi.FieldType == "Class" && fi.ClassID == "76022725F5247906" && !(item.Mode == 'E' && item.FieldID == "4F82920ABF82A9E2"))
							{
								long st_id = 0;
								uint hash = 0;
								clCharacter obj = null;
								if (item.StaticID != "" && item.StaticID != "0") long.TryParse(item.StaticID, out st_id);
								if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) obj = (clCharacter)ClassCreator.StaticObjects[st_id];
								else
								{
									if (item.Hash != "" && item.Hash != "0") uint.TryParse(item.Hash, out hash);
									if (hash != 0 && sr.Exists(hash)) obj = (clCharacter)sr.Objects[hash];
									else
									{
										if (item.Mode != 'P')
										{
											// The nested Load consumes the Character block through
											// its own closing item, so no skip loop is needed on
											// this path.
											obj = new clCharacter();
											if (hash != 0) sr.Objects[hash] = obj;
											obj.Load(sr);
										}
									}
								}
								this.Character = obj;
							}
							else
							{
								while (!(item.Mode == 'E' && item.FieldID == "4F82920ABF82A9E2") && !sr.EndFile)
								   item = sr.Read();
							}
						}
						
						break;
					case "1282920AC38ED838":				///Love
						{
							FSItem item = fi;
							if (fi.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "1282920AC38ED838"))
							{
								Love = item.AsInt();
							}
							else
							{
								while (!(item.Mode == 'E' && item.FieldID == "1282920AC38ED838") && !sr.EndFile)
								   item = sr.Read();
							}
						}
						
						break;
					case "1582920ACDFDB193":				///Fear
						{
							FSItem item = fi;
							if (fi.FieldType == "Int" && !(item.Mode == 'E' && item.FieldID == "1582920ACDFDB193"))
							{
								Fear = item.AsInt();
							}
							else
							{
								while (!(item.Mode == 'E' && item.FieldID == "1582920ACDFDB193") && !sr.EndFile)
								   item = sr.Read();
							}
						}
						
						break;
				}
			}
		}
		/// <summary>
		/// Parses the text, takes the "clRelation" object and patches this instance only when that
		/// object has fields. The parsed root is freed in the finally block whether or not patching
		/// throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sro = sr.RootObject.ReadObject("clRelation");
					try
					{
			            if (sro != null && sro.Fields != null && sro.Fields.Count>0)
						{
							LoadMod(sro);
						}
					}
					catch (Exception er)
					{
						throw er;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Applies only keys that are present, leaving other fields unchanged. AbItems entries are
		/// matched to existing items by StaticObjectID, and entries without one are ignored. A
		/// Character object carrying ValueID replaces the reference from AllStaticObjects;
		/// otherwise the current Character is patched in place.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
if (sr == null) return;			

			int hash=0;
			long st_id = 0;
			ReadItem obj_class=null;
			ReadItem list_obj=null;
			if (sr.Exists("ID"))
			{
				ID = sr.ReadInt64("ID");
			}
			list_obj = sr.ReadObject("AbItems");
			if (list_obj != null) foreach (KeyValuePair<string, ReadItem> item in list_obj.Fields)
			{
				st_id = 0;
				if (item.Value.Exists("StaticObjectID")) st_id = item.Value.ReadInt64("StaticObjectID");
				if (st_id != 0)
				{
					// This scans AbItems, so it expects the list to be non-null.
					var obj = (from itm in AbItems where itm != null && itm.Static_ObjectID == st_id select itm).FirstOrDefault();
					if (obj != null) obj.LoadMod(item.Value);
					else
					{
						if (sr.Exists("AbItems"))
						{
							// An unmatched static entry becomes a new item, is appended, and is
							// registered under its ID in both StaticObjects and AllStaticObjects,
							// so later lookups by that ID find it.
							obj = new clAbilityItem();
							obj.LoadMod(item.Value);
							AbItems.Add(obj);
							if (item.Value.Exists("StaticObjectID")) 
							{
								obj.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
								ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
							}
						}
					}
				}
			}
			if (sr.Exists("Character"))
			{
				obj_class = sr.ReadObject("Character");
				if (obj_class != null)
				{
					if (obj_class.Exists("ValueID"))
					{
						st_id = obj_class.ReadInt64("ValueID");
						if (st_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(st_id)) this.Character = (clCharacter)ClassCreator.AllStaticObjects[st_id];
					}
					else
					{
						this.Character.LoadMod(obj_class);
					}
				}
			}
			if (sr.Exists("Love"))
			{
				Love = sr.ReadInt32("Love");
			}
			if (sr.Exists("Fear"))
			{
				Fear = sr.ReadInt32("Fear");
			}
		}
		/// <summary>
		/// Same parsing and cleanup as LoadMod(string), but it hands off to InitMod.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sro = sr.RootObject.ReadObject("clRelation");
					try
					{
			            if (sro != null && sro.Fields != null && sro.Fields.Count>0)
						{
							InitMod(sro);
						}
					}
					catch (Exception er)
					{
						throw er;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// A narrower pass than LoadMod. It only re-inits AbItems entries already present with a
		/// matching StaticObjectID and only re-points Character through ValueID. It never creates
		/// items and never touches ID, Love or Fear.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
if (sr == null) return;			

			int hash=0;
			long st_id = 0;
			ReadItem obj_class=null;
			ReadItem list_obj=null;
			list_obj = sr.ReadObject("AbItems");
			if (list_obj != null) foreach (KeyValuePair<string, ReadItem> item in list_obj.Fields)
			{
				st_id = 0;
				if (item.Value.Exists("StaticObjectID")) st_id = item.Value.ReadInt64("StaticObjectID");
				if (st_id != 0)
				{
					var obj = (from itm in AbItems where itm != null && itm.Static_ObjectID == st_id select itm).FirstOrDefault();
					if (obj != null) obj.InitMod(item.Value);
				}
			}
			if (sr.Exists("Character"))
			{
				obj_class = sr.ReadObject("Character");
				if (obj_class != null)
				{
					if (obj_class.Exists("ValueID"))
					{
						st_id = obj_class.ReadInt64("ValueID");
						if (st_id != 0 && ClassCreator.AllStaticObjects.ContainsKey(st_id)) this.Character = (clCharacter)ClassCreator.AllStaticObjects[st_id];
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name falls back to "clRelation", which is also the default Deserialize
		/// looks for.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name=="") tag_name="clRelation";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		/// <summary>
		/// Writes a ClassID constant that Deserialize compares before populating. Null list entries
		/// write nothing, so on reading their slots stay null. Love and Fear are always written,
		/// unlike in Save.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name=="") tag_name = "clRelation";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", (Int64)2108408150379155659);
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							sw.WriteField("AbItems["+i+"].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						}
						else
						{
							// The hash is written before the body, and sw.ObjSet ensures the body
							// is written only at the first occurrence of that hash in this writer.
							sw.WriteField("AbItems["+i+"].Hash", AbItems[i].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								AbItems[i].Serialize(sw, "AbItems["+i+"]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			if (this.Character!= null)
			{
				if (this.Character.clCharacter_ObjectID != 0)
				{
					sw.WriteField("Character.ObjectID", this.Character.clCharacter_ObjectID);
				}
				else
				{
					sw.WriteField("Character.Hash", this.Character.GetHashCode());
					if (!sw.ObjSet.Contains(this.Character.GetHashCode()))
					{
						sw.ObjSet.Add(this.Character.GetHashCode());
						this.Character.Serialize(sw, "Character");
					}
				}
			}
			sw.WriteField("Love", Love);
			sw.WriteField("Fear", Fear);
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the tag is absent or has no fields. When ClassID does not match, it
		/// returns a fresh clRelation that has not been populated.
		/// </summary>
		public static clRelation Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name=="")
				tag_name="clRelation";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem sro = sr.RootObject.ReadObject(tag_name);
					try
					{
			            if (sro != null && sro.Fields != null && sro.Fields.Count>0)
						{
							clRelation obj = new clRelation();
							long cid = sro.ReadInt64("ClassID");
							if (cid == 2108408150379155659)
								obj.Deserialize(sro, isStatic);
							return obj;
						}
					}
					catch (Exception er)
					{
						throw er;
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
		/// AbItems is reset to an empty list and Character to null before reading. A missing
		/// AbItems object therefore leaves an empty list, not null. When isStatic is true and a
		/// StaticObjectID is present, this instance is registered in AllStaticObjects unless that
		/// ID is already taken.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic=false)
		{
			AbItems = new List<clAbilityItem>();
			this.Character = null;

if (sr != null)			
{


			int hash=0;
			long st_id = 0;
			ReadItem list_obj=null;
			if (sr.Exists("StaticObjectID") & isStatic)
			{
				clRelation_ObjectID = sr.ReadInt64("StaticObjectID");
				if (clRelation_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clRelation_ObjectID))
					ClassCreator.AllStaticObjects[clRelation_ObjectID] = this;
			}
			ID = sr.ReadInt64("ID");
			list_obj = sr.ReadObject("AbItems");
			if (list_obj != null)
			{
				int cnt = list_obj.ReadInt32("Count");
				this.AbItems= new List<clAbilityItem>(new clAbilityItem[cnt]);
				for (int i1 = 0; i1 < cnt; i1++)
				{
					// Each slot holds either a static ObjectID or a Hash, optionally followed by
					// the object body. A static ID not found in StaticObjects leaves the slot
					// null.
					if (list_obj.Exists("AbItems["+i1+"].ObjectID"))
					{
						st_id = list_obj.ReadInt64("AbItems["+i1+"].ObjectID");
						if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) AbItems[i1] = (clAbilityItem)ClassCreator.StaticObjects[st_id];
					}
					else if (list_obj.Exists("AbItems["+i1+"]") || list_obj.Exists("AbItems["+i1+"].Hash"))
					{
						hash = list_obj.ReadInt32("AbItems["+i1+"].Hash");
						// A known hash reuses the instance already read. Otherwise a new item is
						// built from the nested object and registered under the hash after its
						// body has been read.
						if (hash != 0 && list_obj.StringReader.Exists(hash))
						{
							AbItems[i1] = (clAbilityItem)list_obj.StringReader.Objects[hash];
						}
						else
						{
							AbItems[i1] = new clAbilityItem();
							ReadItem ro = list_obj.ReadObject("AbItems["+i1+"]");
							AbItems[i1].Deserialize(ro, isStatic);
							if (hash != 0) list_obj.StringReader.Objects[hash] = AbItems[i1];
						}
					}
				}
			}
			if (sr.Exists("Character.ObjectID"))
			{
				st_id = sr.ReadInt64("Character.ObjectID");
				if (st_id != 0 && ClassCreator.StaticObjects.ContainsKey(st_id)) this.Character = (clCharacter)ClassCreator.StaticObjects[st_id];
			}
			else if (sr.Exists("Character") || sr.Exists("Character.Hash"))
			{
				hash = sr.ReadInt32("Character.Hash");
				// The Character is registered under its hash before its body is read, so
				// references back to it from inside resolve to this instance.
				if (hash != 0 && sr.StringReader.Exists(hash))
				{
					this.Character = (clCharacter)sr.StringReader.Objects[hash];
				}
				else
				{
					this.Character = new clCharacter();
					ReadItem ro = sr.ReadObject("Character");
					if (hash != 0) sr.StringReader.Objects[hash] = this.Character;
					this.Character.Deserialize(ro, isStatic);
				}
			}
			Love = sr.ReadInt32("Love");
			Fear = sr.ReadInt32("Fear");
			}
		}
		#endregion //Serialization
	} // Class
} //namespace
