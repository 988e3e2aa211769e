/*
 * Stores a room's ID, a list of ability items, a room-type reference and a quantity, and converts
 * them to and from four formats: a plain binary stream, a version-tolerant binary stream of tagged
 * fields, an item-based file format and a tagged string format. It can also apply mod data onto an
 * existing object. References with a nonzero static object ID are written as that ID and looked up
 * in ClassCreator's static tables on read. Other references are written in full once per stream;
 * later occurrences carry only a hash and are resolved through the reader's object table. Every
 * reader must consume fields in the same order and shape as its matching writer emits them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;

namespace LogicEngine
{
	// Комната
	public class clRoom : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Raised with the new instance by the parameterless constructor, before any data is loaded
		/// into it; the copy constructor does not raise it.
		/// </summary>
		public static Action<clRoom> OnObjectCreated;
		/// <summary>
		/// A nonzero value marks this room as a static object. It is exposed through
		/// Static_ObjectID and set by Deserialize when isStatic is true.
		/// </summary>
		public long clRoom_ObjectID = 0;   //ключ статического объекта ИД в общем списке статических объектов
		/// <summary>
		/// Reads one field's data for the version-safe format; it must consume exactly the bytes
		/// SerializeBinVersionSafe wrote for that field.
		/// </summary>
		private delegate void DReadclRoomField(GBufferReader br, clRoom obj);
		/// <summary>
		/// Maps a field key string to its reader. Each field is stored under two keys, matching the
		/// two strings SerializeBinVersionSafe writes before each field.
		/// </summary>
		private static Dictionary<string, DReadclRoomField> ReadField;

		public override string EditorObjectName { get; set; }

		public override long Static_ObjectID
		{
			get { return clRoom_ObjectID; }
		}

		/// <summary>
		/// Fills ReadField once per type. Each lambda mirrors one field block of
		/// SerializeBinVersionSafe, so adding a field means adding a block there and a reader here
		/// under the same pair of keys.
		/// </summary>
		static clRoom()
		{
			ReadField = new Dictionary<string, DReadclRoomField>();
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389u, 8u)] = (GBufferReader br, clRoom obj) =>
			{
				obj.ID           = br.ReadInt64();
			};
			// A count of -1 means the list itself is null. Each element then starts with a tag: -1
			// for a null element, -2 followed by a static object ID, a tag this reader has already
			// seen for a shared object, or any other tag followed by a class-name string and a
			// nested version-safe body.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178u, 4276729068579514985u)] = (GBufferReader br, clRoom obj) =>
			{
				int _read_type_ = 0;
				int _read_count_ = 0;
				_read_count_ = br.ReadInt32();
				if (_read_count_ == (int)-1) 
				{
				 obj.AbItems = null;
				} 
				else 
				{
				obj.AbItems = new List<clAbilityItem>();
					for(int _o_=0; _o_<_read_count_; _o_++)
					{
				_read_type_ = br.ReadInt32();
				if (_read_type_ == (int)-1) 
				{
				 obj.AbItems.Add(null);
				} 
				else 
				if (_read_type_ == (int)-2) 
				{
				  long _objid_ = br.ReadInt64();
				  // A zero or unregistered static ID yields a null element instead of an
				  // exception, so the list keeps its written length.
				  if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
				    obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_objid_]);
				   else 
				    obj.AbItems.Add(null);
				} 
				else 
				if (br.ContainReadObject(_read_type_)) 
				{
				 obj.AbItems.Add((clAbilityItem)br.GetReadObject(_read_type_));
				} 
				else 
				{
				  // The class-name string decides which type is created. If the result is not a
				  // clAbilityItem, a null element is added and no nested body is read.
				  clAbilityItem _o_AbItems_ = ClassCreator.Create(br.ReadString()) as clAbilityItem;
				  if (_o_AbItems_ != null)
				  {
				    // The item is registered under its tag before its body is read, so references
				    // to the same tag inside that body resolve to this instance.
				    br.AddToReadObject(_read_type_, _o_AbItems_);
					_o_AbItems_.DeserializeBinVersionSafe(br);
				  }
				  obj.AbItems.Add(_o_AbItems_);
				}
					}
				}
			};
			// Uses the same tag scheme as the list elements, but for a single reference.
			ReadField[Utils.GetHash("Type", "clRoomType")] = ReadField[Utils.GetHash(4936763656097770017u, 1658143127153695044u)] = (GBufferReader br, clRoom obj) =>
			{
				int _o__read_type_ = 0;
				_o__read_type_ = br.ReadInt32();
				if (_o__read_type_ == (int)-1) 
				{
				  obj.Type = null;
				} 
				else 
				if (_o__read_type_ == (int)-2) 
				{
				  long _objid_ = br.ReadInt64();
				  if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
				    obj.Type = (clRoomType)ClassCreator.StaticObjects[_objid_];
				   else 
				    obj.Type = null;
				} 
				else 
				if (br.ContainReadObject(_o__read_type_)) 
				{
				 obj.Type = (clRoomType)br.GetReadObject(_o__read_type_);
				}
				else 
				{
				  obj.Type = ClassCreator.Create(br.ReadString()) as clRoomType;
				  if (obj.Type!= null)
				  {
				    br.AddToReadObject(_o__read_type_, obj.Type);
					obj.Type.DeserializeBinVersionSafe(br);
				  }
				}
			};
			ReadField[Utils.GetHash("Quantity", "int")] = ReadField[Utils.GetHash(4108101325256051888u, 1u)] = (GBufferReader br, clRoom obj) =>
			{
				obj.Quantity     = br.ReadInt32();
			};
		}
		
        /// <summary>
        /// Type is either a shared static object or an owned object, depending on its static ID;
        /// Quantity is a plain integer.
        /// </summary>
        public clRoomType Type = null;   
        public int Quantity = 0;   

		// Конструктор
		public clRoom():base()
		{
			// Listeners therefore see the object before its fields are populated, for example when
			// DeserializeObject creates it.
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

		/// <summary>
		/// Adds nothing of its own and always passes false for goInDeep to the base, whatever the
		/// caller asked for.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetFieldList(list,false);
		}
		
		/// <summary>
		/// Unlike GetFieldList, this forwards the caller's goInDeep value unchanged.
		/// </summary>
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
			base.GetAbilityFieldList(list,goInDeep);
		}

		~clRoom()
		{
		}
		
		// Присвоить значение объекта
		public void CopyFrom(clRoom obj)
		{
			// This is a shallow copy: the AbItems list and Type end up shared with the source, and
			// ID is copied too, so both objects carry the same ID.
			if (obj == null) return;
			ID = obj.ID;
			AbItems = obj.AbItems;
			Type = obj.Type;
			Quantity = obj.Quantity;
		}
		
		// Конструктор копирования
		public clRoom(clRoom obj)
		{
			// With a null source, the fields keep their defaults. Otherwise this object gets a
			// fresh ID from Uin.NewUIN instead of the source's ID.
			if (obj == null) return;
            ID = Uin.NewUIN;
			if (obj.AbItems != null) 
			{
				AbItems = new List<clAbilityItem>();
				for(int i=0; i<obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null) 
					{
						// Items registered as static objects are shared with the source; any other
						// item is cloned through the clAbilityItem copy constructor, so editing it
						// does not affect the source.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						} 
						else 
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					} 
					else AbItems.Add(null);
				}
			} 
			else AbItems = null;
			// Type keeps the same reference as the source.
			if (obj.Type != null) 
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID))
				{
					Type = obj.Type;
				} 
				else 
				{
					Type = obj.Type;
				}
			} 
			else Type = null;
			Quantity = obj.Quantity;
		}
		
		// Очистить объект - для освобождения занятой памяти
		public override void Clear()
		{
			// Only this class's own fields are reset here before base.Clear runs.
			Type = null;
			Quantity = 0;
			base.Clear();
		}

		// Клонировать объект
		public clRoom Clone()
		{
			// Returns a room with a new ID and cloned non-static items, following the copy
			// constructor.
			return new clRoom(this);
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
		/// A new writer is used on each call, so its saved-object table starts empty and every
		/// non-static reference is written in full at its first occurrence.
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
		/// Layout: class name, ID, list count or -1, one tag per element, Type tag, then Quantity.
		/// DeserializeBin reads these back in exactly this order, after its caller has consumed the
		/// class name.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw) 
		{
			bw.Write("clRoom");
			bw.Write(ID);
			if (AbItems == null) 
			{
			  bw.Write((int)-1);
			}
			else
			{
			  bw.Write(AbItems.Count);
			  for(int _o_1=0; _o_1<AbItems.Count; _o_1++)
			  {
				if (AbItems[_o_1] == null) 
				{
					bw.Write((int)-1);
				} 
				else 
				if (AbItems[_o_1].Static_ObjectID != 0)
				{
				  bw.Write((int)-2); // static object export type
				  bw.Write(AbItems[_o_1].Static_ObjectID);
				}		 
				else 
				{
				  // HashID acts as the object's identity in this stream. For example, with two
				  // references to one non-static item whose HashID is 57, the writer emits 2, 57
				  // plus the item's body, then 57 alone. On read, the second 57 is found with
				  // ContainReadObject and both slots share one instance.
				  int _hid_ = AbItems[_o_1].HashID;
				  bw.Write(_hid_);
				  if (!bw.ContainSavedObject(_hid_))
				  {
				    // The item is marked as saved before it is serialized, so a reference back to
				    // it from inside its own body writes only the hash and the recursion stops.
				    bw.AddToSaveObject(_hid_);
					// The nested SerializeBin begins with its own class name, which the reader
					// consumes through ClassCreator.Create before it reads the body.
					AbItems[_o_1].SerializeBin(bw);
				  }
				}
			  }
			}
			if (Type == null) 
			{
				bw.Write((int)-1);
			} 
			else 
			if (Type.Static_ObjectID != 0)
			{
				bw.Write((int)-2); // static object export type
				bw.Write(Type.Static_ObjectID);
			}		 
			else 
			{
				int _hid_ = Type.HashID;
				bw.Write(_hid_);
				if (!bw.ContainSavedObject(_hid_))
				{
					bw.AddToSaveObject(_hid_);
					Type.SerializeBin(bw);
				}
			}
			bw.Write(Quantity);
		}

		public override void SerializeToBinFileVersionSafe(string fileName) 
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
		/// After the class name and the field count comes one block per field: a hash key string, a
		/// second key string, an int holding the absolute stream position where the block ends, and
		/// then the data. The count written first must equal the number of blocks, because
		/// DeserializeBinVersionSafe loops exactly that many times.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw) 
		{
			bw.Write("clRoom");
			bw.Write((int)4); // fields count for first inheritens objects - BaseObject
			bw.Write(Utils.GetHash(3567536618255688389u, 8u));
			bw.Write(Utils.GetHash("ID", "long"));
			// This is a back-patching step. The position of a placeholder 0 is remembered, the
			// data is written, and then the placeholder is overwritten with the end position. For
			// example, a placeholder at 100 with data ending at 112 becomes 112, so a reader that
			// does not know the field can jump straight to 112.
			int beginPos = bw.Position;
			bw.Write((int)0); 
			bw.Write(ID);
			int endPos = bw.Position;
			bw.Position = beginPos;
		    bw.Write(endPos);
			// Writing must go back to the end of the stream, or the next field would overwrite
			// this one.
			bw.Position = endPos;
			bw.Write(Utils.GetHash(1682656075673432178u, 4276729068579514985u));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			beginPos = bw.Position;
			bw.Write((int)0); //offset
			if (AbItems == null) 
			{
			  bw.Write((int)-1);
			}
			else
			{
			  bw.Write(AbItems.Count);
			  for(int _o_2=0; _o_2<AbItems.Count; _o_2++)
			  {
				if (AbItems[_o_2] == null) 
				{
					bw.Write((int)-1);
				} 
				else 
				if (AbItems[_o_2].Static_ObjectID != 0)
				{
				  bw.Write((int)-2); // static object export type
				  bw.Write(AbItems[_o_2].Static_ObjectID);
				}		 
				else 
				{
				  int _hid_ = AbItems[_o_2].HashID;
				  bw.Write(_hid_);
				  if (!bw.ContainSavedObject(_hid_))
				  {
				    bw.AddToSaveObject(_hid_);
					// Nested items are also written in the version-safe form, because the reader's
					// element handler calls DeserializeBinVersionSafe on them.
					AbItems[_o_2].SerializeBinVersionSafe(bw);
				  }
				}
			  }
			}
			endPos = bw.Position;
			bw.Position = beginPos;
		    bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(4936763656097770017u, 1658143127153695044u));
			bw.Write(Utils.GetHash("Type", "clRoomType"));
			beginPos = bw.Position;
			bw.Write((int)0); //offset
			if (Type == null) 
			{
				bw.Write((int)-1);
			} 
			else 
			if (Type.Static_ObjectID != 0)
			{
				bw.Write((int)-2); // static object export type
				bw.Write(Type.Static_ObjectID);
			}		 
			else 
			{
				int _hid_ = Type.HashID;
				bw.Write(_hid_);
				if (!bw.ContainSavedObject(_hid_))
				{
					bw.AddToSaveObject(_hid_);
					Type.SerializeBinVersionSafe(bw);
				}
			}
			endPos = bw.Position;
			bw.Position = beginPos;
		    bw.Write(endPos);
			bw.Position = endPos;
			bw.Write(Utils.GetHash(4108101325256051888u, 1u));
			bw.Write(Utils.GetHash("Quantity", "int"));
			beginPos = bw.Position;
			bw.Write((int)0); 
			bw.Write(Quantity);
			endPos = bw.Position;
			bw.Position = beginPos;
		    bw.Write(endPos);
			bw.Position = endPos;
		}

		public override void DeserializeFromBinFile(string fileName) 
		{
			// If the file is missing, nothing happens and the object keeps its current state.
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
		
		public override void DeserializeBin(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name that SerializeBin writes first; the name's value is not
				// checked.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public override void DeserializeBinZip(byte[] data) 
		{
		    byte[] dataUnZip = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(dataUnZip, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Expects the reader to be positioned just after the class name. Fields are read in the
		/// order SerializeBin wrote them, and any mismatch in layout shifts every read that
		/// follows.
		/// </summary>
		public override void DeserializeBin(GBufferReader br) 
		{
		  int _read_type_ = 0;
		  int _read_count_ = 0;
          ID = br.ReadInt64();
		  _read_count_ = br.ReadInt32();
		  if (_read_count_ == (int)-1) 
			{
			 AbItems = null;
			} 
			else 
			{
			  AbItems = new List<clAbilityItem>();
				for(int _o_=0; _o_<_read_count_; _o_++)
				{
			  _read_type_ = br.ReadInt32();
			  if (_read_type_ == (int)-1) 
			  {
			   AbItems.Add(null);
			  } 
			  else 
			  if (_read_type_ == (int)-2) 
			  {
				long _objid_ = br.ReadInt64();
				if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
					AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[_objid_]);
				else
					AbItems.Add(null);
			  } 
			  else 
			  if (br.ContainReadObject(_read_type_)) 
			  {
			   AbItems.Add((clAbilityItem)br.GetReadObject(_read_type_));
			  }
			  else 
			  {
			    // ClassCreator.Create consumes the nested class name, and the item's
			    // DeserializeBin then reads the rest of its body.
			    clAbilityItem _o_AbItems_ = ClassCreator.Create(br.ReadString()) as clAbilityItem;
			    if (_o_AbItems_ != null)
			    {
			      br.AddToReadObject(_read_type_, _o_AbItems_);
			      _o_AbItems_.DeserializeBin(br);
			    }
			    AbItems.Add(_o_AbItems_);
			  }
				}
			}
			_read_type_ = br.ReadInt32();
			if (_read_type_ == (int)-1) 
			{
				Type = null;
			} 
			else
			if (_read_type_ == (int)-2) 
			{
				long _objid_ = br.ReadInt64();
				if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
					Type = (clRoomType)ClassCreator.StaticObjects[_objid_];
				else
					Type = null;
			} 
			else 
			if (br.ContainReadObject(_read_type_)) 
			{
				Type = (clRoomType)br.GetReadObject(_read_type_);
			}
			else 
			{
				Type = ClassCreator.Create(br.ReadString()) as clRoomType;
				if (Type != null)
				{
					// The Type is registered before its body is read, so references to it from
					// inside that body resolve to this same instance.
					br.AddToReadObject(_read_type_, Type);
					Type.DeserializeBin(br);
				}
			}
			Quantity = br.ReadInt32();
		}
		
		public static clRoom DeserializeObject(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		/// <summary>
		/// Builds the room with the parameterless constructor, so OnObjectCreated fires before any
		/// field is filled.
		/// </summary>
		public static clRoom DeserializeObject(GBufferReader br) 
		{
			clRoom obj = new clRoom();
			obj.DeserializeBin(br);
			return obj;
		}
		
		public override bool DeserializeBinVersionSafe(GBufferReader br) 
		{
			// Any exception stops the loop, is logged through Error.AddError and turns the result
			// into false. Fields already read keep their new values.
			bool Res = true;
			try
			{
			    // This is the field count written by SerializeBinVersionSafe, 4 for this class.
			    int _iMax = br.ReadInt32();
				for(int i=0;i<_iMax;i++)
				{
                    DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex)
			{
			  Res = false;
			  Error.AddError(ex.Message, "");
			}
			return Res;
		}

		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			// The first string is looked up first, then the second as a fallback. A field unknown
			// under both is skipped by moving to its stored end position. A handler that is found
			// must itself read exactly the field's data, because the position is not set to
			// SeekNext_ afterwards.
			string HashFieldName_ = br.ReadString();
			string FieldName_ = br.ReadString();
			int SeekNext_ = br.ReadInt32();
			if (ReadField.ContainsKey(HashFieldName_))
				ReadField[HashFieldName_](br, this);
			else 
			{
				// This error is logged even when the fallback lookup succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID clRoom." + FieldName_ + " not found. Try load by hashName...","");
				if (ReadField.ContainsKey(FieldName_))
					ReadField[FieldName_](br, this);				
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clRoom." + FieldName_ + " not found. Goto next field.","");
					br.Position = SeekNext_;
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
		
		public override void DeserializeBinVersionSafe(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the leading class name; the boolean result of the stream overload is
				// discarded.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public override void DeserializeBinVersionSafeZip(byte[] data) 
		{
		    byte[] dataUnZip = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(dataUnZip, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public static clRoom DeserializeObjectVersionSafe(byte[] data) 
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		public static clRoom DeserializeObjectVersionSafe(GBufferReader br) 
		{
			// As with DeserializeObject, OnObjectCreated fires before the data is read; a failed
			// read still returns the partly filled object.
			clRoom obj = new clRoom();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// Counts progress units, one per item Save would write. There is one unit each for the
		/// header and the end, one per nonzero scalar, and for a non-null list one for the header,
		/// one for the count and one for the closing item, plus one per element. For example, a
		/// room with a nonzero ID, a null list, a static Type and a Quantity of 5 gets five
		/// increments, and Save writes five items for it.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;
			// ID
			if (ID != 0) pc.IncMax(1);
			// AbItems
			if (AbItems != null)
			{
			  	pc.IncMax(1);
                pc.IncMax(1); // count of items
			    for(int _o_3=0; _o_3<AbItems.Count; _o_3++)
			    {
				if (AbItems[_o_3] == null) 
				{
				  pc.IncMax(1);
				} 
				else 
				if (AbItems[_o_3].clAbilityItem_ObjectID != 0)
				{
				  pc.IncMax(1);
				}  
				else 
				{
				    // A non-static object is counted in full only once per GetHashCode value;
				    // later references count as one item, which matches the hash-only item Save
				    // writes for them.
				    if (!pc.ObjSet.Contains(AbItems[_o_3].GetHashCode()))
				    {
                      pc.ObjSet.Add(AbItems[_o_3].GetHashCode());
				      AbItems[_o_3].CalcMaxSize(pc);
				    } else pc.IncMax(1);
				}
			    }
			  	pc.IncMax(1);
			} 
			// Type
			if (Type != null)
			{
			if (Type.clRoomType_ObjectID != 0)
				{
				pc.IncMax(1);
				}  
				else 
				{
				    if (!pc.ObjSet.Contains(Type.GetHashCode()))
				    {
                      pc.ObjSet.Add(Type.GetHashCode());
				      Type.CalcMaxSize(pc);
				    } else pc.IncMax(1);
				}
			}
			// Quantity
			if (Quantity != 0) pc.IncMax(1);
			pc.MaxValue += 1;
		}
		
		// Стандартные функции доступа к данным класса
		// Сохранить в файл данные объекта
		public override void Save(string fileName, ProgressCalc prg = null) 
		{
			// The maximum is calculated before anything is written, so progress has a known total
			// throughout the save.
			if (prg != null) CalcMaxSize(prg);
			byte[] Buf = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The whole save is built in memory and written in one call. The top object's
				// header carries this class's ID string as its FieldID; Load matches no field on
				// it and skips it.
				Save(fs, "clRoom", "0A02E8639B57DE3C", ((uint)GetHashCode()).ToString(), "");
				Buf = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, Buf);		
		}
			
		// Сохранить объект в строковый файл
		public override void SaveStr(string fileName, ProgressCalc prg = null) 
		{
			if (prg != null) CalcMaxSize(prg);
			// Unlike Save, this passes the file name to FileStringSaver, which writes the items
			// itself.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				Save(fs, "clRoom", "0A02E8639B57DE3C", ((uint)GetHashCode()).ToString(), "");
			}
		}
			
		// Сохранить объект в поток
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "") 
		{
			FSItem Item;
			if (objID != "")
				fs.Write(Item = new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "0A02E8639B57DE3C", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(Item = new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// ID
		    if (ID != 0)
				fs.Write(Item = new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			// AbItems
			if (AbItems != null)
			{
				// The list block starts with a Count item, which Load reads right after the header
				// to size the list.
				fs.Write(Item = new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
			    for(int _o_4=0; _o_4<AbItems.Count; _o_4++)
			    {
					if (AbItems[_o_4] == null) 
					{
						// Elements are encoded as "null" for a null element, a StaticID for a
						// static object, a full nested object on the first occurrence, or a Hash
						// only on repeats. fs.ObjSet is shared across the whole save, so repeats
						// are detected across objects too.
						fs.Write(new FSItem('P') { Name = "AbItems["+_o_4+"]", Value = "null"});
					} 
					else 
					if (AbItems[_o_4].clAbilityItem_ObjectID != 0)
					{
						fs.Write(new FSItem('P') { Name = "AbItems["+_o_4+"]", StaticID = AbItems[_o_4].clAbilityItem_ObjectID.ToString()});
					}		 
					else 
					{
					  if (!fs.ObjSet.Contains(AbItems[_o_4].GetHashCode()))
					  {
                        fs.ObjSet.Add(AbItems[_o_4].GetHashCode());
						// The nested object is written with an empty objID, so its header has no
						// class metadata; Load recognises it as an element because its mode is not
						// 'P'.
						AbItems[_o_4].Save(fs, "AbItems["+_o_4+"]", "", ((uint)AbItems[_o_4].GetHashCode()).ToString(), "");
					  }
						else 
						fs.Write(new FSItem('P') { Name = "AbItems["+_o_4+"]", Hash = ((uint)AbItems[_o_4].GetHashCode()).ToString()});
					}
			    }
			    fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			// Type
			if (Type != null)
			{
				if (Type.clRoomType_ObjectID != 0)
				{
					// A static Type is a single 'P' item; a non-static one becomes a nested object
					// whose header carries the Type field ID, so Load's switch reaches the Type
					// case.
					fs.Write(Item = new FSItem('P') { Name = "Type", ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "4482E8639DC42A21", StaticID = Type.clRoomType_ObjectID.ToString() });
				}
				else 
				{
					if (!fs.ObjSet.Contains(Type.GetHashCode()))
					{
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "4482E8639DC42A21", ((uint)Type.GetHashCode()).ToString());
					}
					else 
						fs.Write(new FSItem('P') { Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "4482E8639DC42A21" });
				}
			}
		    // Quantity
		    if (Quantity != 0)
				fs.Write(Item = new FSItem('P') { Name = "Quantity", FieldType = "Int", FieldID = "3902E863C132CCB0", Value = Quantity.ToString() });
			// End
			fs.Write(Item = new FSItem('E') { Name = objName, FieldID = objID });
		}

		// Загрузить данные объекта из файла
		public override void Load(string fileName, ProgressCalc prg = null) 
		{
			if (System.IO.File.Exists(fileName))
			{
				// The whole file is read into memory and parsed from there; if the file is
				// missing, nothing happens.
				byte[] Bb = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader sr = new FileStringLoader(Bb, prg))
				{
					Load(sr);
				}
			}
		}
			
		// Загрузить объект из строкового файла
		public override void LoadStr(string fileName, ProgressCalc prg = null) 
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader sr = new FileStringLoader(fileName, prg))
				{
					Load(sr);
				}
			}
		}
			
		// Загрузить объект из потока
		public override void Load(FileStringLoader sr) 
		{
			// Reading stops at the first 'E' item, which is this object's own end, because every
			// nested block is consumed in full by its case. Items whose FieldID has no case, such
			// as the object's own header, are ignored.
			while (!sr.EndFile)
			{
				FSItem Item = sr.Read();
				if (Item.Mode == 'E') return;
				switch(Item.FieldID)
				{
				// ID
				case "31826FA7165422C5" : 
					FSItem IDItem = Item; 
					// A wrong FieldType means the data cannot be used, so items are skipped up to
					// the 'E' carrying this field's ID.
					if (Item.FieldType == "Long" && (IDItem.Mode == 'E' && IDItem.FieldID == "31826FA7165422C5" || IDItem.Mode != 'E'))
				    {
				    	ID = IDItem.AsLong();
					}
                    else
					{
						while ((IDItem.Mode != 'E' || IDItem.FieldID != "31826FA7165422C5") && !sr.EndFile)
						    IDItem = sr.Read();
					}
				    break;
				// AbItems
				case "1759FEC925AAF072" : 
					FSItem AbItemsItem = Item; 
					// The header must match the list form, the class type and the element class
					// written by Save; otherwise the loop below skips the whole block.
					if (Item.ListType == "List" && Item.FieldType == "Class" && Item.ClassID == "3B59FE6DC544EA69")
				    {
				    	AbItemsItem = sr.Read(); // "Count"
				    	int _count_ = 0;
				    	// An unparseable count gives 0 and an empty list.
				    	int.TryParse(AbItemsItem.Value, out _count_);
				    	// The list is filled with nulls first so that each element can be assigned
				    	// by index; "null" items and unresolved hashes leave their slot null.
				    	AbItems = new List<clAbilityItem>(new clAbilityItem[_count_]);
				    	for(int _oo_=0; _oo_<_count_; _oo_++)
				    	{
				    		AbItemsItem = sr.Read();
				    		if (AbItemsItem.Mode == 'E' && AbItemsItem.FieldID=="1759FEC925AAF072") break; // end anonymy object
							long _objid_ = 0;
							uint _objhash_ = 0;
							clAbilityItem _o_AbItems_ = null;
							// Resolution order is static ID first, then a hash already seen by
							// this loader, and only then a nested 'O' block that is loaded as a
							// new object.
							if (!string.IsNullOrEmpty(AbItemsItem.StaticID) && AbItemsItem.StaticID != "0") long.TryParse(AbItemsItem.StaticID, out _objid_);
							if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
								_o_AbItems_ = (clAbilityItem)ClassCreator.StaticObjects[_objid_];
							else 
							{
								if (!string.IsNullOrEmpty(AbItemsItem.Hash) && AbItemsItem.Hash != "0") uint.TryParse(AbItemsItem.Hash, out _objhash_);
								if (_objhash_ != 0 && sr.Exists(_objhash_)) 
									_o_AbItems_ = (clAbilityItem)sr.Objects[_objhash_];
								else 
								if (AbItemsItem.Mode != 'P')
								{
				    				_o_AbItems_ = new clAbilityItem();
									// The new object is registered under its hash before it loads,
									// so later hash-only references, including ones inside its own
									// body, resolve to it.
									if (_objhash_ != 0) sr.Objects[_objhash_] = _o_AbItems_;
									_o_AbItems_.Load(sr);
								}
							}
							AbItems[_oo_] = _o_AbItems_;
				    	}
					}
					// After the last element, items are read up to the list's 'E', so the outer
					// loop does not take that end item as the object's own end.
					if (!(AbItemsItem.Mode == 'E' && AbItemsItem.FieldID == "1759FEC925AAF072"))
                    {
                    	while (!(AbItemsItem.Mode == 'E' && AbItemsItem.FieldID == "1759FEC925AAF072") && !sr.EndFile) AbItemsItem = sr.Read();
					}

				    break;
				// Type
				case "4482E8639DC42A21" : 
					FSItem TypeItem = Item; 
					// Type arrives either as one 'P' item (static or hash) or as the 'O' header of
					// a nested object, whose body the new clRoomType reads up to its own 'E'.
					if (TypeItem.FieldType == "Class" && TypeItem.ClassID == "1702E86390C05944")
				    {
						if (!(TypeItem.Mode == 'E' && TypeItem.FieldID == "4482E8639DC42A21"))
						{
							long _objid_ = 0; 
							uint _objhash_ = 0;
							clRoomType _o_Type_ = null;
							if (!string.IsNullOrEmpty(TypeItem.StaticID) && TypeItem.StaticID != "0") long.TryParse(TypeItem.StaticID, out _objid_);
							if (_objid_ != 0 && ClassCreator.StaticObjects.ContainsKey(_objid_))
								_o_Type_ = (clRoomType)ClassCreator.StaticObjects[_objid_];
							else 
							{
								if (!string.IsNullOrEmpty(TypeItem.Hash) && TypeItem.Hash != "0") uint.TryParse(TypeItem.Hash, out _objhash_);
								if (_objhash_ != 0 && sr.Exists(_objhash_)) 
									_o_Type_ = (clRoomType)sr.Objects[_objhash_];
								else 
								if (TypeItem.Mode != 'P')
								{
									_o_Type_ = new clRoomType();
									if (_objhash_ != 0) sr.Objects[_objhash_] = _o_Type_;
									_o_Type_.Load(sr);
								}
							}
							Type = _o_Type_;
						}					
					}
					else 
					{
						if (!(TypeItem.Mode == 'E' && TypeItem.FieldID == "4482E8639DC42A21"))
					    {
					    	while (!(TypeItem.Mode == 'E' && TypeItem.FieldID == "4482E8639DC42A21") && !sr.EndFile) TypeItem = sr.Read();
						}
					}
				    break;
				// Quantity
				case "3902E863C132CCB0" : 
					FSItem QuantityItem = Item; 
					// Follows the same rule as ID: a value of the wrong type is skipped up to the
					// matching end item.
					if (Item.FieldType == "Int" && (QuantityItem.Mode == 'E' && QuantityItem.FieldID == "3902E863C132CCB0" || QuantityItem.Mode != 'E'))
				    {
				    	Quantity = QuantityItem.AsInt();
					}
                    else
					{
						while ((QuantityItem.Mode != 'E' || QuantityItem.FieldID != "3902E863C132CCB0") && !sr.EndFile)
						    QuantityItem = sr.Read();
					}
				    break;
				}
			}
		}

		public override void LoadMod(string data) 
		{
			using (GStringReader sr = new GStringReader(data))
			{
				// The "clRoom" object under the root is applied only if it has fields. The root is
				// freed in the finally block, even when the exception is rethrown.
				if (sr.RootObject != null)
				{
					ReadItem Item = sr.RootObject.ReadObject("clRoom");
					try
					{
						if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
						{
							LoadMod(Item);
						}
					}
					catch (Exception ex) { throw ex; }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// Applies mod data onto the current state: only fields present in the data change.
		/// </summary>
		public override void LoadMod(ReadItem sr) 
		{
			if (sr == null) return;
			int _read_type_ = 0;
			long _read_id_ = 0;
			ReadItem _subObject_ = null;
			ReadItem _arrayObject_ = null;
			if (sr.Exists("ID")) 
			{
				ID = sr.ReadInt64("ID");
			}
			_arrayObject_ = sr.ReadObject("AbItems");
			if (_arrayObject_ != null)
			{
				// Entries are matched to existing items by their nonzero StaticObjectID and
				// updated in place. An unmatched entry becomes a new item that is appended and
				// registered under that ID in both static tables. Entries without a StaticObjectID
				// are ignored.
				foreach(KeyValuePair<string, ReadItem> _o_item_ in _arrayObject_.Fields)
				{
                    long _objid_ = 0;
					if (_o_item_.Value.Exists("StaticObjectID")) _objid_ = _o_item_.Value.ReadInt64("StaticObjectID");
					if (_objid_ != 0)
					{
						clAbilityItem _o_AbItems_ = null;
						foreach(clAbilityItem _o_2 in AbItems)
						{
							if (_o_2 != null && _o_2.Static_ObjectID == _objid_)
							{
								_o_AbItems_ = _o_2;
								break;
							}
						}
						if (_o_AbItems_ != null)
						{
							_o_AbItems_.LoadMod(_o_item_.Value);
						}
						else 
						if (sr.Exists("AbItems"))
						{
						    _o_AbItems_ = new clAbilityItem();
						    _o_AbItems_.LoadMod(_o_item_.Value);
						    this.AbItems.Add(_o_AbItems_);					
							if (_o_item_.Value.Exists("StaticObjectID")) 
							{
								_o_AbItems_.clAbilityItem_ObjectID = _o_item_.Value.ReadInt64("StaticObjectID");
								ClassCreator.StaticObjects[_o_AbItems_.clAbilityItem_ObjectID] = _o_AbItems_;
								ClassCreator.AllStaticObjects[_o_AbItems_.clAbilityItem_ObjectID] = _o_AbItems_;
							}
						}
					}
				}
			}
			if (sr.Exists("Type"))
			{
				_subObject_ = sr.ReadObject("Type");
				if (_subObject_ != null)
				{
				    // A ValueID replaces Type with a registered static object; an ID that is zero
				    // or unknown leaves Type unchanged. Without a ValueID, the current Type is
				    // modified in place.
				    if (_subObject_.Exists("ValueID"))
					{
						_read_id_ = _subObject_.ReadInt64("ValueID");
					    if (_read_id_ != 0 && ClassCreator.AllStaticObjects.ContainsKey(_read_id_))
						    Type = (clRoomType)ClassCreator.AllStaticObjects[_read_id_];
					}
				    else
				    {
                        Type.LoadMod(_subObject_);
				    }
				}
			}
			if (sr.Exists("Quantity")) 
			{
				Quantity = sr.ReadInt32("Quantity");
			}
		}
		
		public override void InitMod(string data) 
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem Item = sr.RootObject.ReadObject("clRoom");
					try
					{
						if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
						{
							InitMod(Item);
						}
					}
					catch (Exception ex) { throw ex; }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}

		/// <summary>
		/// A narrower form of LoadMod: existing static items are updated in place and Type can be
		/// swapped by ValueID. No items are added, ID and Quantity are untouched, and Type is never
		/// modified in place.
		/// </summary>
		public override void InitMod(ReadItem sr) 
		{
			if (sr == null) return;
			int _read_type_ = 0;
			long _read_id_ = 0;
			ReadItem _subObject_ = null;
			ReadItem _arrayObject_ = null;
			_arrayObject_ = sr.ReadObject("AbItems");
			if (_arrayObject_ != null)
			{
				foreach(KeyValuePair<string, ReadItem> _o_item_ in _arrayObject_.Fields)
				{
                    long _objid_ = 0;
					if (_o_item_.Value.Exists("StaticObjectID")) _objid_ = _o_item_.Value.ReadInt64("StaticObjectID");
					if (_objid_ != 0)
					{
						clAbilityItem _o_AbItems_ = null;
						foreach(clAbilityItem _o_2 in AbItems)
						{
							if (_o_2 != null && _o_2.Static_ObjectID == _objid_)
							{
								_o_AbItems_ = _o_2;
								break;
							}
						}
						if (_o_AbItems_ != null)
						{
							_o_AbItems_.InitMod(_o_item_.Value);
						}
					}
				}
			}
			if (sr.Exists("Type"))
			{
				_subObject_ = sr.ReadObject("Type");
				if (_subObject_ != null)
				{
				    if (_subObject_.Exists("ValueID"))
					{
						_read_id_ = _subObject_.ReadInt64("ValueID");
					    if (_read_id_ != 0 && ClassCreator.AllStaticObjects.ContainsKey(_read_id_))
						    Type = (clRoomType)ClassCreator.AllStaticObjects[_read_id_];
					}
				}
			}
		}
		
		// Сериализовать объек в строку и вернуть строку
		public override string Serialize(string tag_name) 
		{
			// An empty tag falls back to the class name, which is also the tag the static
			// Deserialize uses by default.
			if (tag_name == "") tag_name = "clRoom";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
			
		// Сериализовать объек в строку и вернуть StringWriter
		public override void Serialize(GStringWriter sw, string tag_name) 
		{
			// Every string object starts with a ClassID field; the static Deserialize compares it
			// before it fills an object.
			if (tag_name == "") tag_name = "clRoom";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x0A02E8639B57DE3C); // 721394404838334012
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
		    	for(int _o_5=0; _o_5<AbItems.Count; _o_5++)
		    	{
					// A null element writes no field at all, so Deserialize leaves that index null
					// in the list it preallocates from Count.
					if (AbItems[_o_5] == null) 
					{
					  // AbItems[_o_5] - null - empty now
					} 
					else 
					if (AbItems[_o_5].clAbilityItem_ObjectID != 0)
					{
						sw.WriteField("AbItems["+_o_5+"].ObjectID", AbItems[_o_5].clAbilityItem_ObjectID);
					}
					else 
					{
						// The hash is written on every occurrence, but the nested object only on
						// the first, so repeat references resolve through the reader's object
						// table.
						sw.WriteField("AbItems["+_o_5+"].Hash", AbItems[_o_5].GetHashCode());
						if (!sw.ObjSet.Contains(AbItems[_o_5].GetHashCode()))
						{
						  AbItems[_o_5].Serialize(sw, "AbItems["+_o_5+"]");
                          sw.ObjSet.Add(AbItems[_o_5].GetHashCode());
						}
					}
		    	}
				sw.WriteEndObject("AbItems");
			}
			if (Type != null)
			{
				if (Type.clRoomType_ObjectID != 0)
				{
					sw.WriteField("Type.ObjectID", Type.clRoomType_ObjectID);
				}
				else 
				{
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if (!sw.ObjSet.Contains(Type.GetHashCode()))
					{
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}
			// Quantity is always written here, including zero, unlike in Save.
			sw.WriteField("Quantity", Quantity);
			sw.WriteEndObject(tag_name);
		}
		
		// Десериализовать объект из строки и статический ли объект
		public static clRoom Deserialize(string data, string tag_name, bool isStatic = false) 
		{
			if (tag_name == "") tag_name = "clRoom";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem Item = sr.RootObject.ReadObject(tag_name);
					try
					{
					    if (Item != null && Item.Fields != null && Item.Fields.Count > 0)
					    {
							clRoom obj = new clRoom();
							long classId = Item.ReadInt64("ClassID");
							if (classId == 721394404838334012) //this class or inherit
							  obj.Deserialize(Item, isStatic);
							return obj;
					    }
					}
					catch (Exception ex) { throw ex; }
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
			
		// Десериализовать объект из ReadItem
		public override void Deserialize(ReadItem sr, bool isStatic = false) 
		{
            // Both references are reset first, so a missing section leaves an empty list and a
            // null Type rather than earlier data.
            AbItems = new List<clAbilityItem>();
            Type = null;
			if (sr != null)
			{
				int _read_type_ = 0;
				long _read_id_ = 0;
				ReadItem _subObject_ = null;
				// The room registers itself as static only when isStatic is set and its ID is not
				// yet in AllStaticObjects; an ID that is already there keeps its existing entry.
				if (sr.Exists("StaticObjectID") & isStatic) 
				{
					clRoom_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clRoom_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clRoom_ObjectID))
						ClassCreator.AllStaticObjects[clRoom_ObjectID] = this;
				}
			    ID = sr.ReadInt64("ID");
				_subObject_ = sr.ReadObject("AbItems");
				if (_subObject_ != null)
				{
				    int _iMax = _subObject_.ReadInt32("Count");
					// The list is sized from Count before the elements are read. For example, with
					// Count 2, AbItems[0].Hash 77 with a nested object and AbItems[1].Hash 77
					// alone, index 0 is built and registered under 77, and index 1 finds 77 and
					// shares that instance.
					AbItems = new List<clAbilityItem>(new clAbilityItem[_iMax]);
				    for(int i=0; i<_iMax; i++)
				    {
				    	if (_subObject_.Exists("AbItems["+i+"].ObjectID")) 
						{
							_read_id_ = _subObject_.ReadInt64("AbItems["+i+"].ObjectID");
						    if (_read_id_ != 0 && ClassCreator.StaticObjects.ContainsKey(_read_id_))
								AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[_read_id_];
						}
				    	else
				    	if (_subObject_.Exists("AbItems["+i+"]") || _subObject_.Exists("AbItems["+i+"].Hash"))
				    	{
							_read_type_ = _subObject_.ReadInt32("AbItems["+i+"].Hash");
						    // The object table belongs to the shared StringReader, so hashes
						    // resolve across every object read from the same string.
						    if (_read_type_ != 0 && _subObject_.StringReader.Exists(_read_type_))
							{
								AbItems[i] = (clAbilityItem)_subObject_.StringReader.Objects[_read_type_];
							}
							else 
							{
								AbItems[i] = new clAbilityItem();
								ReadItem _subItem_ = _subObject_.ReadObject("AbItems["+i+"]");
								AbItems[i].Deserialize(_subItem_, isStatic);
								if (_read_type_ != 0) _subObject_.StringReader.Objects[_read_type_] = AbItems[i];
							}
						}
				    }
				}
				if (sr.Exists("Type.ObjectID")) 
				{
						_read_id_ = sr.ReadInt64("Type.ObjectID");
				    if (_read_id_ != 0 && ClassCreator.StaticObjects.ContainsKey(_read_id_))
						Type = (clRoomType)ClassCreator.StaticObjects[_read_id_];
				}
				else
				if (sr.Exists("Type") || sr.Exists("Type.Hash"))
				{
						// Same resolution order as the list elements: static ID first, then a
						// shared hash, then a nested "Type" object that is registered under its
						// hash.
						_read_type_ = sr.ReadInt32("Type.Hash");
				    if (_read_type_ != 0 && sr.StringReader.Exists(_read_type_))
				    {
						Type = (clRoomType)sr.StringReader.Objects[_read_type_];
				    }
				    else 
					{
						Type = new clRoomType();
				         ReadItem _subItem_ = sr.ReadObject("Type");
				         Type.Deserialize(_subItem_, isStatic);
				         if (_read_type_ != 0) sr.StringReader.Objects[_read_type_] = Type;
				    }
				}
			    Quantity = sr.ReadInt32("Quantity");
			}
		}
	}
}
