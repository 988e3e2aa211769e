/*
 * Holds a task record (an ID, the AbItems list it inherits, and references to a task type, an
 * activity and a quest) and converts it to and from five forms. These are a positional binary
 * stream, a VersionSafe binary stream that tags each field, a text item stream written by
 * FileStringSaver and read by FileStringLoader, mod overlays read through GStringReader, and a
 * tagged text form written by GStringWriter. In every form a reference is either null, a static
 * object stored only by its ID in ClassCreator's tables, or an object written in full once and
 * referred to by a hash after that, so shared references load back as one instance. Each reader
 * must consume fields in exactly the order its writer produced them. Byte-array and file entry
 * points skip a leading class-name string before calling the stream methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Dynamic;
namespace LogicEngine
{
/// <summary>
/// Fields declared here are ID-like state plus three references. AbItems and ID are not declared in
/// this class, so they come from BaseObject.
/// </summary>
public  class clTask:BaseObject, ISerializeBin
{
	#region Static
	/// <summary>
	/// Static hook raised with each instance built by the parameterless constructor. The copy
	/// constructor does not chain to it, so clones do not raise it.
	/// </summary>
	public static Action< clTask>    OnObjectCreated;
	#endregion Static

	/// <summary>
	/// Zero for ordinary instances. Deserialize sets it from "StaticObjectID" when called with
	/// isStatic. Static_ObjectID returns it, and a nonzero value makes other objects' serializers
	/// write only this ID instead of the body.
	/// </summary>
	public  long clTask_ObjectID=0;

	
	#region Implementation of Abstract method
	/// <summary>
	/// Produces "Task: " followed by the type's text, or a placeholder when Type is null, so it
	/// never throws on a missing type.
	/// </summary>
	public override string ToString()
	{
    return "Task: "+(Type!=null?Type.ToString():"*Type null*");
	}
	#endregion

	#region Property
	
	#region Editor only property
	public override string EditorObjectName { get; set; }
	#endregion
	
	/// <summary>
	/// Exposes clTask_ObjectID under the name that ClassCreator.StaticObjects lookups and the
	/// binary writers use.
	/// </summary>
	public override long Static_ObjectID
	{
		get { return clTask_ObjectID; }
	}
	#endregion
	
	/// <summary>
	/// Every instance made by DeserializeObject, DeserializeObjectVersionSafe or the static
	/// Deserialize passes through here, so subscribers see the object before its fields are filled.
	/// </summary>
	public clTask()
	{
		if(OnObjectCreated!=null) OnObjectCreated(this);
	}
		/// <summary>
		/// When nonzero, the type's clTaskType_ObjectID or Static_ObjectID makes every writer store
		/// only that ID, and every reader resolves it from ClassCreator's tables.
		/// </summary>
		public clTaskType    Type=null;
		/// <summary>
		/// Written and read with the same null, static and hash rules as Type.
		/// </summary>
		public clActivity    Activity=null;
		/// <summary>
		/// Written and read with the same null, static and hash rules as Type.
		/// </summary>
		public clQuest    Quest=null;
	#region GetFieldList
	/// <summary>
	/// Adds no fields of its own. The base call receives only the list, so the goInDeep argument
	/// given here is not passed on.
	/// </summary>
	public override void GetFieldList(List<object> list, bool goInDeep =false)
	{
		base.GetFieldList(list);
	}
	
	/// <summary>
	/// Adds nothing of its own; forwards both arguments to the base.
	/// </summary>
	public override void GetAbilityFieldList(List<object> list, bool goInDeep =false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}

	
	#endregion
	
	~clTask()
	{
	}
	#region Copy
	
    #region CopyFrom
    /// <summary>
    /// Shallow copy: the references, including the AbItems list instance itself, are shared. After
    /// this, adding to one object's AbItems changes the other's as well. ID is copied too, so both
    /// objects carry the same ID. A null argument leaves this object unchanged.
    /// </summary>
    public void CopyFrom(clTask obj)
	{
	    if(obj==null) return;
		this.ID = obj.ID;
		this.AbItems = obj.AbItems;
		this.Type = obj.Type;
		this.Activity = obj.Activity;
		this.Quest = obj.Quest;
	}
	#endregion // CopyFrom
	#region Clone
	/// <summary>
	/// Copy constructor used by Clone. The copy gets a fresh ID from Uin.NewUIN. The AbItems list
	/// is rebuilt: items registered in ClassCreator.StaticObjects are shared, other items are
	/// copied through their own copy constructor, and null slots stay null so indexes match the
	/// source. Activity and Quest follow the same static-or-copy rule. Type is assigned by
	/// reference in either branch.
	/// </summary>
	public clTask(clTask obj)
	{
	    // With a null source the new object keeps its default fields, and no new ID is assigned.
	    if(obj==null) return;
		this.ID = Uin.NewUIN;
		if(obj.AbItems!=null) {
			AbItems=new List<clAbilityItem>();
			for(int ii=0; ii<obj.AbItems.Count;ii++) {
    			if(obj.AbItems[ii]!=null){
					// Membership in the static table is tested by the item's Static_ObjectID key.
					// For a non-static item with ID 0 this lookup decides between sharing and
					// copying.
					if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[ii].Static_ObjectID)) {
						AbItems.Add(obj.AbItems[ii]);
					} else {
						AbItems.Add(new clAbilityItem(obj.AbItems[ii]));
					}
				} else AbItems.Add(null);
			}
		} else AbItems=null;
        if (obj.Type != null) {
			if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)) {
				this.Type = obj.Type;
			} else {
				this.Type = obj.Type;
			}
		} else this.Type=null;
        if (obj.Activity != null) {
			if(ClassCreator.StaticObjects.ContainsKey(obj.Activity.Static_ObjectID)) {
				this.Activity = obj.Activity;
			} else {
				this.Activity = new clActivity(obj.Activity);
			}
		} else this.Activity=null;
        if (obj.Quest != null) {
			if(ClassCreator.StaticObjects.ContainsKey(obj.Quest.Static_ObjectID)) {
				this.Quest = obj.Quest;
			} else {
				this.Quest = new clQuest(obj.Quest);
			}
		} else this.Quest=null;
    }
	#endregion // Clone
	#region Clear
	/// <summary>
	/// Type, Activity and Quest are dereferenced without checks, so all three must be non-null
	/// before calling. They are cleared before the base state.
	/// </summary>
	public override void Clear()
	{
	    Type.Clear();
	    Activity.Clear();
	    Quest.Clear();
		base.Clear();
	}
	#endregion
	/// <summary>
	/// Returns a new instance built by the copy constructor, so it follows that constructor's
	/// sharing rules and gets a new ID.
	/// </summary>
	public clTask Clone()
	{
		return new clTask(this);
	}
	#endregion // Copy
	
	#region SRL Serialize
	
	#region ToBinFile
	/// <summary>
	/// Writes the raw positional binary form returned by SerializeBin to the file, replacing any
	/// existing content.
	/// </summary>
	public override void SerializeToBinFile(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBin());
	}
	/// <summary>
	/// Same bytes as SerializeToBinFile, passed through Utils.CompressData first. Read them back
	/// with DeserializeFromBinFileZip.
	/// </summary>
	public override void SerializeToBinFileZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
	}
	#endregion
	
	#region ToBinArray
	/// <summary>
	/// Each call uses a new GBufferWriter, so the set of already-saved hashes starts empty and
	/// every non-static object is written in full once.
	/// </summary>
	public override byte[] SerializeBin()
	{
		using (var bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return bw.ToArray();
		}
	}
	/// <summary>
	/// Compresses the full buffer after serializing. DeserializeBinZip reverses this.
	/// </summary>
	public override byte[] SerializeBinZip()
	{
		using (var bw = new GBufferWriter())
		{
			SerializeBin(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	/// <summary>
	/// Layout: the class-name marker, ID, the AbItems count (-1 for a null list), then one tagged
	/// entry for each element, then Type, Activity and Quest. Each tag is -1 for null, or -2
	/// followed by the static ID, or the object's HashID. The first occurrence of a HashID is
	/// followed by the object's own serialization. DeserializeBin(GBufferReader) reads exactly this
	/// order, but the marker written first is consumed by its callers, not by it.
	/// </summary>
	public override void SerializeBin(GBufferWriter bw)
	{
		bw.Write("clTask");
		/*Id*/bw.Write(this.ID);
	if(this.AbItems==null) bw.Write((int)-1);
	else
	{
		bw.Write(this.AbItems.Count);
		for (int i0 = 0; i0 < this.AbItems.Count; i0++)
		{
		if(this.AbItems[i0]==null) bw.Write((int)-1);
		else if (this.AbItems[i0].Static_ObjectID != 0)
		{
			// The -2 sentinel tells the reader that an int64 static ID follows. The reader then
			// looks it up rather than building an object.
			bw.Write((int)-2);
			bw.Write(this.AbItems[i0].Static_ObjectID);
		} else
		{
			// HashID doubles as the tag, so its value must never equal -1 or -2, which the reader
			// treats as null and static markers.
			var hid = this.AbItems[i0].HashID;
			bw.Write(hid);
			// The hash is registered before the body is written. If the item leads back to an
			// object already being written, only its hash is emitted, and the recursion stops
			// there.
			if(!bw.ContainSavedObject(hid))
			{
				bw.AddToSaveObject(hid);
				this.AbItems[i0].SerializeBin(bw);
			}
		}
		}
    }
	// Same three-way encoding as the list elements, applied to the single Type reference. Activity
	// and Quest below repeat it.
	if(this.Type==null) bw.Write((int)-1);
	else if (this.Type.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Type.Static_ObjectID);
	} else
	{
		var hid = this.Type.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Type.SerializeBin(bw);
		}
	}
	if(this.Activity==null) bw.Write((int)-1);
	else if (this.Activity.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Activity.Static_ObjectID);
	} else
	{
		var hid = this.Activity.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Activity.SerializeBin(bw);
		}
	}
	if(this.Quest==null) bw.Write((int)-1);
	else if (this.Quest.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Quest.Static_ObjectID);
	} else
	{
		var hid = this.Quest.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Quest.SerializeBin(bw);
		}
	}
    }
	#endregion
	
	#region ToSafeFile
	/// <summary>
	/// Writes the VersionSafe binary form to the file, replacing any existing content.
	/// </summary>
	public override void SerializeToBinFileVersionSafe(string fileName)
	{
		File.WriteAllBytes(fileName, SerializeBinVersionSafe());
	}
	/// <summary>
	/// The VersionSafe form after Utils.CompressData; DeserializeFromBinFileVersionSafeZip reverses
	/// it.
	/// </summary>
	public override void SerializeToBinFileVersionSafeZip(string fileName)
	{
		File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
	}
	#endregion
	
	#region ToSafeArray
	/// <summary>
	/// A fresh writer per call, as in SerializeBin, so reference tracking starts empty.
	/// </summary>
	public override byte[] SerializeBinVersionSafe()
	{
		using (var bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			return bw.ToArray();
		}
	}
	public override byte[] SerializeBinVersionSafeZip()
	{
		using (var bw = new GBufferWriter())
		{
			SerializeBinVersionSafe(bw);
			return Utils.CompressData(bw.ToArray());
		}
	}
	 /// <summary>
	 /// Each field is written as a block: a hash string, a second hash string built from the field
	 /// name and type name, a position slot, then the value. After the value, the writer seeks back
	 /// and overwrites the slot with the position where the block ends, then seeks forward again.
	 /// The reader can jump to that stored position when neither hash is known, which skips a field
	 /// it cannot read.
	 /// </summary>
	 public override void SerializeBinVersionSafe(GBufferWriter bw)
    {
		bw.Write("clTask"); //Start marker 
		// The reader loops exactly this many times, so the count must equal the number of field
		// blocks written below.
		bw.Write(5); //Count fields 
	/*hashName, hashID, last pos*/
	bw.Write(Utils.GetHash(3567536618255688389L, 8L));
	bw.Write(Utils.GetHash("ID","long"));
	// Example: if the slot is written at position P and the ID value ends at Q, Q is stored over
	// the slot at P and writing resumes at Q. DeserializeFieldVersionSafe reads Q as lastPos.
	var lid=bw.Position;
	bw.Write(lid);/*ID*/bw.Write(this.ID);
	var id_=bw.Position;
	bw.Position = lid;
	bw.Write(id_);
	bw.Position = id_;
//clTask AbItems
	bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
	bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));
	lid=bw.Position;
	bw.Write(lid);if(this.AbItems==null) bw.Write((int)-1);
	else
	{
		bw.Write(this.AbItems.Count);
		for (int i0 = 0; i0 < this.AbItems.Count; i0++)
		{
		if(this.AbItems[i0]==null) bw.Write((int)-1);
		else if (this.AbItems[i0].Static_ObjectID != 0)
		{
			bw.Write((int)-2);
			bw.Write(this.AbItems[i0].Static_ObjectID);
		} else
		{
			var hid = this.AbItems[i0].HashID;
			bw.Write(hid);
			if(!bw.ContainSavedObject(hid))
			{
				bw.AddToSaveObject(hid);
				// The body of an item appearing for the first time is written inside this field's
				// block, so the patched end position covers it too.
				this.AbItems[i0].SerializeBinVersionSafe(bw);
			}
		}
		}
    }
	// Patches the AbItems slot after every element, including nested bodies, has been written.
	id_=bw.Position;
	bw.Position = lid;
	bw.Write(id_);
	bw.Position = id_;
