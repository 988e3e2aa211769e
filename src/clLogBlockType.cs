/*
 * Describes a log block type (a tag-resolved name, a list of ability items, a reaction state, a
 * priority, a stackability flag and an event) and moves that data through four persistence
 * formats. Two binary formats write into a GBufferWriter. One is plain, and its reader must follow
 * the exact field order. The other tags each field with hashes and an end offset, so a reader can
 * skip fields it does not know. A text format goes through FileStringSaver and FileStringLoader,
 * and a keyed string format goes through GStringWriter and GStringReader, with LoadMod and InitMod
 * applying partial changes. In every format a nested object is written in full once: static
 * objects go by static ID, and others by hash after their first occurrence.
 */
using System;
using System.Collections.Generic;
using System.IO;

/** \addtogroup Engine
	*	@{
*/

namespace LogicEngine
{
	// Блок лога (строка в веб интерфейсе)
	public class clLogBlockType : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Raised by the parameterless constructor with the new instance before any field is set,
		/// so a handler sees default values. Deserialization paths that start with new
		/// clLogBlockType() raise it too, before the stored fields are read in.
		/// </summary>
		public static Action<clLogBlockType> OnObjectCreated;

		/// <summary>
		/// Static_ObjectID returns this value. Deserialize sets it from the StaticObjectID key only
		/// when isStatic is true.
		/// </summary>
		public long clLogBlockType_ObjectID;
		public override string ToString()
		  {
			
			// Falls back to a fixed placeholder text when no editor name was set, so the result is
			// never null.
			return EditorObjectName ?? "*No type name*";
		  }


		#region Interface IWorldItem implementation
		
		public override string EditorObjectName { get; set; }
		/// <summary>
		/// Reads clLogBlockType_ObjectID, so it stays 0 until a static ID is assigned to this
		/// instance.
		/// </summary>
		public override long Static_ObjectID { get { return clLogBlockType_ObjectID; } }
		#endregion	

