/*
 * Holds an icon entry with an ID, a list of clAbilityItem references and a tag id that resolves to
 * display text, and converts it to and from four forms: a plain binary stream, a binary stream of
 * keyed field records that tolerates unknown fields, a line-item format through
 * FileStringSaver/FileStringLoader, and a tagged string through GStringWriter/GStringReader. Each
 * format writes a non-null list item either as a static object id, looked up again in
 * ClassCreator.StaticObjects on read, or as a nested object written in full once and referred to
 * by hash afterwards, so a shared item comes back as one instance. The plain binary and line-item
 * readers must see fields in the order their writers emit them, while the version-safe reader
 * finds each field through the ReadField table built in the static constructor. LoadMod and
 * InitMod patch an existing object from a string, matching list items by static object id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;
namespace LogicEngine
{
/// <summary>
/// ID and AbItems are not declared here and come from BaseObject; this class adds the Text tag and
/// the conversion code for all three.
/// </summary>
public class clLogIcon : BaseObject, ISerializeBin
{
	/// <summary>
	/// Static hook run by the parameterless constructor; the copy constructor does not call it, so
	/// clones are not reported.
	/// </summary>
	public static Action<clLogIcon> OnObjectCreated = null;
	public override string ToString()
	{
		return string.IsNullOrEmpty(Text)?EditorObjectName:Text;
	}

	public override string EditorObjectName { get; set; }
	/// <summary>
	/// Set only by Deserialize when isStatic is true, and exposed through Static_ObjectID.
	/// </summary>
	public long clLogIcon_ObjectID;
	public override long Static_ObjectID
	{
		get { return clLogIcon_ObjectID; }
	}
	
	#region Func
	#region ReadField
	delegate void DReadclLogIconField(GBufferReader br, clLogIcon obj);
	/// <summary>
	/// Maps a field key from a version-safe stream to the reader for that field. Each field is
	/// stored under its hash-id key and under its name/type key, both pointing at the same
	/// delegate, so DeserializeFieldVersionSafe can fall back to the second key.
	/// </summary>
	private static Dictionary<string, DReadclLogIconField> ReadField = new Dictionary<string, DReadclLogIconField>();
	static clLogIcon()
	{
		DReadclLogIconField DAV;

		string sID;
		sID = Utils.GetHash("ID", "long");
		// DAV keeps the delegate so the same reader can be stored again under sID below.
		ReadField[Utils.GetHash(3567536618255688389L, 8)] = DAV = (GBufferReader br, clLogIcon obj) =>
			{
				obj.ID = br.ReadInt64();
			};
		ReadField[sID] = DAV;

		sID = Utils.GetHash("AbItems", "List<clAbilityItem>");
		ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = DAV = (GBufferReader br, clLogIcon obj) =>
			{
				int hashID=0;
				int length=0;
				{
					
					// A count of -1 means the list itself was null. Each item then starts with a
					// marker: -1 for null, -2 followed by a static object id, or any other value
					// as the object hash.
					length = br.ReadInt32();
					if (length==-1) obj.AbItems = null;
					else
					{
						obj.AbItems = new List<clAbilityItem>();
						for (int i = 0; i < length; i++)
						{
							hashID = br.ReadInt32();
							if(hashID==-1) obj.AbItems.Add((clAbilityItem)null);
							else if(hashID == -2)
							{
								long id=br.ReadInt64();
								// A static id that is zero or unknown in
								// ClassCreator.StaticObjects gives a null slot instead of an
								// error.
								if(id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
								else obj.AbItems.Add(null);
							}
							else
							{
								// The hash was seen earlier in this stream, so only the hash was
								// written; the instance read then is reused.
								if(br.ContainReadObject(hashID)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
								else
								{
									var read_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
									if(read_obj!=null)
									{
										// Registered before its body is read so a reference back
										// to this same hash inside it resolves to this instance.
										br.AddToReadObject(hashID, read_obj);
										// Nested items go through the version-safe reader,
										// matching SerializeBinVersionSafe on the writer side.
										read_obj.DeserializeBinVersionSafe(br);
									}
									obj.AbItems.Add(read_obj);
								}
							}
						}
					}
				}
			};
		ReadField[sID] = DAV;

		sID = Utils.GetHash("Text", "long");
		ReadField[Utils.GetHash(7796000259511878255L, 8)] = DAV = (GBufferReader br, clLogIcon obj) =>
			{
				obj.Text_TagID = br.ReadInt64();
			};
		ReadField[sID] = DAV;

	}
	#endregion ReadField
	#region Properties
	public DOnGetTagValue<clLogIcon> OnGetTag_Text = null;
	/// <summary>
	/// Key into TagValues; Text is looked up from it on every read and never stored.
	/// </summary>
	public long Text_TagID = 7796000259511878255L;
	public string Text
	{
		get
		{
			// When OnGetTag_Text is set, it receives this object and the looked-up value, and its
			// result is returned instead.
			return OnGetTag_Text==null ? TagValues.GetValue(Text_TagID) : OnGetTag_Text(this, TagValues.GetValue(Text_TagID));
		}
	}
	
	#endregion Properties
	public clLogIcon()
	{
	    //NormalConstructor
		if(OnObjectCreated!=null)OnObjectCreated(this);
	}

	#region GetFieldList
	/// <summary>
	/// goInDeep is not forwarded: the base always receives false here, while GetAbilityFieldList
	/// passes it on.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		
		base.GetFieldList(list, false);
	}
	#endregion GetFieldList

	#region GetAbilityFieldList
	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		
		base.GetAbilityFieldList(list, goInDeep);
	}
	#endregion GetAbilityFieldList

	~clLogIcon()
	{}
	public void CopyFrom(clLogIcon obj)
	{
		// Null input leaves this object unchanged. The list is assigned by reference, so both
		// objects share one AbItems list afterwards, and Text_TagID is not copied.
		if(obj == null) return;
		ID = obj.ID;
		AbItems = obj.AbItems;
	}

	public clLogIcon(clLogIcon obj)
	{
		if(obj == null) return;
		// The copy gets a fresh ID from Uin.NewUIN instead of the source's ID.
		ID = Uin.NewUIN;
		if(obj.AbItems != null)
		{
			AbItems = new List<clAbilityItem>();
			for(int i = 0; i < obj.AbItems.Count; i++)
			{
				if(obj.AbItems[i] != null)
				{
					// Items registered as static objects are shared by reference, and any other
					// item is deep-copied through the clAbilityItem copy constructor. Null slots
					// stay null, so indexes line up with the source.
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
		Text_TagID = obj.Text_TagID;
	}
	public override void Clear() //base class BaseObject
	{
		base.Clear();
	}

	public clLogIcon Clone()//with out override!!
	{
		return new clLogIcon(this);
	}
	/// <summary>
	/// The file helpers write or read the whole payload at once; the Zip variants compress or
	/// decompress the full byte array with Utils.
	/// </summary>
	public override void SerializeToBinFile(string fileName)
	{
		System.IO.File.WriteAllBytes(fileName, SerializeBin());
	}

	public override void SerializeToBinFileZip(string fileName)
	{
		System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	#region SerializeBin
	public override byte[] SerializeBin()
	{
		byte[] ret_data;
		using(GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			ret_data = bw.ToArray();
		}
		return ret_data;
	}

	public override byte[] SerializeBinZip()
	{
		byte[] ret_data;
		using(GBufferWriter bw = new GBufferWriter())
		{
			SerializeBin(bw);
			ret_data = Utils.CompressData(bw.ToArray());
		}
		return ret_data;
	}
	
	public override void SerializeBin(GBufferWriter bw)//virtual from BaseClass
	{
		// The layout is class sign, ID, AbItems, then Text_TagID, with no field keys, so
		// DeserializeBin must read in exactly this order.
		bw.Write("clLogIcon");//sign of class
		{
			bw.Write(ID);
		}
		// A count of -1 stands for a null list; an empty list writes 0.
		if(AbItems==null) bw.Write(-1);
		else
		{
			bw.Write((Int32)AbItems.Count);
			for(int i = 0; i < AbItems.Count; i++)
			{
				if(AbItems[i]==null) bw.Write(-1);
				else if(AbItems[i].Static_ObjectID!=0)
				{
					bw.Write(-2);
					bw.Write(AbItems[i].Static_ObjectID);
				}
				else
				{
					int hash = AbItems[i].HashID;
					bw.Write(hash);
					// The writer remembers which hashes it has written. The first occurrence
					// writes the hash and then the full object, and later ones write only the
					// hash.
					if(!bw.ContainSavedObject(hash))
					{
						bw.AddToSaveObject(hash);
						AbItems[i].SerializeBin(bw);
					}
				}
			}
		}
		bw.Write(Text_TagID);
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
		byte[] ret_data;
		using(GBufferWriter bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			ret_data = bw.ToArray();
		}
		return ret_data;
	}


	public override byte[] SerializeBinVersionSafeZip()
	{
		byte[] ret_data;
		using(GBufferWriter bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			ret_data = Utils.CompressData(bw.ToArray());
		}
		return ret_data;
	}
	
	public override void SerializeBinVersionSafe(GBufferWriter bw)//virtual from BaseClass
	{
		bw.Write("clLogIcon");//sign of class
		// The reader treats this Int32 as the number of field records that follow; three records
		// are written below.
		bw.Write(3);//version of class
		{
			int pos;
			int old_pos;
			// Each record holds a hash-id key string, a name/type key string, an Int32 slot and
			// then the value. The slot is first filled with its own offset and then overwritten
			// with the offset just past the value: for example, if the slot is at 40 and the value
			// ends at 52, 52 is written at 40. A reader that does not know the field jumps there.
			bw.Write(Utils.GetHash(3567536618255688389L, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(ID);
			old_pos = pos;
			pos = bw.Position;
			// Step back to the slot, write the end offset, then return to the end so the next
			// record follows it.
			bw.Position = old_pos;
			bw.Write(pos);
			bw.Position = pos;
		}
		{
			int pos;
			int old_pos;
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			pos = bw.Position;
			bw.Write(pos);
			if(AbItems==null) bw.Write(-1);
			else
			{
				bw.Write((Int32)AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++)
				{
					if(AbItems[i]==null) bw.Write(-1);
					else if(AbItems[i].Static_ObjectID!=0)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
                        int hash = AbItems[i].HashID;
					    bw.Write(hash);
					    if(!bw.ContainSavedObject(hash))
					    {
						    bw.AddToSaveObject(hash);
						    AbItems[i].SerializeBinVersionSafe(bw);
					    }
					}
				}
			}
			old_pos = pos;
			pos = bw.Position;
			bw.Position = old_pos;
			bw.Write(pos);
			bw.Position = pos;
		}
		{
			int pos;
			int old_pos;
			bw.Write(Utils.GetHash(7796000259511878255L, 8));
			bw.Write(Utils.GetHash("Text", "long"));
			pos = bw.Position;
			bw.Write(pos);
			bw.Write(Text_TagID);
			old_pos = pos;
			pos = bw.Position;
			bw.Position = old_pos;
			bw.Write(pos);
			bw.Position = pos;
		}

	}
#endregion SerializeBin

#region DeserializeBin
	
	/// <summary>
	/// A missing file is ignored and the object keeps its current values.
	/// </summary>
	public override void DeserializeFromBinFile(string fileName)
	{
		if(System.IO.File.Exists(fileName))
		{
			DeserializeBin(System.IO.File.ReadAllBytes(fileName));
		}
	}

	public override void DeserializeFromBinFileZip(string fileName)
	{
		if(System.IO.File.Exists(fileName))
		{
			DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
	}
	/// <summary>
	/// The class sign is read and discarded here. DeserializeBin(GBufferReader) expects the reader
	/// to be past it already, which is why nested items read their sign string themselves before
	/// ClassCreator builds them.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		using(GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}

	public override void DeserializeBinZip(byte[] data)
	{
		byte[] d = Utils.DecompressData(data);
		using(GBufferReader br = new GBufferReader(d, 0))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}

	public override void DeserializeBin(GBufferReader br)//virtual from BaseClass
	{
		int hashID=0;
		int length=0;
		{
			ID = br.ReadInt64();
		}
		{
			
			length = br.ReadInt32();
			if (length==-1) AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < length; i++)
				{
					hashID = br.ReadInt32();
					if(hashID==-1) AbItems.Add((clAbilityItem)null);
					else if(hashID == -2)
					{
						long id=br.ReadInt64();
						if(id!=0 && ClassCreator.StaticObjects.ContainsKey(id)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[id]);
						else AbItems.Add((clAbilityItem)null);
					}
					else
					{
						if(br.ContainReadObject(hashID)) AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
						else
						{
							var read_obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if(read_obj!=null)
							{
								br.AddToReadObject(hashID, read_obj);
								// Nested items use the plain reader here, unlike the version-safe
								// path.
								read_obj.DeserializeBin(br);
							}
							AbItems.Add(read_obj);
						}
					}
				}
			}
		}
		Text_TagID = br.ReadInt64();
	}

	public static clLogIcon DeserializeObject(byte[] data)
	{
		using(GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObject(br);
		}
	}
	public static clLogIcon DeserializeObject(GBufferReader br)
	{
		// The fresh instance fires OnObjectCreated before any data is read into it.
		clLogIcon obj = new clLogIcon();
		obj.DeserializeBin(br);
		return obj;
	}
	

	
	// DeserializeBinVersionSafe
	public override bool DeserializeBinVersionSafe(GBufferReader br)//virtual from BaseClass
	{
		// first_error stays true on success and becomes false if any read throws. The message goes
		// to Error, and fields read before the failure keep their new values.
		bool first_error = true;
		try
		{
		    int CntFielddb = br.ReadInt32();
		    for(int ifielddb=0;ifielddb< CntFielddb; ifielddb++)
		    {
		    	DeserializeFieldVersionSafe(br);
		    }
		}
		catch(Exception e)
		{
			first_error = false;
			Error.AddError(e.Message);
		}
		return first_error;
	}

	private void DeserializeFieldVersionSafe(GBufferReader br)
	{
		// hname is the hash-id key and name is the name/type key written by
		// SerializeBinVersionSafe; pos is the offset just past this field's value.
		string hname = br.ReadString();
		string name = br.ReadString();
		int pos = br.ReadInt32();
		if(ReadField.ContainsKey(hname))
			ReadField[hname](br,this);
		else
		{
			// If the hash key is unknown, the code logs and retries with the name key. If that
			// also misses, it logs again and skips the value by jumping to pos.
			Error.AddError("DeserializeBinVersionSafe: HashID clLogIcon." + name + " not found. Try load by hashName...");
			if(ReadField.ContainsKey(name))
				ReadField[name](br,this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashName clLogIcon." + name + " not found. Goto next field.");
				br.Position = pos;
			}
		}
	}

	public override void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if(System.IO.File.Exists(fileName))
		{
			DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
		}
	}

	public override void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if(System.IO.File.Exists(fileName))
		{
			DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
		}
	}
	public override void DeserializeBinVersionSafe(byte[] data)
	{
		using(GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}

	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		byte[] d = Utils.DecompressData(data);
		using(GBufferReader br = new GBufferReader(d, 0))
		{
			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	public static clLogIcon DeserializeObjectVersionSafe(byte[] data)
	{
		using(GBufferReader br = new GBufferReader(data, 0))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}
	public static clLogIcon DeserializeObjectVersionSafe(GBufferReader br)
	{
		clLogIcon obj = new clLogIcon();
		obj.DeserializeBinVersionSafe(br);
		return obj;
	}
#endregion DeserializeBin
	public override void CalcMaxSize(ProgressCalc pc)
	{
		// Counts progress steps for Save: one each for the start and end of this object, one per
		// non-zero scalar, and for the list its count, end markers and each item. Items without a
		// static id are tracked by GetHashCode in pc.ObjSet, so a shared item is expanded once and
		// counts as one step after that.
		pc.MaxValue++;
		{
			if(ID!=0) pc.IncMax(1);
		}
		if(AbItems != null)//Array
		{
			pc.IncMax(1);//count
		    pc.IncMax(1);//end
			for(int i = 0; i < AbItems.Count; i++)//Subclass or array
			{
				if(AbItems[i]==null) pc.IncMax(1);
				else if(AbItems[i].clAbilityItem_ObjectID!=0)
				{
					pc.IncMax(1);
				}
				else
				{
					if(!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
					{
						pc.ObjSet.Add(AbItems[i].GetHashCode());
						AbItems[i].CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
		pc.IncMax(1);//end
		}
		if(Text_TagID!=0) pc.IncMax(1);
		pc.MaxValue++;
	}
	public override void Save(string fileName, ProgressCalc prg = null)
	{
		// CalcMaxSize runs first so the progress maximum is known before writing starts.
		if(prg!=null) CalcMaxSize(prg);
		byte[] b =null;
		using(FileStringSaver fs = new FileStringSaver(prg))
		{
			Save(fs, "clLogIcon", "0E30F4D4000EFD69", ((uint)GetHashCode()).ToString(), "");
			b = fs.ToArray();
		}
		System.IO.File.WriteAllBytes(fileName, b);
	}
	public override void SaveStr(string fileName, ProgressCalc prg = null)
	{
		if(prg!=null) CalcMaxSize(prg);
		using(FileStringSaver fs = new FileStringSaver(fileName, prg))
		{
			Save(fs, "clLogIcon", "0E30F4D4000EFD69", ((uint)GetHashCode()).ToString(), "");
		}
	}

	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
	{
		// A non-empty objID makes the opening 'O' item carry FieldType, ClassID and FieldID.
		// Nested calls pass an empty objID and write only name, key and hash.
		if(objID!="")
			fs.Write(new FSItem('O'){Name=objName, FieldType="Class", ClassID="0E30F4D4000EFD69", FieldID=objID, KeyValue = key, Hash = objHash});
		else
			fs.Write(new FSItem('O'){Name=objName, KeyValue = key, Hash=objHash});
		// A zero ID and a zero Text_TagID are not written, so Load leaves those fields as they
		// were.
		if(ID!=0)
			fs.Write(new FSItem('P'){Name="ID",FieldType="Long",FieldID="31826FA7165422C5", Value = ID.ToString()});

		if(AbItems != null)
		{
			fs.Write(new FSItem('O'){Name="AbItems", FieldID="1759FEC925AAF072", ListType="List", FieldType="Class", ClassID="3B59FE6DC544EA69", Hash=((uint)AbItems.GetHashCode()).ToString()});
			fs.Write(new FSItem('P'){Name="Count", FieldType="Int",Value = AbItems.Count.ToString()});
			for(int i = 0; i < AbItems.Count; i++)
			{
				if(AbItems[i]!=null)
				{
					if(AbItems[i].clAbilityItem_ObjectID!=0)
						fs.Write(new FSItem('P'){Name="AbItems["+i+"]", StaticID=AbItems[i].clAbilityItem_ObjectID.ToString()});
					else
					{
						// fs.ObjSet tracks items across the whole save by GetHashCode. The first
						// occurrence is written in full with its hash, and later ones are written
						// as a 'P' item holding only the hash, which Load resolves through
						// sr.Objects.
						if(!fs.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							fs.ObjSet.Add(AbItems[i].GetHashCode());
							AbItems[i].Save(fs, "AbItems["+i+"]", "", ((uint)AbItems[i].GetHashCode()).ToString());
						}
						else
							fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
					}
				}
				else
					fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Value="null"});
			}
			fs.Write(new FSItem('E'){Name="AbItems", FieldID="1759FEC925AAF072"});
		}
		if(Text_TagID!=0)
			fs.Write(new FSItem('P'){Name="Text",FieldType="Long",FieldID="6C30F4EE590F026F", Value = Text_TagID.ToString()});
		fs.Write(new FSItem('E'){Name=objName, FieldID=objID});
	}


	public override void Load(string fileName, ProgressCalc prg = null)
	{
		if(File.Exists(fileName))
		{
			byte[] b = File.ReadAllBytes(fileName);
			using(FileStringLoader fs = new FileStringLoader(b, prg))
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
		// Reads items until the first 'E', which closes this object, or the end of the file; items
		// with an unknown FieldID are passed over one at a time.
		while(!sr.EndFile)
		{
			FSItem item = sr.Read();
			if(item.Mode == 'E') 
			{
				return;
			}
			switch(item.FieldID)
			{
				case "31826FA7165422C5":
				{
					// A field whose FieldType is not Long is skipped by reading forward to its own
					// 'E' item or the end of the file.
					var item31826FA7165422C5 = (item.FieldType == "Long" ? !(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") : false);
					if(!item31826FA7165422C5)
					{
						if(!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5"))
							do {item = sr.Read();} while(!((item.Mode == 'E' && item.FieldID == "31826FA7165422C5") || sr.EndFile));
						break;
					}
						ID = (item.AsLong());
				}
				break;
				case "1759FEC925AAF072":
				{
					var item1759FEC925AAF072 = (item.ListType == "List" && item.FieldType == "Class" ? item.ClassID == "3B59FE6DC544EA69" : false);
					if(item1759FEC925AAF072)
					{
						// The item after the list header holds Count, and an unparsable value
						// gives 0. The list is pre-filled with that many nulls, and slots are then
						// set by index.
						item = sr.Read(); int.TryParse(item.Value, out int item1759FEC925AAF072_Count);
						AbItems = new List<clAbilityItem>(new clAbilityItem[item1759FEC925AAF072_Count]);
						for(int i1759FEC925AAF072=0; i1759FEC925AAF072 < item1759FEC925AAF072_Count; i1759FEC925AAF072++)
						{
							item = sr.Read();
							// An early 'E' for the list ends the loop and leaves the remaining
							// slots null.
							if(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072")
							{
								break;
							}
							long static_id=0;
							uint read_obj_hash=0;
							clAbilityItem field;
							field = null;
							// Resolution order is: static id in ClassCreator.StaticObjects, then
							// hash among objects already loaded, then a nested item loaded fresh.
							// A 'P' item that matches none of these, such as one with Value null,
							// leaves the slot null.
							if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0") if(long.TryParse(item.StaticID, out long si)) static_id = si;
							if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
								field = (clAbilityItem)ClassCreator.StaticObjects[static_id];
							else
							{
								if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0") if(uint.TryParse(item.Hash, out uint oh)) read_obj_hash = oh;
								if(read_obj_hash != 0 && sr.Exists(read_obj_hash))
									field = (clAbilityItem)sr.Objects[read_obj_hash];
								else
								{
									if(item.Mode != 'P')
									{
										field = new clAbilityItem();
										if(read_obj_hash != 0)
											sr.Objects[read_obj_hash] = field;
										field.Load(sr);
									}
								}
							}
							AbItems[i1759FEC925AAF072] = field;
						}
					}
					// Items up to the list's own 'E' are consumed so the outer loop, which returns
					// on any 'E', does not take it as the end of this object.
					if(!(item.Mode == 'E' && item.FieldID == "1759FEC925AAF072"))
					{
						do {item = sr.Read();} while(!((item.Mode == 'E' && item.FieldID == "1759FEC925AAF072") || sr.EndFile));
					}
				}
				break;
				case "6C30F4EE590F026F":
				{
					var item6C30F4EE590F026F = (item.FieldType == "Long" ? !(item.Mode == 'E' && item.FieldID == "6C30F4EE590F026F") : false);
					if(!item6C30F4EE590F026F)
					{
						if(!(item.Mode == 'E' && item.FieldID == "6C30F4EE590F026F"))
							do {item = sr.Read();} while(!((item.Mode == 'E' && item.FieldID == "6C30F4EE590F026F") || sr.EndFile));
						break;
					}
						Text_TagID = (item.AsLong());
				}
				break;
			}
		}
	}
	
	public override void LoadMod(string data)
	{
		using(GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject!=null)
			{
				// Only a root object named clLogIcon with at least one field is applied, and the
				// parsed tree is freed even when applying throws.
				ReadItem ri = sr.RootObject.ReadObject("clLogIcon");
				try
				{
					if(ri != null && ri.Fields!=null && ri.Fields.Count>0)
					{
						LoadMod(ri);
					}
				}
				catch(Exception e) { throw e; }
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}
	public override void LoadMod(ReadItem sr)
	{
		// Patches the object in place: ID and Text change only when present in the input.
		if(sr==null) return;
		int i = 0;
		long static_id = 0;
		ReadItem kv = null;
		ReadItem fi = null;
		//ID
		if(sr.Exists("ID"))
		{
			ID = sr.ReadInt64("ID");
		}
		//AbItems
		fi = sr.ReadObject("AbItems");
		if(fi!=null)
		foreach(KeyValuePair<string, ReadItem> item in fi.Fields)
		{
			// Only entries with a non-zero StaticObjectID are used. A matching existing item is
			// patched; otherwise a new item is appended and registered under that id in both
			// StaticObjects and AllStaticObjects, replacing any entry already there.
			static_id = 0;
			if(item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
			if(static_id!=0)
			{
				clAbilityItem field = null;
				// This loop needs AbItems to be non-null.
				foreach(clAbilityItem ao in AbItems)
				if(ao != null && ao.Static_ObjectID == static_id)
				{
					field = ao;
					break;
				}
	
				if(field!=null)
				{
					field.LoadMod(item.Value);
				}
				else
				{
					if(sr.Exists("AbItems"))
					{
						field = new clAbilityItem();
						field.LoadMod(item.Value);
						AbItems.Add(field);
						if(item.Value.Exists("StaticObjectID"))
						{
							field.clAbilityItem_ObjectID = item.Value.ReadInt64("StaticObjectID");
							ClassCreator.StaticObjects[field.clAbilityItem_ObjectID] = field;
							ClassCreator.AllStaticObjects[field.clAbilityItem_ObjectID] = field;
						}
					}
				}
			}
		}
		//Text
		if(sr.Exists("Text"))
		{
			Text_TagID = sr.ReadInt64("Text");
		}
	}
	public override void InitMod(string data)
	{
		using(GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject!=null)
			{
				ReadItem ri = sr.RootObject.ReadObject("clLogIcon");
				try
				{
					if(ri != null && ri.Fields!=null && ri.Fields.Count>0)
					{
						InitMod(ri);
					}
				}
				catch(Exception e) { throw e; }
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
	}
	public override void InitMod(ReadItem sr)
	{
		// Unlike LoadMod, this changes neither ID nor Text and never adds items: only existing
		// items whose Static_ObjectID matches an entry get InitMod.
		if(sr==null) return;
		int i = 0;
		long static_id = 0;
		ReadItem kv = null;
		ReadItem fi = null;
		//AbItems
		fi = sr.ReadObject("AbItems");
		if(fi!=null)
		foreach(KeyValuePair<string, ReadItem> item in fi.Fields)
		{
			static_id = 0;
			if(item.Value.Exists("StaticObjectID")) static_id = item.Value.ReadInt64("StaticObjectID");
			if(static_id!=0)
			{
				clAbilityItem field = null;
				foreach(clAbilityItem ao in AbItems)
				if(ao != null && ao.Static_ObjectID == static_id)
				{
					field = ao;
					break;
				}
	
				if(field!=null)
				{
					field.InitMod(item.Value);
				}
			}
		}
	}
	public override string Serialize(string tag_name)
	{
		if(tag_name=="") tag_name="clLogIcon";
		using(GStringWriter sw = new GStringWriter())
		{
			Serialize(sw, tag_name);
			return sw.ToString();
		}
	}
	
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if(tag_name=="") tag_name="clLogIcon";
		if(sw == null) sw = new GStringWriter();
		sw.WriteObject(tag_name); //H
		// The static Deserialize checks this ClassID constant and reads nothing into the object
		// when it differs.
		sw.WriteField("ClassID", 1022586306784329065);
		sw.WriteField("ID", ID);

		if(AbItems!=null)
		{
			sw.WriteObject("AbItems"); //H
			sw.WriteField("Count", AbItems.Count);
			for(int i = 0; i < AbItems.Count; i++)
			{
				// Null items write nothing, so Deserialize finds no key for that index and leaves
				// the slot null; Count still includes them.
				if(AbItems[i]!=null)
				{
					if(AbItems[i].clAbilityItem_ObjectID!=0)
						sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
					else
					{
						// The hash is always written, and the nested object follows only the first
						// time that hash appears in sw.ObjSet.
						sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
						if(!sw.ObjSet.Contains(AbItems[i].GetHashCode()))
						{
							AbItems[i].Serialize(sw, "AbItems[" + i + "]");
							sw.ObjSet.Add(AbItems[i].GetHashCode());
						}
					}
				}
			}
			sw.WriteEndObject("AbItems");
		}
		sw.WriteField("Text", Text_TagID);
		sw.WriteEndObject(tag_name);
	}
	
	public static clLogIcon Deserialize(string data, string tag_name, bool isStatic = false)
	{
		if(tag_name=="") tag_name="clLogIcon";
		using(GStringReader sr = new GStringReader(data))
		{
			if(sr.RootObject!=null)
			{
				ReadItem ri = sr.RootObject.ReadObject(tag_name);
				try
				{
					if(ri != null && ri.Fields!=null && ri.Fields.Count>0)
					{
						clLogIcon obj = new clLogIcon();
						{
							long tid = ri.ReadInt64("ClassID");
							// On a ClassID mismatch the new object is returned unfilled; null is
							// returned only when the root or its fields are missing.
							if(tid == 1022586306784329065)
							obj.Deserialize(ri, isStatic);
						}
						return obj;
					}
				}
				catch(Exception e) { throw e; }
				finally
				{
					sr.RootObject.Free();
				}
			}
		}
		return null;
	}
	

	public override void Deserialize(ReadItem sr, bool isStatic = false)
	{
		// Starting from an empty list means that a null sr or a missing AbItems block gives an
		// empty list, not null.
		AbItems = new List<clAbilityItem>();
		if(sr != null)
		{
			int hash = 0;
			long static_id = 0;
			ReadItem fi=null;
			// The static id is read only when isStatic is set, and the first object registered
			// under an id in AllStaticObjects keeps that entry.
			if(sr.Exists("StaticObjectID") && isStatic)
			{
				clLogIcon_ObjectID = sr.ReadInt64("StaticObjectID");
				if(clLogIcon_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogIcon_ObjectID))
					ClassCreator.AllStaticObjects[clLogIcon_ObjectID] = this;
			}
			ID = sr.ReadInt64("ID");
			fi = sr.ReadObject("AbItems");
			if(fi!=null)
			{
				int count = fi.ReadInt32("Count");
				AbItems = new List<clAbilityItem>(new clAbilityItem[count]);
				for(int i=0;i<count;i++)
				{
					// ObjectID resolves through StaticObjects and leaves the slot null when
					// unknown. Otherwise a known hash reuses the object already read, or a new
					// item is read.
					if(fi.Exists("AbItems[" + i + "].ObjectID"))
					{
						static_id = fi.ReadInt64("AbItems[" + i + "].ObjectID");
						if(static_id != 0 && ClassCreator.StaticObjects.ContainsKey(static_id))
							AbItems[i] = (clAbilityItem)ClassCreator.StaticObjects[static_id];
					}
					else if(fi.Exists("AbItems[" + i + "]") || fi.Exists("AbItems[" + i + "].Hash"))
					{
						hash = fi.ReadInt32("AbItems[" + i + "].Hash");
						if(hash != 0 && fi.StringReader.Exists(hash))
						{
							AbItems[i] = (clAbilityItem)fi.StringReader.Objects[hash];
						}
						else
						{
							AbItems[i] = new clAbilityItem();
							ReadItem field_i = fi.ReadObject("AbItems[" + i + "]");
							AbItems[i].Deserialize(field_i, isStatic);
							// The new item is registered only after its fields are read, and only
							// for a non-zero hash.
							if(hash != 0)fi.StringReader.Objects[hash] = AbItems[i];
						}
					}
				}
			}
			Text_TagID = sr.ReadInt64("Text");
		}
	}
#endregion Func
}
}
