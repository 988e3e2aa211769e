/*
 * A wound record holds a strength level, a damage amount and an optional condition reference, and
 * maps the strength to one of three shared torso-injury conditions. It persists itself in four
 * formats: a plain binary stream, a version-safe binary stream with per-field headers, a tagged
 * item stream written by FileStringSaver and read by FileStringLoader, and a text form through
 * GStringWriter/GStringReader that also feeds LoadMod and InitMod. In every format the Type
 * reference is written as a static object ID, as a back-reference to an object already written, or
 * inline the first time it is seen. Each reader must consume fields in the order its matching
 * writer produced them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
    // 
    // Тяжелое ранение
    // 

	public	class clWound : ISerializeBin 
	{
        /// <summary>
        /// Raised only by the parameterless constructor, so objects built by the copy constructor
        /// or Clone never trigger it.
        /// </summary>
        public	static	Action<clWound> OnObjectCreated;
        //
        // Это поле сериализуется как int64
        //
        public	long	clWound_ObjectID;
        /// <summary>
        /// Built once in the static constructor and consulted by DeserializeFieldVersionSafe; each
        /// handler is stored under two keys so a record can match by either header string.
        /// </summary>
        private	static	Dictionary<string,DReadclWoundField> ReadField;

	public	eWoundStrength	Wound;

		int	hashID;

        /// <summary>
        /// None gives null; any value outside the four cases, such as a bad integer cast when
        /// reading a stream, throws ArgumentOutOfRangeException.
        /// </summary>
        public clConditionType GetWound()
        {
            switch (Wound)
            {
                case eWoundStrength.None:
                    return null;
                case eWoundStrength.Light:
                    return GameData.Conditions_Obj.LightInjuryTorso;
                case eWoundStrength.Normal:
                    return GameData.Conditions_Obj.InjuryTorso;
                case eWoundStrength.Serious:
                    return GameData.Conditions_Obj.SeriousInjuryTorso;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public	string EditorObjectName { get; set; }

        public long Static_ObjectID
        { get {     return clWound_ObjectID;    } }		

        //
        // Статический конструктор
        //
        static	clWound()
        {
            ReadField = new Dictionary<string, DReadclWoundField>();
            // The numeric-pair hash is the key SerializeBinVersionSafe writes first in each field
            // header, and the name-pair hash is the key it writes second.
            ReadField[Utils.GetHash("Wound","eWoundStrength")] = ReadField[Utils.GetHash(1440076670005817755, 4320110648614043647)] = (GBufferReader br, clWound obj) =>
            { obj.Wound = ((eWoundStrength)br.ReadInt32());    };
            ReadField[Utils.GetHash("Damage","int")] = ReadField[Utils.GetHash(1661882320653348096, 1)] = (GBufferReader br, clWound obj) =>
            { obj.Damage = br.ReadInt32();    };
            // Marker -1 means null. Marker -2 is followed by an int64 static ID; an ID of 0 or one
            // not in StaticObjects gives null. Any other value is an object ID: reuse the object
            // if this reader already holds it, otherwise read a class name, create the object, and
            // register it before reading its fields, so nested back-references resolve.
            ReadField[Utils.GetHash("Type","clConditionType")] = ReadField[Utils.GetHash(525566429966802469, 4990679061932117451)] = (GBufferReader br, clWound obj) =>
            {int tipId = 0; tipId = br.ReadInt32(); if( tipId == -1) obj.Type = null; else
                            if(tipId == -2)
                            {
                                long objId = br.ReadInt64();
                                 if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) 
                                   obj.Type = (clConditionType)ClassCreator.StaticObjects[objId]; else obj.Type = null;
                            }
                            else if(br.ContainReadObject(tipId)) obj.Type = (clConditionType)br.GetReadObject(tipId);
                            else { obj.Type = ClassCreator.Create(br.ReadString()) as clConditionType; if(obj.Type != null){br.AddToReadObject(tipId, obj.Type);obj.Type.DeserializeBinVersionSafe(br);}}    
            };
        }

	/// <summary>
	/// A value of 0 means unassigned; a fresh ClassCreator.NewHash is stored on first access, which
	/// covers copies made by the copy constructor, since that constructor never sets hashID.
	/// </summary>
	public	int HashID
		{
			get
			{
				if (hashID == 0)
				Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

    	public	clWound PrototypeObject = null;

	public	int	Damage = 0;


    /// <summary>
    ///// Тип дебафа, если null - условия нет
    /// </summary>

	public	clConditionType	Type	= null;

	public	clWound() 
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null) OnObjectCreated(this);
		}

	public	virtual void GetFieldList(List<object> list, bool goInDeep = false) 
		{
		}

	public	virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false) 
		{
		}


		~	clWound() 
			{
			}

	/// <summary>
	/// Shallow copy: Type is shared with the source, not duplicated. A null argument leaves this
	/// object unchanged.
	/// </summary>
	public	void CopyFrom(clWound obj)
		{
			if (obj == null) return;
			Wound	=	obj.Wound;
			Damage	=	obj.Damage;
			Type	=	obj.Type;
		}


	/// <summary>
	/// Does not assign hashID or raise OnObjectCreated. Type is copied by reference, so the copy
	/// and the source share one condition object.
	/// </summary>
	public	clWound(clWound obj)
		{
			if (obj == null) return;
			Wound	=	obj.Wound;
			Damage	=	obj.Damage;
            if (obj.Type != null) 
			{ 
				if (ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) 
					{
						Type = obj.Type;
					}
					else 
					{
						Type	=	obj.Type;
					}
			}
			else 
				Type	=	null;
		}

	/// <summary>
	/// Type is cleared in place rather than set to null, so every other holder of the same
	/// condition object sees the reset.
	/// </summary>
	public	void Clear()
		{
			Wound	=	eWoundStrength.None ;
			Damage	=	0 ;
			if (Type != null) Type.Clear();

        }

	/// <summary>
	/// Shallow like the copy constructor, so the clone shares its Type with this object.
	/// </summary>
	public	clWound	Clone()
		{
			return new clWound(this);
		}

    public	void	SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBin());
		}

		public	void	SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBin()));
		}

	/// <summary>
	/// The result starts with the class name string, which DeserializeBin(byte[]) skips before
	/// reading fields.
	/// </summary>
	public	byte[] SerializeBin()
		{
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
		}

		public	byte[] SerializeBinZip()
		{
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
		}

	/// <summary>
	/// Layout: class name, Wound as int, Damage as int, then the Type block. For Type: null writes
	/// -1; a static condition with ID 42 writes -2 followed by 42 as int64; otherwise its HashID is
	/// written, and the full object follows only the first time this writer sees that ID.
	/// </summary>
	public	void	SerializeBin(GBufferWriter bw)
		{
            bw.Write("clWound");

			    	bw.Write((int)Wound);

			    	bw.Write(Damage);

			    	if(Type == null) bw.Write(-1);
						else if(Type.Static_ObjectID != 0)
						{
						    bw.Write(-2);
						    bw.Write(Type.Static_ObjectID);
						}
						else
						{
							// The ID is written even when the object was already saved, so the
							// reader can resolve it through its read-object table.
							var objectID = Type.HashID;
						    bw.Write(objectID);
						
						    if(!bw.ContainSavedObject(objectID))
						    {
						    bw.AddToSaveObject(objectID);
						    Type.SerializeBin(bw);
						}}



        }

//
// Функции с VersionSafe позволяют безопасно сохранять/восстанавливать объекты даже после внутренних изменений (сериализуется имя поля, тип, размер)
//

    public	void	SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName,SerializeBinVersionSafe());
		}

		public	void	SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName,Utils.CompressData(SerializeBinVersionSafe()));
		}


	public	byte[] SerializeBinVersionSafe()
		{
            using (GBufferWriter bw = new GBufferWriter())
            {
				SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
		}

		public	byte[] SerializeBinVersionSafeZip()
		{
            using (GBufferWriter bw = new GBufferWriter())
            {
				SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
		}


	/// <summary>
	/// Layout: class name, then a field count that must equal the number of records below (3),
	/// because the reader loops exactly that many times. Each record holds two key strings, an int
	/// slot and the value. The slot is back-patched with the writer position after the value. For
	/// example, if the slot is at 20 and the value ends at 28, then 28 is written into the slot and
	/// the writer returns to 28.
	/// </summary>
	public	void	SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clWound");
			bw.Write(3);


			    	bw.Write(Utils.GetHash(1440076670005817755L, 4320110648614043647L));
		    		bw.Write(Utils.GetHash("Wound","eWoundStrength"));
                    int pos_bw4 = bw.Position;
		    		bw.Write(pos_bw4);
		    		bw.Write((int)Wound);
                    int currPos_bw4 = bw.Position;
                    bw.Position = pos_bw4;
                    bw.Write(currPos_bw4);
                    bw.Position = currPos_bw4;
			    	bw.Write(Utils.GetHash(1661882320653348096L, 1L));
		    		bw.Write(Utils.GetHash("Damage","int"));
                    pos_bw4 = bw.Position;
		    		bw.Write(pos_bw4);
		    		bw.Write(Damage);
                    currPos_bw4 = bw.Position;
                    bw.Position = pos_bw4;
                    bw.Write(currPos_bw4);
                    bw.Position = currPos_bw4;
			    	bw.Write(Utils.GetHash(525566429966802469L, 4990679061932117451L));
		    		bw.Write(Utils.GetHash("Type","clConditionType"));
                    pos_bw4 = bw.Position;
		    		bw.Write(pos_bw4);
		    		// A nested condition is written with its own version-safe layout, and the
		    		// patched end position covers all of it, so a reader that does not recognise
		    		// this field can jump past the whole object.
		    		if(Type == null) bw.Write(-1);
						else if(Type.Static_ObjectID != 0)
						{
						    bw.Write(-2);
						    bw.Write(Type.Static_ObjectID);
						}
						else
						{
							var objectID = Type.HashID;
						    bw.Write(objectID);
						
						    if(!bw.ContainSavedObject(objectID))
						    {
						    bw.AddToSaveObject(objectID);
						    Type.SerializeBinVersionSafe(bw);
						}}
                    currPos_bw4 = bw.Position;
                    bw.Position = pos_bw4;
                    bw.Write(currPos_bw4);
                    bw.Position = currPos_bw4;


		}

	/// <summary>
	/// A missing file is silently ignored and the object keeps its current values.
	/// </summary>
	public	void	DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(File.ReadAllBytes(fileName));
		}

		public	void	DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}


	/// <summary>
	/// Skips the leading class name, which SerializeBin(GBufferWriter) writes first.
	/// </summary>
	public	void DeserializeBin(byte[] data)
		{
	        using (GBufferReader br = new GBufferReader(data, 0))
	        {
	            br.ReadString();
	            DeserializeBin(br);
            }
		}

		public	void DeserializeBinZip(byte[] data)
		{
            byte[] data1 = Utils.DecompressData(data);
	        using (GBufferReader br = new GBufferReader(data1, 0))
	        {
	            br.ReadString();
	            DeserializeBin(br);
            }
		}

	/// <summary>
	/// Expects the reader to be positioned just after the class name and reads the fields in the
	/// order SerializeBin writes them. A nested condition read here uses the plain format, while
	/// the ReadField handler uses the version-safe one.
	/// </summary>
	public	void DeserializeBin(GBufferReader br)
		{
				int tipId = 0;


    	Wound = ((eWoundStrength)br.ReadInt32());

    	Damage = br.ReadInt32();

    	 tipId = br.ReadInt32(); if( tipId == -1) Type = null; else
						if(tipId == -2)
						{
							long objId = br.ReadInt64();
							 if(objId != 0 && ClassCreator.StaticObjects.ContainsKey(objId)) 
							   Type = (clConditionType)ClassCreator.StaticObjects[objId]; else Type = null;
						}
						else if(br.ContainReadObject(tipId)) Type = (clConditionType)br.GetReadObject(tipId);
						else { Type = ClassCreator.Create(br.ReadString()) as clConditionType; if(Type != null){br.AddToReadObject(tipId, Type);Type.DeserializeBin(br);}}



        }

    	/// <summary>
    	/// Expects data to begin with the class name, as produced by SerializeBin().
    	/// </summary>
    	public	static	clWound	DeserializeObject(byte[] data)
		{
	        using (GBufferReader br = new GBufferReader(data, 0))
	        {
			br.ReadString();
			return	DeserializeObject(br);
            }
		}

	/// <summary>
	/// Builds through the parameterless constructor, so OnObjectCreated fires before any field is
	/// read.
	/// </summary>
	public	static	clWound	DeserializeObject(GBufferReader br)
		{
		clWound obj = new clWound();
		obj.DeserializeBin(br);
		return	obj;
		}


		delegate	void	DReadclWoundField(GBufferReader br, clWound obj);


	/// <summary>
	/// Returns true when every record is read without an exception. On an exception it logs the
	/// message to Error and returns false; fields read before the failure keep their new values.
	/// </summary>
	public	bool	DeserializeBinVersionSafe(GBufferReader br)
		{
			bool isError = true;
		try 
		{
			int fldCount = br.ReadInt32();
			for(int ii=0; ii<fldCount; ii++) 
			{
				DeserializeFieldVersionSafe(br);
			}
		}
		catch (Exception e)
		{
			isError = false;
			Error.AddError(e.Message,"");
		}	
		return	isError;
		}

		/// <summary>
		/// First tries the numeric-pair key, then the name-pair key. If neither is known, it moves
		/// the reader to size, the end position patched in by the writer; for example, a slot
		/// holding 28 resumes reading at 28. When a handler runs, size is not used, so the handler
		/// must consume exactly the field's value.
		/// </summary>
		private	void	DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashID = br.ReadString();
			string hashName = br.ReadString();
			int size = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
			{
			ReadField[hashID](br, this);
			}
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clWound."+hashName+" not found. Try load by hashName...","");
				if(ReadField.ContainsKey(hashName))
				{
				ReadField[hashName](br, this);
				}
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clWound."+hashName+" not found. Goto next field.","");
					br.Position = size;
					return;
				}
			}
		}

	/// <summary>
	/// A missing file is ignored. The byte-array overload skips the class name before reading the
	/// field count.
	/// </summary>
	public	void	DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}

		public	void	DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName)) DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}

	public	void DeserializeBinVersionSafe(byte[] data)
		{
	        using (GBufferReader br = new GBufferReader(data, 0))
	        {
	            br.ReadString();
	            DeserializeBinVersionSafe(br);
            }
		}

		public	void DeserializeBinVersionSafeZip(byte[] data)
		{
            byte[] dData = Utils.DecompressData(data);
	        using (GBufferReader br = new GBufferReader(dData, 0))
	        {
	            br.ReadString();
	            DeserializeBinVersionSafe(br);
            }
		}

    	public	static	clWound	DeserializeObjectVersionSafe(byte[] data)
		{
	        using (GBufferReader br = new GBufferReader(data, 0))
	        {
			br.ReadString();
			return	DeserializeObjectVersionSafe(br);
            }
		}

	public	static	clWound	DeserializeObjectVersionSafe(GBufferReader br)
		{
		clWound obj = new clWound();
		obj.DeserializeBinVersionSafe(br);
		return	obj;
		}



		/// <summary>
		/// Adds to pc the number of items Save will produce: one each for the opening and closing
		/// items, one per non-default field, and the nested condition's own items the first time
		/// its GetHashCode enters pc.ObjSet. For example, Wound None, Damage 5 and a static Type
		/// give two direct MaxValue increments and two IncMax(1) calls.
		/// </summary>
		public	void	CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue += 1;

			    	if(Wound != eWoundStrength.None ) pc.IncMax(1);


			    	if(Damage != 0) pc.IncMax(1);


			    	if(Type != null)
			    	if(Type.clConditionType_ObjectID  != 0)
					pc.IncMax(1);
			    	else
    				{
					    if(!pc.ObjSet.Contains(Type.GetHashCode()))
						{
							pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
						}
						else pc.IncMax(1);
					}


			pc.MaxValue += 1;

		}

	/// <summary>
	/// The whole item stream is built in memory and written to the file at the end; SaveStr instead
	/// gives the file name to the saver.
	/// </summary>
	public	void Save(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);

			byte[] data = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
            {
			Save(fs, "clWound", "731030E6300B6314", ((uint)GetHashCode()).ToString());
			data = fs.ToArray();
			}

			File.WriteAllBytes(fileName, data);
		}

	public	void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if(prg != null) CalcMaxSize(prg);

			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
			Save(fs, "clWound", "731030E6300B6314", ((uint)GetHashCode()).ToString());
			}
		}


	/// <summary>
	/// Writes an 'O' item, a 'P' item only for Wound other than None and Damage other than 0, the
	/// Type entry, and a closing 'E' item that ends Load's loop. Because defaults are omitted and
	/// Load does not reset, loading into an object whose Damage is 7 from a record saved with
	/// Damage 0 leaves Damage at 7.
	/// </summary>
	public	void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
		{
			if(objID != "") fs.Write(new FSItem('O') {Name = objName, FieldType = "Class", ClassID = "731030E6300B6314", FieldID = objID, KeyValue = key, Hash = objHash}); else fs.Write(new FSItem('O') {Name = objName, KeyValue = key, Hash = objHash});


			    	if(Wound != eWoundStrength.None ) fs.Write(new FSItem('P') {Name = "Wound", FieldID = "13FC2E19FD06319B", FieldType = "Enum", ClassID = "3BF41DBEF905BFFF", Value = Wound.ToString()});


			    	if(Damage != 0) fs.Write(new FSItem('P') {Name = "Damage", FieldType = "Int", FieldID = "1710312A650B6D00", Value = Damage.ToString()});


			    	if(Type != null)
			    	if(Type.clConditionType_ObjectID  != 0)
					fs.Write(new FSItem('P') {Name = "Type", ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "074B2FE22C0A9E25", StaticID = Type.clConditionType_ObjectID.ToString()});
			    	else
					{
					    // A condition already in fs.ObjSet is written as a 'P' item carrying only
					    // its hash, which Load resolves through sr.Objects.
					    if(!fs.ObjSet.Contains(Type.GetHashCode()))
					    {
							fs.ObjSet.Add(Type.GetHashCode());
							Type.Save(fs, "Type", "074B2FE22C0A9E25", ((uint)Type.GetHashCode()).ToString());
						}
						else fs.Write(new FSItem('P') {Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "4542742A42718DCB", FieldType = "Class", FieldID = "074B2FE22C0A9E25"});


				}


			fs.Write( new FSItem('E') {Name = objName, FieldID = objID});
		}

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

        public	void LoadStr(string fileName, ProgressCalc prg = null)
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
        /// Reads items until an 'E' item or the end of the stream and dispatches on FieldID;
        /// unknown IDs are ignored. When FieldType or ClassID do not match, it skips items up to
        /// the 'E' carrying that FieldID, which passes over an unexpected nested object. The
        /// continue statements resume the while loop, not the switch.
        /// </summary>
        public	void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                FSItem item = sr.Read();

                if (item.Mode == 'E') return;

                switch (item.FieldID)
                {
                  case "13FC2E19FD06319B":
		      		{ 
		      		FSItem fsi = item;
				    				if (item.FieldType == "Enum"  && item.ClassID=="3BF41DBEF905BFFF")
							{
								if (fsi.Mode == 'E' && fsi.FieldID == "13FC2E19FD06319B") continue;
								eWoundStrength val = eWoundStrength.None;
								// An empty value keeps None; unparsable text gives TryParse's
								// failure result, the enum's zero value.
								if(!String.IsNullOrEmpty(fsi.Value)) Enum.TryParse(fsi.Value, out val);
                        	    Wound = val;
							}else
							{
							do fsi = sr.Read();
							while((fsi.Mode != 'E' || fsi.FieldID != "13FC2E19FD06319B") && !sr.EndFile);
							}
					}
              		break;
                  case "1710312A650B6D00":
		      		{ 
		      		FSItem fsi = item;
				  			if (item.FieldType == "Int")
							{
								if (fsi.Mode == 'E' && fsi.FieldID == "1710312A650B6D00") continue;

								Damage = fsi.AsInt();
							}else
							{
							do fsi = sr.Read();
							while((fsi.Mode != 'E' || fsi.FieldID != "1710312A650B6D00") && !sr.EndFile);
							}
					}
              		break;
                  case "074B2FE22C0A9E25":
		      		{ 
		      		FSItem fsi = item;
				    				if (item.FieldType == "Class"  && item.ClassID=="4542742A42718DCB")
							{
								if (fsi.Mode == 'E' && fsi.FieldID == "074B2FE22C0A9E25") continue;
							    long objID = 0;
							    uint hash = 0;
							    clConditionType obj = null;
							
							    // Resolution order: static ID in StaticObjects, then a hash
							    // already present in sr.Objects, then a new object, created only
							    // when the item opens a nested object rather than being a 'P'
							    // reference. An unknown 'P' reference leaves Type null.
							    if(!String.IsNullOrEmpty(fsi.StaticID) && fsi.StaticID != "0") Int64.TryParse(fsi.StaticID, out objID);
							    if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) 
							    	obj = (clConditionType)ClassCreator.StaticObjects[objID];
							    else
							    {
							    if(!String.IsNullOrEmpty(fsi.Hash) && fsi.Hash != "0") UInt32.TryParse(fsi.Hash, out hash);
							    if(hash != 0 && sr.Exists(hash))
							        obj = (clConditionType)sr.Objects[hash];
							    else
							    {
							    if(fsi.Mode != 'P')
							    {
								obj = new clConditionType();
							    // Registered before obj.Load consumes the nested items through its
							    // own 'E', so references back to it inside that object resolve.
							    if(hash != 0) sr.Objects[hash] = obj;
							    obj.Load(sr);
							    }}}
                        	    Type = obj;
							}else
							{
							do fsi = sr.Read();
							while((fsi.Mode != 'E' || fsi.FieldID != "074B2FE22C0A9E25") && !sr.EndFile);
							}
					}
              		break;
                }
            }
        }


		/// <summary>
		/// Applies the "clWound" object found under the root only when it has fields. The root is
		/// freed in the finally block even when LoadMod throws.
		/// </summary>
		public	void		LoadMod(string data)
		{
			using (GStringReader mainSR = new GStringReader(data))
			{
				if(mainSR.RootObject != null)
				{
			    	var item = mainSR.RootObject.ReadObject("clWound");
					try
					{
				        if(item != null && item.Fields != null && item.Fields.Count > 0 )
						{
							LoadMod(item);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						mainSR.RootObject.Free();
					}
				}
			}
		}

        /// <summary>
        /// Partial update: only fields present in sr change. A Type entry with ValueID is looked up
        /// in AllStaticObjects, and an unknown ID leaves Type unchanged. Without ValueID, the
        /// existing Type is edited in place and must be non-null.
        /// </summary>
        public void LoadMod(ReadItem sr)
        {
            if (sr == null) return;
            int objHash = 0;
			long objID = 0;
			ReadItem item = null;

			
		string fldStr = "";
		    	if(sr.Exists("Wound"))
		    	{
				eWoundStrength val = eWoundStrength.None;
				fldStr = sr.ReadString("Wound");
				if(!String.IsNullOrEmpty(fldStr)) Enum.TryParse(fldStr, out val); 
				Wound = val;
			}
		    	if(sr.Exists("Damage"))
		    	{
				Damage = sr.ReadInt32("Damage");
			}
		    	if(sr.Exists("Type"))
		    	{
				item = sr.ReadObject("Type");
    			if(item != null)
    			{
	                if (item.Exists("ValueID"))
	                {
	                    objID = item.ReadInt64("ValueID");
	                    if(objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) Type = (clConditionType)ClassCreator.AllStaticObjects[objID];
	                }					
	                else 
					{
						Type.LoadMod(item);
	                }
                }
			}
		}

		public	void		InitMod(string data)
		{
			using (GStringReader mainSR = new GStringReader(data))
			{
				if(mainSR.RootObject != null)
				{
			    	var item = mainSR.RootObject.ReadObject("clWound");
					try
					{
				        if(item != null && item.Fields != null && item.Fields.Count > 0 )
						{
							InitMod(item);
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						mainSR.RootObject.Free();
					}
				}
			}
		}

        /// <summary>
        /// Only resolves a static Type reference by ValueID; Wound and Damage are left untouched.
        /// </summary>
        public void InitMod(ReadItem sr)
        {
            if (sr == null) return;
            int objHash = 0;
			long objID = 0;
			ReadItem item = null;

			
		    	if(sr.Exists("Type"))
		    	{
				item = sr.ReadObject("Type");
    			if(item != null)
    			{
					if (item.Exists("ValueID"))
		            {
		                objID = item.ReadInt64("ValueID");
		                if(objID != 0 && ClassCreator.AllStaticObjects.ContainsKey(objID)) Type = (clConditionType)ClassCreator.AllStaticObjects[objID];
		            }
				}
			}
		}

		public	string Serialize(string tag_name)
		{
			if(tag_name == "") tag_name = "clWound";
			using (GStringWriter	sw = new GStringWriter())
			{
			Serialize(sw, tag_name);
			return sw.ToString();
			}
		}

		/// <summary>
		/// Writes the ClassID constant that Deserialize checks, writes Wound only when not None,
		/// and always writes Damage. A non-static Type always writes Type.Hash but writes its
		/// nested object only the first time that hash is seen; the hash is added to ObjSet after
		/// the nested write.
		/// </summary>
		public	void Serialize(GStringWriter sw, string tag_name)
		{
			if(tag_name == "") tag_name = "clWound";
			if(sw == null) sw = new GStringWriter();
			sw.WriteObject(tag_name);

			    sw.WriteField("ClassID", 8291180679195747092);

			    	if(Wound != eWoundStrength.None ) sw.WriteField("Wound", Wound.ToString());

			    	sw.WriteField("Damage", Damage);

			    	if(Type != null)
			    	if(Type.clConditionType_ObjectID  != 0)
					sw.WriteField("Type.ObjectID", Type.clConditionType_ObjectID);
			    	else
					{
						sw.WriteField("Type.Hash", Type.GetHashCode());

					    if(!sw.ObjSet.Contains(Type.GetHashCode()))
					    {
						Type.Serialize(sw, "Type");
							sw.ObjSet.Add(Type.GetHashCode());
						}
					}

			sw.WriteEndObject(tag_name);
			}


	/// <summary>
	/// Returns null when the root or the tagged object is missing or has no fields. When ClassID
	/// differs from the constant, it returns a default wound whose fields were not read.
	/// </summary>
	public	static	clWound Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if(tag_name == "") tag_name = "clWound";
			using (GStringReader mainSR = new GStringReader(data))
			{
				if(mainSR.RootObject != null)
				{
			    	var item = mainSR.RootObject.ReadObject(tag_name);
					try
					{
				        if(item != null && item.Fields != null && item.Fields.Count > 0 )
        				{
							var obj = new clWound();
			    			long classID = item.ReadInt64("ClassID");
							if(classID == 8291180679195747092 ) obj.Deserialize(item, isStatic);

			        		return obj;
						}
					}
					catch (Exception e)
					{
						throw e;
					}
					finally
					{
						mainSR.RootObject.Free();
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Type is reset to null first, so it stays null when no Type entry resolves. With
        /// isStatic, the StaticObjectID is registered in AllStaticObjects only if no object already
        /// holds that ID.
        /// </summary>
        public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Type = null;
			if(sr == null) return;
            int objHash = 0;
			long objID = 0;
		    	if(sr.Exists("StaticObjectID") & isStatic)
		    	{
			        clWound_ObjectID = sr.ReadInt64("StaticObjectID");
					if(clWound_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clWound_ObjectID)) ClassCreator.AllStaticObjects[clWound_ObjectID] = this;																				
				}
			string fldStr = "";		    	
			{
			eWoundStrength val = eWoundStrength.None;
			    // A missing Wound entry produces an empty string, which leaves Wound at None.
			    fldStr = sr.ReadString("Wound");
			if(!String.IsNullOrEmpty(fldStr)) Enum.TryParse(fldStr, out val); 
			Wound = val;
			}
			    Damage = sr.ReadInt32("Damage");
			    	if(sr.Exists("Type.ObjectID"))
			    	{
			    	    {
			    	        objID = sr.ReadInt64("Type.ObjectID");
			    	        // Static references are looked up in StaticObjects here, while LoadMod
			    	        // and InitMod use AllStaticObjects.
			    	        if(objID != 0 && ClassCreator.StaticObjects.ContainsKey(objID)) Type = (clConditionType)ClassCreator.StaticObjects[objID];
			    	    }
			    	}
			    	else if(sr.Exists("Type") || sr.Exists("Type.Hash"))
			    	{
			    	    {
			    	        // A hash already known to the shared StringReader reuses that object.
			    	        // Otherwise the nested "Type" object is deserialized into a new
			    	        // condition, which is registered under the hash only after its fields
			    	        // are read.
			    	        objHash = sr.ReadInt32("Type.Hash");
			    	        if(objHash != 0 && sr.StringReader.Exists(objHash))
			    	        {
			    	        	Type = (clConditionType)(sr.StringReader.Objects[objHash]);
			    	        }
			    	        else
			    	        {
								Type = new clConditionType();
								var item = sr.ReadObject("Type");
			    	            Type.Deserialize(item, isStatic);
			    	            if(objHash != 0) sr.StringReader.Objects[objHash] = Type;
			    	            }
			    	        }
			    	    }
			}
	}
}