//clTask Type
	bw.Write(Utils.GetHash(5297058541832091896L, 1099703687131755458L));
	bw.Write(Utils.GetHash("Type","clTaskType"));
	lid=bw.Position;
	bw.Write(lid);if(this.Type==null) bw.Write((int)-1);
	else if (this.Type.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Type.Static_ObjectID);
	} else
	{
		var hid = this.Type.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Type.SerializeBinVersionSafe(bw);
		}
	}
	id_=bw.Position;
	bw.Position = lid;
	bw.Write(id_);
	bw.Position = id_;
//clTask Activity
	bw.Write(Utils.GetHash(1683378911813328321L, 4493624843958507634L));
	bw.Write(Utils.GetHash("Activity","clActivity"));
	lid=bw.Position;
	bw.Write(lid);if(this.Activity==null) bw.Write((int)-1);
	else if (this.Activity.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Activity.Static_ObjectID);
	} else
	{
		var hid = this.Activity.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Activity.SerializeBinVersionSafe(bw);
		}
	}
	id_=bw.Position;
	bw.Position = lid;
	bw.Write(id_);
	bw.Position = id_;
//clTask Quest
	bw.Write(Utils.GetHash(8431563882668774645L, 4035837371337677624L));
	bw.Write(Utils.GetHash("Quest","clQuest"));
	lid=bw.Position;
	bw.Write(lid);if(this.Quest==null) bw.Write((int)-1);
	else if (this.Quest.Static_ObjectID != 0)
	{
		bw.Write((int)-2);
		bw.Write(this.Quest.Static_ObjectID);
	} else
	{
		var hid = this.Quest.HashID;
		bw.Write(hid);
		if(!bw.ContainSavedObject(hid))
		{
			bw.AddToSaveObject(hid);
			this.Quest.SerializeBinVersionSafe(bw);
		}
	}
	id_=bw.Position;
	bw.Position = lid;
	bw.Write(id_);
	bw.Position = id_;

    }
	#endregion
	
	#endregion // SRL Serialize
	
	#region SRL Deserialize
	
	#region FromBinFile
	/// <summary>
	/// A missing file leaves the object untouched and raises nothing.
	/// </summary>
	public override void DeserializeFromBinFile(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBin(File.ReadAllBytes(fileName));
		}
	}
	/// <summary>
	/// Decompresses the file contents and then reads them as the positional binary form. A missing
	/// file is ignored.
	/// </summary>
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}
	#endregion
	
	#region FromBinArray
	/// <summary>
	/// Skips the class-name marker that SerializeBin writes first, then reads the fields
	/// positionally.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		using (var br = new GBufferReader(data))
		{
			br.ReadString();
			DeserializeBin(br);
		}
	}
	/// <summary>
	/// Decompresses before skipping the marker. The input must come from SerializeBinZip or an
	/// equivalent.
	/// </summary>
	public override void DeserializeBinZip(byte[] data)
	{
		var bufZip=Utils.DecompressData(data);
        using (var br = new GBufferReader(bufZip))
        {
			br.ReadString();
			DeserializeBin(br);
        }
	}

		/// <summary>
		/// Reads fields in SerializeBin's exact order and expects the marker to be consumed
		/// already. For each reference tag: -1 gives null; -2 reads a static ID and resolves it
		/// through ClassCreator.StaticObjects, giving null when the ID is 0 or unregistered; a hash
		/// seen earlier in this reader returns the same instance; anything else reads a class name,
		/// creates that class, and reads its body.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
		int len = 0;
		int count = 0;
		/*Id*/ID = br.ReadInt64();
	count = br.ReadInt32();
	// A count of -1 restores a null list rather than an empty one. This keeps the difference
	// between null and empty across a round trip.
	if (count == -1) AbItems = null;
	else
	{
		AbItems = new List<clAbilityItem>();
		for (int i0 = 0; i0 < count; i0++)
		{
		len = br.ReadInt32();
		if (len == -1) AbItems.Add(null);
		else if (len == -2)
		{
			var staticID = br.ReadInt64();
			// The static ID has already been consumed, so an unknown ID only produces a null entry
			// and the stream stays aligned.
			if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
			else AbItems.Add(null);
		}
		else if (br.ContainReadObject(len)) AbItems.Add((clAbilityItem)br.GetReadObject(len));
		else
		{
			// An unknown class name yields null. The entry is still added, so list indexes stay
			// aligned.
			var obj0 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
			if (obj0!=null)
			{
				// The new object is registered under its hash before its body is read. A reference
				// back to it from inside the body then resolves to this same instance.
				br.AddToReadObject(len, obj0);
				obj0.DeserializeBin(br);
			}
			AbItems.Add(obj0);
		}
		}
    }
	// Type tag; decoded with the same rules as the list elements.
	len = br.ReadInt32();
	if (len == -1) Type = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Type = (clTaskType)ClassCreator.StaticObjects[staticID];
		else Type = null;
	}
	else if (br.ContainReadObject(len)) Type = (clTaskType)br.GetReadObject(len);
	else
	{
		// The `as` cast yields null when the created object is not a clTaskType, and then no body
		// is read.
		Type = ClassCreator.Create(br.ReadString()) as clTaskType;
		if (Type!=null)
		{
			br.AddToReadObject(len, Type);
			Type.DeserializeBin(br);
		}
	}
	// Activity tag; same decoding as Type.
	len = br.ReadInt32();
	if (len == -1) Activity = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Activity = (clActivity)ClassCreator.StaticObjects[staticID];
		else Activity = null;
	}
	else if (br.ContainReadObject(len)) Activity = (clActivity)br.GetReadObject(len);
	else
	{
		Activity = ClassCreator.Create(br.ReadString()) as clActivity;
		if (Activity!=null)
		{
			br.AddToReadObject(len, Activity);
			Activity.DeserializeBin(br);
		}
	}
	// Quest tag; same decoding as Type.
	len = br.ReadInt32();
	if (len == -1) Quest = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.StaticObjects[staticID];
		else Quest = null;
	}
	else if (br.ContainReadObject(len)) Quest = (clQuest)br.GetReadObject(len);
	else
	{
		Quest = ClassCreator.Create(br.ReadString()) as clQuest;
		if (Quest!=null)
		{
			br.AddToReadObject(len, Quest);
			Quest.DeserializeBin(br);
		}
	}

		}
		/// <summary>
		/// Skips the class-name marker and returns a new task filled from the positional data.
		/// Construction raises OnObjectCreated.
		/// </summary>
		public static clTask DeserializeObject(byte[] data)
		{
			using (var br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Expects the marker to be consumed already. Reference tracking lives in the given reader,
		/// so several objects read from one reader share instances.
		/// </summary>
		public static clTask DeserializeObject(GBufferReader br)
		{
		    var tmp= new clTask();
		    tmp.DeserializeBin(br);
		    return tmp;
		}
	#endregion
	
	#region FromSafeFile
		 /// <summary>
		 /// Reads the field count, then one tagged field block per iteration. Any exception is
		 /// logged through Error.AddError, ends the loop and makes the method return false. Fields
		 /// read before the failure keep their new values, and later fields keep their old ones.
		 /// </summary>
		 public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
		    bool ret=true;
			try	{
		int fieldCnt=br.ReadInt32();
		for(int iF=0; iF<fieldCnt; iF++) {
		    DeserializeFieldVersionSafe(br);
		}

			} catch(Exception e) {
			    ret=false;
				Error.AddError(e.Message,"");
			}
			return ret;
		}
		/// <summary>
		/// Signature of each per-field reader: it consumes one field's value from the stream and
		/// stores it on the target task.
		/// </summary>
		private delegate void DReadclTaskField(GBufferReader br,clTask obj);
		/// <summary>
		/// Maps field hash strings to readers. Each reader decodes the same tags as DeserializeBin
		/// but uses the VersionSafe form for nested bodies. The static constructor adds alias keys,
		/// so each reader is reachable under both hash strings that SerializeBinVersionSafe writes.
		/// </summary>
		private static Dictionary<string, DReadclTaskField> ReadField= new Dictionary<string, DReadclTaskField>()
		{
		{Utils.GetHash("ID","long"), new DReadclTaskField((br,obj)=>{obj.ID=br.ReadInt64();})},
		{Utils.GetHash("AbItems","List<clAbilityItem>"), new DReadclTaskField((br,obj)=>{int len=0;/*CountObjs*/var count = br.ReadInt32();
	if (count == -1) obj.AbItems = null;
	else
	{
		obj.AbItems = new List<clAbilityItem>();
		for (int i0 = 0; i0 < count; i0++)
		{
		len = br.ReadInt32();
		if (len == -1) obj.AbItems.Add(null);
		else if (len == -2)
		{
			var staticID = br.ReadInt64();
			if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[staticID]);
			else obj.AbItems.Add(null);
		}
		else if (br.ContainReadObject(len)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(len));
		else
		{
			// An unknown class name gives null, but the entry is still added, so list indexes stay
			// aligned.
			var obj0 = ClassCreator.Create(br.ReadString()) as clAbilityItem;
			if (obj0!=null)
			{
				br.AddToReadObject(len, obj0);
				obj0.DeserializeBinVersionSafe(br);
			}
			obj.AbItems.Add(obj0);
		}
		}
	}})},
		{Utils.GetHash("Type","clTaskType"), new DReadclTaskField((br,obj)=>{int len=0;/*typeObj*/len = br.ReadInt32();
	if (len == -1) obj.Type = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.Type = (clTaskType)ClassCreator.StaticObjects[staticID];
		else obj.Type = null;
	}
	else if (br.ContainReadObject(len)) obj.Type = (clTaskType)br.GetReadObject(len);
	else
	{
		// The new instance is registered under its hash before its body is read, so inner
		// references back to it resolve to it.
		obj.Type = ClassCreator.Create(br.ReadString()) as clTaskType;
		if (obj.Type!=null)
		{
			br.AddToReadObject(len, obj.Type);
			obj.Type.DeserializeBinVersionSafe(br);
		}
	}})},
		{Utils.GetHash("Activity","clActivity"), new DReadclTaskField((br,obj)=>{int len=0;len = br.ReadInt32();
	if (len == -1) obj.Activity = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.Activity = (clActivity)ClassCreator.StaticObjects[staticID];
		else obj.Activity = null;
	}
	else if (br.ContainReadObject(len)) obj.Activity = (clActivity)br.GetReadObject(len);
	else
	{
		obj.Activity = ClassCreator.Create(br.ReadString()) as clActivity;
		if (obj.Activity!=null)
		{
			br.AddToReadObject(len, obj.Activity);
			obj.Activity.DeserializeBinVersionSafe(br);
		}
	}})},
		{Utils.GetHash("Quest","clQuest"), new DReadclTaskField((br,obj)=>{int len=0;len = br.ReadInt32();
	if (len == -1) obj.Quest = null;
	else if (len == -2)
	{
		var staticID = br.ReadInt64();
		if (staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) obj.Quest = (clQuest)ClassCreator.StaticObjects[staticID];
		else obj.Quest = null;
	}
	else if (br.ContainReadObject(len)) obj.Quest = (clQuest)br.GetReadObject(len);
	else
	{
		obj.Quest = ClassCreator.Create(br.ReadString()) as clQuest;
		if (obj.Quest!=null)
		{
			br.AddToReadObject(len, obj.Quest);
			obj.Quest.DeserializeBinVersionSafe(br);
		}
	}})}

		};

		/// <summary>
		/// C# runs the ReadField initializer before this body. The name-and-type entries therefore
		/// exist when each is copied under its second hash key. The two keys share one delegate.
		/// </summary>
		static clTask()
		{
			ReadField[Utils.GetHash(3567536618255688389L, 8L)] = ReadField[Utils.GetHash("ID","long")];
			ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = ReadField[Utils.GetHash("AbItems","List<clAbilityItem>")];
			ReadField[Utils.GetHash(5297058541832091896L, 1099703687131755458L)] = ReadField[Utils.GetHash("Type","clTaskType")];
			ReadField[Utils.GetHash(1683378911813328321L, 4493624843958507634L)] = ReadField[Utils.GetHash("Activity","clActivity")];
			ReadField[Utils.GetHash(8431563882668774645L, 4035837371337677624L)] = ReadField[Utils.GetHash("Quest","clQuest")];
		}
		
		/// <summary>
		/// Reads the two hash strings and the end position of one field block. The first string is
		/// tried as a key, then the second. When neither is found, the reader seeks to lastPos, so
		/// the unknown field's bytes are skipped and the next block is read from its start. When a
		/// key matches, no seek happens, so that reader must consume exactly the bytes the writer
		/// produced.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
		    string hashName = br.ReadString();
		    string hashID = br.ReadString();
		    int lastPos= br.ReadInt32();
			if (ReadField.ContainsKey(hashName)==true)
			{
				ReadField[hashName](br, this);
			}
			else
			{
        		Error.AddError("DeserializeBinVersionSafe: HashID clTask."+ hashID+ " not found. Try load by hashName...","");
    			if (ReadField.ContainsKey(hashID)==true)
    			{
    				ReadField[hashID](br, this);
    			} else
    			{
            		Error.AddError("DeserializeBinVersionSafe: HashName clTask."+ hashID+ " not found. Goto next field.","");
            		// Example: a block whose two hash strings are both absent from ReadField is
            		// skipped by jumping to the end position patched in by the writer.
            		br.Position= lastPos;
    			}
			}
		}
	/// <summary>
	/// A missing file is ignored. Otherwise the bytes are decompressed and passed to the byte-array
	/// reader, which skips the marker.
	/// </summary>
	public override void DeserializeFromBinFileVersionSafeZip(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
		}
	}
	/// <summary>
	/// A missing file is ignored. The bool success result from the stream reader is not surfaced
	/// through this path.
	/// </summary>
	public override void DeserializeFromBinFileVersionSafe(string fileName)
	{
		if (File.Exists(fileName))
		{
			DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
		}
	}
	#endregion
	
	#region FromSafeArray
	/// <summary>
	/// Skips the marker written by SerializeBinVersionSafe before reading the field count.
	/// </summary>
	public override void DeserializeBinVersionSafe(byte[] data)
	{
		using (var br = new GBufferReader(data))
		{

			br.ReadString();
			DeserializeBinVersionSafe(br);
		}
	}
	/// <summary>
	/// Decompresses, skips the marker, then reads the field blocks.
	/// </summary>
	public override void DeserializeBinVersionSafeZip(byte[] data)
	{
		var bufZip=Utils.DecompressData(data);
        using (var br = new GBufferReader(bufZip))
        {

			br.ReadString();
			DeserializeBinVersionSafe(br);
        }
	}
	/// <summary>
	/// Skips the marker and returns a new task filled from VersionSafe data. If reading fails part
	/// way, the task is still returned with the fields read so far.
	/// </summary>
	public static clTask DeserializeObjectVersionSafe(byte[] data)
	{
		using (var br = new GBufferReader(data))
		{
			br.ReadString();
			return DeserializeObjectVersionSafe(br);
		}
	}

		/// <summary>
		/// Expects the marker to be consumed already.
		/// </summary>
		public static clTask DeserializeObjectVersionSafe(GBufferReader br)
		{
		    var tmp= new clTask();
		    tmp.DeserializeBinVersionSafe(br);
		    return tmp;
		}
	#endregion
	
	#endregion // SRL Deserialize
	
	#region Calc Max Size
	 
	 /// <summary>
	 /// Adds to the progress maximum one step for each FSItem that Save will write for this object.
	 /// There is one step for the opening item and one for the end item, one for ID when it is
	 /// nonzero, and four fixed steps for a list (header, count, per-element entry, end). Each
	 /// first-seen non-static child recurses instead of adding its single step. Repeats are
	 /// detected with pc.ObjSet keyed by GetHashCode, the same key Save puts in fs.ObjSet.
	 /// </summary>
	 public override void CalcMaxSize(ProgressCalc pc)
    	{
    		pc.MaxValue++;
    	if(this.ID!=0) pc.IncMax(1);
    	// Two steps: one for the list's opening item and one for its Count item, matching Save's
    	// first two writes for AbItems.
    	if(this.AbItems!=null) {pc.IncMax(1);
    		pc.IncMax(1);
    		for (int i0 = 0; i0 < this.AbItems.Count; i0++)
    		{
    		if(this.AbItems[i0]!=null)
    		{
    		if (this.AbItems[i0].clAbilityItem_ObjectID != 0){ //StaticObject
    			pc.IncMax(1);
    		} else
    		{
    			// The first occurrence recurses, so the child's own items are counted. Later
    			// occurrences count one step for the hash-only item that Save writes instead.
    			if(!pc.ObjSet.Contains(this.AbItems[i0].GetHashCode()))
    			{
    				pc.ObjSet.Add(this.AbItems[i0].GetHashCode());
    				this.AbItems[i0].CalcMaxSize(pc);
    			} else pc.IncMax(1);
    		}
    		} else pc.IncMax(1);
    		}
    		// Counts the list's closing 'E' item.
    		pc.IncMax(1);
        }
    	if(this.Type!=null)
    	{
    	if (this.Type.clTaskType_ObjectID != 0){ //StaticObject
    		pc.IncMax(1);
    	} else
    	{
    		if(!pc.ObjSet.Contains(this.Type.GetHashCode()))
    		{
    			pc.ObjSet.Add(this.Type.GetHashCode());
    			this.Type.CalcMaxSize(pc);
    		} else pc.IncMax(1);
    	}
    	}
    	if(this.Activity!=null)
    	{
    	if (this.Activity.clActivity_ObjectID != 0){ //StaticObject
    		pc.IncMax(1);
    	} else
    	{
    		if(!pc.ObjSet.Contains(this.Activity.GetHashCode()))
    		{
    			pc.ObjSet.Add(this.Activity.GetHashCode());
    			this.Activity.CalcMaxSize(pc);
    		} else pc.IncMax(1);
    	}
    	}
    	if(this.Quest!=null)
    	{
    	if (this.Quest.clQuest_ObjectID != 0){ //StaticObject
    		pc.IncMax(1);
    	} else
    	{
    		if(!pc.ObjSet.Contains(this.Quest.GetHashCode()))
    		{
    			pc.ObjSet.Add(this.Quest.GetHashCode());
    			this.Quest.CalcMaxSize(pc);
    		} else pc.IncMax(1);
    	}
    	}

    	    // Counts the closing item that Save writes under objName.
    	    pc.MaxValue++;
    }
	#endregion
	#region Generate XML
	
	#region ToXmlFile
	/// <summary>
	/// When a progress counter is given, its maximum is sized first. The text items are built in
	/// memory and then written to the file in one call. The root's hash is its GetHashCode
	/// reinterpreted as uint.
	/// </summary>
	public override void Save(string fileName, ProgressCalc prg=null)
	{
	    if(prg!=null) CalcMaxSize(prg);
	    byte[] data=null;
		using (var sw = new FileStringSaver(prg))
		{
			Save(sw, "clTask", "3282EEADAF7BAC37", ((uint)GetHashCode()).ToString());
			data=sw.ToArray();
		}
		File.WriteAllBytes(fileName, data);
	}
	#endregion
	
	#region ToXmlFile
	/// <summary>
	/// Like Save, but the saver is opened on the file path instead of building the bytes in memory
	/// first.
	/// </summary>
	public override void SaveStr(string fileName,ProgressCalc prg=null)
	{
	    if(prg!=null) CalcMaxSize(prg);
		using (var sw = new FileStringSaver(fileName,prg))
		{
			Save(sw, "clTask", "3282EEADAF7BAC37", ((uint)GetHashCode()).ToString());
		}
	}
	#endregion
	/// <summary>
	/// Emits an opening 'O' item, one item per non-default field, then a closing 'E'. A named field
	/// (non-empty objID) carries class and field IDs. A list element (empty objID) carries only its
	/// name, key and hash. Static references become a 'P' item with StaticID. A first-seen object
	/// is written in full, after being added to fs.ObjSet by GetHashCode so a cycle stops. A repeat
	/// becomes a 'P' item carrying only that hash.
	/// </summary>
	public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key="")
	{
		if (objID!="") fs.Write(new FSItem('O') {Name = objName,FieldType="Class",ClassID="3282EEADAF7BAC37",FieldID=objID,KeyValue =key, Hash=objHash});
		else fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash});

		// A zero ID is not written, so Load leaves ID at whatever value it already had.
		if(ID!=0) fs.Write(new FSItem('P') {Name = "ID", FieldType="Long", FieldID="31826FA7165422C5", Value=ID.ToString()});
		if(AbItems!=null)
		{
			fs.Write(new FSItem('O') { Name = "AbItems", FieldID="1759FEC925AAF072", ListType="List" , FieldType="Class", ClassID="3B59FE6DC544EA69", Hash=((uint)AbItems.GetHashCode()).ToString()});
			// Load reads this item straight after the list header to size the list.
			fs.Write(new FSItem('P') {Name = "Count", FieldType="Int", Value=AbItems.Count.ToString()});
			for (int i0 = 0; i0 < AbItems.Count; i0++)
			{
			
			if(AbItems[i0]!=null)
			{
			if (AbItems[i0].clAbilityItem_ObjectID != 0){ //StaticObject
				fs.Write(new FSItem('P'){Name="AbItems["+i0+"]",StaticID=AbItems[i0].clAbilityItem_ObjectID.ToString()});
			} else
			{
				if(!fs.ObjSet.Contains(AbItems[i0].GetHashCode()))
				{
					fs.ObjSet.Add(AbItems[i0].GetHashCode());
					AbItems[i0].Save(fs, "AbItems[" + i0 + "]", "", ((uint)AbItems[i0].GetHashCode()).ToString() );
				} else
				{
					fs.Write(new FSItem('P'){Name="AbItems["+i0+"]", Hash=((uint)AbItems[i0].GetHashCode()).ToString()});
				}
			}
			} else {
				// Null elements are kept as a 'P' item so that position i0 still exists. Load
				// leaves that slot null.
				fs.Write(new FSItem('P'){Name="AbItems["+i0+"]",Value="null"});			
			}
			}
/*end list AbItems*/
			fs.Write(new FSItem('E') { Name = "AbItems", FieldID="1759FEC925AAF072"}); 
		}
		if(Type!=null)
		{
		if (Type.clTaskType_ObjectID != 0){ //StaticObject
			fs.Write(new FSItem('P') { Name = "Type", ClassID = "0F42EEAD4DACF3C2", FieldType = "Class", FieldID = "4982EEADC459B8F8",  StaticID=Type.clTaskType_ObjectID.ToString()});
		} else
		{
			if(!fs.ObjSet.Contains(Type.GetHashCode()))
			{
				fs.ObjSet.Add(Type.GetHashCode());
				Type.Save(fs, "Type", "4982EEADC459B8F8" , ((uint)Type.GetHashCode()).ToString() );
			} else 
			{
				fs.Write(new FSItem('P') { Name = "Type",  Hash=((uint)Type.GetHashCode()).ToString(), ClassID = "0F42EEAD4DACF3C2", FieldType = "Class", FieldID = "4982EEADC459B8F8"});
			}
		}
		}
		if(Activity!=null)
		{
		if (Activity.clActivity_ObjectID != 0){ //StaticObject
			fs.Write(new FSItem('P') { Name = "Activity", ClassID = "3E5C8FFCC2045872", FieldType = "Class", FieldID = "175C90338D045DC1",  StaticID=Activity.clActivity_ObjectID.ToString()});
		} else
		{
			if(!fs.ObjSet.Contains(Activity.GetHashCode()))
			{
				fs.ObjSet.Add(Activity.GetHashCode());
				Activity.Save(fs, "Activity", "175C90338D045DC1" , ((uint)Activity.GetHashCode()).ToString() );
			} else 
			{
				fs.Write(new FSItem('P') { Name = "Activity",  Hash=((uint)Activity.GetHashCode()).ToString(), ClassID = "3E5C8FFCC2045872", FieldType = "Class", FieldID = "175C90338D045DC1"});
			}
		}
		}
		if(Quest!=null)
		{
		if (Quest.clQuest_ObjectID != 0){ //StaticObject
			fs.Write(new FSItem('P') { Name = "Quest", ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "7502EEADCF7C54F5",  StaticID=Quest.clQuest_ObjectID.ToString()});
		} else
		{
			if(!fs.ObjSet.Contains(Quest.GetHashCode()))
			{
				fs.ObjSet.Add(Quest.GetHashCode());
				Quest.Save(fs, "Quest", "7502EEADCF7C54F5" , ((uint)Quest.GetHashCode()).ToString() );
			} else 
			{
				fs.Write(new FSItem('P') { Name = "Quest",  Hash=((uint)Quest.GetHashCode()).ToString(), ClassID = "38022CB4D9D41B38", FieldType = "Class", FieldID = "7502EEADCF7C54F5"});
			}
		}
		}

		fs.Write(new FSItem('E') { Name = objName, FieldID= objID}); 
	}
	
	#region FromXmlFile
	public override void Load(string fileName, ProgressCalc prg=null)
	{
		if (File.Exists(fileName))
		{
		    byte[] data= File.ReadAllBytes(fileName);
			using (var sr = new FileStringLoader(data, prg))
			{
				Load(sr);
			}
		}
	}
	#endregion

	#region FromXmlFile
	public override void LoadStr(string fileName, ProgressCalc prg=null)
	{
		if (File.Exists(fileName))
		{
			using (var sr = new FileStringLoader(fileName,prg))
			{
				Load(sr);
			}
		}
	}
	#endregion
	/// <summary>
	/// Reads items until the first 'E' item and returns there. Nested objects consume their own end
	/// items through their own Load calls. Dispatch is on FieldID: fields whose type or class does
	/// not match are skipped by reading forward to their matching end item, and unknown FieldIDs
	/// fall to default and are ignored.
	/// </summary>
	public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				var item = sr.Read();
				if (item.Mode == 'E') return;
                //field ID
				switch (item.FieldID)
				{
					case "31826FA7165422C5":
						if (item.FieldType == "Long")
						{
							if (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5")) /*Id*/ID= item.AsLong();
						}
						else
						{
							// A field with this ID but a type other than Long is passed over by
							// reading up to its end marker.
							if (item.Mode != 'E' || (item.Mode == 'E' && item.FieldID!= "31826FA7165422C5"))
							{
								do
								{
									item =sr.Read();    
								} while (!(item.Mode == 'E' && item.FieldID == "31826FA7165422C5") && !sr.EndFile);
							}
						}
						continue;
					// The list is pre-sized with nulls from the Count item. Each element resolves
					// as follows: a static ID from ClassCreator.StaticObjects, a hash already in
					// sr.Objects, or, for an 'O' item, a new clAbilityItem registered under its
					// hash and then loaded. A 'P' item that resolves to nothing leaves null.
					// Example: Count 3 with items static, hash-repeat and nested gives the shared
					// static, the earlier instance and a new item.
					case "1759FEC925AAF072":
						var item0 = item;
						if (item0.ListType == "List" && item0.FieldType == "Class" && item0.ClassID == "3B59FE6DC544EA69")
						{
						item0 = sr.Read();
						int cnt0;
						// If the count text does not parse, cnt0 stays 0 and the list is empty.
						int.TryParse(item0.Value, out cnt0);
						AbItems=new List<clAbilityItem>(new clAbilityItem[cnt0]);
						for (int i0 = 0; i0 < cnt0; i0++)
						{
						item0 = sr.Read();
						// An early end item stops the loop, and the remaining slots stay null.
						if (item0.Mode == 'E' && item0.FieldID == "1759FEC925AAF072") break;
						long staticID = 0;
						uint ohash = 0;
						clAbilityItem ret = null;
						if (!string.IsNullOrEmpty(item0.StaticID) && item0.StaticID!="0") long.TryParse(item0.StaticID, out staticID);
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) {
							ret = (clAbilityItem)ClassCreator.StaticObjects[staticID];
						} else {
							if (!string.IsNullOrEmpty(item0.Hash) && item0.Hash != "0") uint.TryParse(item0.Hash, out ohash);
							if (ohash != 0 && sr.Exists(ohash)) {
								ret = (clAbilityItem)sr.Objects[ohash];
							} else {
								if (item0.Mode != 'P')
								{
									ret = new clAbilityItem();
									// Registration before Load lets references inside the item's
									// body resolve back to it.
									if (ohash!=0) sr.Objects[ohash] = ret;
									ret.Load(sr);
								}
							}
						}
						AbItems[i0] = ret;

						}
						}
						// After the loop, item0 is the last element's own item, or the Count or
						// header item. Unless it is the list's end item already, reading continues
						// until that end item is consumed, so the outer loop resumes after the
						// list.
						if (item0.Mode != 'E' || (item0.Mode == 'E' && item0.FieldID!= "1759FEC925AAF072"))
							{
								do
								{
									item0 =sr.Read();    
								} while (!(item0.Mode == 'E' && item0.FieldID == "1759FEC925AAF072") && !sr.EndFile);
							}
						continue;
					// A 'P' item resolves Type through StaticID or Hash, and an 'O' item is loaded
					// as a new clTaskType. Type is assigned even when nothing resolves, so an
					// unresolved 'P' replaces a previous value with null.
					case "4982EEADC459B8F8":
						var item1 = item;
						if (item1.FieldType == "Class" && item1.ClassID == "0F42EEAD4DACF3C2")
						{
						if (item1.Mode == 'E' && item1.FieldID == "4982EEADC459B8F8") continue;
						long staticID0 = 0;
						uint ohash0 = 0;
						LogicEngine.clTaskType ret0 = null;
						if (!string.IsNullOrEmpty(item1.StaticID) && item1.StaticID!="0") long.TryParse(item1.StaticID, out staticID0);
						if (staticID0 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID0)) {
							ret0 = (clTaskType)ClassCreator.StaticObjects[staticID0];
						} else {
							if (!string.IsNullOrEmpty(item1.Hash) && item1.Hash != "0") uint.TryParse(item1.Hash, out ohash0);
							if (ohash0 != 0 && sr.Exists(ohash0)) {
								ret0 = (clTaskType)sr.Objects[ohash0];
							} else {
								if (item1.Mode != 'P')
								{
									ret0 = new clTaskType(); 
									// Stored before Load runs, so references back to this type
									// inside its body reuse it.
									if (ohash0!=0) sr.Objects[ohash0] = ret0;
									ret0.Load(sr);

								}
							}
						}
						Type = ret0;
						}
						else
						{
						if (item1.Mode != 'E' || (item1.Mode == 'E' && item1.FieldID!= "4982EEADC459B8F8"))
							{
								do
								{
									item1 =sr.Read();    
								} while (!(item1.Mode == 'E' && item1.FieldID == "4982EEADC459B8F8") && !sr.EndFile);
							}
						}
						continue;
					// Activity field; same resolution rules as Type.
					case "175C90338D045DC1":
						var item2 = item;
						if (item2.FieldType == "Class" && item2.ClassID == "3E5C8FFCC2045872")
						{
						if (item2.Mode == 'E' && item2.FieldID == "175C90338D045DC1") continue;
						long staticID1 = 0;
						uint ohash1 = 0;
						LogicEngine.clActivity ret1 = null;
						if (!string.IsNullOrEmpty(item2.StaticID) && item2.StaticID!="0") long.TryParse(item2.StaticID, out staticID1);
						if (staticID1 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID1)) {
							ret1 = (clActivity)ClassCreator.StaticObjects[staticID1];
						} else {
							if (!string.IsNullOrEmpty(item2.Hash) && item2.Hash != "0") uint.TryParse(item2.Hash, out ohash1);
							if (ohash1 != 0 && sr.Exists(ohash1)) {
								ret1 = (clActivity)sr.Objects[ohash1];
							} else {
								if (item2.Mode != 'P')
								{
									ret1 = new clActivity(); 
									if (ohash1!=0) sr.Objects[ohash1] = ret1;
									ret1.Load(sr);

								}
							}
						}
						Activity = ret1;
						}
						else
						{
						if (item2.Mode != 'E' || (item2.Mode == 'E' && item2.FieldID!= "175C90338D045DC1"))
							{
								do
								{
									item2 =sr.Read();    
								} while (!(item2.Mode == 'E' && item2.FieldID == "175C90338D045DC1") && !sr.EndFile);
							}
						}
						continue;
					// Quest field; same resolution rules as Type.
					case "7502EEADCF7C54F5":
						var item3 = item;
						if (item3.FieldType == "Class" && item3.ClassID == "38022CB4D9D41B38")
						{
						if (item3.Mode == 'E' && item3.FieldID == "7502EEADCF7C54F5") continue;
						long staticID2 = 0;
						uint ohash2 = 0;
						LogicEngine.clQuest ret2 = null;
						if (!string.IsNullOrEmpty(item3.StaticID) && item3.StaticID!="0") long.TryParse(item3.StaticID, out staticID2);
						if (staticID2 != 0 && ClassCreator.StaticObjects.ContainsKey(staticID2)) {
							ret2 = (clQuest)ClassCreator.StaticObjects[staticID2];
						} else {
							if (!string.IsNullOrEmpty(item3.Hash) && item3.Hash != "0") uint.TryParse(item3.Hash, out ohash2);
							if (ohash2 != 0 && sr.Exists(ohash2)) {
								ret2 = (clQuest)sr.Objects[ohash2];
							} else {
								if (item3.Mode != 'P')
								{
									ret2 = new clQuest(); 
									if (ohash2!=0) sr.Objects[ohash2] = ret2;
									ret2.Load(sr);

								}
							}
						}
						Quest = ret2;
						}
						else
						{
						if (item3.Mode != 'E' || (item3.Mode == 'E' && item3.FieldID!= "7502EEADCF7C54F5"))
							{
								do
								{
									item3 =sr.Read();    
								} while (!(item3.Mode == 'E' && item3.FieldID == "7502EEADCF7C54F5") && !sr.EndFile);
							}
						}
						continue;
					default:
							break;
				}
			}
		}
		#region FromXmlString
		/// <summary>
		/// Parses the text, finds the "clTask" object and applies it as a patch only when it has
		/// fields. The root object is freed in finally, whether or not the patch throws.
		/// </summary>
		public override void LoadMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject!=null)
				{
					var item = sr.RootObject.ReadObject("clTask");
					try
					{
						if (item != null && item.Fields!=null && item.Fields.Count>0)
						{
							LoadMod(item);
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
		#endregion


		#region FromXmlString
		/// <summary>
		/// Patches this existing object rather than rebuilding it. ID changes only when present.
		/// AbItems entries are matched to current items by StaticObjectID; matched items are
		/// patched in place, and unmatched ones are created, appended and registered in both static
		/// tables. Entries without a nonzero StaticObjectID are ignored. For Type, Activity and
		/// Quest, a ValueID swaps in an object from AllStaticObjects; otherwise the current object
		/// is patched in place, so it must be non-null.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
		    
		    if (sr == null)
		        return;
		    
			int len = 0;
			long staticID = 0;
            ReadItem typeObj=null;
			ReadItem sItem=null;
			
			/*Id*/if(sr.Exists("ID")) {
		        ID= sr.ReadInt64("ID");
		    }
	    sItem = sr.ReadObject("AbItems");
		if (sItem != null)
		{
		 foreach( var iFieldA in sItem.Fields)
			{
				staticID = 0;
				if(iFieldA.Value.Exists("StaticObjectID"))  staticID = iFieldA.Value.ReadInt64("StaticObjectID");
				if (staticID!=0)
				{
					LogicEngine.clAbilityItem obja0 = null;
					// The search reads the current list, so AbItems must be non-null when the mod
					// lists items.
					foreach( LogicEngine.clAbilityItem va0 in AbItems)
					{
						if (va0 != null && va0.Static_ObjectID == staticID)
						{
							obja0=va0;
							break;
						}
					}
					if (obja0!=null)
					{
						obja0.LoadMod(iFieldA.Value);
					} else
					{
						if(sr.Exists("AbItems"))
						{
							obja0 = new clAbilityItem();
							obja0.LoadMod(iFieldA.Value);

							AbItems.Add(obja0);
							
							if (iFieldA.Value.Exists("StaticObjectID")) //StaticObject
							{
								// Registering the new item under its ID lets later mod data and
								// static lookups find it.
								obja0.clAbilityItem_ObjectID = iFieldA.Value.ReadInt64("StaticObjectID"); 
								ClassCreator.StaticObjects[obja0.clAbilityItem_ObjectID] = obja0;
								ClassCreator.AllStaticObjects[obja0.clAbilityItem_ObjectID] = obja0;
							}
						}
					}
				}
			}
		}
		if(sr.Exists("Type"))
		{
    sItem = sr.ReadObject("Type");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			// This lookup uses AllStaticObjects, not StaticObjects. An ID of 0 or an unknown ID
			// leaves Type unchanged.
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Type = (clTaskType)ClassCreator.AllStaticObjects[staticID];
		} else {
			Type.LoadMod(sItem);
		}
		}
		}
		if(sr.Exists("Activity"))
		{
    sItem = sr.ReadObject("Activity");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Activity = (clActivity)ClassCreator.AllStaticObjects[staticID];
		} else {
			Activity.LoadMod(sItem);
		}
		}
		}
		if(sr.Exists("Quest"))
		{
    sItem = sr.ReadObject("Quest");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
		} else {
			Quest.LoadMod(sItem);
		}
		}
		}
		}
		#endregion
		#region FromXmlString
		/// <summary>
		/// Same parse-and-free wrapper as LoadMod(string), applying InitMod instead.
		/// </summary>
		public override void InitMod(string data)
		{
			using (var sr = new GStringReader(data))
			{
				if (sr.RootObject!=null)
				{
					var item = sr.RootObject.ReadObject("clTask");
					try
					{
						if (item != null && item.Fields!=null && item.Fields.Count>0)
						{
							InitMod(item);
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
		#endregion


		#region FromXmlString
		/// <summary>
		/// A narrower pass than LoadMod: ID is not read and no list items are added. Only existing
		/// static-matched items are passed their data, and references change only through ValueID.
		/// Without a ValueID, Type, Activity and Quest are left as they are.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
		    
		    if (sr == null)
		        return;
		    
			int len = 0;
			long staticID = 0;
            ReadItem typeObj=null;
			ReadItem sItem=null;
		sItem = sr.ReadObject("AbItems");
		if (sItem != null)
		{
		 foreach( var iFieldA in sItem.Fields)
			{
				staticID = 0;
				if(iFieldA.Value.Exists("StaticObjectID"))  staticID = iFieldA.Value.ReadInt64("StaticObjectID");
				if (staticID!=0)
				{
					LogicEngine.clAbilityItem obja0 = null;
					foreach( LogicEngine.clAbilityItem va0 in AbItems)
					{
						if (va0 != null && va0.Static_ObjectID == staticID)
						{
							obja0=va0;
							break;
						}
					}
					if (obja0!=null)
					{
						obja0.InitMod(iFieldA.Value);
					}
				}
			}
		}
		if(sr.Exists("Type"))
		{
    sItem = sr.ReadObject("Type");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Type = (clTaskType)ClassCreator.AllStaticObjects[staticID];
		}
		}
		}
		if(sr.Exists("Activity"))
		{
    sItem = sr.ReadObject("Activity");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Activity = (clActivity)ClassCreator.AllStaticObjects[staticID];
		}
		}
		}
		if(sr.Exists("Quest"))
		{
    sItem = sr.ReadObject("Quest");
		if (sItem != null)
		{
		if(sItem.Exists("ValueID")) {
			staticID=sItem.ReadInt64("ValueID");
			if(staticID!=0 && ClassCreator.AllStaticObjects.ContainsKey(staticID)) Quest = (clQuest)ClassCreator.AllStaticObjects[staticID];
		}
		}
		}
		}

		#endregion
	#endregion // Generate XML

	#region Generate TD
	#region ToXmlFile
	/// <summary>
	/// An empty tag falls back to "clTask". The text comes from a fresh GStringWriter, so hash
	/// tracking starts empty.
	/// </summary>
	public override string Serialize(string tag_name)
	{
		if(tag_name=="") tag_name="clTask";
		using (var sw = new GStringWriter())
		{
			Serialize(sw,tag_name);
			return sw.ToString();
		}
	}
	#endregion
	/// <summary>
	/// Writes the class ID, ID (even when zero, unlike Save), the list count, and then each
	/// element. A static element becomes an ObjectID field, and any other element becomes a Hash
	/// field plus, on first sight, a nested object. Null elements write nothing, and Deserialize
	/// leaves those pre-sized slots null. The hash is added to sw.ObjSet after the nested write.
	/// </summary>
	public override void Serialize(GStringWriter sw, string tag_name)
	{
		if(tag_name=="") tag_name="clTask";		
		if(sw==null) sw=new GStringWriter();	
		sw.WriteObject(tag_name);
		// The static Deserialize fills fields only when this exact class ID is read back.
		sw.WriteField("ClassID", 3639733878609652791);
		/*Id*/ sw.WriteField("ID", ID);
    if(AbItems!=null)
        { 
		sw.WriteObject("AbItems");
        {
            sw.WriteField("Count",AbItems.Count);       
		    for (int i0 = 0; i0 < AbItems.Count; i0++)
		    {
				if(AbItems[i0]!=null)
				{
				if (AbItems[i0].clAbilityItem_ObjectID != 0){ //StaticObject
				sw.WriteField("AbItems["+i0+"].ObjectID", AbItems[i0].clAbilityItem_ObjectID);

				} else
				{
					sw.WriteField("AbItems["+i0+"].Hash", AbItems[i0].GetHashCode());
					if(!sw.ObjSet.Contains(AbItems[i0].GetHashCode()))
					{
					    AbItems[i0].Serialize(sw, "AbItems[" + i0 + "]");
					    sw.ObjSet.Add(AbItems[i0].GetHashCode());
					}

				}
				}
			}
	 sw.WriteEndObject("AbItems");
        }
    } 
		if(Type!=null)
		{
		if (Type.clTaskType_ObjectID != 0){ //StaticObject
		sw.WriteField("Type.ObjectID", Type.clTaskType_ObjectID);

		} else
		{
			sw.WriteField("Type.Hash", Type.GetHashCode());
			if(!sw.ObjSet.Contains(Type.GetHashCode()))
			{
			    Type.Serialize(sw, "Type");
			    sw.ObjSet.Add(Type.GetHashCode());
			}
		}
		}
		if(Activity!=null)
		{
		if (Activity.clActivity_ObjectID != 0){ //StaticObject
		sw.WriteField("Activity.ObjectID", Activity.clActivity_ObjectID);

		} else
		{
			sw.WriteField("Activity.Hash", Activity.GetHashCode());
			if(!sw.ObjSet.Contains(Activity.GetHashCode()))
			{
			    Activity.Serialize(sw, "Activity");
			    sw.ObjSet.Add(Activity.GetHashCode());
			}
		}
		}
		if(Quest!=null)
		{
		if (Quest.clQuest_ObjectID != 0){ //StaticObject
		sw.WriteField("Quest.ObjectID", Quest.clQuest_ObjectID);

		} else
		{
			sw.WriteField("Quest.Hash", Quest.GetHashCode());
			if(!sw.ObjSet.Contains(Quest.GetHashCode()))
			{
			    Quest.Serialize(sw, "Quest");
			    sw.ObjSet.Add(Quest.GetHashCode());
			}
		}
		}

		sw.WriteEndObject(tag_name);
	}
	
	#region FromXmlFile
	/// <summary>
	/// Returns null when the tag is absent or empty. When the class ID differs, it returns a new
	/// task with no fields read. The root object is freed in finally.
	/// </summary>
	public static clTask Deserialize(string data, string tag_name, bool isStatic=false)
	{
		if(tag_name=="") tag_name="clTask";
		using (var sr = new GStringReader(data))
		{
			if (sr.RootObject!=null)
			{
				var item = sr.RootObject.ReadObject(tag_name);
				try
				{
					if (item != null && item.Fields!=null && item.Fields.Count>0)
					{
					    clTask obj= new clTask();
					    var classID=item.ReadInt64("ClassID");
					    if(classID==3639733878609652791) obj.Deserialize(item, isStatic);
						return obj;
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
		return null;
	}
	#endregion
	/// <summary>
	/// Resets AbItems to an empty list and the three references to null first, so a null item
	/// leaves the object reset. With isStatic, a StaticObjectID is stored and registered in
	/// AllStaticObjects unless that ID is already taken. Elements and references resolve by
	/// ObjectID through StaticObjects, then by a hash already in the shared StringReader, and
	/// otherwise as new nested objects recorded under a nonzero hash.
	/// </summary>
	public override void Deserialize(ReadItem sr, bool isStatic=false)
	{
		AbItems=new List<clAbilityItem>();
		Type=null;
		Activity=null;
		Quest=null;
		if (sr == null) return;	
		int hashID=0;	
		long staticID=0;	
		ReadItem sItem=null;
		if (sr.Exists("StaticObjectID") && isStatic) {	
			clTask_ObjectID = sr.ReadInt64("StaticObjectID"); 
	
			if(clTask_ObjectID!=0 && !ClassCreator.AllStaticObjects.ContainsKey(clTask_ObjectID)) 
				ClassCreator.AllStaticObjects[clTask_ObjectID] = this;
		}
    /*Id*/ID = sr.ReadInt64("ID"); 
	sItem = sr.ReadObject("AbItems");
	if (sItem != null)
	{
		int cnt0=sItem.ReadInt32("Count"); 
		// Pre-sized with nulls from Count, so elements missing from the text, unresolved static
		// IDs, or failed lookups stay null at their index.
		AbItems=new List<clAbilityItem>(new clAbilityItem[cnt0]);
		for (int i0 = 0; i0 < cnt0; i0++)
		{ 
			if (sItem.Exists("AbItems["+i0+"].ObjectID")) {
				staticID=sItem.ReadInt64("AbItems["+i0+"].ObjectID");
				if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) AbItems[i0]=(clAbilityItem)ClassCreator.StaticObjects[staticID];
				} else if (sItem.Exists("AbItems["+i0+"]") || sItem.Exists("AbItems["+i0+"].Hash")) {
				hashID=sItem.ReadInt32("AbItems["+i0+"].Hash");
				if(hashID!=0 && sItem.StringReader.Exists(hashID)) {
					AbItems[i0]=(clAbilityItem)sItem.StringReader.Objects[hashID];
				} else
				{
					AbItems[i0]= new clAbilityItem();
					var item0 = sItem.ReadObject("AbItems["+i0+"]");
					AbItems[i0].Deserialize(item0, isStatic);
					// Recorded only after the nested object is fully read. A zero hash is never
					// recorded.
					if(hashID!=0) sItem.StringReader.Objects[hashID] = AbItems[i0];
				}
			}
		}
	}
		// Type: an ObjectID field wins over a Hash field. An unknown static ID leaves Type null,
		// as set at the start.
		if (sr.Exists("Type.ObjectID")) {
			staticID=sr.ReadInt64("Type.ObjectID");
			if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Type=(clTaskType)ClassCreator.StaticObjects[staticID];
		} else if (sr.Exists("Type") || sr.Exists("Type.Hash")) { 
			hashID=sr.ReadInt32("Type.Hash");
			if(hashID!=0 && sr.StringReader.Exists(hashID)) {
				Type=(clTaskType)sr.StringReader.Objects[hashID];
			} else
			{
				Type= new clTaskType();
				var itemType = sr.ReadObject("Type");
				Type.Deserialize(itemType, isStatic);
				if(hashID!=0) sr.StringReader.Objects[hashID] = Type;
			}
		}
		// Activity; same precedence and fallback as Type.
		if (sr.Exists("Activity.ObjectID")) {
			staticID=sr.ReadInt64("Activity.ObjectID");
			if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Activity=(clActivity)ClassCreator.StaticObjects[staticID];
		} else if (sr.Exists("Activity") || sr.Exists("Activity.Hash")) { 
			hashID=sr.ReadInt32("Activity.Hash");
			if(hashID!=0 && sr.StringReader.Exists(hashID)) {
				Activity=(clActivity)sr.StringReader.Objects[hashID];
			} else
			{
				Activity= new clActivity();
				var itemActivity = sr.ReadObject("Activity");
				Activity.Deserialize(itemActivity, isStatic);
				if(hashID!=0) sr.StringReader.Objects[hashID] = Activity;
			}
		}
		// Quest; same precedence and fallback as Type.
		if (sr.Exists("Quest.ObjectID")) {
			staticID=sr.ReadInt64("Quest.ObjectID");
			if(staticID!=0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Quest=(clQuest)ClassCreator.StaticObjects[staticID];
		} else if (sr.Exists("Quest") || sr.Exists("Quest.Hash")) { 
			hashID=sr.ReadInt32("Quest.Hash");
			if(hashID!=0 && sr.StringReader.Exists(hashID)) {
				Quest=(clQuest)sr.StringReader.Objects[hashID];
			} else
			{
				Quest= new clQuest();
				var itemQuest = sr.ReadObject("Quest");
				Quest.Deserialize(itemQuest, isStatic);
				if(hashID!=0) sr.StringReader.Objects[hashID] = Quest;
			}
		}

    }
	#endregion // Generate TD
}
}