		/// <summary>
		/// Looks up the tag text for Name_TagID through TagValues. When OnGetTag_Name is set, the
		/// hook receives this instance and the raw text, and its return value is used instead.
		/// </summary>
		public string Name  { get { return OnGetTag_Name == null ? TagValues.GetValue(Name_TagID) : OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
		
		/// <summary>
		/// Optional per-instance hook for Name. While it is null, Name returns the raw tag value
		/// unchanged.
		/// </summary>
		public DOnGetTagValue<clLogBlockType> OnGetTag_Name = null;
		/// <summary>
		/// Tag key of the name. Every serializer in this class stores this ID, not the resolved
		/// text, so changing the tag table changes Name without touching saved data.
		/// </summary>
		public long Name_TagID = 505657911016665356;


		
		/// <summary>
		/// ReactionType and NewEvent are references that other objects may hold too. The
		/// serializers write each one at most once per output: by static ID when that ID is
		/// nonzero, otherwise in full on first occurrence and by hash after that.
		/// </summary>
		public clReactionStates ReactionType = null;
		public bool NotStackable = false;
		/// <summary>
		/// Save writes Priority only when it is nonzero. Loading a file without it therefore keeps
		/// whatever Priority the object already had.
		/// </summary>
		public int Priority = 0;
		public clLogEventType NewEvent = null;

		public clLogBlockType()
			{
				
				// The copy constructor below does not make this call itself, so Clone does not
				// raise OnObjectCreated from this class.
				if (OnObjectCreated != null) OnObjectCreated(this);
			}

		public override void GetFieldList(List<object> list, bool goInDeep = false)
				{
					// Passes false whatever goInDeep is, so this call always asks the base class
					// for a shallow list.
					base.GetFieldList(list, false);
				}
		
		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
				{
					base.GetAbilityFieldList(list, goInDeep);
				}

		~clLogBlockType()
			{
			}

		/// <summary>
		/// Copies values and references, not objects. ID is taken as it is, and AbItems becomes the
		/// same list instance as obj's, so adding to one list adds to the other. Name_TagID and the
		/// object ID fields keep their current values. A null obj leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clLogBlockType obj)
		{
			if (obj == null)
				return;
			ID = obj.ID;
			AbItems = obj.AbItems;
			ReactionType = obj.ReactionType;
			NotStackable = obj.NotStackable;
			Priority = obj.Priority;
			NewEvent = obj.NewEvent;
		}

		/// <summary>
		/// Builds a copy with a fresh ID from Uin.NewUIN and its own AbItems list.
		/// clLogBlockType_ObjectID is not copied, so the copy's Static_ObjectID is 0. A null obj
		/// yields an object with default fields.
		/// </summary>
		public clLogBlockType(clLogBlockType obj)
		{
			if (obj == null)
				return;
			ID = Uin.NewUIN;
			if (obj.AbItems != null)
				{
					AbItems = new List<clAbilityItem>();
					for (int i = 0; i < obj.AbItems.Count; i++)
						{
							if (obj.AbItems[i] != null)
								{
									// Items registered in ClassCreator.StaticObjects are shared
									// definitions, so the copy points at the same instance. Other
									// items are duplicated through the clAbilityItem copy
									// constructor. Null entries stay null at the same index, so
									// indices match the source list.
									if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
										{
											AbItems.Add(obj.AbItems[i]);
										}
									else
										{
											AbItems.Add(new clAbilityItem(obj.AbItems[i]));
										}
									
								}
							else
								AbItems.Add(null);
						}
				}
			else
				AbItems = null;
			Name_TagID = obj.Name_TagID;
			if (obj.ReactionType != null)
				{
					// Both branches keep the source's reference, so the copy shares ReactionType
					// with obj whether or not it is static.
					if (ClassCreator.StaticObjects.ContainsKey(obj.ReactionType.Static_ObjectID))
						{
							ReactionType = obj.ReactionType;
						}
					else
						{
							ReactionType = obj.ReactionType;
						}
					
				}
			else
				ReactionType = null;
			NotStackable = obj.NotStackable;
			Priority = obj.Priority;
			if (obj.NewEvent != null)
				{
					// As with ReactionType, NewEvent is shared with obj and never duplicated here.
					if (ClassCreator.StaticObjects.ContainsKey(obj.NewEvent.Static_ObjectID))
						{
							NewEvent = obj.NewEvent;
						}
					else
						{
							NewEvent = obj.NewEvent;
						}
					
				}
			else
				NewEvent = null;
		}

		/// <summary>
		/// Drops the references to ReactionType and NewEvent rather than clearing them in place,
		/// because these objects can be shared.
		/// </summary>
		public override void Clear()
			{
				ReactionType = null;
				NotStackable = false;
				Priority = 0;
				NewEvent = null;
				base.Clear();
			}

		/// <summary>
		/// Goes through the copy constructor. The clone therefore gets a new ID and its own AbItems
		/// list, but shares static items, ReactionType and NewEvent with this object.
		/// </summary>
		public clLogBlockType Clone()
		{
			return new clLogBlockType(this);
		}

	#region Serialize, save, load

	#region Надёжная сериализация без версии
		public override void SerializeToBinFile(string fileName)
				{
					// Writes the unversioned binary form, class name included, as the whole file
					// content, replacing any existing file.
					File.WriteAllBytes(fileName, SerializeBin());
				}
		
		public override void SerializeToBinFileZip(string fileName)
				{
					File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
				}
		
		public override byte[] SerializeBin()
				{
					using (GBufferWriter bw = new GBufferWriter())
						{
							SerializeBin(bw);
							
							// The bytes are taken from the writer before the using block disposes
							// it.
							return bw.ToArray();
						}
				}
		
		public override byte[] SerializeBinZip()
				{
					using (GBufferWriter bw = new GBufferWriter())
						{
							SerializeBin(bw);
							
							// Compresses the finished buffer as one block with Utils.CompressData.
							// DeserializeBinZip reverses this with Utils.DecompressData before
							// reading.
							return Utils.CompressData(bw.ToArray());
						}
				}
		
		/// <summary>
		/// Field order here is the contract with DeserializeBin(GBufferReader): class name, ID,
		/// AbItems, Name_TagID, ReactionType, NotStackable, Priority, NewEvent, with no field count
		/// or lengths. The class name is written here but read by the caller (the byte[] overloads,
		/// or ClassCreator.Create in a parent's reader), so the matching reader starts at ID.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
				{
					// Сериализация класса clLogBlockType (версии 0)
					bw.Write("clLogBlockType");
					bw.Write(ID);
					// A count of -1 marks a null list, which reads back as null. A count of 0
					// reads back as an empty list.
					if (AbItems == null)
				      bw.Write(-1);
				    else
				    {
				      bw.Write(AbItems.Count); // AbItems
				      for (int i = 0; i < AbItems.Count; i++)
				      {
				        // Each element is written as a tag. The tag is -1 for null, -2 followed by
				        // a long static ID, or the item's HashID. After a HashID, the full object
				        // follows only the first time that hash is written to this writer. Later
				        // references carry the hash alone, and the reader maps it back to the
				        // first instance.
				        if (AbItems[i] == null)
				          bw.Write(-1);                  // AbItems[i]
				        // Static, save static object ID
				        else if (AbItems[i].Static_ObjectID != 0)
				        {
				          bw.Write(-2);
				          bw.Write(AbItems[i].Static_ObjectID); // AbItems[i]
				        }
				        else
				        {
				          int lHash = AbItems[i].HashID;
				          bw.Write(lHash);        // AbItems[i]
				          if (!bw.ContainSavedObject(lHash))
				          {
				            // The hash is marked as saved before recursing. A nested path that
				            // leads back to this same object then writes only its hash instead of
				            // looping.
				            bw.AddToSaveObject(lHash);
				            AbItems[i].SerializeBin(bw);
				          }
				        }
				      }
				    }
				    bw.Write(Name_TagID); // Name
				    // Same tag scheme as the list elements: -1 for null, -2 with a static ID, or
				    // HashID with the full object on first occurrence.
				    if (ReactionType == null)
				      bw.Write(-1);
				    else
				    {
				        // Static, save static object ID
				        if (ReactionType.Static_ObjectID != 0)
				        {
				          bw.Write(-2);
				          bw.Write(ReactionType.Static_ObjectID); // ReactionType
				        }
				        else
				        {
				          int lHash = ReactionType.HashID;
				          bw.Write(lHash);        // ReactionType
				          if (!bw.ContainSavedObject(lHash))
				          {
				            bw.AddToSaveObject(lHash);
				            ReactionType.SerializeBin(bw);
				          }
				        }
				    }
				    bw.Write(NotStackable); // NotStackable
				    bw.Write(Priority); // Priority
				    if (NewEvent == null)
				      bw.Write(-1);
				    else
				    {
				        // Static, save static object ID
				        if (NewEvent.Static_ObjectID != 0)
				        {
				          bw.Write(-2);
				          bw.Write(NewEvent.Static_ObjectID); // NewEvent
				        }
				        else
				        {
				          int lHash = NewEvent.HashID;
				          bw.Write(lHash);        // NewEvent
				          if (!bw.ContainSavedObject(lHash))
				          {
				            bw.AddToSaveObject(lHash);
				            NewEvent.SerializeBin(bw);
				          }
				        }
				    }
				}
		#endregion		
		
		#region Надёжная сериализация с версией

		
		public override void SerializeToBinFileVersionSafe(string fileName)
			{
				File.WriteAllBytes(fileName, SerializeBinVersionSafe());
			}
		
		public override void SerializeToBinFileVersionSafeZip(string fileName)
			{
				File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
			}
		
		/// <summary>
		/// Uses a writer of its own, so hash deduplication covers only the objects reached from
		/// this call.
		/// </summary>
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
		/// Each of the seven fields is framed as: a hash of its name, a hash of its name and type,
		/// an int holding the absolute buffer position just past the field's data, then the data.
		/// DeserializeFieldVersionSafe uses the two hashes to pick a reader, and the position to
		/// jump over fields it has no reader for.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
				{
          bw.Write("clLogBlockType");
          // Must equal the number of field blocks written below, because the reader performs
          // exactly this many field reads.
          bw.Write(7); // Количество полей
					int PrevPos = 0, CurPos = 0;
					// Поле ID
					bw.Write(Utils.GetHash(3567536618255688389, 8)); // HashName поля
					bw.Write(Utils.GetHash("ID", "long")); // HashID поля
					// The current position is written as a placeholder int. Once the data has been
					// written, the writer seeks back here and overwrites it with the end position.
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
            bw.Write(ID);
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					// Patching back and then restoring the position to CurPos leaves the stream
					// ready for the next field header. Example: if the placeholder sits at 40 and
					// the 8-byte ID ends at 52, the int at 40 becomes 52 and writing resumes at
					// 52.
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля ID
					// Поле AbItems
					bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985)); // HashName поля
					bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
          if (AbItems == null)
              bw.Write(-1);
            else
            {
              bw.Write(AbItems.Count); // AbItems
              for (int i = 0; i < AbItems.Count; i++)
						{
              if (AbItems[i] == null)
                bw.Write(-1);                  // AbItems[i]
              else if (AbItems[i].Static_ObjectID != 0)
              {
                bw.Write(-2);
                bw.Write(AbItems[i].Static_ObjectID); // AbItems[i]
              }
              else
              {
                int lHash = AbItems[i].HashID;
                bw.Write(lHash);        // AbItems[i]
                if (!bw.ContainSavedObject(lHash))
                {
                  bw.AddToSaveObject(lHash);
                  // The nested call writes its class name first. The reader consumes that name
                  // with ClassCreator.Create before calling the nested DeserializeBinVersionSafe,
                  // and the nested fields sit inside this field's span.
                  AbItems[i].SerializeBinVersionSafe(bw);
                }
              }
						}
            }
					// Offsets are absolute positions in this writer's buffer, and nested objects
					// are written inline into the same buffer. A reader must therefore address the
					// same bytes from their start for a skip to land on the next field header.
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля AbItems
					// Поле Name
					bw.Write(Utils.GetHash(505657911016665356, 8)); // HashName поля
					bw.Write(Utils.GetHash("Name", "long")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
            bw.Write(Name_TagID);
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля Name
					// Поле ReactionType
					bw.Write(Utils.GetHash(7156884930889529103, 7372668556989392668)); // HashName поля
					bw.Write(Utils.GetHash("ReactionType", "clReactionStates")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
          if (ReactionType == null)
              bw.Write(-1);
            else
            {
              if (ReactionType.Static_ObjectID != 0)
              {
                bw.Write(-2);
                bw.Write(ReactionType.Static_ObjectID); // ReactionType
              }
              else
              {
                int lHash = ReactionType.HashID;
                bw.Write(lHash);        // ReactionType
                if (!bw.ContainSavedObject(lHash))
                {
                  bw.AddToSaveObject(lHash);
                  ReactionType.SerializeBinVersionSafe(bw);
                }
              }
            }
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля ReactionType
					// Поле NotStackable
					bw.Write(Utils.GetHash(7997291388419368059, 3)); // HashName поля
					bw.Write(Utils.GetHash("NotStackable", "bool")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
            bw.Write(NotStackable);
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля NotStackable
					// Поле Priority
					bw.Write(Utils.GetHash(7713590492697047417, 1)); // HashName поля
					bw.Write(Utils.GetHash("Priority", "int")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
            bw.Write(Priority);
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля Priority
					// Поле NewEvent
					bw.Write(Utils.GetHash(4270055814343225122, 6470431485957744509)); // HashName поля
					bw.Write(Utils.GetHash("NewEvent", "clLogEventType")); // HashID поля
					PrevPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Write(PrevPos);
          if (NewEvent == null)
              bw.Write(-1);
            else
            {
              if (NewEvent.Static_ObjectID != 0)
              {
                bw.Write(-2);
                bw.Write(NewEvent.Static_ObjectID); // NewEvent
              }
              else
              {
                int lHash = NewEvent.HashID;
                bw.Write(lHash);        // NewEvent
                if (!bw.ContainSavedObject(lHash))
                {
                  bw.AddToSaveObject(lHash);
                  NewEvent.SerializeBinVersionSafe(bw);
                }
              }
            }
					CurPos = bw.Position; // Здесь хранится адрес для перехода за данные
					bw.Position = PrevPos; // перейти к адресу для перехода за данные
					bw.Write(CurPos);
					bw.Position = CurPos; // Установить позицию записи на конец писанного поля (это будет заголовок следующего поля)
					// Конец поля NewEvent
				}
		#endregion
		
		#region Неполная и ненадёжная сериализация
		
	
		public override void DeserializeFromBinFile(string fileName)
				{
					// A missing file is ignored, and the object keeps its current values.
					if (File.Exists(fileName))
				    {
				      DeserializeBin(File.ReadAllBytes(fileName));
				    }
				}
		
		public override void DeserializeFromBinFileZip(string fileName)
				{
					if (File.Exists(fileName))
				    {
				      DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
				    }
				}
		
		public override void DeserializeBin(byte[] data)
				{
					// Skips the leading class-name string without checking it, then reads fields
					// in SerializeBin order into this existing object.
					using (GBufferReader br = new GBufferReader(data))
				    {
				      br.ReadString();
				      DeserializeBin(br);
				    }
				}
		
		public override void DeserializeBinZip(byte[] data)
				{
					byte[] lData = Utils.DecompressData(data);
					using (GBufferReader br = new GBufferReader(lData))
				    {
				      br.ReadString();
				      DeserializeBin(br);
				    }
				}
		
		/// <summary>
		/// Has to mirror SerializeBin field for field. Nested objects not yet seen are created by
		/// class name.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
				{
					int i = 0, Count = 0;
					// Десериализация класса clLogBlockType (версии 0)
						ID = br.ReadInt64();
					// -1 restores a null list. Any other count builds a new list, replacing
					// whatever AbItems held before.
					Count = br.ReadInt32(); // AbItems
					if (Count == -1)
				    AbItems = null;
				    else
				    {
				      AbItems = new List<clAbilityItem>();
						  for (i = 0; i < Count; i++)
						  {
						    // Object
						    int lID = br.ReadInt32();
						    if (lID == -1)      // AbItems[i]
						      AbItems.Add(null);
						    else if (lID == -2) // AbItems[i]
						    {
						      // Static
						      long lObjID = br.ReadInt64();
				          // A static ID that is zero or absent from ClassCreator.StaticObjects
				          // yields a null entry rather than an error, so the list keeps its stored
				          // length.
				          if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
							          AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[lObjID]);
						      else
							          AbItems.Add(null);
						    }
				        else if (br.ContainReadObject(lID))
				        {
				          // A HashID already seen by this reader resolves to the instance built
				          // earlier, which restores sharing between references.
				          AbItems.Add((clAbilityItem)br.GetReadObject(lID));
				        }
						    else
						    {
						      // First occurrence of a HashID: the class name written by the nested
						      // SerializeBin picks the type through ClassCreator.Create. If that
						      // yields nothing or not a clAbilityItem, a null entry is added.
						      clAbilityItem lObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						      if (lObj != null)
						      {
						        // Registering before reading the nested fields lets any reference
						        // back to this object inside them resolve to this same instance.
						        br.AddToReadObject(lID, lObj);
						        lObj.DeserializeBin(br);
						      }
						      AbItems.Add(lObj);
						    }
						  }
				    }
					Name_TagID = br.ReadInt64(); 
					// Object
					int lID2 = br.ReadInt32();
					if (lID2 == -1)      // ReactionType
					      ReactionType = null;
					else if (lID2 == -2) // ReactionType
					{
				      // Static
				      long lObjID = br.ReadInt64();
				      if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
				        ReactionType = (clReactionStates)ClassCreator.StaticObjects[lObjID];
				      else
				        ReactionType = null;
					}
					else if (br.ContainReadObject(lID2))
					{
			      ReactionType = (clReactionStates)br.GetReadObject(lID2);
					}
					else
					{
					  // Same resolution as for list elements. The object is registered under lID2
					  // before its own fields are read.
					  ReactionType = ClassCreator.Create(br.ReadString()) as clReactionStates;
					  if (ReactionType != null)
					  {
					    br.AddToReadObject(lID2, ReactionType);
					    ReactionType.DeserializeBin(br);
					  }
					}
					NotStackable = br.ReadBool(); 
					Priority = br.ReadInt32(); 
					// Object
					int lID3 = br.ReadInt32();
					if (lID3 == -1)      // NewEvent
					      NewEvent = null;
					else if (lID3 == -2) // NewEvent
					{
				      // Static
				      long lObjID = br.ReadInt64();
				      if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
				        NewEvent = (clLogEventType)ClassCreator.StaticObjects[lObjID];
				      else
				        NewEvent = null;
					}
					else if (br.ContainReadObject(lID3))
					{
			      NewEvent = (clLogEventType)br.GetReadObject(lID3);
					}
					else
					{
					  // Same four-way resolution for NewEvent: null, static ID, earlier object by
					  // hash, or a new object created from the stored class name.
					  NewEvent = ClassCreator.Create(br.ReadString()) as clLogEventType;
					  if (NewEvent != null)
					  {
					    br.AddToReadObject(lID3, NewEvent);
					    NewEvent.DeserializeBin(br);
					  }
					}
				}
		
		public static clLogBlockType DeserializeObject(byte[] data)
				{
					using (GBufferReader br = new GBufferReader(data))
				    {
				      br.ReadString();
				      return DeserializeObject(br);
				    }
				}
		
		public static clLogBlockType DeserializeObject(GBufferReader br)
				{
					// The constructor raises OnObjectCreated here, before DeserializeBin fills the
					// fields.
					clLogBlockType result = new clLogBlockType();
					result.DeserializeBin(br);
					return result;
				}
		#endregion
		
		#region Надёжная десериализация

		#region Чтение неглубокого поля
		/// <summary>
		/// Reads one field's data into obj. The reader stands just past that field's header and end
		/// offset.
		/// </summary>
		private delegate void DReadclLogBlockTypeField(GBufferReader br, clLogBlockType obj);
		
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. Both kinds of field
		/// key map to the same reader.
		/// </summary>
		private static Dictionary<string, DReadclLogBlockTypeField> ReadField = new Dictionary<string, DReadclLogBlockTypeField>();
		
		/// <summary>
		/// Each reader is stored under two keys, the name hash and the name-and-type hash, because
		/// DeserializeFieldVersionSafe tries the first key and falls back to the second.
		/// </summary>
		static clLogBlockType()
				{
					DReadclLogBlockTypeField reader;

					/// <summary>
					/// Int64 LogicEngine.clLogBlockType.ID
					/// </summary>
					ReadField[Utils.GetHash(3567536618255688389, 8)] = reader = (br, obj) => {obj.ID = br.ReadInt64();};
					ReadField[Utils.GetHash("ID", "long")] = reader;
					
					/// <summary>
					/// List<clAbilityItem> LogicEngine.clLogBlockType.AbItems
					/// </summary>
					ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = reader = (br, obj) => { 
						// Same tag scheme as the unversioned reader, but nested objects are read
						// with DeserializeBinVersionSafe to match the versioned writer.
						int lID = 0;
						int lCount = 0;
						 lCount = br.ReadInt32();
						if (lCount == -1)
						    obj.AbItems = null;
						else
						{
						    obj.AbItems = new List<clAbilityItem>();
						    for (int i = 0; i < lCount; i++)
						    {
						      // Object
						      lID = br.ReadInt32();                    // AbItems[i]
						      if (lID == -1)
						        obj.AbItems.Add(null);
						      else if (lID == -2)
						      {
						        // Static
						        long lObjID = br.ReadInt64();
						        if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
						            obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[lObjID]);
						        else
						            obj.AbItems.Add(null);
						      }
						      else if (br.ContainReadObject(lID))
						      {
						        obj.AbItems.Add((clAbilityItem)br.GetReadObject(lID));
						      }
						      else
						      {
						        clAbilityItem lObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						        if (lObj != null)
						        {
						          br.AddToReadObject(lID, lObj);
						          lObj.DeserializeBinVersionSafe(br);
						        }
						        obj.AbItems.Add(lObj);
						      }
						    }
						}
					};
					ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = reader;
					
					/// <summary>
					/// Int64 LogicEngine.clLogBlockType.Name_TagID
					/// </summary>
					ReadField[Utils.GetHash(505657911016665356, 8)] = reader = (br, obj) => {obj.Name_TagID = br.ReadInt64();};
					ReadField[Utils.GetHash("Name", "long")] = reader;
					
					/// <summary>
					/// clReactionStates LogicEngine.clLogBlockType.ReactionType
					/// </summary>
					ReadField[Utils.GetHash(7156884930889529103, 7372668556989392668)] = reader = (br, obj) => { 
						// The new object is assigned and registered before its fields are read, so
						// a reference back to it from inside resolves to the same instance.
						int lID = 0;
						 // Object
						lID = br.ReadInt32();                    // ReactionType
						if (lID == -1)
						  obj.ReactionType = null;
						else if (lID == -2)
						{
						  // Static
						  long lObjID = br.ReadInt64();
						  if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
						        obj.ReactionType = (clReactionStates)ClassCreator.StaticObjects[lObjID];
						  else
						        obj.ReactionType = null;
						}
						else if (br.ContainReadObject(lID))
						{
						  obj.ReactionType = (clReactionStates)br.GetReadObject(lID);
						}
						else
						{
						  obj.ReactionType = ClassCreator.Create(br.ReadString()) as clReactionStates;
						  if (obj.ReactionType != null)
						  {
						    br.AddToReadObject(lID, obj.ReactionType);
						    obj.ReactionType.DeserializeBinVersionSafe(br);
						  }
						}
					};
					ReadField[Utils.GetHash("ReactionType", "clReactionStates")] = reader;
					
					/// <summary>
					/// Boolean LogicEngine.clLogBlockType.NotStackable
					/// </summary>
					ReadField[Utils.GetHash(7997291388419368059, 3)] = reader = (br, obj) => {obj.NotStackable = br.ReadBool();};
					ReadField[Utils.GetHash("NotStackable", "bool")] = reader;
					
					/// <summary>
					/// Int32 LogicEngine.clLogBlockType.Priority
					/// </summary>
					ReadField[Utils.GetHash(7713590492697047417, 1)] = reader = (br, obj) => {obj.Priority = br.ReadInt32();};
					ReadField[Utils.GetHash("Priority", "int")] = reader;
					
					/// <summary>
					/// clLogEventType LogicEngine.clLogBlockType.NewEvent
					/// </summary>
					ReadField[Utils.GetHash(4270055814343225122, 6470431485957744509)] = reader = (br, obj) => { 
						// Mirrors the ReactionType reader, with clLogEventType as the expected
						// type.
						int lID = 0;
						 // Object
						lID = br.ReadInt32();                    // NewEvent
						if (lID == -1)
						  obj.NewEvent = null;
						else if (lID == -2)
						{
						  // Static
						  long lObjID = br.ReadInt64();
						  if (lObjID != 0 && ClassCreator.StaticObjects.ContainsKey(lObjID))
						        obj.NewEvent = (clLogEventType)ClassCreator.StaticObjects[lObjID];
						  else
						        obj.NewEvent = null;
						}
						else if (br.ContainReadObject(lID))
						{
						  obj.NewEvent = (clLogEventType)br.GetReadObject(lID);
						}
						else
						{
						  obj.NewEvent = ClassCreator.Create(br.ReadString()) as clLogEventType;
						  if (obj.NewEvent != null)
						  {
						    br.AddToReadObject(lID, obj.NewEvent);
						    obj.NewEvent.DeserializeBinVersionSafe(br);
						  }
						}
					};
					ReadField[Utils.GetHash("NewEvent", "clLogEventType")] = reader;
					
				}
		#endregion
	
	
		
		#region Чтение объекта
		/// <summary>
		/// Reads the field count, then that many framed fields in whatever order they were written.
		/// The class name is not read here; callers consume it first. Any exception stops reading,
		/// is logged through Error.AddError and makes the result false. Fields read before the
		/// failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
				{
					bool result = true;
					try
					{
						int lCount = br.ReadInt32();
						for (int i = 0; i < lCount; i++)
						{
							DeserializeFieldVersionSafe(br);
						}
					}
						catch (Exception E)
						{
							result = false;
							Error.AddError(E.Message);
						}					
					return result;
				}
		
		/// <summary>
		/// Example of the fallback: if the name hash has no reader but the name-and-type hash has
		/// one, that reader runs after one error is logged. If neither key matches, both messages
		/// are logged and the position jumps to P, so the next field header is read next.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
				{
					string HN = br.ReadString();
					string HID = br.ReadString();
					// P is the absolute end of this field's data, as patched in by the writer. It
					// is used only when no reader matches.
					int P = br.ReadInt32();
					if (ReadField.ContainsKey(HN))
				        ReadField[HN](br, this);
				    else
				    {
						Error.AddError("DeserializeBinVersionSafe: HashID clLogBlockType." + HID + " not found. Try load by hashName...");
				        if (ReadField.ContainsKey(HID))
				          ReadField[HID](br, this);
				        else // next field
				        {
							Error.AddError("DeserializeBinVersionSafe: HashName clLogBlockType." + HID + " not found. Goto next field.");
				          br.Position = P;
				        }
				    }
				}
		#endregion
		
		#region Поддержка старой версии
		
		
	
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
				{
					if (File.Exists(fileName))
				    {
				      DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
				    }
				}
		
	
		public override void DeserializeFromBinFileVersionSafe(string fileName)
				{
					if (File.Exists(fileName))
				    {
				      // The bool result of the read is not passed on from here. Failures appear
				      // only through Error.AddError.
				      DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
				    }
				}
		
	
		public override void DeserializeBinVersionSafe(byte[] data)
				{
					using (GBufferReader br = new GBufferReader(data))
				    {
				      // Consumes the class name written by SerializeBinVersionSafe before reading
				      // the field count.
				      br.ReadString();
				      DeserializeBinVersionSafe(br);
				    }
				}
		
		public override void DeserializeBinVersionSafeZip(byte[] data)
				{
					byte[] lData = Utils.DecompressData(data);
					using (GBufferReader br = new GBufferReader(lData))
				    {
				      br.ReadString();
				      DeserializeBinVersionSafe(br);
				    }
				}
		#endregion

		public static clLogBlockType DeserializeObjectVersionSafe(byte[] data)
				{
					using (GBufferReader br = new GBufferReader(data))
				    {
				      br.ReadString();
				      return DeserializeObjectVersionSafe(br);
				    }
				}
		
		public static clLogBlockType DeserializeObjectVersionSafe(GBufferReader br)
				{
					clLogBlockType result = new clLogBlockType();
					// A failed read still returns this instance, holding whatever fields were set
					// before the error.
					result.DeserializeBinVersionSafe(br);
					return result;
				}
		#endregion
	
	
		/// <summary>
		/// Adds to pc the number of items Save(FileStringSaver, ...) writes for this object, using
		/// the same conditions so the totals line up. That is one for the opening item, one per
		/// non-default scalar, and for AbItems one each for header, Count and end plus one per
		/// element or a nested count. A final one covers the end item. Example: ID set and three
		/// distinct non-static items counting 2 each gives 1+1+(1+1+6+1)+1 = 12.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;// Context
			if (ID != default(Int64))
				pc.IncMax(1);// ID
			if (AbItems != null)
				{
					pc.IncMax(1);
					pc.IncMax(1);
					for (int i = 0; i < AbItems.Count; i++)
						{
							if (AbItems[i] != null)
								{
									// A static item is saved as a single reference item, so it
									// counts 1 and is not recursed into.
									if (AbItems[i].clAbilityItem_ObjectID != 0)
										{
											pc.IncMax(1);
										}
									else
										{
											// ObjSet is keyed by GetHashCode, the HashID, so a
											// shared object is counted only once.
											if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
												{
													pc.ObjSet.Add(AbItems[i].GetHashCode());
													AbItems[i].CalcMaxSize(pc);
												}
											else
												pc.IncMax(1);
										}
								}
							else
								pc.IncMax(1);
						}
					pc.IncMax(1);
				}
			if (Name_TagID != default(Int64))
				pc.IncMax(1);// Name
			if (ReactionType != null)
				{
					if (ReactionType.clReactionStates_ObjectID != 0)
						{
							pc.IncMax(1);
						}
					else
						{
							if (!pc.ObjSet.Contains(ReactionType.GetHashCode()))
								{
									pc.ObjSet.Add(ReactionType.GetHashCode());
									ReactionType.CalcMaxSize(pc);
								}
							else
								pc.IncMax(1);
						}
				}
			if (NotStackable != default(Boolean))
				pc.IncMax(1);// NotStackable
			if (Priority != default(Int32))
				pc.IncMax(1);// Priority
			if (NewEvent != null)
				{
					if (NewEvent.clLogEventType_ObjectID != 0)
						{
							pc.IncMax(1);
						}
					else
						{
							if (!pc.ObjSet.Contains(NewEvent.GetHashCode()))
								{
									pc.ObjSet.Add(NewEvent.GetHashCode());
									NewEvent.CalcMaxSize(pc);
								}
							else
								pc.IncMax(1);
						}
				}
			pc.MaxValue++;
		}

		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				// CalcMaxSize sets the progress total before saving, so progress can be reported
				// against it.
				CalcMaxSize(prg);
			}
			byte[] bytes = null;
			// The whole text is built in memory and written only at the end, so an exception while
			// saving leaves any existing file untouched.
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
        // The hash is passed as an unsigned decimal string, the form Load parses with
        // uint.TryParse. For example, a GetHashCode of -1 is written as 4294967295.
        Save(fs, "clLogBlockType", "4B04751C7103AEFE", ((uint)GetHashCode()).ToString());
        bytes = fs.ToArray();
			}
			System.IO.File.WriteAllBytes(fileName, bytes);
		}

		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
			{
				CalcMaxSize(prg);
			}
			// Unlike Save, this passes the file name to FileStringSaver, and no bytes are
			// collected here.
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
        Save(fs, "clLogBlockType", "4B04751C7103AEFE", ((uint)GetHashCode()).ToString());
			}
		}

		/// <summary>
		/// A non-empty objID writes a full header with class and field IDs, used when this object
		/// is a named field. List elements are saved with an empty objID and get only name, key and
		/// hash. Fields equal to their default are omitted, so Load leaves those fields as they
		/// were.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4B04751C7103AEFE", FieldID = objID, KeyValue = key, Hash = objHash});
			else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});
			/// ID
			if (ID != default(Int64))
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
			/// AbItems
			if (AbItems != null)
			{
				// The list header is followed by a Count item and one item per element. It is
				// closed by an 'E' item with the same FieldID, which Load uses to find the end.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){ Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for (int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
						{
							if (AbItems[i1].clAbilityItem_ObjectID != 0)
								{
									fs.Write(new FSItem('P'){ Name = "AbItems" + "[" + "" + i1  + "]", StaticID = AbItems[i1].clAbilityItem_ObjectID.ToString()});
								}
							else
								{
									// The first occurrence writes the object in full under its
									// hash. Later occurrences write only the hash, which Load
									// resolves through sr.Objects.
									if (!fs.ObjSet.Contains(AbItems[i1].GetHashCode()))
										{
											fs.ObjSet.Add(AbItems[i1].GetHashCode());
											AbItems[i1].Save(fs, "AbItems" + "[" + "" + i1  + "]", "", ((uint)AbItems[i1].GetHashCode()).ToString());
										}
									else
										fs.Write(new FSItem('P'){ Name = "AbItems" + "[" + "" + i1  + "]", Hash = ((uint)AbItems[i1].GetHashCode()).ToString()});
								}
						}
					else
						fs.Write(new FSItem('P'){ Name = "AbItems" + "[" + "" + i1  + "]", Value = "null"});
				}
				fs.Write(new FSItem('E'){Name = "AbItems", FieldID = "1759FEC925AAF072"});
			}
			/// Name
			if (Name_TagID != default(Int64))
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "07047530E403B10C", Value = Name_TagID.ToString()});
			/// ReactionType
			if (ReactionType != null)
				{
					if (ReactionType.clReactionStates_ObjectID != 0)
						{
							// A static reaction state is written as one item carrying only its
							// static ID, and Load resolves it through ClassCreator.StaticObjects.
							fs.Write(new FSItem('P'){ Name = "ReactionType", ClassID = "6650FAFD920B671C", FieldType = "Class", FieldID = "63525CED0404370F", StaticID = ReactionType.clReactionStates_ObjectID.ToString()});
						}
					else
						{
							if (!fs.ObjSet.Contains(ReactionType.GetHashCode()))
								{
									fs.ObjSet.Add(ReactionType.GetHashCode());
									ReactionType.Save(fs, "ReactionType", "63525CED0404370F", ((uint)ReactionType.GetHashCode()).ToString());
								}
							else
								{
									fs.Write(new FSItem('P'){ Name = "ReactionType", Hash = ((uint)ReactionType.GetHashCode()).ToString(), ClassID = "6650FAFD920B671C", FieldType = "Class", FieldID = "63525CED0404370F"});
								}
						}
				}
			/// NotStackable
			if (NotStackable != default(Boolean))
				fs.Write(new FSItem('P') { Name = "NotStackable", FieldType = "Bool", FieldID = "6EFC16257406E47B", Value = NotStackable.ToString()});
			/// Priority
			if (Priority != default(Int32))
				fs.Write(new FSItem('P') { Name = "Priority", FieldType = "Int", FieldID = "6B0C2DAF4C09B179", Value = Priority.ToString()});
			/// NewEvent
			if (NewEvent != null)
				{
					if (NewEvent.clLogEventType_ObjectID != 0)
						{
							fs.Write(new FSItem('P'){ Name = "NewEvent", ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "3B424923B104EF22", StaticID = NewEvent.clLogEventType_ObjectID.ToString()});
						}
					else
						{
							if (!fs.ObjSet.Contains(NewEvent.GetHashCode()))
								{
									fs.ObjSet.Add(NewEvent.GetHashCode());
									NewEvent.Save(fs, "NewEvent", "3B424923B104EF22", ((uint)NewEvent.GetHashCode()).ToString());
								}
							else
								{
									fs.Write(new FSItem('P'){ Name = "NewEvent", Hash = ((uint)NewEvent.GetHashCode()).ToString(), ClassID = "59CB97279803A77D", FieldType = "Class", FieldID = "3B424923B104EF22"});
								}
						}
				}
			// Closing item. Load in the enclosing object relies on it to stop reading this
			// object's fields.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID});
		}

		public override void Load(string fileName, ProgressCalc prg = null)
		{
			// A missing file is ignored, and the object keeps its current values.
			if (System.IO.File.Exists(fileName))
			{
				byte[] data = System.IO.File.ReadAllBytes(fileName);
				using (FileStringLoader fs = new FileStringLoader(data, prg))
				{
					Load(fs);
				}
			}
		}

		public override void LoadStr(string fileName, ProgressCalc prg = null)
		{
			if (System.IO.File.Exists(fileName))
			{
				using (FileStringLoader fs = new FileStringLoader(fileName, prg))
				{
					Load(fs);
				}
			}
		}
		
		/// <summary>
		/// Reads items until the first 'E' at this level, which is this object's end; nested
		/// objects consume their own end items inside their Load calls. Each case label is the
		/// FieldID that Save writes for one field. Items whose FieldID matches no case are passed
		/// over, and fields absent from the input keep their current values.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var Item = sr.Read();
				if (Item.Mode == 'E') return;
				int i1;
				switch (Item.FieldID)
				{
					case "31826FA7165422C5":
						{
							var TmpItem = Item;
							// When the stored type does not match, the field is skipped by reading
							// ahead to an end item with the same FieldID or to the end of the
							// file.
							if (Item.FieldType == "Long")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "31826FA7165422C5")
									continue;
								ID = TmpItem.AsLong();
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "31826FA7165422C5") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "1759FEC925AAF072":
						{
							// Object
							var TmpItem = Item;
							if (Item.ListType == "List" && Item.FieldType == "Class" && Item.ClassID == "3B59FE6DC544EA69")
							{
								// The item after the list header is the Count item. An unparsable
								// count leaves Count at 0, giving an empty list.
								TmpItem = sr.Read();
								int Count;
								int.TryParse(TmpItem.Value, out Count);
								// The list is prefilled with Count nulls so each slot can be set
								// by index. Slots the loop never reaches stay null.
								AbItems = new List<clAbilityItem>(new clAbilityItem[Count]);
								for (i1 = 0; i1 < Count; i1++)
								{
									TmpItem = sr.Read();
									// An early end item means fewer elements were stored than
									// Count stated. The loop stops there, and the remaining slots
									// stay null.
									if (TmpItem.Mode == 'E' && TmpItem.FieldID == "1759FEC925AAF072")
										break;
									long AbItems_ID1 = 0;
									uint AbItems_Hash1 = 0;
									clAbilityItem AbItems_Obj1 = null;
									// Resolution order is a nonzero static ID found in
									// ClassCreator.StaticObjects, then a nonzero hash already in
									// sr.Objects, then a new object loaded from the following
									// items for an opening item. A 'P' item with none of these,
									// such as a null element, leaves the slot null.
									if (!String.IsNullOrEmpty(TmpItem.StaticID) && TmpItem.StaticID != "0")
										long.TryParse(TmpItem.StaticID, out AbItems_ID1);
									if (AbItems_ID1 != 0 && ClassCreator.StaticObjects.ContainsKey(AbItems_ID1))
										AbItems_Obj1 = (clAbilityItem)ClassCreator.StaticObjects[AbItems_ID1];
									else
									{
										if (!String.IsNullOrEmpty(TmpItem.Hash) && TmpItem.Hash != "0")
											uint.TryParse(TmpItem.Hash, out AbItems_Hash1);
										if (AbItems_Hash1 != 0 && sr.Exists(AbItems_Hash1))
											AbItems_Obj1 = (clAbilityItem)sr.Objects[AbItems_Hash1];
										else
										{
											if (!(TmpItem.Mode == 'P'))
											{
												AbItems_Obj1 = new clAbilityItem();
												// The new object is registered under its hash before
												// loading, so later references by hash, including
												// ones inside its own data, resolve to it.
												if (AbItems_Hash1 != 0)
													sr.Objects[AbItems_Hash1] = AbItems_Obj1;
												AbItems_Obj1.Load(sr);
											}
										}
									}
									AbItems[i1] = AbItems_Obj1;
								}
							}
							// After Count elements, TmpItem is still the last element item, so
							// this reads on to the list's end item. Example: Count 2 reads the
							// Count item, two element items, then the 'E' with this FieldID.
							if (!(TmpItem.Mode == 'E' && TmpItem.FieldID == "1759FEC925AAF072"))
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "1759FEC925AAF072") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "07047530E403B10C":
						{
							var TmpItem = Item;
							if (Item.FieldType == "Long")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "07047530E403B10C")
									continue;
								Name_TagID = TmpItem.AsLong();
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "07047530E403B10C") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "63525CED0404370F":
						{
							// Object
							var TmpItem = Item;
							// Accepted only when the header carries the clReactionStates class ID
							// that Save writes. Anything else is skipped to its end item.
							if (Item.FieldType == "Class" && Item.ClassID == "6650FAFD920B671C")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "63525CED0404370F")
									continue;
								long ReactionType_ID4 = 0;
								uint ReactionType_Hash4 = 0;
								clReactionStates ReactionType_Obj4 = null;
								if (!String.IsNullOrEmpty(TmpItem.StaticID) && TmpItem.StaticID != "0")
									long.TryParse(TmpItem.StaticID, out ReactionType_ID4);
								if (ReactionType_ID4 != 0 && ClassCreator.StaticObjects.ContainsKey(ReactionType_ID4))
									ReactionType_Obj4 = (clReactionStates)ClassCreator.StaticObjects[ReactionType_ID4];
								else
								{
									if (!String.IsNullOrEmpty(TmpItem.Hash) && TmpItem.Hash != "0")
										uint.TryParse(TmpItem.Hash, out ReactionType_Hash4);
									if (ReactionType_Hash4 != 0 && sr.Exists(ReactionType_Hash4))
										ReactionType_Obj4 = (clReactionStates)sr.Objects[ReactionType_Hash4];
									else
									{
										// Only an opening item has a body to load. A reference
										// item whose hash is not yet known leaves the result null.
										if (!(TmpItem.Mode == 'P'))
										{
											ReactionType_Obj4 = new clReactionStates();
											if (ReactionType_Hash4 != 0)
												sr.Objects[ReactionType_Hash4] = ReactionType_Obj4;
 											ReactionType_Obj4.Load(sr);
 										}
									}
								}
								// Assigned even when null, so an unresolved reference clears any
								// previous ReactionType.
								ReactionType = ReactionType_Obj4;
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "63525CED0404370F") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "6EFC16257406E47B":
						{
							var TmpItem = Item;
							if (Item.FieldType == "Bool")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "6EFC16257406E47B")
									continue;
								NotStackable = TmpItem.AsBool();
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "6EFC16257406E47B") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "6B0C2DAF4C09B179":
						{
							var TmpItem = Item;
							if (Item.FieldType == "Int")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "6B0C2DAF4C09B179")
									continue;
								Priority = TmpItem.AsInt();
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "6B0C2DAF4C09B179") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
					case "3B424923B104EF22":
						{
							// Object
							var TmpItem = Item;
							// Same resolution as ReactionType, checked against the class ID that
							// Save writes for clLogEventType.
							if (Item.FieldType == "Class" && Item.ClassID == "59CB97279803A77D")
							{
								if (TmpItem.Mode == 'E' && TmpItem.FieldID == "3B424923B104EF22")
									continue;
								long NewEvent_ID5 = 0;
								uint NewEvent_Hash5 = 0;
								clLogEventType NewEvent_Obj5 = null;
								if (!String.IsNullOrEmpty(TmpItem.StaticID) && TmpItem.StaticID != "0")
									long.TryParse(TmpItem.StaticID, out NewEvent_ID5);
								if (NewEvent_ID5 != 0 && ClassCreator.StaticObjects.ContainsKey(NewEvent_ID5))
									NewEvent_Obj5 = (clLogEventType)ClassCreator.StaticObjects[NewEvent_ID5];
								else
								{
									if (!String.IsNullOrEmpty(TmpItem.Hash) && TmpItem.Hash != "0")
										uint.TryParse(TmpItem.Hash, out NewEvent_Hash5);
									if (NewEvent_Hash5 != 0 && sr.Exists(NewEvent_Hash5))
										NewEvent_Obj5 = (clLogEventType)sr.Objects[NewEvent_Hash5];
									else
									{
										if (!(TmpItem.Mode == 'P'))
										{
											NewEvent_Obj5 = new clLogEventType();
											if (NewEvent_Hash5 != 0)
												sr.Objects[NewEvent_Hash5] = NewEvent_Obj5;
 											NewEvent_Obj5.Load(sr);
 										}
									}
								}
								NewEvent = NewEvent_Obj5;
							}
							else
							{
								while (!((TmpItem.Mode == 'E' && TmpItem.FieldID == "3B424923B104EF22") || sr.EndFile))
								{
									TmpItem = sr.Read();
								}
							}
							continue;
						}
				}
			}
		}

		/// <summary>
		/// Applies a partial change set, given as text in the keyed string format, to this existing
		/// object. Only the root object named clLogBlockType is read, and only if it has fields.
		/// The root is freed in finally whether or not applying succeeds.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("clLogBlockType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							LoadMod(item);
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Only keys present in sr change this object; everything else keeps its current value.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr == null) return;
			int i1 = 0;
			long id = 0;
			ReadItem obj = null;
			ReadItem obj_root = null;
			#region ID

			if (sr.Exists("ID"))
				{
          ID = sr.ReadInt64("ID");
				}
			#endregion
			#region AbItems

			// Entries are matched to existing items by static ID, and entries without a nonzero
			// StaticObjectID are ignored. A matched item receives the entry's changes. For an
			// unmatched ID, when sr has an AbItems entry, a new item is created, appended and
			// registered in StaticObjects and AllStaticObjects so references by that ID find it.
			obj_root = sr.ReadObject("AbItems");
			if (obj_root != null)
				{
					foreach (var AbItems_Item in obj_root.Fields)
						{
							long AbItems_ID = 0;
							if (AbItems_Item.Value.Exists("StaticObjectID"))
								AbItems_ID = AbItems_Item.Value.ReadInt64("StaticObjectID");
							if (AbItems_ID != 0)
								{
									clAbilityItem AbItems_Obj = null;
									// Linear search in which the first item with a matching
									// Static_ObjectID wins.
									foreach (var _2module_items in AbItems)
										{
											if (_2module_items != null && _2module_items.Static_ObjectID == AbItems_ID)
												{
													AbItems_Obj = _2module_items;
													break;
												}
										}
									if (AbItems_Obj != null)
										{
											AbItems_Obj.LoadMod(AbItems_Item.Value);
										}
									else
										{
											if (sr.Exists("AbItems"))
												{
													AbItems_Obj = new clAbilityItem();
													AbItems_Obj.LoadMod(AbItems_Item.Value);
													AbItems.Add(AbItems_Obj);
													if (AbItems_Item.Value.Exists("StaticObjectID"))
														{
															// The indexer overwrites any object already stored
															// under this ID in either table.
															AbItems_Obj.clAbilityItem_ObjectID = AbItems_Item.Value.ReadInt64("StaticObjectID");
															ClassCreator.StaticObjects[AbItems_Obj.clAbilityItem_ObjectID] = AbItems_Obj;
															ClassCreator.AllStaticObjects[AbItems_Obj.clAbilityItem_ObjectID] = AbItems_Obj;
														}
												}
										}
								}
						}
				}
			#endregion

			#region Name

			if (sr.Exists("Name"))
			{
            Name_TagID = sr.ReadInt64("Name");
			}
			#endregion
			#region ReactionType

			if (sr.Exists("ReactionType"))
				{
					obj = sr.ReadObject("ReactionType");
					if (obj != null)
						{
							// A ValueID swaps the reference for the static object with that ID
							// from AllStaticObjects. A zero or unknown ID leaves ReactionType as
							// it was.
							if (obj.Exists("ValueID"))
								{
									id = obj.ReadInt64("ValueID");
									if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
										ReactionType = (clReactionStates)ClassCreator.AllStaticObjects[id];
								}
							else
								{
								// When ValueID is absent, the nested obj is passed to the existing
								// ReactionType.
								ReactionType.LoadMod(obj);
								}
						}
				}
			#endregion
			#region NotStackable

			if (sr.Exists("NotStackable"))
			{
            NotStackable = sr.ReadBoolean("NotStackable");
			}
			#endregion
			#region Priority

			if (sr.Exists("Priority"))
			{
            Priority = sr.ReadInt32("Priority");
			}
			#endregion
			#region NewEvent

			if (sr.Exists("NewEvent"))
				{
					obj = sr.ReadObject("NewEvent");
					if (obj != null)
						{
							// Same rule as ReactionType: a known ValueID replaces the reference,
							// and without ValueID the nested changes go to the current NewEvent.
							if (obj.Exists("ValueID"))
								{
									id = obj.ReadInt64("ValueID");
									if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
										NewEvent = (clLogEventType)ClassCreator.AllStaticObjects[id];
								}
							else
								{
								NewEvent.LoadMod(obj);
								}
						}
				}
			#endregion
		}
		
	
		/// <summary>
		/// Same entry point as LoadMod(string), but it runs InitMod(ReadItem), which only relinks
		/// references and passes changes to existing items.
		/// </summary>
		public override void InitMod(string data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject("clLogBlockType");
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							InitMod(item);
						}
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		
		/// <summary>
		/// Narrower than LoadMod(ReadItem). Existing AbItems found by static ID get InitMod,
		/// unknown IDs add nothing, and scalar fields are not read. ReactionType and NewEvent
		/// change only through a known ValueID.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr == null) return;
			int i1 = 0;
			long id = 0;
			ReadItem obj = null;
			ReadItem obj_root = null;
			#region AbItems

			obj_root = sr.ReadObject("AbItems");
			if (obj_root != null)
				{
					foreach (var AbItems_Item in obj_root.Fields)
						{
							long AbItems_ID = 0;
							if (AbItems_Item.Value.Exists("StaticObjectID"))
								AbItems_ID = AbItems_Item.Value.ReadInt64("StaticObjectID");
							if (AbItems_ID != 0)
								{
									clAbilityItem AbItems_Obj = null;
									foreach (var _3module_items in AbItems)
										{
											if (_3module_items != null && _3module_items.Static_ObjectID == AbItems_ID)
												{
													AbItems_Obj = _3module_items;
													break;
												}
										}
									if (AbItems_Obj != null)
										{
											AbItems_Obj.InitMod(AbItems_Item.Value);
										}
								}
						}
				}
			#endregion
			#region ReactionType

			if (sr.Exists("ReactionType"))
				{
					obj = sr.ReadObject("ReactionType");
					if (obj != null)
						{
							if (obj.Exists("ValueID"))
								{
									id = obj.ReadInt64("ValueID");
									if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
										ReactionType = (clReactionStates)ClassCreator.AllStaticObjects[id];
								}
						}
				}
			#endregion
			#region NewEvent

			if (sr.Exists("NewEvent"))
				{
					obj = sr.ReadObject("NewEvent");
					if (obj != null)
						{
							if (obj.Exists("ValueID"))
								{
									id = obj.ReadInt64("ValueID");
									if (id != 0 && ClassCreator.AllStaticObjects.ContainsKey(id))
										NewEvent = (clLogEventType)ClassCreator.AllStaticObjects[id];
								}
						}
				}
			#endregion
		}

		public override string Serialize(string tag_name)
		{
			// An empty tag_name falls back to the class name, which Deserialize also uses as its
			// default.
			if (tag_name == "")
				tag_name = "clLogBlockType";
			using (GStringWriter gs = new GStringWriter())
			{
				Serialize(gs, tag_name);
				return gs.ToString();
			}
		}

		/// <summary>
		/// Unlike Save, every scalar is written even at its default value, and the ClassID field
		/// lets Deserialize check the type. A null list element writes no key, and Deserialize
		/// reads that index back as null.
		/// </summary>
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clLogBlockType";
			if (sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 0x4B04751C7103AEFE);
			/// ID
			sw.WriteField("ID", ID);
			/// AbItems
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for (int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
						{
							if (AbItems[i1].clAbilityItem_ObjectID != 0)
								sw.WriteField("AbItems" + "[" + "" + i1  + "]" + ".ObjectID", AbItems[i1].clAbilityItem_ObjectID);
							else
								{
									// The hash is written in every non-static case. The nested
									// object follows under the key AbItems[i] only the first time
									// that hash appears in this writer, and Deserialize uses the
									// hash to reuse the first instance.
									sw.WriteField("AbItems" + "[" + "" + i1  + "]" + ".Hash", AbItems[i1].GetHashCode());
									if (!sw.ObjSet.Contains(AbItems[i1].GetHashCode()))
										{
											AbItems[i1].Serialize(sw, "AbItems" + "[" + "" + i1  + "]");
											sw.ObjSet.Add(AbItems[i1].GetHashCode());
										}
								}
						}
				}
				sw.WriteEndObject("AbItems");
			}
			/// Name
			sw.WriteField("Name", Name_TagID);
			/// ReactionType
			if (ReactionType != null)
				{
					if (ReactionType.clReactionStates_ObjectID != 0)
						sw.WriteField("ReactionType.ObjectID", ReactionType.clReactionStates_ObjectID);
					else
						{
							// Same pattern for ReactionType: the hash is always written, and the
							// full object appears under the key ReactionType only on first
							// occurrence.
							sw.WriteField("ReactionType.Hash", ReactionType.GetHashCode());
							if (!sw.ObjSet.Contains(ReactionType.GetHashCode()))
								{
									ReactionType.Serialize(sw, "ReactionType");
									sw.ObjSet.Add(ReactionType.GetHashCode());
								}
						}
				}
			/// NotStackable
			sw.WriteField("NotStackable", NotStackable, false);
			/// Priority
			sw.WriteField("Priority", Priority);
			/// NewEvent
			if (NewEvent != null)
				{
					if (NewEvent.clLogEventType_ObjectID != 0)
						sw.WriteField("NewEvent.ObjectID", NewEvent.clLogEventType_ObjectID);
					else
						{
							sw.WriteField("NewEvent.Hash", NewEvent.GetHashCode());
							if (!sw.ObjSet.Contains(NewEvent.GetHashCode()))
								{
									NewEvent.Serialize(sw, "NewEvent");
									sw.ObjSet.Add(NewEvent.GetHashCode());
								}
						}
				}
			sw.WriteEndObject(tag_name);
		}

		/// <summary>
		/// Returns null when there is no root or the named object has no fields. When ClassID
		/// differs from this class's ID, a new object with default values is returned unfilled.
		/// isStatic is passed down so static IDs get registered.
		/// </summary>
		public static clLogBlockType Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clLogBlockType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					var item = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (item != null && item.Fields != null && item.Fields.Count > 0)
						{
							var obj = new clLogBlockType();
							long type = item.ReadInt64("ClassID");
							if (type == 0x4B04751C7103AEFE)
								obj.Deserialize(item, isStatic);
							return obj;
						}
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
		/// Starts from an empty AbItems list and null references, so unlike LoadMod it replaces
		/// state instead of patching it. A null sr leaves just that reset.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			ReactionType = null;
			NewEvent = null;
			if (sr != null)
			{
				int objHash = 0;
				long objID = 0;
				ReadItem objRoot = null;
				/// clLogBlockType_ObjectID
				if (sr.Exists("StaticObjectID") & isStatic)
					{
              // Runs only when isStatic is true and a StaticObjectID key exists. The first object
              // registered under a static ID stays in AllStaticObjects, and later ones with the
              // same ID do not replace it.
              clLogBlockType_ObjectID = sr.ReadInt64("StaticObjectID");
						if (clLogBlockType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogBlockType_ObjectID))
							ClassCreator.AllStaticObjects[clLogBlockType_ObjectID] = this;
					}
				/// ID
        ID = sr.ReadInt64("ID");
				/// AbItems
				objRoot = sr.ReadObject("AbItems");
				if (objRoot != null)
				{
					// Count sizes the list with nulls. Each index is then filled from an ObjectID
					// key through a static lookup, or from a Hash key or a nested object key.
					int i2 = objRoot.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[i2]);
					for (int i1 = 0; i1 < i2; i1++)
					{
						if (objRoot.Exists("AbItems[" + i1 + "]" + ".ObjectID"))
						{
							objID = objRoot.ReadInt64("AbItems[" + i1 + "]" + ".ObjectID");
							if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
								AbItems[i1] = (clAbilityItem)ClassCreator.StaticObjects[objID];
						}
						else
						if (objRoot.Exists("AbItems[" + i1 + "]") ||
							objRoot.Exists("AbItems[" + i1 + "]" + ".Hash"))
						{
							// A known hash reuses the instance built earlier from this reader.
							// Otherwise a new object is read from the nested item and stored under
							// the hash only after it has been filled.
							objHash = objRoot.ReadInt32("AbItems[" + i1 + "]" + ".Hash");
							if (objHash != 0 && objRoot.StringReader.Exists(objHash))
							{
								AbItems[i1] = (clAbilityItem)objRoot.StringReader.Objects[objHash];
							}
							else
							{
								/// AbItems[i1]
								{
									AbItems[i1] = new clAbilityItem();
									ReadItem loc_item = objRoot.ReadObject("AbItems" + "[" + i1 + "]");
									AbItems[i1].Deserialize(loc_item, isStatic);
									if (objHash != 0) objRoot.StringReader.Objects[objHash] = AbItems[i1];
								}
							}
						}
					}
				}
				/// Name
        Name_TagID = sr.ReadInt64("Name");
				/// ReactionType
				if (sr.Exists("ReactionType.ObjectID"))
					{
						// A static ID that is missing from ClassCreator.StaticObjects leaves
						// ReactionType null, as set by the reset above.
						objID = sr.ReadInt64("ReactionType.ObjectID");
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							ReactionType = (clReactionStates)ClassCreator.StaticObjects[objID];
					}
				else
				if (sr.Exists("ReactionType") ||
					sr.Exists("ReactionType" + ".Hash"))
					{
						objHash = sr.ReadInt32("ReactionType" + ".Hash");
						if (objHash != 0 && sr.StringReader.Exists(objHash))
						{
							ReactionType = (clReactionStates)sr.StringReader.Objects[objHash];
						}
						else
						{
							/// ReactionType
							{
								// The new reaction state is registered under its hash only after
								// its own Deserialize returns.
								ReactionType = new clReactionStates();
								ReadItem loc_item = sr.ReadObject("ReactionType");
								ReactionType.Deserialize(loc_item, isStatic);
								if (objHash != 0) sr.StringReader.Objects[objHash] = ReactionType;
							}
						}
					}
				/// NotStackable
        NotStackable = sr.ReadBoolean("NotStackable");
				/// Priority
        Priority = sr.ReadInt32("Priority");
				/// NewEvent
				if (sr.Exists("NewEvent.ObjectID"))
					{
						objID = sr.ReadInt64("NewEvent.ObjectID");
						if (objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID))
							NewEvent = (clLogEventType)ClassCreator.StaticObjects[objID];
					}
				else
				if (sr.Exists("NewEvent") ||
					sr.Exists("NewEvent" + ".Hash"))
					{
						objHash = sr.ReadInt32("NewEvent" + ".Hash");
						if (objHash != 0 && sr.StringReader.Exists(objHash))
						{
							NewEvent = (clLogEventType)sr.StringReader.Objects[objHash];
						}
						else
						{
							/// NewEvent
							{
								// Same as ReactionType: a new event object is filled from the
								// nested item, then registered under its nonzero hash.
								NewEvent = new clLogEventType();
								ReadItem loc_item = sr.ReadObject("NewEvent");
								NewEvent.Deserialize(loc_item, isStatic);
								if (objHash != 0) sr.StringReader.Objects[objHash] = NewEvent;
							}
						}
					}
			}
		}
	#endregion
	}
}
/** @}*/
