/*
 * Holds a quest-rules record and converts it to and from several formats. The record is an
 * inherited ID and AbItems list plus two tag IDs for the name and text. The formats are a
 * fixed-order binary stream, a field-tagged binary stream that can skip unknown fields, an
 * 'O'/'P'/'E' item stream through FileStringSaver and FileStringLoader, and a keyed text form
 * through GStringWriter and GStringReader; LoadMod and InitMod merge changes into an existing
 * object. List entries are written as null, as a reference to a registered object ID, or inline
 * with a hash, so a shared item is written once and restored as one instance. Registered items are
 * resolved through ClassCreator.StaticObjects, so they must be registered before loading.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
    /// <summary>
    /// ID and AbItems are inherited members, because this class declares neither and is not
    /// partial.
    /// </summary>
    public class clQuestRules: BaseObject, ISerializeBin
    {
        /// <summary>
        /// Only the parameterless constructor invokes this hook; the copy constructor and Clone do
        /// not chain to it, so copies never fire it.
        /// </summary>
        public static Action<clQuestRules> OnObjectCreated = null;
		/// <summary>
		/// Registered object ID reported through Static_ObjectID, with zero meaning not registered.
		/// Only Deserialize with isStatic sets it, and the copy constructor does not carry it over,
		/// so clones report zero.
		/// </summary>
		public Int64 clQuestRules_ObjectID = 0;
        /// <summary>
        /// Field readers for the version-safe format. Each field is stored under two keys, one
        /// hashed from its name and type strings and one from a numeric pair.
        /// DeserializeFieldVersionSafe tries the first hash string read from the stream, then the
        /// second.
        /// </summary>
        static Dictionary<string, DReadclQuestRulesField> ReadField = new Dictionary<string, DReadclQuestRulesField>();

		public override string EditorObjectName {get; set;}
		public override Int64 Static_ObjectID { get { return clQuestRules_ObjectID; } }

        /// <summary>
        /// Runs once before the type is first used, so the table is complete before any
        /// version-safe read.
        /// </summary>
        static clQuestRules()
        {
            DReadclQuestRulesField tmpReadField = null;
            ReadField[ Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389, 8)] = tmpReadField = delegate(GBufferReader br, clQuestRules obj) {
				obj.ID = br.ReadInt64();
			};
            // Mirrors the list decoding in DeserializeBin, but nested items are read with
            // DeserializeBinVersionSafe because SerializeBinVersionSafe writes them in that form.
            // A length of -1 restores a null list; each entry marker is -1 for null, -2 for a
            // registered ID, otherwise a hash.
            ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178, 4276729068579514985)] = tmpReadField = delegate(GBufferReader br, clQuestRules obj) {
				int hash_id = 0;
				int len = 0;
				len = br.ReadInt32();
				
				if( len == -1) obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for(int i=0; i<len; i++)
					{
						hash_id = br.ReadInt32();
						if (hash_id == -1) obj.AbItems.Add(null);
						else if (hash_id == -2) {
							Int64 StaticObjectID = br.ReadInt64();
							// An ID of zero or one missing from StaticObjects still adds a null,
							// so the list length keeps matching the written count.
							if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[StaticObjectID]);
							else obj.AbItems.Add(null);
						} else { 
							// A hash already seen by this reader belongs to an item decoded
							// earlier in the same stream; reusing it keeps shared references
							// shared instead of duplicating them.
							if (br.ContainReadObject(hash_id)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash_id));
							else { 
								// On a hash's first appearance the next string names the class to
								// create.
								clAbilityItem o_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								if (o_obj != null) {
									// The item is registered under its hash before its body is
									// read, so references back to the same hash inside that body
									// resolve to this instance.
									br.AddToReadObject(hash_id, o_obj);
									o_obj.DeserializeBinVersionSafe(br);
								}
								obj.AbItems.Add(o_obj);
							}
						}
					}
				}
			};
            // Name and Text are stored only as tag IDs; the display strings are looked up in
            // TagValues by the properties below.
            ReadField[ Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(523126359964132511, 8)] = tmpReadField = delegate(GBufferReader br, clQuestRules obj) {
				obj.Name_TagID = br.ReadInt64();
			};
            ReadField[ Utils.GetHash("Text", "long")] = ReadField[Utils.GetHash(1063558315304146982, 8)] = tmpReadField = delegate(GBufferReader br, clQuestRules obj) {
				obj.Text_TagID = br.ReadInt64();
			};
        }

		/// <summary>
		/// Optional hook that receives the object and the looked-up string and returns the string
		/// the Name property will give instead.
		/// </summary>
		public DOnGetTagValue<clQuestRules>			OnGetTag_Name = null;
		public Int64								Name_TagID = 523126359964132511;
        /// <summary>
        /// The lookup runs on every read; nothing is cached, so changing Name_TagID takes effect at
        /// once.
        /// </summary>
        public string Name { get { 
			if( OnGetTag_Name == null)
				return TagValues.GetValue(Name_TagID); 
			else 
				return OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); 
		} }

		/// <summary>
		/// Same hook as OnGetTag_Name, applied to the Text property.
		/// </summary>
		public DOnGetTagValue<clQuestRules>			OnGetTag_Text = null;
		public Int64								Text_TagID = 1063558315304146982;
        public string Text { get { 
			if( OnGetTag_Text == null)
				return TagValues.GetValue(Text_TagID); 
			else 
				return OnGetTag_Text(this, TagValues.GetValue(Text_TagID)); 
		} }

		public clQuestRules() 
        {
            OnObjectCreated?.Invoke(this);
        }
		
        /// <summary>
        /// Adds no fields of its own and passes only the list to the base.
        /// </summary>
        public override void GetFieldList( List<object> list , bool goInDeep = false)
        {
            base.GetFieldList( list);
        }
		
        public override void GetAbilityFieldList( List<object> list , bool goInDeep = false)
        {
			base.GetAbilityFieldList( list , goInDeep);
        }
		
        ~clQuestRules() { }

        /// <summary>
        /// Shallow copy: the list instance itself is shared, so changes through either object show
        /// in both. ID is copied unchanged, and Name_TagID and Text_TagID are left as they were.
        /// </summary>
        public void CopyFrom(clQuestRules obj)
        {
			if (obj == null) return;
			this.ID = obj.ID;
			this.AbItems = obj.AbItems;
        }

        /// <summary>
        /// Deep-ish copy that gives the copy a fresh ID from Uin.NewUIN and its own list. Entries
        /// registered in StaticObjects are shared, other entries are copied through clAbilityItem's
        /// copy constructor, and nulls are kept. For example, [registered A, plain B, null] becomes
        /// [A itself, a copy of B, null]. A null source leaves every field at its default.
        /// </summary>
        public clQuestRules(clQuestRules obj)
        {
			if (obj == null) return;
			this.ID = Uin.NewUIN;
			if (obj.AbItems != null) {
				this.AbItems = new List<clAbilityItem>();
				for(int i = 0; i< obj.AbItems.Count; i++)
				{
                    if(obj.AbItems[i] != null)
                    {
                        if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
                        {
                            this.AbItems.Add(obj.AbItems[i]);
                        }
                        else
                        {
                            this.AbItems.Add(new clAbilityItem(obj.AbItems[i]));
                        }
					}else this.AbItems.Add(null);
				} 
			} else this.AbItems = null;
			this.Name_TagID = obj.Name_TagID;
			this.Text_TagID = obj.Text_TagID;
        }

        public override void Clear()
        {
            base.Clear();
        }
		
		/// <summary>
		/// Goes through the copy constructor, so the clone gets a new ID and keeps registered items
		/// shared.
		/// </summary>
		public clQuestRules Clone() 
		{ 
			return new clQuestRules( this);
		}

		public override void SerializeToBinFile(string fileName)
		{
					File.WriteAllBytes( fileName, SerializeBin());
		}

		public override void SerializeToBinFileZip(string fileName)
		{
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

		/// <summary>
		/// The returned bytes start with the class name string, which DeserializeBin(byte[]) reads
		/// and discards.
		/// </summary>
		public override byte[] SerializeBin()
		{
			 using ( GBufferWriter bw = new GBufferWriter()) 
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
		/// Layout: class name, ID, list count (or -1 for a null list), one marker per entry, then
		/// Name_TagID and Text_TagID. No field tags are written, so DeserializeBin(GBufferReader)
		/// must read in exactly this order.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			bw.Write( "clQuestRules");
			bw.Write ( this.ID);
			if( this.AbItems == null) bw.Write( -1);
			else
			{		
				bw.Write( this.AbItems.Count);
				for( int i=0; i<this.AbItems.Count; i++)
				{
					if( this.AbItems[i] == null) bw.Write( -1);
					else if (AbItems[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{						
						// HashID identifies the item within one writer. If the same item sits at
						// index 0 and index 2, index 0 gets the hash and the body, and index 2
						// gets only the hash, which the reader resolves from its object table.
						int hash_id = this.AbItems[i].HashID;
						bw.Write ( hash_id);
						if( !bw.ContainSavedObject( hash_id))
						{
							bw.AddToSaveObject( hash_id);
							this.AbItems[i].SerializeBin( bw);
						}
					}
				}
			}
			bw.Write ( this.Name_TagID);
			bw.Write ( this.Text_TagID);
		}
		
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
					File.WriteAllBytes( fileName, SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

		public override byte[] SerializeBinVersionSafe()
		{
			 using ( GBufferWriter bw = new GBufferWriter()) 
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
		/// Layout: class name, field count, then one block per field holding two hash strings, an
		/// offset slot and the value. The numeric-pair hash comes first, matching the reader's
		/// first lookup. Adding a field requires raising the count and registering a reader in the
		/// static constructor.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write( "clQuestRules");
			// Must equal the number of field blocks below, because DeserializeBinVersionSafe loops
			// exactly this many times.
			bw.Write( 4);
			bw.Write( Utils.GetHash(3567536618255688389, 8));
			bw.Write( Utils.GetHash("ID", "long"));

			// Writes a placeholder, then the value, then seeks back and overwrites the placeholder
			// with the position just after the value before returning to the end. If the slot is
			// at P and the value ends at Q, the slot ends up holding Q, which a reader uses to
			// jump past a field it does not know.
			int readed_pos = bw.Position;
			bw.Write( readed_pos);
            bw.Write( this.ID);
			int next_pos = bw.Position;
			bw.Position = readed_pos;
            bw.Write( next_pos);
            bw.Position = next_pos;
			// The offset for this block covers the whole list, including every nested item body
			// written inside it.
			bw.Write( Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write( Utils.GetHash("AbItems", "List<clAbilityItem>"));

			// Nested items go through their own SerializeBinVersionSafe, so their fields can also
			// be skipped one by one when read back.
			readed_pos = bw.Position;
			bw.Write( readed_pos);
            if( this.AbItems == null) bw.Write( -1);
			else
			{		
				bw.Write( this.AbItems.Count);
				for( int i=0; i<this.AbItems.Count; i++)
				{
					if( this.AbItems[i] == null) bw.Write( -1);
					else if (AbItems[i].Static_ObjectID != 0) {
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{						
						int hash_id = this.AbItems[i].HashID;
						bw.Write ( hash_id);
						if( !bw.ContainSavedObject( hash_id))
						{
							bw.AddToSaveObject( hash_id);
							this.AbItems[i].SerializeBinVersionSafe( bw);
						}
					}
				}
			}
			// Patches the AbItems offset slot only after all nested bodies are written, because
			// its end position is known only then.
			next_pos = bw.Position;
			bw.Position = readed_pos;
            bw.Write( next_pos);
            bw.Position = next_pos;
			bw.Write( Utils.GetHash(523126359964132511, 8));
			bw.Write( Utils.GetHash("Name", "long"));

			readed_pos = bw.Position;
			bw.Write( readed_pos);
            bw.Write( this.Name_TagID);
			next_pos = bw.Position;
			bw.Position = readed_pos;
            bw.Write( next_pos);
            bw.Position = next_pos;
			bw.Write( Utils.GetHash(1063558315304146982, 8));
			bw.Write( Utils.GetHash("Text", "long"));

			readed_pos = bw.Position;
			bw.Write( readed_pos);
            bw.Write( this.Text_TagID);
			next_pos = bw.Position;
			bw.Position = readed_pos;
            bw.Write( next_pos);
            bw.Position = next_pos;
		}

		public override void DeserializeFromBinFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBin( File.ReadAllBytes( fileName));
			}
		}

		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBin( Utils.DecompressData( File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// The leading name string is read and discarded, not compared with this class.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			  using (GBufferReader br = new GBufferReader( data, 0)) 
			  { 
					br.ReadString();
					DeserializeBin(br);
			  }
		}

		public override void DeserializeBinZip(byte[] data)
		{
            byte[] zip = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(zip, 0))
            {
					br.ReadString();
					DeserializeBin(br);
			 }
        }

        /// <summary>
        /// Reads in SerializeBin's exact order. A change to either side shifts every value read
        /// after it.
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
		{
			int hash_id = 0;
			int len = 0;
			this.ID = br.ReadInt64 ();
			len = br.ReadInt32();
			if( len == -1) this.AbItems = null;
			else
			{
				this.AbItems = new List<clAbilityItem>();
				for(int i=0; i<len; i++)
				{
					hash_id = br.ReadInt32();
					if (hash_id == -1) this.AbItems.Add( null);
					else if (hash_id == -2) {
						Int64 StaticObjectID = br.ReadInt64();
						if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) this.AbItems.Add( (clAbilityItem)ClassCreator.StaticObjects[StaticObjectID]);
						else this.AbItems.Add(null);
					} else { 
						if (br.ContainReadObject( hash_id)) this.AbItems.Add( (clAbilityItem)br.GetReadObject( hash_id));
						else { 
							clAbilityItem o_obj = ClassCreator.Create( br.ReadString()) as clAbilityItem;
							if (o_obj != null) {
								br.AddToReadObject( hash_id, o_obj);
								// Nested items are read in the plain format here, matching
								// SerializeBin; a version-safe stream cannot be read through this
								// path.
								o_obj.DeserializeBin( br);
							}
							this.AbItems.Add( o_obj);
						}
					}
				}
			}
			this.Name_TagID = br.ReadInt64 ();
			this.Text_TagID = br.ReadInt64 ();
		}

        /// <summary>
        /// The object is built with the parameterless constructor, so OnObjectCreated fires before
        /// any field is filled in.
        /// </summary>
        public static clQuestRules DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }
        public static clQuestRules DeserializeObject(GBufferReader br)
        {
            clQuestRules obj = new clQuestRules();
            obj.DeserializeBin(br);
            return obj;
        }

        /// <summary>
        /// Expects the reader to be positioned at the field count, after the class name. Any
        /// exception is logged through Error and gives false, and fields read before the failure
        /// keep their new values.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool bReaded =true;
			try
			{
				for (int fl_cnt = br.ReadInt32(), i = 0; i<fl_cnt; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception ex) { 
				bReaded = false;
				Error.AddError( ex.Message, "");
			}
			return bReaded;
		}

		/// <summary>
		/// Reads the two hash strings and the end offset. When a reader is found, that reader
		/// consumes the value; the offset is used only when neither hash matches.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string nameHash = br.ReadString();
			string nameType = br.ReadString();
			int readed_pos = br.ReadInt32();
			if( ReadField.ContainsKey( nameHash))
                ReadField[nameHash](br, this);
            else{
                Error.AddError("DeserializeBinVersionSafe: HashID clQuestRules."+nameType+" not found. Try load by hashName...", "");
                if (ReadField.ContainsKey(nameType))
                    ReadField[nameType](br, this);
                else { 
                    Error.AddError("DeserializeBinVersionSafe: HashName clQuestRules."+nameType+" not found. Goto next field.", "");
                    // Jumps to the end of the unknown field's value, which is how streams carrying
                    // fields this class lacks still load.
                    br.Position = readed_pos;
                }
            }
        }

		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (File.Exists(fileName))
			{
                DeserializeBinVersionSafe (Utils.DecompressData (File.ReadAllBytes (fileName)));
			}
		}

		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe (File.ReadAllBytes (fileName));
			}
		}

        /// <summary>
        /// The success flag from DeserializeBinVersionSafe(GBufferReader) is dropped here; failures
        /// only reach the Error log.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
		{
			  using (GBufferReader br = new GBufferReader( data, 0)) 
			  { 
					br.ReadString();
					DeserializeBinVersionSafe(br); 
			  }
		}

        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            byte[] zip = Utils.DecompressData(data);
            using (GBufferReader br = new GBufferReader(zip, 0))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        public static clQuestRules DeserializeObjectVersionSafe(byte[] data)
		{
            using (GBufferReader br = new GBufferReader(data, 0))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }
        /// <summary>
        /// As with DeserializeObject, the hook fires before the fields are read.
        /// </summary>
        public static clQuestRules DeserializeObjectVersionSafe(GBufferReader br)
        {
            clQuestRules obj = new clQuestRules();
            obj.DeserializeBinVersionSafe(br);
            return obj;
		}

        /// <summary>
        /// Counts the progress steps Save will report: one each for object start and end, one for
        /// each nonzero scalar, and three for list overhead. Each entry counts one, except an
        /// unregistered item's first appearance, which adds its own count. For example, nonzero ID
        /// and tags with list [null, X, X] give 10 plus X's own count.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;    //Object

            if (this.ID != 0) { //ID
                pc.IncMax(1);
            }  
            if (this.AbItems != null) { //AbItems
				pc.IncMax(1);		 //Count
				pc.IncMax(1);		 //End
                for (int i = 0; i < this.AbItems.Count; i++)
                {
                    if(this.AbItems[i] != null){
                        if(this.AbItems[i].clAbilityItem_ObjectID != 0){
                            pc.IncMax(1);
                        }
                        else {
                            // pc.ObjSet follows the same GetHashCode check Save uses, so a
                            // repeated item is counted once in full and then as one step.
                            if(!pc.ObjSet.Contains(this.AbItems[i].GetHashCode()))
                            {
                                pc.ObjSet.Add(this.AbItems[i].GetHashCode());
                                this.AbItems[i].CalcMaxSize(pc);
                            }
                            else pc.IncMax(1);
                        }
                    }else pc.IncMax(1);
                }
				pc.IncMax(1);		//List End
            }  
            if (this.Name_TagID != 0) { //Name_TagID
                pc.IncMax(1);
            }  
            if (this.Text_TagID != 0) { //Text_TagID
                pc.IncMax(1);
            }  

            pc.MaxValue++;	//End Object
        }

        /// <summary>
        /// Sizes the progress first when one is given, builds the item stream in memory, then
        /// writes the file in one call. The class ID string matches the one Save(fs, ...) puts in
        /// the object item.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                Save(fs, "clQuestRules", "1E4284A70AFD03DC", ((uint)GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }
            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Unlike Save, the FileStringSaver here is given the file name and writes to it directly.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null) CalcMaxSize(prg);

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "clQuestRules", "1E4284A70AFD03DC", ((uint)GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes 'O' to open an object or list, 'P' for a property and 'E' to end. A zero ID or
        /// tag ID is left out, so Load leaves that field at whatever value the target already has.
        /// The FieldID strings must match Load's case labels.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // Nested items are saved with an empty objID, so their opening item carries no class
            // or field ID, only a name, a key and a hash.
            if (objID != "")
                fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "1E4284A70AFD03DC", FieldID = objID, KeyValue = key, Hash = objHash });
            else
                fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });

            if (ID != 0) fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            if (AbItems != null)
            {
                // The list opens with a Count property, then one item per entry, and closes with
                // an 'E' that carries the same FieldID; Load uses that 'E' to find the list's end.
                fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
                for (int i = 0; i < AbItems.Count; i++)
                {
                    if (AbItems[i] != null)
                    {
                        if (AbItems[i].clAbilityItem_ObjectID != 0)
                        {
                            // Registered items are written as StaticID only; Load looks them up in
                            // ClassCreator.StaticObjects.
                            fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString() });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
                            {
                                fs.ObjSet.Add(AbItems[i].GetHashCode());
                                AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
                            }
                            else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString() });
                        }
                    }
                    else fs.Write(new FSItem('P') { Name = "AbItems[" + i + "]", Value = "null" });
                }
                fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
            }
            if (Name_TagID != 0) fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "074284A71A4E249F", Value = Name_TagID.ToString() });
            if (Text_TagID != 0) fs.Write(new FSItem('P') { Name = "Text", FieldType = "Long", FieldID = "0EC284A71D9DD826", Value = Text_TagID.ToString() });
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                byte[] data = File.ReadAllBytes(fileName);
                using (FileStringLoader sr = new FileStringLoader(data, prg))
                {
                    Load(sr);
                }
            }
        }

        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's 'E' or end of file and dispatches on FieldID. Unknown
        /// IDs fall through, so the next loop pass simply reads the next item. A known ID whose
        /// type does not match is skipped up to its own 'E'.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem fs = sr.Read();
                // The first 'E' seen ends this object, so a nested object's Load must consume its
                // own 'E' or the parent would stop early.
                if (fs.Mode == 'E') return;
                switch (fs.FieldID) //switch by field id teg
                {
                    case "31826FA7165422C5":
                        if (fs.FieldType == "Long")
                        {
                            if (!(fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5")) ID = fs.AsLong();
                            continue;
                        }
                        if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "31826FA7165422C5"))
                            do { fs = sr.Read(); } while (!((fs.Mode == 'E' && fs.FieldID == "31826FA7165422C5") || sr.EndFile));
                        continue;
                    case "1759FEC925AAF072":
                        if (fs.ListType == "List" && fs.FieldType == "Class" && fs.ClassID == "3B59FE6DC544EA69")
                        {
                            // If the count does not parse, TryParse leaves zero and the list comes
                            // out empty. The list is pre-filled with nulls so entries can be set
                            // by index; an early 'E' stops the loop and leaves the remaining slots
                            // null.
                            fs = sr.Read(); int.TryParse(fs.Value, out int lstcClassCntc);
                            AbItems = new List<clAbilityItem>(new clAbilityItem[lstcClassCntc]);
                            for (int i = 0; i < lstcClassCntc; i++)
                            {
                                fs = sr.Read(); if (fs.Mode == 'E' && fs.FieldID == "1759FEC925AAF072") break;
                                long StaticID = 0; uint hash = 0; clAbilityItem obj = null;
                                // Resolution order is a registered StaticID, then a hash already
                                // in sr.Objects, then a new object if the item opens one. Any
                                // other 'P' item becomes null, which covers "null" values and
                                // registered IDs that are not found.
                                if (!string.IsNullOrEmpty(fs.StaticID) && fs.StaticID != "0") long.TryParse(fs.StaticID, out StaticID);
                                if (StaticID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticID)) obj = (clAbilityItem)ClassCreator.StaticObjects[StaticID];
                                else
                                {
                                    if (!string.IsNullOrEmpty(fs.Hash) && fs.Hash != "0") uint.TryParse(fs.Hash, out hash);
                                    if (hash != 0 && sr.Exists(hash)) obj = (clAbilityItem)sr.Objects[hash];
                                    else
                                    {
                                        if (fs.Mode == 'P') obj = null;
                                        else { obj = new clAbilityItem(); if (hash != 0) sr.Objects[hash] = obj; obj.Load(sr); }
                                    }
                                }
                                AbItems[i] = obj;
                            }
                        }
                        // After a full loop fs is still the last entry (a 'P', or the 'O' whose
                        // body was already loaded), not the list's 'E'. This skip therefore reads
                        // up to and including that 'E'. It also discards the whole list when the
                        // header's type check failed.
                        if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "1759FEC925AAF072"))
                            do { fs = sr.Read(); } while (!((fs.Mode == 'E' && fs.FieldID == "1759FEC925AAF072") || sr.EndFile));
                        continue;
                    case "074284A71A4E249F":
                        if (fs.FieldType == "Long")
                        {
                            if (!(fs.Mode == 'E' && fs.FieldID == "074284A71A4E249F")) Name_TagID = fs.AsLong();
                            continue;
                        }
                        if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "074284A71A4E249F"))
                            do { fs = sr.Read(); } while (!((fs.Mode == 'E' && fs.FieldID == "074284A71A4E249F") || sr.EndFile));
                        continue;
                    case "0EC284A71D9DD826":
                        if (fs.FieldType == "Long")
                        {
                            if (!(fs.Mode == 'E' && fs.FieldID == "0EC284A71D9DD826")) Text_TagID = fs.AsLong();
                            continue;
                        }
                        if (fs.Mode != 'E' || (fs.Mode == 'E' && fs.FieldID != "0EC284A71D9DD826"))
                            do { fs = sr.Read(); } while (!((fs.Mode == 'E' && fs.FieldID == "0EC284A71D9DD826") || sr.EndFile));
                        continue;
                }
            }
        }

        /// <summary>
        /// Applies LoadMod only when the "clQuestRules" object under the root has at least one
        /// field, and frees the root in every case.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RdItem = sr.RootObject.ReadObject("clQuestRules");
                    try
                    {
                        if (RdItem != null && RdItem.Fields != null && RdItem.Fields.Count > 0)
                        {
                            LoadMod(RdItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Merges instead of replacing: only keys that are present change. Each AbItems entry with
        /// a nonzero StaticObjectID updates the existing item with that Static_ObjectID, or else is
        /// created, appended and registered. Entries without an ID are ignored, and existing items
        /// not named stay as they are.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr == null) return;

			Int64 StaticObjectID = 0;
			ReadItem rlc = null;

			if (sr.Exists("ID")) { ID = sr.ReadInt64("ID"); }

			if ((rlc = sr.ReadObject("AbItems")) != null) {
				foreach (var li in rlc.Fields) {
					StaticObjectID = 0;
					if (li.Value.Exists("StaticObjectID")) StaticObjectID = li.Value.ReadInt64("StaticObjectID");
					if(StaticObjectID != 0)
					{
						clAbilityItem obj = null;
						// The loop throws if AbItems is null.
						foreach( var itm in AbItems)
						{
							if(itm != null && itm.Static_ObjectID == StaticObjectID)
							{
								obj = itm;
								break;
							}
						}
						
						if( obj != null)
						{
							obj.LoadMod( li.Value);
						}else{
							if (sr.Exists("AbItems"))
							{
								obj = new clAbilityItem();
								obj.LoadMod( li.Value);
								AbItems.Add( obj);
								if (li.Value.Exists("StaticObjectID"))
								{
									// A newly added item is registered in both StaticObjects and
									// AllStaticObjects under its ID, so later loads can resolve
									// references to it.
									obj.clAbilityItem_ObjectID = li.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[obj.clAbilityItem_ObjectID] = obj;
									ClassCreator.AllStaticObjects[obj.clAbilityItem_ObjectID] = obj;
								}
							}
						}
					}
				}
			}
			if (sr.Exists("Name")) { Name_TagID = sr.ReadInt64("Name"); }
			if (sr.Exists("Text")) { Text_TagID = sr.ReadInt64("Text"); }
        }

        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RdItem = sr.RootObject.ReadObject("clQuestRules");
                    try
                    {
                        if (RdItem != null && RdItem.Fields != null && RdItem.Fields.Count > 0)
                        {
                            InitMod(RdItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally { sr.RootObject.Free(); }
                }
            }
        }

        /// <summary>
        /// Only forwards data to existing items that match by StaticObjectID. No items are created
        /// and none of this object's own fields change.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr == null) return;

			Int64 StaticObjectID = 0;
			ReadItem rlc = null;

			if ((rlc = sr.ReadObject("AbItems")) != null) {
				foreach (var li in rlc.Fields) {
					StaticObjectID = 0;
					if (li.Value.Exists("StaticObjectID")) StaticObjectID = li.Value.ReadInt64("StaticObjectID");
					if(StaticObjectID != 0)
					{
						clAbilityItem obj = null;
						foreach( var itm in AbItems)
						{
							if(itm != null && itm.Static_ObjectID == StaticObjectID)
							{
								obj = itm;
								break;
							}
						}

						if( obj != null)
						{
							obj.InitMod( li.Value);
						}
					}
				}
			}
        }

        public override string Serialize(string tag_name)
        {
            // An empty tag defaults to the class name, matching the default in Deserialize.
            if (tag_name == "") tag_name = "clQuestRules";
            using (GStringWriter sw = new GStringWriter())
            {
                Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes ClassID first, and Deserialize skips field loading if it does not match. Null
        /// entries write nothing but are still counted, so they come back as null. Unlike Save,
        /// Name and Text are written even when zero.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            if (tag_name == "") tag_name = "clQuestRules";
            if (sw == null) sw = new GStringWriter();
            sw.WriteObject(tag_name);
            sw.WriteField("ClassID", 2180451022579499996);
            sw.WriteField("ID", ID);
            if (AbItems != null)
            {
                sw.WriteObject("AbItems");
                sw.WriteField("Count", AbItems.Count);
                for (int index = 0; index < AbItems.Count; index++)
                {
                    if (AbItems[index] != null)
                    {
                        if (AbItems[index].clAbilityItem_ObjectID != 0)
                        {
                            sw.WriteField("AbItems[" + index + "].ObjectID", AbItems[index].clAbilityItem_ObjectID);
                        }
                        else
                        {
                            // The hash is written for every unregistered entry, but the body only
                            // on first occurrence; sw.ObjSet spans the whole write, so repeats
                            // anywhere in it become hash-only.
                            sw.WriteField("AbItems[" + index + "].Hash", AbItems[index].GetHashCode());
                            if (!sw.ObjSet.Contains(AbItems[index].GetHashCode()))
                            {
                                AbItems[index].Serialize(sw, "AbItems["+index+"]");
                                sw.ObjSet.Add(AbItems[index].GetHashCode());
                            }
                        }
                    }
                }
                sw.WriteEndObject("AbItems");
            }
            sw.WriteField("Name", Name_TagID);
            sw.WriteField("Text", Text_TagID);
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Returns null when the root or the tagged object is missing or has no fields. A ClassID
        /// mismatch still returns a new object, with every field left at its default.
        /// </summary>
        public static clQuestRules Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "") tag_name = "clQuestRules";
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    ReadItem RdItem = sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (RdItem != null && RdItem.Fields != null && RdItem.Fields.Count > 0)
                        {
                            clQuestRules _out = new clQuestRules();
                            Int64 ClassID = RdItem.ReadInt64("ClassID");
                            if (ClassID == 2180451022579499996) _out.Deserialize(RdItem, isStatic);
                            return _out;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally { sr.RootObject.Free(); }
                }
            }
            return null;
        }

        /// <summary>
        /// AbItems is reset to an empty list even when sr is null. With isStatic set, a stored
        /// StaticObjectID becomes this object's ID and is added to AllStaticObjects unless it is
        /// already there; StaticObjects is not touched.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
			AbItems = new List<clAbilityItem>();			
            if (sr != null)
            {
                int hash_id = 0;
				Int64 StaticObjectID = 0;
				ReadItem ri_tmp = null;
				
				// The non-short-circuit & means Exists runs even when isStatic is false.
				if ( sr.Exists("StaticObjectID") & isStatic ) 
				{ 
					clQuestRules_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clQuestRules_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clQuestRules_ObjectID)) ClassCreator.AllStaticObjects[clQuestRules_ObjectID] = this;
				}
				ID = sr.ReadInt64("ID");
				if ((ri_tmp = sr.ReadObject("AbItems")) != null) { 
					int len_tmp = ri_tmp.ReadInt32("Count");
					// Pre-filled with nulls; an index that has neither key stays null, which is
					// how Serialize represents a null entry.
					AbItems = new List<clAbilityItem>(new clAbilityItem[len_tmp]);
					for(int i = 0; i < len_tmp; i++) 
					{
						if (ri_tmp.Exists("AbItems[" + i + "].ObjectID"))
						{
							StaticObjectID = ri_tmp.ReadInt64("AbItems[" + i + "].ObjectID");
							if (StaticObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(StaticObjectID)) AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[StaticObjectID];
						}
						else if (ri_tmp.Exists("AbItems[" + i + "]") || ri_tmp.Exists("AbItems[" + i + "].Hash"))
						{
							// Hashes are looked up in the StringReader shared by all ReadItems, so
							// an item repeated anywhere in the text resolves to the instance
							// created first.
							hash_id = ri_tmp.ReadInt32("AbItems[" + i + "].Hash");
							if (hash_id != 0 && ri_tmp.StringReader.Exists(hash_id))
							{
								AbItems[i] = (clAbilityItem)ri_tmp.StringReader.Objects[hash_id];
							}else{ 								
								AbItems[i] = new clAbilityItem();
								ReadItem rli_tmp = ri_tmp.ReadObject("AbItems[" + i + "]");
								AbItems[i].Deserialize(rli_tmp, isStatic);
								// Stored only after the item is fully read, and only for a nonzero
								// hash.
								if (hash_id != 0) ri_tmp.StringReader.Objects[hash_id] = AbItems[i];
							}
						}
					}
				}
				Name_TagID = sr.ReadInt64("Name");
				Text_TagID = sr.ReadInt64("Text");
            }
        }

        /// <summary>
        /// Signature of the version-safe field readers: each reads one field's value from br into
        /// obj.
        /// </summary>
        delegate void DReadclQuestRulesField(GBufferReader br, clQuestRules obj);
    }
}
