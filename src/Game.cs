/*
 * Holds one game state (a HexMap, a clSpire and two Character lists) and reads and writes it in
 * four formats. The formats are a fixed-order binary stream, a binary stream of tagged and
 * skippable fields, an item stream through FileStringSaver/FileStringLoader, and key-value text
 * through GStringWriter/GStringReader; the state can also be patched by text mods. Every format
 * treats a referenced object in one of three ways. A nonzero static ID points into ClassCreator's
 * registries. An object already written in the same pass is written as its hash only. Any other
 * object is written in full once, and readers register it before or after its body. Each writer
 * has one matching reader that must take fields with the same markers, and identity comes from
 * ClassCreator.NewHash through HashID, which GetHashCode returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace LogicEngine
{
    /// <summary>
    /// The state fields Map, Spire, Characters and Dead are public, and every serializer below
    /// handles each one by hand. A new field must therefore be added to every writer and to its
    /// matching reader, in the same position and with the same markers.
    /// </summary>
    public class Game : ISerializeBin
    {
        #region Add code there
        /// <summary>
        /// Raised only from the parameterless constructor, with the new instance, after its hash is
        /// set; the copy constructor does not raise it. DeserializeObject and
        /// DeserializeObjectVersionSafe create through the parameterless constructor, so
        /// subscribers see the object before any field has been read.
        /// </summary>
        public static Action<Game> OnObjectCreated;

        #endregion
        /// <summary>
        /// Identity used as GetHashCode and as the key in the seen-object tables of every
        /// serializer; zero means not yet assigned, and HashID fills it on demand.
        /// </summary>
        private int hashID;
        public string EditorObjectName { get; set; }
        /// <summary>
        /// Takes a fresh identity from ClassCreator.NewHash before notifying OnObjectCreated, so
        /// the hash is already valid inside any handler.
        /// </summary>
        public Game() 
        {
            
            hashID = ClassCreator.NewHash;
            if (OnObjectCreated != null) OnObjectCreated(this);
        }
        /// <summary>
        /// Empty in this class; being virtual, it leaves list unchanged unless a derived class
        /// overrides it.
        /// </summary>
        public virtual void GetFieldList(List<object> list, bool goInDeep= false)
        {

        }
        /// <summary>
        /// Empty in this class, like GetFieldList; list is left unchanged unless a derived class
        /// overrides it.
        /// </summary>
        public virtual void GetAbilityFieldList(List<object> list, bool goInDeep= false)
        {
        }

        ~Game()
        {
        }
        /// <summary>
        /// Copies the four state references from obj without duplicating anything. Afterwards both
        /// Games share the same Map, Spire and the same two List instances, so adding to Characters
        /// on one also changes the other. A null obj leaves this Game unchanged.
        /// </summary>
        public void CopyFrom(Game obj)
        {
            if (obj == null) return;

            Map = (HexMap)obj.Map;
            Spire = (clSpire)obj.Spire;
            Characters = obj.Characters;
            Dead = obj.Dead;
        }
         /// <summary>
        /// Конструктор копии
        /// </summary>
        /// <param name="obj"></param>
        public Game(Game obj)
        {
            // A null source leaves the field initializers in place: Map and Spire null, Characters
            // and Dead empty lists. This constructor does not chain to the parameterless one, so
            // hashID stays zero until HashID is first read, and OnObjectCreated is not raised.
            if (obj == null) return;
        
            // Each reference is copied by one rule. An object whose Static_ObjectID is a key of
            // ClassCreator.StaticObjects is shared by reference, and any other object is
            // deep-copied through its own copy constructor. For example, a Map whose
            // Static_ObjectID is not a key is replaced by a new HexMap built from it.
            if (obj.Map != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Map.Static_ObjectID))
                {
                    Map = (HexMap)obj.Map;
                }
                else
                {
                    Map = new HexMap((HexMap)obj.Map);
                }
            }
            else Map = null;
            if (obj.Spire != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Spire.Static_ObjectID))
                {
                    Spire = (clSpire)obj.Spire;
                }
                else
                {
                    Spire = new clSpire((clSpire)obj.Spire);
                }
            }
            else Spire = null;
            // Builds a new list, so the clone never shares the source's List instance. Order and
            // null entries are kept, so index i here corresponds to index i in obj.Characters:
            // [static A, null, B] becomes [A itself, null, copy of B].
            if (obj.Characters != null)
            {
                Characters = new List<Character>();
                for (int i = 0, maxi = obj.Characters.Count; i < maxi; i++)
                    if (obj.Characters[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Characters[i].Static_ObjectID))
                        {
                            Characters.Add((Character)obj.Characters[i]);
                        }
                        else
                        {
                            Characters.Add(new Character((Character)obj.Characters[i]));
                        }
                    }
                    else Characters.Add(null);
            }
            else Characters = null;
            // Same rule as Characters: a fresh list, shared static entries, copied other entries
            // and nulls kept in their slots.
            if (obj.Dead != null)
            {
                Dead = new List<Character>();
                for (int i = 0, maxi = obj.Dead.Count; i < maxi; i++)
                    if (obj.Dead[i] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Dead[i].Static_ObjectID))
                        {
                            Dead.Add((Character)obj.Dead[i]);
                        }
                        else
                        {
                            Dead.Add(new Character((Character)obj.Dead[i]));
                        }
                    }
                    else Dead.Add(null);
            }
            else Dead = null;
        }
        /// <summary>
        /// Метод, очищает данные
        /// </summary>
        public void Clear()
        {
            // Map and Spire are dereferenced without a check, so both must be set before Clear;
            // the lists are checked and only emptied, not replaced. Map and Spire can be shared
            // with other Games (through CopyFrom or as static objects), so clearing them clears
            // them for every holder.
            Map.Clear();
            Spire.Clear();
            if (Characters != null)
            {
                Characters.Clear();

            }
            if (Dead != null)
            {
                Dead.Clear();

            }
        }
        /// <summary>
        /// Метод, создаёт копию объекта с помощью конструктора копии (см. Game(Game))
        /// </summary>
        public Game Clone()
        {
            // Deep copy by the copy-constructor rules; the clone takes its own identity the first
            // time HashID is read.
            return new Game(this);
        }
        /// <summary>
        /// Hash codes are per-instance identities, not value-based. Two Games with equal content
        /// differ, and the value stays the same while fields change, which is what the ObjSet
        /// tables in CalcMaxSize, Save and Serialize key on.
        /// </summary>
        public override int GetHashCode() { return HashID; }
        public int HashID
        {
            get
            {
                // Objects built by the copy constructor start with hashID 0, so an identity is
                // taken here on first read; Interlocked.Exchange stores it atomically.
                if (hashID == 0)
                    System.Threading.Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
                return hashID;
            }
        }
      

 
      
        
        #region ISerializeBin
        /// <summary>
        /// Метод, записывает данные в бинарный файл
        /// </summary>
        public void SerializeToBinFile(string fileName)
        {
            // Uncompressed fixed-order format; DeserializeFromBinFile or DeserializeBin(byte[])
            // reads it back.
            File.WriteAllBytes(fileName, SerializeBin());
        }
        /// <summary>
        /// Метод, записывает данные в бинарный файл
        /// </summary>
        public void SerializeToBinFileZip(string fileName)
        {
            // The same bytes as SerializeBin passed through Utils.CompressData; only
            // DeserializeFromBinFileZip or DeserializeBinZip read this form.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Метод возвращает закодированные данные объекта, используя сериализацию в бинарный массив byte[]
        /// </summary>
        public Byte[] SerializeBin()
        {
            // A new writer per call also means a new set of saved-object hashes, so shared objects
            // are deduplicated only within this one call.
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return gbw.ToArray();
            }
        }
        /// <summary>
        /// Метод возвращает закодированные данные объекта, используя сериализацию в бинарный массив byte[]
        /// </summary>
        public Byte[] SerializeBinZip()
        {
            // Same as SerializeBin, compressed before returning.
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBin(gbw);
                return Utils.CompressData(gbw.ToArray());
            }
        }
        /// <summary>
        /// Метод, записывает данные в бинарный поток GBufferWriter
        /// </summary>
        public void SerializeBin(GBufferWriter bw)
        {
         
            // DeserializeBin(byte[]) skips this leading name at the top level. When a Game is
            // nested, the parent's reader passes this string to ClassCreator.Create to build the
            // right type, the same way Map's leading string is handled below.
            bw.Write("Game"); // версия с дополнительным полем с именем класса
            //---блок записи поля Map
						if (Map == null) bw.Write(-1);
						else if (Map.Static_ObjectID != 0)
						{
							// Each reference field uses one of three encodings, which
							// DeserializeBin checks in the same order: Int32 -1 for null; Int32 -2
							// followed by the Int64 static ID; otherwise the object's HashID,
							// followed by its full body only the first time that hash is met on
							// this writer. Example: a non-static Map with HashID 57 gives 57 and
							// then the Map body, and a second reference to it gives just 57.
							bw.Write(-2);
							bw.Write(Map.Static_ObjectID);
						}
						else
						{
							int hashMap = Map.HashID;
							bw.Write(hashMap);
							// Marking the hash before writing the body means a reference back to
							// this Map from inside its own data is written as the hash alone,
							// instead of recursing.
							if (!bw.ContainSavedObject(hashMap))
							{
								bw.AddToSaveObject(hashMap);
								Map.SerializeBin(bw);
							}
						}
            //---блок записи поля Spire
						if (Spire == null) bw.Write(-1);
						else if (Spire.Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(Spire.Static_ObjectID);
						}
						else
						{
							// Same three-way encoding as Map.
							int hashSpire = Spire.HashID;
							bw.Write(hashSpire);
							if (!bw.ContainSavedObject(hashSpire))
							{
								bw.AddToSaveObject(hashSpire);
								Spire.SerializeBin(bw);
							}
						}
            //---блок записи поля Characters
						if (Characters == null) bw.Write(-1);
						else
						{
							// A list writes its Count and then one reference per element in the
							// same encoding, so a null element keeps its slot as -1; a null list
							// is a single -1 in place of the count. Example: [null, static 9, new
							// X] gives 3, -1, -2, 9L, hash of X, body of X.
							bw.Write(Characters.Count);
							for (int f = 0; f < Characters.Count; f++)
							{
								if (Characters[f] == null) bw.Write(-1);
								else if (Characters[f].Static_ObjectID != 0)
								{
									bw.Write(-2);
									bw.Write(Characters[f].Static_ObjectID);
								}
								else
								{
									int hashCharacters = Characters[f].HashID;
									bw.Write(hashCharacters);
									if (!bw.ContainSavedObject(hashCharacters))
									{
										bw.AddToSaveObject(hashCharacters);
										Characters[f].SerializeBin(bw);
									}
								}
							}
                      }
            //---блок записи поля Dead
						if (Dead == null) bw.Write(-1);
						else
						{
							// Same list layout as Characters. The writer is shared, so a Character
							// already written under Characters appears here as its hash only.
							bw.Write(Dead.Count);
							for (int f = 0; f < Dead.Count; f++)
							{
								if (Dead[f] == null) bw.Write(-1);
								else if (Dead[f].Static_ObjectID != 0)
								{
									bw.Write(-2);
									bw.Write(Dead[f].Static_ObjectID);
								}
								else
								{
									int hashDead = Dead[f].HashID;
									bw.Write(hashDead);
									if (!bw.ContainSavedObject(hashDead))
									{
										bw.AddToSaveObject(hashDead);
										Dead[f].SerializeBin(bw);
									}
								}
							}
                      }

        }
        /// <summary>
        /// Метод, записывает данные в бинарный файл
        /// </summary>
        public void SerializeToBinFileVersionSafe(string fileName)
        {
            // Tagged format; DeserializeFromBinFileVersionSafe or
            // DeserializeBinVersionSafe(byte[]) reads it back.
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }
        /// <summary>
        /// Метод, записывает данные в бинарный файл
        /// </summary>
        public void SerializeToBinFileVersionSafeZip(string fileName)
        {
            // Tagged format compressed with Utils.CompressData;
            // DeserializeFromBinFileVersionSafeZip reads it back.
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }
        /// <summary>
        /// Метод возвращает закодированные данные объекта, используя сериализацию в бинарный массив byte[]
        /// </summary>
        public Byte[] SerializeBinVersionSafe()
        {
            // A new writer per call, so shared objects are deduplicated only within this call.
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return gbw.ToArray();
            }

        }
        /// <summary>
        /// Метод возвращает закодированные данные объекта, используя сериализацию в бинарный массив byte[]
        /// </summary>
        public Byte[] SerializeBinVersionSafeZip()
        {
            // Same as SerializeBinVersionSafe, compressed before returning.
            using (GBufferWriter gbw = new GBufferWriter())
            {
                SerializeBinVersionSafe(gbw);
                return Utils.CompressData(gbw.ToArray());
            }

        }
        /// <summary>
        /// Метод, записывает данные в бинарный поток GBufferWriter
        /// </summary>
        public void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // Layout: class name, field count, then for each field two key strings, an Int32 slot
            // later patched with the field's end position, and the field body. The count must
            // equal the number of field blocks below (four), because the reader loops exactly that
            // many times.
            bw.Write("Game");
            bw.Write(4);

            // Two keys identify the field: the first is built from the two constants and the
            // second from the field name and type. ReadField holds the same delegate under both,
            // so the reader still finds the field if only one key matches.
            bw.Write(Utils.GetHash(7717696457138419137L, 8582387650018063839L));
            bw.Write(Utils.GetHash("Map", "HexMap"));
            // The value written into the slot is only filler; it is overwritten once the field's
            // end is known. Despite its name, the variable is reused for the placeholder of every
            // later field.
            int posFieldSize_Map = bw.Position;
            bw.Write(posFieldSize_Map);

            
            //---блок записи поля Map
						if (Map == null) bw.Write(-1);
						else if (Map.Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(Map.Static_ObjectID);
						}
						else
						{
							int hashMap = Map.HashID;
							bw.Write(hashMap);
							if (!bw.ContainSavedObject(hashMap))
							{
								bw.AddToSaveObject(hashMap);
								// Nested objects are written in their own version-safe form, so
								// each nested type carries its own tagged fields.
								Map.SerializeBinVersionSafe(bw);
							}
						}
                        
             {
                // Back-patch: jump to the placeholder, write the current position (the byte just
                // past this field), and return to the end. A reader that knows neither key sets
                // Position to this value to skip the whole block. Example: a placeholder at 20 and
                // a field ending at 96 leaves 96 stored at 20.
                int currPos = bw.Position;
                bw.Position = posFieldSize_Map;
                bw.Write(currPos);
                bw.Position = currPos;
            }
         
            // Same tagged block for Spire; posFieldSize_Map now marks Spire's placeholder.
            bw.Write(Utils.GetHash(7141516215742544596L, 7783038619722883559L));
            bw.Write(Utils.GetHash("Spire", "clSpire"));
            posFieldSize_Map = bw.Position;
            bw.Write(posFieldSize_Map);

            
            //---блок записи поля Spire
						if (Spire == null) bw.Write(-1);
						else if (Spire.Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(Spire.Static_ObjectID);
						}
						else
						{
							int hashSpire = Spire.HashID;
							bw.Write(hashSpire);
							if (!bw.ContainSavedObject(hashSpire))
							{
								bw.AddToSaveObject(hashSpire);
								Spire.SerializeBinVersionSafe(bw);
							}
						}
                        
             {
                int currPos = bw.Position;
                bw.Position = posFieldSize_Map;
                bw.Write(currPos);
                bw.Position = currPos;
            }
         
            // Inside its tagged block, the Characters body uses the same count-then-elements
            // encoding as SerializeBin, with new elements in version-safe form.
            bw.Write(Utils.GetHash(6565116961196829697L, 1088662511630555345L));
            bw.Write(Utils.GetHash("Characters", "List<Character>"));
            posFieldSize_Map = bw.Position;
            bw.Write(posFieldSize_Map);

            
            //---блок записи поля Characters
						if (Characters == null) bw.Write(-1);
						else
						{
							bw.Write(Characters.Count);
							for (int f = 0; f < Characters.Count; f++)
							{
								if (Characters[f] == null) bw.Write(-1);
								else if (Characters[f].Static_ObjectID != 0)
								{
									bw.Write(-2);
									bw.Write(Characters[f].Static_ObjectID);
								}
								else
								{
									int hashCharacters = Characters[f].HashID;
									bw.Write(hashCharacters);
									if (!bw.ContainSavedObject(hashCharacters))
									{
										bw.AddToSaveObject(hashCharacters);
										Characters[f].SerializeBinVersionSafe(bw);
									}
								}
							}
                      }
                        
             {
                // Patch the end position of the Characters block.
                int currPos = bw.Position;
                bw.Position = posFieldSize_Map;
                bw.Write(currPos);
                bw.Position = currPos;
            }
         
            // Dead block, the last of the four counted in the header.
            bw.Write(Utils.GetHash(6565117028607684293L, 1088662511630555345L));
            bw.Write(Utils.GetHash("Dead", "List<Character>"));
            posFieldSize_Map = bw.Position;
            bw.Write(posFieldSize_Map);

            
            //---блок записи поля Dead
						if (Dead == null) bw.Write(-1);
						else
						{
							bw.Write(Dead.Count);
							for (int f = 0; f < Dead.Count; f++)
							{
								if (Dead[f] == null) bw.Write(-1);
								else if (Dead[f].Static_ObjectID != 0)
								{
									bw.Write(-2);
									bw.Write(Dead[f].Static_ObjectID);
								}
								else
								{
									int hashDead = Dead[f].HashID;
									bw.Write(hashDead);
									if (!bw.ContainSavedObject(hashDead))
									{
										bw.AddToSaveObject(hashDead);
										Dead[f].SerializeBinVersionSafe(bw);
									}
								}
							}
                      }
                        
             {
                // Patch Dead's end position; nothing follows this field.
                int currPos = bw.Position;
                bw.Position = posFieldSize_Map;
                bw.Write(currPos);
                bw.Position = currPos;
            }
       }
        /// <summary>
        /// Метод, читает данные из бинарного файла
        /// </summary>
        public void DeserializeFromBinFile(string fileName)
        {
            // A missing file is ignored and the current state is left unchanged.
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного файла
        /// </summary>
        public void DeserializeFromBinFileZip(string fileName)
        {
            // Decompresses the whole file before reading; a missing file is ignored.
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного массива byte[]
        /// </summary>
        public void DeserializeBin(Byte[] data)
        {
            // Skips the leading class-name string written by SerializeBin(GBufferWriter);
            // DeserializeBin(GBufferReader) expects the reader to sit just past it.
            using (GBufferReader gbr = new GBufferReader(data))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного массива byte[]
        /// </summary>
        public void DeserializeBinZip(Byte[] data)
        {
            // Decompress first, then read exactly as DeserializeBin(byte[]) does.
            byte[] dst = Utils.DecompressData(data);
            using (GBufferReader gbr = new GBufferReader(dst))
            {
                gbr.ReadString();
                DeserializeBin(gbr);
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного потока GBufferReader
        /// </summary>
        public void DeserializeBin(GBufferReader br)
        {
            // Reads in the fixed order Map, Spire, Characters, Dead with no field tags. It only
            // matches data written by this class's SerializeBin with the same field list, and a
            // change in field order makes older data read into the wrong fields.
            int objectHash = 0;
            int bLen = 0;
          
            //---блок чтения поля Map
						// Поле типа 'HexMap'
						objectHash = br.ReadInt32();
						// Decodes SerializeBin's markers. A -2 reads an Int64 static ID looked up
						// in ClassCreator.StaticObjects; a zero or unknown ID gives null, with the
						// ID still consumed so the stream stays aligned. A hash already read in
						// this pass returns the instance built earlier, and any other hash means a
						// full body follows.
						if (objectHash == -1) Map = null;
						else if (objectHash == -2)
						{
							long rptr = br.ReadInt64();
							if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
								Map = (HexMap)ClassCreator.StaticObjects[rptr];
							else Map = null;
						}
						else if (br.ContainReadObject(objectHash)) Map = (HexMap)br.GetReadObject(objectHash);
						else
						{
							// The body starts with a class-name string, which ClassCreator.Create
							// turns into an instance; the 'as' cast gives null when the created
							// object is not a HexMap.
							Map = ClassCreator.Create(br.ReadString()) as HexMap;
							if (Map != null)
							{
								// Registered under its hash before its body is read, so references
								// to this same Map from inside its data, or from later fields,
								// resolve to this one instance.
								br.AddToReadObject(objectHash, (object)Map);
								Map.DeserializeBin(br);
							}
						}
                      
            //---блок чтения поля Spire
						// Поле типа 'clSpire'
						objectHash = br.ReadInt32();
						if (objectHash == -1) Spire = null;
						else if (objectHash == -2)
						{
							long rptr = br.ReadInt64();
							if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
								Spire = (clSpire)ClassCreator.StaticObjects[rptr];
							else Spire = null;
						}
						else if (br.ContainReadObject(objectHash)) Spire = (clSpire)br.GetReadObject(objectHash);
						else
						{
							Spire = ClassCreator.Create(br.ReadString()) as clSpire;
							if (Spire != null)
							{
								br.AddToReadObject(objectHash, (object)Spire);
								Spire.DeserializeBin(br);
							}
						}
                      
            //---блок чтения поля Characters
						// Поле типа 'List<Character>'
						bLen = br.ReadInt32();
						// -1 restores a null list. Otherwise a new list gets exactly bLen entries,
						// with nulls and unresolved static IDs kept as null slots.
						if (bLen == -1) Characters = null;
						else
						{
							Characters = new List<Character>();
							for (int f = 0; f < bLen; f++)
							{
								objectHash = br.ReadInt32();
								if (objectHash == -1) Characters.Add(null);
								else if (objectHash == -2)
								{
									long rptr = br.ReadInt64();
									if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
										Characters.Add((Character)ClassCreator.StaticObjects[rptr]);
									else Characters.Add(null);
								}
								else if (br.ContainReadObject(objectHash)) Characters.Add((Character)br.GetReadObject(objectHash));

								else
								{
									// Same creation path as Map. The item is added even when null,
									// so later indices stay aligned with the written list.
									Character item = ClassCreator.Create(br.ReadString()) as Character;
									if (item != null)
									{
										br.AddToReadObject(objectHash, (object)item);
										item.DeserializeBin(br);
									}
									Characters.Add(item);
								}
							}
						}
                      
            //---блок чтения поля Dead
						// Поле типа 'List<Character>'
						bLen = br.ReadInt32();
						// Dead uses the same reader table as Characters, so a Character written in
						// full under Characters and by hash under Dead comes back as one instance
						// in both lists.
						if (bLen == -1) Dead = null;
						else
						{
							Dead = new List<Character>();
							for (int f = 0; f < bLen; f++)
							{
								objectHash = br.ReadInt32();
								if (objectHash == -1) Dead.Add(null);
								else if (objectHash == -2)
								{
									long rptr = br.ReadInt64();
									if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
										Dead.Add((Character)ClassCreator.StaticObjects[rptr]);
									else Dead.Add(null);
								}
								else if (br.ContainReadObject(objectHash)) Dead.Add((Character)br.GetReadObject(objectHash));

								else
								{
									Character item = ClassCreator.Create(br.ReadString()) as Character;
									if (item != null)
									{
										br.AddToReadObject(objectHash, (object)item);
										item.DeserializeBin(br);
									}
									Dead.Add(item);
								}
							}
						}
              
        }
        /// <summary>
        /// Метод, читает данные из массива byte[] возвращая объект класса
        /// </summary>
        public static Game DeserializeObject(Byte[] data)
        {
            // Skips the class-name string, then builds a new Game from the rest.
            using (GBufferReader gbr = new GBufferReader(data))
            {
                gbr.ReadString();
                return DeserializeObject(gbr);
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного потока GBufferReader
        /// </summary>
        public static Game DeserializeObject(GBufferReader br)
        {
            // The parameterless constructor runs first, so the result has a new identity and
            // OnObjectCreated fires before any field is read.
            Game res = new Game();
            res.DeserializeBin(br);
            return res;
        }

       /// <summary>
       /// Signature of the per-field readers stored in ReadField: each reads one field's body from
       /// br into obj.
       /// </summary>
       private delegate void DReadGameField(GBufferReader br, Game obj);

       /// <summary>
       /// Nonzero marks this Game as a registered static object. Deserialize sets it when isStatic
       /// is true and a StaticObjectID is present.
       /// </summary>
       public long Game_ObjectID;
       public long Static_ObjectID { get { return Game_ObjectID; } }

        public Game PrototypeObject = null;
        /// <summary>
        /// Map and Spire start null and the lists start empty. A null list is a separate state that
        /// the writers handle apart from an empty one.
        /// </summary>
        public HexMap Map = null;
        public clSpire Spire = null;
        public List<Character> Characters = new List<Character>();
        public List<Character> Dead = new List<Character>();

        /// <summary>
        /// Maps a field key string to the delegate that reads that field in the tagged format. The
        /// static constructor fills it once, with each field under two keys.
        /// </summary>
        static Dictionary<string, DReadGameField> ReadField = new Dictionary<string, Game.DReadGameField>();

        static Game()
        {
            // Registered under both keys the writer emits for Map, so a lookup by either key
            // string finds the same reader. The body repeats DeserializeBin's Map decoding, except
            // that a new nested HexMap is read with DeserializeBinVersionSafe to match the writer.
            ReadField[Utils.GetHash("Map", "HexMap")] = ReadField[Utils.GetHash(7717696457138419137L, 8582387650018063839L)] = delegate(GBufferReader br, Game obj)
            {
                int objectHash = 0;
                objectHash = br.ReadInt32();
                if (objectHash == -1) obj.Map = null;
                else if (objectHash == -2)
                {
                    long rptr = br.ReadInt64();
                    if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
                        obj.Map = (HexMap)ClassCreator.StaticObjects[rptr];
                    else obj.Map = null;
                }
                else if (br.ContainReadObject(objectHash)) obj.Map = (HexMap)br.GetReadObject(objectHash);
                else
                {
                    obj.Map = ClassCreator.Create(br.ReadString()) as HexMap;
                    if (obj.Map != null)
                    {
                        br.AddToReadObject(objectHash, (object)obj.Map);
                        obj.Map.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Same two-key registration and decoding for Spire.
            ReadField[Utils.GetHash("Spire", "clSpire")] = ReadField[Utils.GetHash(7141516215742544596L, 7783038619722883559L)] = delegate(GBufferReader br, Game obj)
            {
                int objectHash = 0;
                objectHash = br.ReadInt32();
                if (objectHash == -1) obj.Spire = null;
                else if (objectHash == -2)
                {
                    long rptr = br.ReadInt64();
                    if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
                        obj.Spire = (clSpire)ClassCreator.StaticObjects[rptr];
                    else obj.Spire = null;
                }
                else if (br.ContainReadObject(objectHash)) obj.Spire = (clSpire)br.GetReadObject(objectHash);
                else
                {
                    obj.Spire = ClassCreator.Create(br.ReadString()) as clSpire;
                    if (obj.Spire != null)
                    {
                        br.AddToReadObject(objectHash, (object)obj.Spire);
                        obj.Spire.DeserializeBinVersionSafe(br);
                    }
                }
            };
            // Reader for the Characters block: -1 gives a null list, otherwise the count and that
            // many encoded elements.
            ReadField[Utils.GetHash("Characters", "List<Character>")] = ReadField[Utils.GetHash(6565116961196829697L, 1088662511630555345L)] = delegate(GBufferReader br, Game obj)
            {
                int objectHash = 0;
                int bLen = 0;
                bLen = br.ReadInt32();
                if (bLen == -1) obj.Characters = null;
                else
                {
                    obj.Characters = new List<Character>();
                    for (int i = 0; i < bLen; i++)
                    {
                        objectHash = br.ReadInt32();
                        if (objectHash == -1) obj.Characters.Add(null);
                        else if (objectHash == -2)
                        {
                            long rptr = br.ReadInt64();
                            if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
                                obj.Characters.Add((Character)ClassCreator.StaticObjects[rptr]);
                            else obj.Characters.Add(null);
                        }
                        else if (br.ContainReadObject(objectHash)) obj.Characters.Add((Character)br.GetReadObject(objectHash));

                        else
                        {
                            Character item = ClassCreator.Create(br.ReadString()) as Character;
                            if (item != null)
                            {
                                br.AddToReadObject(objectHash, (object)item);
                                // Nested characters are read in tagged form too. As in the
                                // fixed-order reader, the item is registered before its body is
                                // read, and it is added even when Create gave no Character.
                                item.DeserializeBinVersionSafe(br);
                            }
                            obj.Characters.Add(item);
                        }
                    }
                } 
            };
            // Same reader for Dead under its two keys.
            ReadField[Utils.GetHash("Dead", "List<Character>")] = ReadField[Utils.GetHash(6565117028607684293L, 1088662511630555345L)] = delegate(GBufferReader br, Game obj)
            {
                int objectHash = 0;
                int bLen = 0;
                bLen = br.ReadInt32();
                if (bLen == -1) obj.Dead = null;
                else
                {
                    obj.Dead = new List<Character>();
                    for (int i = 0; i < bLen; i++)
                    {
                        objectHash = br.ReadInt32();
                        if (objectHash == -1) obj.Dead.Add(null);
                        else if (objectHash == -2)
                        {
                            long rptr = br.ReadInt64();
                            if (rptr != 0 && ClassCreator.StaticObjects.ContainsKey(rptr))
                                obj.Dead.Add((Character)ClassCreator.StaticObjects[rptr]);
                            else obj.Dead.Add(null);
                        }
                        else if (br.ContainReadObject(objectHash)) obj.Dead.Add((Character)br.GetReadObject(objectHash));

                        else
                        {
                            Character item = ClassCreator.Create(br.ReadString()) as Character;
                            if (item != null)
                            {
                                br.AddToReadObject(objectHash, (object)item);
                                item.DeserializeBinVersionSafe(br);
                            }
                            obj.Dead.Add(item);
                        }
                    }
                } 
            };
        }
        
        /// <summary>
        /// Метод удобен тем, что возвращает успех (true) или неуспех (false)
        /// </summary>
        public bool DeserializeBinVersionSafe(GBufferReader br)
        {
            // Reads the field count written by SerializeBinVersionSafe and processes that many
            // tagged blocks, in whatever order they were written. Any exception stops reading, is
            // logged through Error.AddError and makes the result false; fields read before the
            // failure keep their new values.
            bool res = true;
            try
            {
                int maxCountField = br.ReadInt32();
                for (int f = 0; f < maxCountField; f++)
                {
                    DeserializeFieldVersionSafe(br);
                }
            }
            catch (Exception ex)
            {
                res = false;
                Error.AddError(ex.Message, "");
            }
            return res;
        }
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            // Block header: the first key (from the constant pair), the second key (from name and
            // type), and the end position patched in by the writer.
            string hashName = br.ReadString();
            string hashKey = br.ReadString();
            int posFieldSize = br.ReadInt32();

            // A known first key lets its delegate read the body. Otherwise the second key is
            // tried, and if neither is known the reader jumps to the recorded end position,
            // skipping a field this class no longer has. Example: a block for a removed field that
            // ends at 140 leaves the reader at 140, ready for the next block header.
            if (ReadField.ContainsKey(hashName)) ReadField[hashName](br, this);
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID Game." + hashKey + " not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(hashKey)) ReadField[hashKey](br, this);
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName Game." + hashKey + " not found. Goto next field.", "");
                    br.Position = posFieldSize;
                }
            }
        }
        /// <summary>
        /// Метод удобен тем, что возвращает успех (true) или неуспех (false), 
        /// а также предварительно ищет HashID и HashName в хеш-таблице, что обеспечивает перемещение полей местами 
        /// (можно изначально в одном классе сделать поле x, потом добавить выше поле y и убрать поле x и всё будет работать, 
        /// главное, чтобы в новой версии не было двух полей с одинаковым именем)
        /// </summary>
        public void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            // Decompresses the file and reads it as DeserializeBinVersionSafe(byte[]) does. A
            // missing file is ignored, and the success flag of the inner read is not passed on, so
            // a failure shows only in Error.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }
        /// <summary>
        /// Метод удобен тем, что возвращает успех (true) или неуспех (false), 
        /// а также предварительно ищет HashID и HashName в хеш-таблице, что обеспечивает перемещение полей местами 
        /// (можно изначально в одном классе сделать поле x, потом добавить выше поле y и убрать поле x и всё будет работать, 
        /// главное, чтобы в новой версии не было двух полей с одинаковым именем)
        /// </summary>
        public void DeserializeFromBinFileVersionSafe(string fileName)
        {
            // Uncompressed counterpart; a missing file is ignored.
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }
        /// <summary>
        /// Метод удобен тем, что возвращает успех (true) или неуспех (false), а также предварительно ищет HashID и HashName в хеш-таблице, что обеспечивает перемещение полей местами (можно изначально в одном классе сделать поле x, потом добавить выше поле y и убрать поле x и всё будет работать, главное, чтобы в новой версии не было двух полей с одинаковым именем)
        /// </summary>
        public void DeserializeBinVersionSafe(Byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                // Skips the class-name string that precedes the field count.
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Метод удобен тем, что возвращает успех (true) или неуспех (false), а также предварительно ищет HashID и HashName в хеш-таблице, что обеспечивает перемещение полей местами (можно изначально в одном классе сделать поле x, потом добавить выше поле y и убрать поле x и всё будет работать, главное, чтобы в новой версии не было двух полей с одинаковым именем)
        /// </summary>
        public void DeserializeBinVersionSafeZip(Byte[] data)
        {
            // Decompress, then read as the uncompressed overload does.
            byte[] dst = Utils.DecompressData(data);
            using (GBufferReader gbr = new GBufferReader(dst))
            {
                gbr.ReadString();
                DeserializeBinVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Метод, читает данные из массива byte[] возвращая объект класса
        /// </summary>
        public static Game DeserializeObjectVersionSafe(Byte[] data)
        {
            using (GBufferReader gbr = new GBufferReader(data))
            {
                gbr.ReadString();
                return DeserializeObjectVersionSafe(gbr);
            }
        }
        /// <summary>
        /// Метод, читает данные из бинарного потока GBufferReader
        /// </summary>
        public static Game DeserializeObjectVersionSafe(GBufferReader br)
        {
            // Creates a new Game, then does the tagged read. A failed read still returns the
            // partly filled object, with the error recorded only in Error.
            Game res = new Game();
            res.DeserializeBinVersionSafe(br);
            return res;
        }
        #endregion

        #region ISerialize
        
        /// <summary>
        /// Counts the steps Save will produce, so ProgressCalc knows its maximum. One step is
        /// counted for the opening item and one for the closing item. A static or already counted
        /// Map or Spire counts one step for its single reference item, and a new one recurses.
        /// Example: null Map and Spire with two empty lists count 1 + 3 + 3 + 1 = 8, the same as
        /// the eight items Save writes.
        /// </summary>
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;
            if (Map != null)
            {
                if (Map.HexMap_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    // ObjSet holds hashes already counted, so an object reachable twice is
                    // expanded once. Later references count one step, as Save writes them as
                    // hash-only items.
                    if (!pc.ObjSet.Contains(Map.GetHashCode()))
                    {
                        pc.ObjSet.Add(Map.GetHashCode());
                        Map.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Spire != null)
            {
                if (Spire.clSpire_ObjectID != 0)
                {
                    pc.IncMax(1);
                }
                else
                {
                    if (!pc.ObjSet.Contains(Spire.GetHashCode()))
                    {
                        pc.ObjSet.Add(Spire.GetHashCode());
                        Spire.CalcMaxSize(pc);
                    }
                    else pc.IncMax(1);
                }
            }
            if (Characters != null)
            {
                // The list header and the Count item, then one step per element (or the element's
                // subtree), then the list's end item after the loop.
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Characters.Count; i++)
                {
                    if (Characters[i] != null)
                    {
                        if (Characters[i].Character_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Characters[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Characters[i].GetHashCode());
                                Characters[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            if (Dead != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int i = 0; i < Dead.Count; i++)
                {
                    if (Dead[i] != null)
                    {
                        if (Dead[i].Character_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else
                        {
                            if (!pc.ObjSet.Contains(Dead[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(Dead[i].GetHashCode());
                                Dead[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }
                    else pc.IncMax(1);
                }
                pc.IncMax(1);
            }
            pc.MaxValue++;
        }
        public void Save(String fileName, ProgressCalc prg = null)
        {
            // Sizes prg before saving; with a null prg nothing is counted.
            if (prg != null) CalcMaxSize(prg);
            Byte[] bw = null;
            // Builds the whole output in memory and writes the file in one call once the saver is
            // done.
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // The top-level save passes the fixed class identifier as objID and the unsigned
                // hash as the object's hash text.
                Save(fs, "Game", "571AC3FF4B06B1E1", ((uint)GetHashCode()).ToString(), "");
                bw = fs.ToArray();
            }

            File.WriteAllBytes(fileName, bw);
        }
        public void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);
            // Passes the file name to FileStringSaver instead of collecting the bytes here.
            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "Game", "571AC3FF4B06B1E1", ((uint)GetHashCode()).ToString(), "");
            }
        }
        /// <summary>
        /// Writes an 'O' item opening the object, a group of items for each field, and an 'E' item
        /// closing it; Load reads until that 'E'. Class and field identifiers go into the header
        /// only when objID is non-empty, which holds for the top-level, Map and Spire saves but not
        /// for list elements.
        /// </summary>
        public void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            FSItem fr;


            if (objID != "") fs.Write(fr = new FSItem('O')
            {
                Name = objName,
                FieldType = "Class",
                ClassID = "571AC3FF4B06B1E1",
                FieldID = objID
                ,KeyValue= key
                ,Hash= objHash
            });
            else fs.Write(fr = new FSItem('O')
            {
                Name = objName
                  , KeyValue= key
                ,Hash= objHash
            });

            if (Map != null)
            {
                // A static Map becomes one 'P' item carrying its static ID. A Map seen before in
                // this save becomes a 'P' item with only its hash. Its first occurrence is saved
                // in full as a nested object under Map's field ID, which Load matches.
                if (Map.HexMap_ObjectID != 0)
                {
                    fs.Write(fr = new FSItem('P')
                        {
                            Name = "Map",
                            ClassID = "771AC418A406B5DF",
                            FieldType = "Class",
                            FieldID = "6B1AC409A406B5C1",
                            StaticID = "" + Map.HexMap_ObjectID
                        });
                }
                else
                {
                    // Adding the hash before the nested Save turns any reference back to this Map
                    // inside its data into a hash-only item.
                    if (!fs.ObjSet.Contains(Map.GetHashCode())) 
                    {
                        fs.ObjSet.Add(Map.GetHashCode());
                        Map.Save(fs, "Map", "6B1AC409A406B5C1", ((uint)Map.GetHashCode()).ToString());
                    }
                    else fs.Write(fr = new FSItem('P')
                    {
                        Name = "Map",
                        Hash = ((uint)Map.GetHashCode()).ToString(),
                        ClassID = "771AC418A406B5DF",
                        FieldType = "Class",
                        FieldID = "6B1AC409A406B5C1"
                    });
                }
            }
            // Same three cases for Spire, with its own class and field identifiers.
            if (Spire != null)
            {
                if (Spire.clSpire_ObjectID != 0)
                {
                    fs.Write(fr = new FSItem('P')
                        {
                            Name = "Spire",
                            ClassID = "6C02E86369BAA1E7",
                            FieldType = "Class",
                            FieldID = "631BC3292D06BAD4",
                            StaticID = "" + Spire.clSpire_ObjectID
                        });
                }
                else
                {
                    if (!fs.ObjSet.Contains(Spire.GetHashCode())) 
                    {
                        fs.ObjSet.Add(Spire.GetHashCode());
                        Spire.Save(fs, "Spire", "631BC3292D06BAD4", ((uint)Spire.GetHashCode()).ToString());
                    }
                    else fs.Write(fr = new FSItem('P')
                    {
                        Name = "Spire",
                        Hash = ((uint)Spire.GetHashCode()).ToString(),
                        ClassID = "6C02E86369BAA1E7",
                        FieldType = "Class",
                        FieldID = "631BC3292D06BAD4"
                    });
                }
            }
            // A list is written as an 'O' header with ListType 'List', a Count item, one entry per
            // element named Name[i], and an 'E' item with the list's field ID. A null list writes
            // nothing, and Load then leaves its Characters as they were.
            if (Characters != null)
            {


                fs.Write(fr = new FSItem('O')
                {
                    Name = "Characters",
                    FieldID = "5B1BFB17BD076C01",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "0F1BB4C94E0618D1",
                    Hash = ((uint)Characters.GetHashCode()).ToString()
                });
                fs.Write(fr = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = "" + Characters.Count
                });
                for (int i = 0; i < Characters.Count; i++)
                {
                    if (Characters[i] != null)
                    {
                        // Each element is one entry: a static ID item, a hash-only item, a nested
                        // save with an empty objID, or a 'null' value. The number of entries
                        // therefore always equals Count.
                        if (Characters[i].Character_ObjectID != 0)
                        {
                            fs.Write(fr = new FSItem('P')
                            {
                                Name = "Characters[" + i + "]",
                                StaticID = "" + Characters[i].Character_ObjectID
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Characters[i].GetHashCode())) 
                            {
                                fs.ObjSet.Add(Characters[i].GetHashCode());
                                Characters[i].Save(fs, "Characters[" + i + "]", "", ((uint)Characters[i].GetHashCode()).ToString());
                            }
                            else fs.Write(fr = new FSItem('P')
                            {
                                Name = "Characters[" + i + "]",
                                Hash = ((uint)Characters[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        // This item carries no static ID or hash, which makes Load store a null
                        // element.
                        fs.Write(fr = new FSItem('P')
                        {
                            Name = "Characters[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(fr = new FSItem('E')
                {
                    Name = "Characters"
                    ,FieldID = "5B1BFB17BD076C01"
                });
            }
            // Same layout as Characters, sharing fs.ObjSet, so a Character already written under
            // Characters appears here as hash only.
            if (Dead != null)
            {


                fs.Write(fr = new FSItem('O')
                {
                    Name = "Dead",
                    FieldID = "5B1BFB276F076EC5",
                    ListType = "List",
                    FieldType = "Class",
                    ClassID = "0F1BB4C94E0618D1",
                    Hash = ((uint)Dead.GetHashCode()).ToString()
                });
                fs.Write(fr = new FSItem('P')
                {
                    Name = "Count",
                    FieldType = "Int",
                    Value = "" + Dead.Count
                });
                for (int i = 0; i < Dead.Count; i++)
                {
                    if (Dead[i] != null)
                    {
                        if (Dead[i].Character_ObjectID != 0)
                        {
                            fs.Write(fr = new FSItem('P')
                            {
                                Name = "Dead[" + i + "]",
                                StaticID = "" + Dead[i].Character_ObjectID
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(Dead[i].GetHashCode())) 
                            {
                                fs.ObjSet.Add(Dead[i].GetHashCode());
                                Dead[i].Save(fs, "Dead[" + i + "]", "", ((uint)Dead[i].GetHashCode()).ToString());
                            }
                            else fs.Write(fr = new FSItem('P')
                            {
                                Name = "Dead[" + i + "]",
                                Hash = ((uint)Dead[i].GetHashCode()).ToString()
                            });
                        }
                    }
                    else
                    {
                        fs.Write(fr = new FSItem('P')
                        {
                            Name = "Dead[" + i + "]",
                            Value = "null"
                        });
                    }
                }
                fs.Write(fr = new FSItem('E')
                {
                    Name = "Dead"
                    ,FieldID = "5B1BFB276F076EC5"
                });
            }
            // Closing item; Load returns when it reads an 'E' item at this level.
            fs.Write(fr = new FSItem('E')
            {
                Name = objName
                ,FieldID = objID
            });
        }
        public void Load(String fileName, ProgressCalc prg = null)
        {
            // A missing file leaves the object unchanged.
            if (File.Exists(fileName))
            {
                byte[] bw = File.ReadAllBytes(fileName);
                // Reads from bytes already in memory, the counterpart of Save(fileName).
                using (FileStringLoader fs = new FileStringLoader(bw, prg))
                {
                    Load(fs);
                }
            }
        }

        public void LoadStr(String fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                // Counterpart of SaveStr: the loader is given the file name itself.
                using (FileStringLoader fs = new FileStringLoader(fileName, prg))
                {
                    Load(fs);
                }
            }
        }
        public void Load(FileStringLoader sr)
        {
            // Reads items until the end of the data or the first 'E' item at this level; nested
            // objects consume their own end items. Fields are matched by FieldID, so their order
            // in the file does not matter, and an item whose FieldID matches no case is read and
            // ignored.
            while (!sr.EndFile)
            {
                var fr= sr.Read();
                if (fr.Mode == 'E')
                    return;
                switch (fr.FieldID)
                {
                    
                        // Map's field ID, the same identifier Save passes as objID for the nested
                        // Map.
                        case "6B1AC409A406B5C1":
                            if (fr.Mode == 'E' && fr.FieldID == "6B1AC409A406B5C1") continue;
                            // Only a Class field with HexMap's class ID is taken; anything else
                            // under this field ID is skipped up to its end item below.
                            if (fr.FieldType == "Class" && fr.ClassID == "771AC418A406B5DF")
                            {
                                //---блок чтения поля HexMap  Map=
                                long fstaticObjID = 0;
                                uint fhashObjID = 0;
                                HexMap fitem = null;
                                // Resolution order: first a nonzero static ID found in
                                // ClassCreator.StaticObjects, then a hash already loaded into
                                // sr.Objects. Failing both, if the item opens a nested object
                                // rather than being a single 'P' reference, a new HexMap is loaded
                                // from the items that follow. A 'P' item that resolves neither way
                                // sets Map to null.
                                if (!string.IsNullOrEmpty(fr.StaticID) && fr.StaticID != "0") long.TryParse(fr.StaticID, out fstaticObjID);
                                if (fstaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(fstaticObjID)) fitem = (HexMap)ClassCreator.StaticObjects[fstaticObjID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fr.Hash) && fr.Hash != "0") uint.TryParse(fr.Hash, out fhashObjID);
                                    if (fhashObjID != 0 && sr.Exists(fhashObjID)) fitem = (HexMap)sr.Objects[fhashObjID];
                                    else
                                    {
                                        if (fr.Mode != 'P')
                                        {
                                            fitem = new HexMap();
                                            // The new object is registered under its hash before
                                            // Load, so references to it met while loading its own
                                            // items resolve to it.
                                            if (fhashObjID != 0) sr.Objects[fhashObjID] = fitem;
                                            fitem.Load(sr);
                                        }
                                    }
                                }
                                Map = fitem;
                            }
                            else if (fr.Mode != 'E' || (fr.Mode == 'E' && fr.FieldID != "6B1AC409A406B5C1"))
                            {
                                // Skip every item up to this field's 'E' item, so the next loop
                                // pass starts at the next field.
                                do
                                {
                                    fr = sr.Read();
                                } while ((fr.Mode != 'E' || fr.FieldID != "6B1AC409A406B5C1") && !sr.EndFile);
                            };
                            break;
                        case "631BC3292D06BAD4":
                            if (fr.Mode == 'E' && fr.FieldID == "631BC3292D06BAD4") continue;
                            // Same resolution as Map, using clSpire's class ID.
                            if (fr.FieldType == "Class" && fr.ClassID == "6C02E86369BAA1E7")
                            {
                                //---блок чтения поля clSpire  Spire=
                                long fstaticObjID = 0;
                                uint fhashObjID = 0;
                                clSpire fitem = null;
                                if (!string.IsNullOrEmpty(fr.StaticID) && fr.StaticID != "0") long.TryParse(fr.StaticID, out fstaticObjID);
                                if (fstaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(fstaticObjID)) fitem = (clSpire)ClassCreator.StaticObjects[fstaticObjID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fr.Hash) && fr.Hash != "0") uint.TryParse(fr.Hash, out fhashObjID);
                                    if (fhashObjID != 0 && sr.Exists(fhashObjID)) fitem = (clSpire)sr.Objects[fhashObjID];
                                    else
                                    {
                                        if (fr.Mode != 'P')
                                        {
                                            fitem = new clSpire();
                                            if (fhashObjID != 0) sr.Objects[fhashObjID] = fitem;
                                            fitem.Load(sr);
                                        }
                                    }
                                }
                                Spire = fitem;
                            }
                            else if (fr.Mode != 'E' || (fr.Mode == 'E' && fr.FieldID != "631BC3292D06BAD4"))
                            {
                                do
                                {
                                    fr = sr.Read();
                                } while ((fr.Mode != 'E' || fr.FieldID != "631BC3292D06BAD4") && !sr.EndFile);
                            };
                            break;
                        // Characters' list field ID, matching the header Save writes for the list.
                        case "5B1BFB17BD076C01":
                            if (fr.ListType == "List" && fr.FieldType == "Class" && fr.ClassID == "0F1BB4C94E0618D1")
                            {

                                // The item after the list header is the Count item. A value that
                                // fails to parse gives 0, and then no elements are read.
                                fr = sr.Read();
                                //---блок чтения поля List<Character> Characters=
                                int fsize;
                                int.TryParse(fr.Value, out fsize);
                                Characters = new List<Character>();
                                // Reads at most fsize elements, stopping early at the list's end
                                // item or at the end of the data. Example: Count 3 with entries
                                // [static 4, null, new X] yields [StaticObjects[4], null, X].
                                for (int i = 0; i < fsize && !sr.EndFile; i++)
                                {
                                    
                                    fr = sr.Read();
                                    // An end item here means the file holds fewer elements than
                                    // Count; the list keeps the ones already read.
                                    if (fr.Mode == 'E' && fr.FieldID == "5B1BFB17BD076C01") break;
                                    //---блок чтения поля Character Characters[i]=
                                    long fstaticObjID = 0;
                                    uint fhashObjID = 0;
                                    Character fitem = null;
                                    if (!string.IsNullOrEmpty(fr.StaticID) && fr.StaticID != "0") long.TryParse(fr.StaticID, out fstaticObjID);
                                    if (fstaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(fstaticObjID)) fitem = (Character)ClassCreator.StaticObjects[fstaticObjID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fr.Hash) && fr.Hash != "0") uint.TryParse(fr.Hash, out fhashObjID);
                                        if (fhashObjID != 0 && sr.Exists(fhashObjID)) fitem = (Character)sr.Objects[fhashObjID];
                                        else
                                        {
                                            // A 'P' item that resolved to nothing (an unknown
                                            // static ID or hash, or the 'null' value) adds null;
                                            // an 'O' item opens a nested Character loaded in
                                            // place.
                                            if (fr.Mode != 'P')
                                            {
                                                fitem = new Character();
                                                if (fhashObjID != 0) sr.Objects[fhashObjID] = fitem;
                                                fitem.Load(sr);
                                            }
                                        }
                                    }
                                    Characters.Add(fitem);
                                }
                            }
                            // After the loop, fr is the last item read; unless it is already this
                            // list's end item, items are skipped up to it.
                            if (fr.Mode != 'E' || (fr.Mode == 'E' && fr.FieldID != "5B1BFB17BD076C01"))
                            {
                                do
                                {
                                    fr = sr.Read();
                                } while ((fr.Mode != 'E' || fr.FieldID != "5B1BFB17BD076C01") && !sr.EndFile);
                            };
                            break;
                        case "5B1BFB276F076EC5":
                            // Same reading as Characters under Dead's field ID. It shares
                            // sr.Objects, so a hash-only element resolves to a Character loaded
                            // earlier under Characters.
                            if (fr.ListType == "List" && fr.FieldType == "Class" && fr.ClassID == "0F1BB4C94E0618D1")
                            {

                                fr = sr.Read();
                                //---блок чтения поля List<Character> Dead=
                                int fsize;
                                int.TryParse(fr.Value, out fsize);
                                Dead = new List<Character>();
                                for (int i = 0; i < fsize && !sr.EndFile; i++)
                                {
                                    
                                    fr = sr.Read();
                                    if (fr.Mode == 'E' && fr.FieldID == "5B1BFB276F076EC5") break;
                                    //---блок чтения поля Character Dead[i]=
                                    long fstaticObjID = 0;
                                    uint fhashObjID = 0;
                                    Character fitem = null;
                                    if (!string.IsNullOrEmpty(fr.StaticID) && fr.StaticID != "0") long.TryParse(fr.StaticID, out fstaticObjID);
                                    if (fstaticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(fstaticObjID)) fitem = (Character)ClassCreator.StaticObjects[fstaticObjID];
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(fr.Hash) && fr.Hash != "0") uint.TryParse(fr.Hash, out fhashObjID);
                                        if (fhashObjID != 0 && sr.Exists(fhashObjID)) fitem = (Character)sr.Objects[fhashObjID];
                                        else
                                        {
                                            if (fr.Mode != 'P')
                                            {
                                                fitem = new Character();
                                                if (fhashObjID != 0) sr.Objects[fhashObjID] = fitem;
                                                fitem.Load(sr);
                                            }
                                        }
                                    }
                                    Dead.Add(fitem);
                                }
                            }
                            if (fr.Mode != 'E' || (fr.Mode == 'E' && fr.FieldID != "5B1BFB276F076EC5"))
                            {
                                do
                                {
                                    fr = sr.Read();
                                } while ((fr.Mode != 'E' || fr.FieldID != "5B1BFB276F076EC5") && !sr.EndFile);
                            };
                            break;
                }
            
            }
        }
        #region Mod
        /// <summary>
        /// Applies a text mod on top of the current state rather than replacing it. Only a 'Game'
        /// object with at least one field is applied, the parsed root is freed in every case, and
        /// exceptions from applying go on to the caller.
        /// </summary>
        public void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fs = sr.RootObject.ReadObject("Game");
                    try
                    {
							if (fs != null && fs.Fields != null && fs.Fields.Count > 0)
                            {
                                LoadMod(fs);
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
        /// Each field is changed only if the mod names it. For Map and Spire, a ValueID swaps in an
        /// object from ClassCreator.AllStaticObjects, and a zero or unknown ID leaves the field as
        /// it is. Without ValueID the existing object is patched through its own LoadMod, so it
        /// must already be set.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int hashObjID = 0;
            long staticObjID = 0;
            ReadItem fr = null;
            ReadItem fArr= null;
            {
            if (sr.Exists("Map"))
            {
            // Поле типа 'HexMap'
            fr = sr.ReadObject("Map");
            if (fr != null)
            {
                if (fr.Exists("ValueID"))
                {
                    staticObjID = fr.ReadInt64("ValueID");
                    if (staticObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjID)) Map = (HexMap)ClassCreator.AllStaticObjects[staticObjID];
                }
                else
                {
                    Map.LoadMod(fr);
                }
            }
            }
        }
            {
            if (sr.Exists("Spire"))
            {
            // Поле типа 'clSpire'
            fr = sr.ReadObject("Spire");
            if (fr != null)
            {
                if (fr.Exists("ValueID"))
                {
                    staticObjID = fr.ReadInt64("ValueID");
                    if (staticObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjID)) Spire = (clSpire)ClassCreator.AllStaticObjects[staticObjID];
                }
                else
                {
                    Spire.LoadMod(fr);
                }
            }
            }
        }
            {
            // List entries are matched to existing elements by StaticObjectID, not by position. A
            // match is patched in place. An unmatched nonzero ID appends a new Character, which is
            // then registered under that ID in both StaticObjects and AllStaticObjects. Entries
            // with no ID, or ID 0, are ignored. Example: entries with IDs 5 and 8, where only 5
            // exists, patch character 5 and add character 8.
            fArr = sr.ReadObject("Characters");
            if (fArr != null)
            {
                foreach (var itemField in fArr.Fields)
                {
                    long objID = 0;
                    if (itemField.Value.Exists("StaticObjectID")) objID = itemField.Value.ReadInt64("StaticObjectID");

                    if (objID != 0)
                    {
                        Character item = null;
                        // Characters must be non-null here; if IDs repeat, the first matching
                        // element is patched.
                        foreach (var field in Characters)
                        {
                            if (field != null && field.Static_ObjectID == objID)
                            {
                                item = field;
                                break;
                            }
                        }

                        if (item != null)
                        {
                            item.LoadMod(itemField.Value);
                        }
                        else
                        {

                            if (sr.Exists("Characters") )
                            {
                                // The ID is assigned after LoadMod, so the new item is not yet
                                // registered while its own mod data is applied.
                                item = new Character();
                                item.LoadMod(itemField.Value);
                                Characters.Add(item);
                                if (itemField.Value.Exists("StaticObjectID"))
                                {
                                    item.Character_ObjectID = itemField.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[item.Character_ObjectID] = item;
                                    ClassCreator.AllStaticObjects[item.Character_ObjectID] = item;
                                }
                            }
                        }
                    }
                }
            }
        }
            {
            // Same matching, patching and appending for Dead, registering new items in both
            // registries.
            fArr = sr.ReadObject("Dead");
            if (fArr != null)
            {
                foreach (var itemField in fArr.Fields)
                {
                    long objID = 0;
                    if (itemField.Value.Exists("StaticObjectID")) objID = itemField.Value.ReadInt64("StaticObjectID");

                    if (objID != 0)
                    {
                        Character item = null;
                        foreach (var field in Dead)
                        {
                            if (field != null && field.Static_ObjectID == objID)
                            {
                                item = field;
                                break;
                            }
                        }

                        if (item != null)
                        {
                            item.LoadMod(itemField.Value);
                        }
                        else
                        {

                            if (sr.Exists("Dead") )
                            {
                                item = new Character();
                                item.LoadMod(itemField.Value);
                                Dead.Add(item);
                                if (itemField.Value.Exists("StaticObjectID"))
                                {
                                    item.Character_ObjectID = itemField.Value.ReadInt64("StaticObjectID");
                                    ClassCreator.StaticObjects[item.Character_ObjectID] = item;
                                    ClassCreator.AllStaticObjects[item.Character_ObjectID] = item;
                                }
                            }
                        }
                    }
                }
            }
        }
        }
        #endregion
        #region Init
        /// <summary>
        /// Same parsing and cleanup as LoadMod(string), but applies InitMod.
        /// </summary>
        public void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fs = sr.RootObject.ReadObject("Game");
                    try
                    {
							if (fs != null && fs.Fields != null && fs.Fields.Count > 0)
                            {
                                InitMod(fs);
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
        /// Narrower than LoadMod. It only rebinds Map and Spire to static objects named by ValueID,
        /// and forwards list entries to InitMod on existing elements with a matching static ID.
        /// Nothing is created, appended or registered, and Map and Spire are never patched in
        /// place.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int hashObjID = 0;
            long staticObjID = 0;
            ReadItem fr = null;
            ReadItem fArr= null;
            {
            if (sr.Exists("Map"))
            {
            // Поле типа 'HexMap'
            fr = sr.ReadObject("Map");
            if (fr != null)
            {
                if (fr.Exists("ValueID"))
                {
                    staticObjID = fr.ReadInt64("ValueID");
                    if (staticObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjID)) Map = (HexMap)ClassCreator.AllStaticObjects[staticObjID];
                }
            }
            }
        }
            {
            if (sr.Exists("Spire"))
            {
            // Поле типа 'clSpire'
            fr = sr.ReadObject("Spire");
            if (fr != null)
            {
                if (fr.Exists("ValueID"))
                {
                    staticObjID = fr.ReadInt64("ValueID");
                    if (staticObjID != 0 && ClassCreator.AllStaticObjects.ContainsKey(staticObjID)) Spire = (clSpire)ClassCreator.AllStaticObjects[staticObjID];
                }
            }
            }
        }
            {
            fArr = sr.ReadObject("Characters");
            if (fArr != null)
            {
                foreach (var itemField in fArr.Fields)
                {
                    long objID = 0;
                    if (itemField.Value.Exists("StaticObjectID")) objID = itemField.Value.ReadInt64("StaticObjectID");

                    if (objID != 0)
                    {
                        Character item = null;
                        foreach (var field in Characters)
                        {
                            if (field != null && field.Static_ObjectID == objID)
                            {
                                item = field;
                                break;
                            }
                        }

                        if (item != null)
                        {
                            item.InitMod(itemField.Value);
                        }
                    }
                }
            }
        }
            {
            fArr = sr.ReadObject("Dead");
            if (fArr != null)
            {
                foreach (var itemField in fArr.Fields)
                {
                    long objID = 0;
                    if (itemField.Value.Exists("StaticObjectID")) objID = itemField.Value.ReadInt64("StaticObjectID");

                    if (objID != 0)
                    {
                        Character item = null;
                        foreach (var field in Dead)
                        {
                            if (field != null && field.Static_ObjectID == objID)
                            {
                                item = field;
                                break;
                            }
                        }

                        if (item != null)
                        {
                            item.InitMod(itemField.Value);
                        }
                    }
                }
            }
        }
        }
        #endregion
        /// <summary>
        /// An empty tag name falls back to 'Game'. Each call uses a new writer, so objects are
        /// deduplicated only within this one string.
        /// </summary>
        public String Serialize(String tag_name)
        {
            if (tag_name == "") tag_name = "Game";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }
        public void Serialize(GStringWriter sw, String tag_name)
        {
            if (tag_name == "") tag_name = "Game";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            // Deserialize(string, ...) compares this ClassID and leaves the Game empty when it
            // differs.
            sw.WriteField("ClassID", 6276544531937014241);

            // Map is written either as Map.ObjectID for a static object or as Map.Hash. A nested
            // 'Map' object follows only the first time its hash appears, and the hash is added to
            // sw.ObjSet after the nested write.
            if (Map != null)
            {
                if (Map.HexMap_ObjectID != 0)
                {
                    sw.WriteField("Map.ObjectID",Map.HexMap_ObjectID);
                }
                else
                {
                    sw.WriteField("Map.Hash",Map.GetHashCode());
                    if (!sw.ObjSet.Contains(Map.GetHashCode())) 
                    { 
                        Map.Serialize(sw, "Map");
                        sw.ObjSet.Add(Map.GetHashCode());
                    }
                }
            }
            if (Spire != null)
            {
                if (Spire.clSpire_ObjectID != 0)
                {
                    sw.WriteField("Spire.ObjectID",Spire.clSpire_ObjectID);
                }
                else
                {
                    sw.WriteField("Spire.Hash",Spire.GetHashCode());
                    if (!sw.ObjSet.Contains(Spire.GetHashCode())) 
                    { 
                        Spire.Serialize(sw, "Spire");
                        sw.ObjSet.Add(Spire.GetHashCode());
                    }
                }
            }
            // A list is written as a nested object holding Count and per-element fields named
            // Name[i].ObjectID or Name[i].Hash, plus Name[i] nested objects. Null elements write
            // nothing but still count, so Deserialize leaves their slots null. Example: [A with
            // static ID 3, null] gives Count 2 and only Characters[0].ObjectID 3.
            if (Characters != null)
            {

                sw.WriteObject("Characters");

                sw.WriteField("Count",Characters.Count);

                for (int i = 0; i < Characters.Count; i++)
                {
                    if (Characters[i] != null)
                    {
                        if (Characters[i].Character_ObjectID != 0)
                        {
                            sw.WriteField("Characters[" + i + "].ObjectID",Characters[i].Character_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Characters[" + i + "].Hash",Characters[i].GetHashCode()); if (!sw.ObjSet.Contains(Characters[i].GetHashCode()))
                            {  
                                Characters[i].Serialize(sw, "Characters[" + i + "]");
                                sw.ObjSet.Add(Characters[i].GetHashCode());
                            }
                        }
                    }
                }    
                sw.WriteEndObject("Characters");
            }
            // Same layout for Dead, sharing sw.ObjSet with the Characters block.
            if (Dead != null)
            {

                sw.WriteObject("Dead");

                sw.WriteField("Count",Dead.Count);

                for (int i = 0; i < Dead.Count; i++)
                {
                    if (Dead[i] != null)
                    {
                        if (Dead[i].Character_ObjectID != 0)
                        {
                            sw.WriteField("Dead[" + i + "].ObjectID",Dead[i].Character_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Dead[" + i + "].Hash",Dead[i].GetHashCode()); if (!sw.ObjSet.Contains(Dead[i].GetHashCode()))
                            {  
                                Dead[i].Serialize(sw, "Dead[" + i + "]");
                                sw.ObjSet.Add(Dead[i].GetHashCode());
                            }
                        }
                    }
                }    
                sw.WriteEndObject("Dead");
            }
            // The closing tag uses the same name as the opening one.
            sw.WriteEndObject(tag_name);

        }
        /// <summary>
        /// Returns null when the text has no root, or no object named tag_name with fields. With a
        /// ClassID other than this class's, it returns an empty new Game instead. isStatic is
        /// passed down to register static IDs.
        /// </summary>
        public static Game Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "Game";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem fs = sr.RootObject.ReadObject(tag_name);
                    try
                    {
							if (fs != null && fs.Fields != null && fs.Fields.Count > 0)
                            {
                                Game res = new Game();
                                
                                long cID = fs.ReadInt64("ClassID");
                                if(cID == 6276544531937014241) res.Deserialize(fs, isStatic);
                                return res;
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

        public void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // All fields are reset first, so anything missing from the text ends up null (Map,
            // Spire) or as an empty list.
            Map = null;
            Spire = null;
            Characters = new List<Character>();
            Dead = new List<Character>();
            if (sr != null)
            {
                int hashObjID = 0;
                long staticObjID = 0;
                ReadItem fArr = null;
                // The StaticObjectID is read only when isStatic is set. This Game is then
                // registered in AllStaticObjects unless that ID is already present there, in which
                // case the existing entry is kept.
                if (sr.Exists("StaticObjectID") && isStatic) { Game_ObjectID = sr.ReadInt64("StaticObjectID"); if (Game_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(Game_ObjectID)) ClassCreator.AllStaticObjects[Game_ObjectID] = this; } 

                // An ObjectID is resolved through ClassCreator.StaticObjects, and a zero or
                // unknown ID leaves Map null. Otherwise a Map.Hash already read in this pass
                // reuses that instance, and a new hash builds a HexMap from the nested 'Map'
                // object.
                if (sr.Exists("Map.ObjectID"))
                {
                    staticObjID = sr.ReadInt64("Map.ObjectID");
                    if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Map = (HexMap)ClassCreator.StaticObjects[staticObjID];
                }
                else if (sr.Exists("Map")|| sr.Exists("Map.Hash"))
                {
                    hashObjID = sr.ReadInt32("Map.Hash");
                    if( hashObjID != 0 && sr.StringReader.Exists(hashObjID))
                    {
                        Map = (HexMap)sr.StringReader.Objects[hashObjID];
                    }
                    else
                    {
                         Map = new HexMap();

                        var readField = sr.ReadObject("Map"); //отсюда Key-Value придётся данные читать далее
                        Map.Deserialize(readField, isStatic);
                        // Here the new object is stored under its hash only after its own data has
                        // been read.
                        if (hashObjID != 0) sr.StringReader.Objects[hashObjID] = Map;
                    }
                }
                // Same static, hash-reuse or nested-object choice for Spire.
                if (sr.Exists("Spire.ObjectID"))
                {
                    staticObjID = sr.ReadInt64("Spire.ObjectID");
                    if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Spire = (clSpire)ClassCreator.StaticObjects[staticObjID];
                }
                else if (sr.Exists("Spire")|| sr.Exists("Spire.Hash"))
                {
                    hashObjID = sr.ReadInt32("Spire.Hash");
                    if( hashObjID != 0 && sr.StringReader.Exists(hashObjID))
                    {
                        Spire = (clSpire)sr.StringReader.Objects[hashObjID];
                    }
                    else
                    {
                         Spire = new clSpire();

                        var readField = sr.ReadObject("Spire"); //отсюда Key-Value придётся данные читать далее
                        Spire.Deserialize(readField, isStatic);
                        if (hashObjID != 0) sr.StringReader.Objects[hashObjID] = Spire;
                    }
                }
              
                {
                fArr = sr.ReadObject("Characters");
                if(fArr !=null)
                {
                    int fsize = fArr.ReadInt32("Count");
                    // Pre-sized with fsize nulls so elements are set by index. Slots with no entry
                    // in the text, or with an unresolved ObjectID, stay null.
                    Characters = new List<Character>(new Character[fsize]);

                    for (int i = 0; i < fsize; i++)
                    {
                        if (fArr.Exists("Characters[" + i + "].ObjectID"))
                        {
                            staticObjID = fArr.ReadInt64("Characters[" + i + "].ObjectID");
                            if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Characters[i] = (Character)ClassCreator.StaticObjects[staticObjID];
                        }
                        else if (fArr.Exists("Characters[" + i + "]")|| fArr.Exists("Characters[" + i + "].Hash"))
                        {
                            // Same static, hash-reuse or nested-object choice as Map, made for
                            // each index.
                            hashObjID = fArr.ReadInt32("Characters[" + i + "].Hash");
                            if( hashObjID != 0 && fArr.StringReader.Exists(hashObjID))
                            {
                                Characters[i] = (Character)fArr.StringReader.Objects[hashObjID];
                            }
                            else
                            {
                                Characters[i] = new Character();
                                var readField = fArr.ReadObject("Characters[" + i + "]"); //отсюда Key-Value придётся данные читать далее
                                Characters[i].Deserialize(readField, isStatic);
                                if (hashObjID != 0) fArr.StringReader.Objects[hashObjID] = Characters[i];
                            }
                       }
                    }
                }
            }
            {
                fArr = sr.ReadObject("Dead");
                if(fArr !=null)
                {
                    int fsize = fArr.ReadInt32("Count");
                    // Same per-index decoding as Characters, for Dead.
                    Dead = new List<Character>(new Character[fsize]);

                    for (int i = 0; i < fsize; i++)
                    {
                        if (fArr.Exists("Dead[" + i + "].ObjectID"))
                        {
                            staticObjID = fArr.ReadInt64("Dead[" + i + "].ObjectID");
                            if (staticObjID != 0 && ClassCreator.StaticObjects.ContainsKey(staticObjID)) Dead[i] = (Character)ClassCreator.StaticObjects[staticObjID];
                        }
                        else if (fArr.Exists("Dead[" + i + "]")|| fArr.Exists("Dead[" + i + "].Hash"))
                        {
                            hashObjID = fArr.ReadInt32("Dead[" + i + "].Hash");
                            if( hashObjID != 0 && fArr.StringReader.Exists(hashObjID))
                            {
                                Dead[i] = (Character)fArr.StringReader.Objects[hashObjID];
                            }
                            else
                            {
                                Dead[i] = new Character();
                                var readField = fArr.ReadObject("Dead[" + i + "]"); //отсюда Key-Value придётся данные читать далее
                                Dead[i].Deserialize(readField, isStatic);
                                if (hashObjID != 0) fArr.StringReader.Objects[hashObjID] = Dead[i];
                            }
                       }
                    }
                }
            }
        }
    }
        #endregion
    }
}
