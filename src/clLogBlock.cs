/*
 * Defines a game-logic record that holds ability items and an ID from BaseObject, a list of
 * clLogObject entries, references to a clCharacter, a clLogBlockType and a clRoomType, and an
 * integer Time. It also supplies the code that copies the record and moves it through four storage
 * forms: a positional binary stream, a keyed version-tolerant binary stream, an FSItem item stream
 * written by Save and read by Load, and a tag text read by Deserialize. LoadMod and InitMod apply
 * partial patches from that same tag text. In every form a referenced object is either null, a
 * nonzero static ID looked up in ClassCreator's shared registries, or an inline object that is
 * written once per writer and referred to afterwards by a hash, so repeated objects come back as
 * one instance within a read. Each writer must keep the field order and markers its paired reader
 * expects, so any change to one side needs the same change on the other.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine{ 
	/// <summary>
	/// ID and AbItems come from BaseObject, and every writer and reader here handles them before
	/// this class's own five fields, with ID ahead of AbItems.
	/// </summary>
	public class clLogBlock : BaseObject, ISerializeBin { 
		/// <summary>
		/// Hook called with each instance built by the parameterless constructor, which includes
		/// blocks made by DeserializeObject and DeserializeObjectVersionSafe. The copy constructor
		/// does not chain to that constructor, so clones never raise it.
		/// </summary>
		public static Action<clLogBlock> OnObjectCreated = null;

		/// <summary>
		/// Stays zero unless Deserialize runs with isStatic set and finds a StaticObjectID key. In
		/// that case this block is also registered in ClassCreator.AllStaticObjects under the
		/// value.
		/// </summary>
		public long clLogBlock_ObjectID = 0;

		public override String EditorObjectName { get; set; }

		/// <summary>
		/// A nonzero value here is what the generic writers test to decide whether to store an
		/// object as an ID only.
		/// </summary>
		public override long Static_ObjectID {
			get {
				return clLogBlock_ObjectID;
			}
		}

		/// <summary>
		/// Starts as an empty list. The copy constructor and both binary readers set it to null
		/// when their source says null, so code touching it must allow for null.
		/// </summary>
		public List<clLogObject> ObjList = new List<clLogObject>();
		/// <summary>
		/// Character, Type and Room may point at objects registered in ClassCreator.StaticObjects,
		/// which several blocks can share.
		/// </summary>
		public clCharacter Character = null;
		public clLogBlockType Type = null;
		/// <summary>
		/// Save writes Time only when it is nonzero. A Load from a file without a Time item
		/// therefore keeps whatever value the block already had.
		/// </summary>
		public int Time = 0;
		public clRoomType Room = null;
		/// <summary>
		/// The hook is skipped when it is null. Otherwise it runs before the field initializers'
		/// results are changed by any caller.
		/// </summary>
		public clLogBlock(){
			if(OnObjectCreated != null)
				OnObjectCreated(this);
		}
		/// <summary>
		/// goInDeep is not forwarded here: the base always receives false. The ability-list
		/// overload below forwards it unchanged.
		/// </summary>
		public override void GetFieldList(List<object> list, bool goInDeep = false){
			base.GetFieldList(list, false);
		}

		public override void GetAbilityFieldList(List<object> list, bool goInDeep = false){
			base.GetAbilityFieldList(list, goInDeep);
		}

		~clLogBlock(){

		}

		/// <summary>
		/// Shallow copy that shares ID, both lists and all referenced objects with obj. After the
		/// call, adding to ObjList or AbItems through either block is seen by both. A null obj
		/// leaves this block unchanged.
		/// </summary>
		public void CopyFrom(clLogBlock obj){
			if (obj == null){
				return;
			}

			ID = obj.ID;
			AbItems = obj.AbItems;
			ObjList = obj.ObjList;
			Character = obj.Character;
			Type = obj.Type;
			Time = obj.Time;
			Room = obj.Room;
		}
		
		/// <summary>
		/// Copy with a fresh ID taken from Uin.NewUIN. List elements and references registered in
		/// ClassCreator.StaticObjects are shared, other objects are copied through their own copy
		/// constructors, and null lists or elements stay null. Example: an ObjList of [static S,
		/// plain P, null] becomes a new list [S, copy of P, null].
		/// </summary>
		public clLogBlock(clLogBlock obj){
			if (obj == null){
				// A null source returns before ID is assigned, leaving every field at its initial
				// value.
				return;
			}
		
			ID = Uin.NewUIN;
			if(obj.AbItems != null){
				AbItems = new List<clAbilityItem>();
				for(int i = 0; i < obj.AbItems.Count; i++){
					if(obj.AbItems[i] != null){
						if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)){
							AbItems.Add(obj.AbItems[i]);
						} else {
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					} else
						AbItems.Add(null);
				}
			} else 
				AbItems = null;
			
			if(obj.ObjList != null){
				ObjList = new List<clLogObject>();
				for(int i = 0; i < obj.ObjList.Count; i++){
					if(obj.ObjList[i] != null){
						if(ClassCreator.StaticObjects.ContainsKey(obj.ObjList[i].Static_ObjectID)){
							ObjList.Add(obj.ObjList[i]);
						} else {
							ObjList.Add(new clLogObject(obj.ObjList[i]));
						}
					} else
						ObjList.Add(null);
				}
			} else 
				ObjList = null;
			
			if(obj.Character != null){
				if(ClassCreator.StaticObjects.ContainsKey(obj.Character.Static_ObjectID)){
					Character = obj.Character;
				} else {
					Character = new clCharacter(obj.Character);
				}
			} else 
				Character = null;
			
			// Type is assigned by reference in both branches, so the copy always shares obj's Type
			// instance.
			if(obj.Type != null){
				if(ClassCreator.StaticObjects.ContainsKey(obj.Type.Static_ObjectID)){
					Type = obj.Type;
				} else {
					Type = obj.Type;
				}
			} else 
				Type = null;
		
			Time = obj.Time;
			
			if(obj.Room != null){
				if(ClassCreator.StaticObjects.ContainsKey(obj.Room.Static_ObjectID)){
					Room = obj.Room;
				} else {
					Room = new clRoomType(obj.Room);
				}
			} else 
				Room = null;
		}

		/// <summary>
		/// Clear drops the references to Character, Type and Room rather than clearing those
		/// objects, which may be shared with other blocks.
		/// </summary>
		public override void Clear(){
			// The list is emptied in place. A block that shares this same list through CopyFrom
			// therefore sees it emptied too.
			if(ObjList != null){
				ObjList.Clear();
			}
		
			Character = null;
		
			Type = null;
		
			Time = 0;
		
			Room = null;
		
			base.Clear();
		}

		/// <summary>
		/// Goes through the copy constructor, so the clone gets a new ID, shares static objects and
		/// does not raise OnObjectCreated.
		/// </summary>
		public clLogBlock Clone(){
			return new clLogBlock(this);
		}

		/// <summary>
		/// Writes the positional binary form. IO errors surface as exceptions from
		/// File.WriteAllBytes.
		/// </summary>
		public override void SerializeToBinFile(String fileName){
			File.WriteAllBytes(fileName, this.SerializeBin());
		}

		/// <summary>
		/// Compresses the same bytes SerializeBin produces with Utils.CompressData.
		/// DeserializeFromBinFileZip reads the result back.
		/// </summary>
		public override void SerializeToBinFileZip(String fileName){
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBin()));
		}

		/// <summary>
		/// A new writer is created for each call, so the set of already-written objects that keeps
		/// each inline object to one full copy covers only this output.
		/// </summary>
		public override Byte[] SerializeBin(){		
			using(GBufferWriter bw = new GBufferWriter()){
				this.SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// The class name is compressed together with the rest. DeserializeBinZip therefore
		/// decompresses first and then skips that name.
		/// </summary>
		public override Byte[] SerializeBinZip(){		
			using(GBufferWriter bw = new GBufferWriter()){
				this.SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Positional layout with no field keys: class name, ID, AbItems, ObjList, Character, Type,
		/// Time, Room, so DeserializeBin must read in exactly this order. Each reference is written
		/// as -1 for null, as -2 followed by the long static ID, or as the object's HashID. The
		/// object's own SerializeBin output follows that HashID only the first time this writer
		/// sees it.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw){
			// Nested readers pass this name to ClassCreator.Create to pick the type. The byte[]
			// entry points read it and discard it.
			bw.Write("clLogBlock");
			bw.Write(ID);
			
			// A null list is written as -1 and an empty list as count 0, so the two stay distinct
			// after a round trip.
			if(AbItems == null)
				bw.Write(-1);
			else {
				bw.Write(AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++){
					if(AbItems[i] == null)
						bw.Write(-1);
					else if(AbItems[i].Static_ObjectID != 0){
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					} else {
						int objectID = AbItems[i].HashID;
						bw.Write(objectID);
									
						// The ID is marked before the body is written. A reference back to this
						// object from inside its own body is therefore written as the bare ID.
						if(!bw.ContainSavedObject(objectID)){
							bw.AddToSaveObject(objectID);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
		
			// ObjList, Character, Type and Room use the same null, static and HashID scheme as
			// AbItems, one marker per reference.
			if(ObjList == null)
				bw.Write(-1);
			else {
				bw.Write(ObjList.Count);
				for(int i = 0; i < ObjList.Count; i++){
					if(ObjList[i] == null)
						bw.Write(-1);
					else if(ObjList[i].Static_ObjectID != 0){
						bw.Write(-2);
						bw.Write(ObjList[i].Static_ObjectID);
					} else {
						int objectID = ObjList[i].HashID;
						bw.Write(objectID);
									
						if(!bw.ContainSavedObject(objectID)){
							bw.AddToSaveObject(objectID);
							ObjList[i].SerializeBin(bw);
						}
					}
				}
			}
		
			if(Character == null)
				bw.Write(-1);
			else if(Character.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Character.Static_ObjectID);
			} else {
				int objectID = Character.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Character.SerializeBin(bw);
				}
			}
		
			if(Type == null)
				bw.Write(-1);
			else if(Type.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			} else {
				int objectID = Type.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Type.SerializeBin(bw);
				}
			}
		
			// Time is a bare int32 with no marker, placed between Type and Room.
			bw.Write(Time);
			
			if(Room == null)
				bw.Write(-1);
			else if(Room.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Room.Static_ObjectID);
			} else {
				int objectID = Room.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Room.SerializeBin(bw);
				}
			}
		
		}

		/// <summary>
		/// Reader for one field of the keyed binary form; it reads that field's payload into obj.
		/// </summary>
		delegate void DReadclLogBlockField(GBufferReader br, clLogBlock obj);
		static Dictionary<string, DReadclLogBlockField> ReadField;
		/// <summary>
		/// Fills ReadField once per process, storing each field reader under two keys made by
		/// Utils.GetHash. One key is built from the field's name and type text, the other from a
		/// pair of numeric constants. SerializeBinVersionSafe writes the numeric-built key as
		/// hashID and the text-built key as hashName, and DeserializeFieldVersionSafe tries them in
		/// that order.
		/// </summary>
		static clLogBlock(){

			ReadField = new Dictionary<string, DReadclLogBlockField>();
		
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = (GBufferReader br, clLogBlock obj) => {
				obj.ID = br.ReadInt64();
			};
		
			// Uses the same element scheme as DeserializeBin. Nested objects are read with
			// DeserializeBinVersionSafe because the keyed writer stored them in the keyed form.
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = (GBufferReader br, clLogBlock obj) => {
				int objectID = 0;
				int objProp_Count = 0;
				objProp_Count = br.ReadInt32();
				if(objProp_Count == -1)
					obj.AbItems = null;
				else {
					obj.AbItems = new List<clAbilityItem>();
					for(int i = 0; i < objProp_Count; i++){
						objectID = br.ReadInt32();
						if(objectID == -1)
							obj.AbItems.Add(null);
						else if(objectID == -2){
							long static_ObjectID = br.ReadInt64();
							// An unknown static ID still consumes its long and yields a null
							// element, so the stream stays aligned for the next marker.
							if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_ObjectID]);
							else
								obj.AbItems.Add(null);
						} else if(br.ContainReadObject(objectID))
							obj.AbItems.Add((clAbilityItem)br.GetReadObject(objectID));
						else {
							// Create consumes the class name the nested writer put first. The
							// object is registered before its body is read, so references back to
							// it from inside that body resolve to this instance.
							clAbilityItem tempObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
							if(tempObj != null) {
								br.AddToReadObject(objectID, tempObj);
								tempObj.DeserializeBinVersionSafe(br);								
							}
							obj.AbItems.Add(tempObj);
						}
					}
				}
			};
		
			ReadField[Utils.GetHash("ObjList", "List<clLogObject>")] = ReadField[Utils.GetHash(6902805883139632963L, 4596933931114407275L)] = (GBufferReader br, clLogBlock obj) => {
				int objectID = 0;
				int objProp_Count = 0;
				objProp_Count = br.ReadInt32();
				if(objProp_Count == -1)
					obj.ObjList = null;
				else {
					obj.ObjList = new List<clLogObject>();
					for(int i = 0; i < objProp_Count; i++){
						objectID = br.ReadInt32();
						if(objectID == -1)
							obj.ObjList.Add(null);
						else if(objectID == -2){
							long static_ObjectID = br.ReadInt64();
							if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
								obj.ObjList.Add((clLogObject)ClassCreator.StaticObjects[static_ObjectID]);
							else
								obj.ObjList.Add(null);
						} else if(br.ContainReadObject(objectID))
							obj.ObjList.Add((clLogObject)br.GetReadObject(objectID));
						else {
							clLogObject tempObj = ClassCreator.Create(br.ReadString()) as clLogObject;
							if(tempObj != null) {
								br.AddToReadObject(objectID, tempObj);
								tempObj.DeserializeBinVersionSafe(br);								
							}
							obj.ObjList.Add(tempObj);
						}
					}
				}
			};
		
			// Single reference with the same three cases as a list element: -1 for null, -2 for a
			// static ID, otherwise a HashID that is either seen before or followed by a body.
			ReadField[Utils.GetHash("Character", "clCharacter")] = ReadField[Utils.GetHash(5621712436030843291L, 8503402090408999174L)] = (GBufferReader br, clLogBlock obj) => {
				int objectID = 0;
				objectID = br.ReadInt32();
				if(objectID == -1)
					obj.Character = null;
				else if(objectID == -2){
					long static_ObjectID = br.ReadInt64();
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						obj.Character = (clCharacter)ClassCreator.StaticObjects[static_ObjectID];
					else
						obj.Character = null;
				} else if(br.ContainReadObject(objectID))
					obj.Character = (clCharacter)br.GetReadObject(objectID);
				else {
					obj.Character = ClassCreator.Create(br.ReadString()) as clCharacter;
					if(obj.Character != null) {
						br.AddToReadObject(objectID, obj.Character);
						obj.Character.DeserializeBinVersionSafe(br);						
					}
				}
			};
		
			ReadField[Utils.GetHash("Type", "clLogBlockType")] = ReadField[Utils.GetHash(8792304511080443851L, 5405574217767038718L)] = (GBufferReader br, clLogBlock obj) => {
				int objectID = 0;
				objectID = br.ReadInt32();
				if(objectID == -1)
					obj.Type = null;
				else if(objectID == -2){
					long static_ObjectID = br.ReadInt64();
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						obj.Type = (clLogBlockType)ClassCreator.StaticObjects[static_ObjectID];
					else
						obj.Type = null;
				} else if(br.ContainReadObject(objectID))
					obj.Type = (clLogBlockType)br.GetReadObject(objectID);
				else {
					obj.Type = ClassCreator.Create(br.ReadString()) as clLogBlockType;
					if(obj.Type != null) {
						br.AddToReadObject(objectID, obj.Type);
						obj.Type.DeserializeBinVersionSafe(br);						
					}
				}
			};
		
			// Time carries no marker, so the int32 payload is read directly.
			ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(6561012333580596107L, 1L)] = (GBufferReader br, clLogBlock obj) => {
				obj.Time = br.ReadInt32();
			};
		
			ReadField[Utils.GetHash("Room", "clRoomType")] = ReadField[Utils.GetHash(3836936259881614390L, 1658143127153695044L)] = (GBufferReader br, clLogBlock obj) => {
				int objectID = 0;
				objectID = br.ReadInt32();
				if(objectID == -1)
					obj.Room = null;
				else if(objectID == -2){
					long static_ObjectID = br.ReadInt64();
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						obj.Room = (clRoomType)ClassCreator.StaticObjects[static_ObjectID];
					else
						obj.Room = null;
				} else if(br.ContainReadObject(objectID))
					obj.Room = (clRoomType)br.GetReadObject(objectID);
				else {
					obj.Room = ClassCreator.Create(br.ReadString()) as clRoomType;
					if(obj.Room != null) {
						br.AddToReadObject(objectID, obj.Room);
						obj.Room.DeserializeBinVersionSafe(br);						
					}
				}
			};
		}

		/// <summary>
		/// The leading class name is read and discarded without checking it. The rest is read
		/// positionally into a new block, which raises OnObjectCreated.
		/// </summary>
		public static clLogBlock DeserializeObject(byte[] data){
			using(GBufferReader br = new GBufferReader(data, 0)){
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Expects br to sit just after the class name, which is where nested readers leave it
		/// after ClassCreator.Create.
		/// </summary>
		public static clLogBlock DeserializeObject(GBufferReader br){
			clLogBlock obj = new clLogBlock();
			obj.DeserializeBin(br);
			return obj;
		}

		/// <summary>
		/// The new block is returned even when DeserializeBinVersionSafe reports failure; that
		/// failure shows only as a message in Error.
		/// </summary>
		public static clLogBlock DeserializeObjectVersionSafe(byte[] data){
			using(GBufferReader br = new GBufferReader(data, 0)){
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		public static clLogBlock DeserializeObjectVersionSafe(GBufferReader br){
			clLogBlock obj = new clLogBlock();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}

		/// <summary>
		/// A missing file is ignored and leaves the block unchanged. Otherwise the whole file is
		/// read and passed to the byte[] overload, which skips the class name.
		/// </summary>
		public override void DeserializeFromBinFile(String fileName){
			if(File.Exists(fileName)){				
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Decompresses the whole file with Utils.DecompressData before the class name is skipped.
		/// </summary>
		public override void DeserializeFromBinFileZip(String fileName){
			if(File.Exists(fileName)){
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// The first string is the class name written by SerializeBin. It is skipped here, not
		/// compared.
		/// </summary>
		public override void DeserializeBin(Byte[] data){
			using(GBufferReader br = new GBufferReader(data, 0)){
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public override void DeserializeBinZip(Byte[] data){
			Byte[] avdata = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(avdata, 0)){
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads the layout written by SerializeBin, but starts after the class name, which the
		/// caller has already consumed. Every field is always overwritten, so nothing from the
		/// previous state survives.
		/// </summary>
		public override void DeserializeBin(GBufferReader br){
			int objectID = 0;
			int objProp_Count = 0;
			ID = br.ReadInt64();
			// A count of -1 restores null. Any other count builds a new list with one entry per
			// marker read, so the old list is replaced, not merged.
			objProp_Count = br.ReadInt32();
			if(objProp_Count == -1)
				AbItems = null;
			else {
				AbItems = new List<clAbilityItem>();
				for(int i = 0; i < objProp_Count; i++){
					objectID = br.ReadInt32();
					if(objectID == -1)
						AbItems.Add(null);
					else if(objectID == -2){
						long static_ObjectID = br.ReadInt64();
						if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[static_ObjectID]);
						else
							AbItems.Add(null);
					} else if(br.ContainReadObject(objectID))
						AbItems.Add((clAbilityItem)br.GetReadObject(objectID));
					else {
						// Create consumes the nested class name and leaves br at the nested body,
						// which DeserializeBin reads positionally. Registering the instance first
						// lets references back to it from inside its body resolve.
						clAbilityItem tempObj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if(tempObj != null) {
							br.AddToReadObject(objectID, tempObj);
							tempObj.DeserializeBin(br);							
						}
						AbItems.Add(tempObj);
					}
				}
			}
			
			objProp_Count = br.ReadInt32();
			if(objProp_Count == -1)
				ObjList = null;
			else {
				ObjList = new List<clLogObject>();
				for(int i = 0; i < objProp_Count; i++){
					objectID = br.ReadInt32();
					if(objectID == -1)
						ObjList.Add(null);
					else if(objectID == -2){
						long static_ObjectID = br.ReadInt64();
						if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
							ObjList.Add((clLogObject)ClassCreator.StaticObjects[static_ObjectID]);
						else
							ObjList.Add(null);
					} else if(br.ContainReadObject(objectID))
						ObjList.Add((clLogObject)br.GetReadObject(objectID));
					else {
						clLogObject tempObj = ClassCreator.Create(br.ReadString()) as clLogObject;
						if(tempObj != null) {
							br.AddToReadObject(objectID, tempObj);
							tempObj.DeserializeBin(br);							
						}
						ObjList.Add(tempObj);
					}
				}
			}
			
			// Character, Type and Room each read one marker, following the same three cases as
			// list elements.
			objectID = br.ReadInt32();
			if(objectID == -1)
				Character = null;
			else if(objectID == -2){
				long static_ObjectID = br.ReadInt64();
				if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
					Character = (clCharacter)ClassCreator.StaticObjects[static_ObjectID];
				else
					Character = null;
			} else if(br.ContainReadObject(objectID))
				Character = (clCharacter)br.GetReadObject(objectID);
			else {
				Character = ClassCreator.Create(br.ReadString()) as clCharacter;
				if(Character != null) {
					br.AddToReadObject(objectID, Character);
					Character.DeserializeBin(br);					
				}
			}
		
			objectID = br.ReadInt32();
			if(objectID == -1)
				Type = null;
			else if(objectID == -2){
				long static_ObjectID = br.ReadInt64();
				if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
					Type = (clLogBlockType)ClassCreator.StaticObjects[static_ObjectID];
				else
					Type = null;
			} else if(br.ContainReadObject(objectID))
				Type = (clLogBlockType)br.GetReadObject(objectID);
			else {
				Type = ClassCreator.Create(br.ReadString()) as clLogBlockType;
				if(Type != null) {
					br.AddToReadObject(objectID, Type);
					Type.DeserializeBin(br);					
				}
			}
		
			// Time is read between Type and Room, matching the write order.
			Time = br.ReadInt32();
			
			objectID = br.ReadInt32();
			if(objectID == -1)
				Room = null;
			else if(objectID == -2){
				long static_ObjectID = br.ReadInt64();
				if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
					Room = (clRoomType)ClassCreator.StaticObjects[static_ObjectID];
				else
					Room = null;
			} else if(br.ContainReadObject(objectID))
				Room = (clRoomType)br.GetReadObject(objectID);
			else {
				Room = ClassCreator.Create(br.ReadString()) as clRoomType;
				if(Room != null) {
					br.AddToReadObject(objectID, Room);
					Room.DeserializeBin(br);					
				}
			}
		
		}
		/// <summary>
		/// Reads the field count and then that many keyed fields. Fields may arrive in any order,
		/// and fields absent from the stream keep their current values. Returns true when every
		/// field was read, and false after an exception, whose message is added to Error; fields
		/// read before that exception stay applied.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br){
			bool typeErrors = true;
			try{
				int fields = br.ReadInt32();
				for(int i = 0; i < fields; i++){
					DeserializeFieldVersionSafe(br);
				}				
			}catch(Exception e){
				typeErrors = false;
				Error.AddError(e.Message);
			}
			return 	typeErrors;	
		}	

		/// <summary>
		/// Each field starts with hashID, hashName and the absolute stream offset where the field
		/// ends. A known key runs its reader; an unknown field is skipped by moving to that end
		/// offset and logged. Example: a field whose payload ends at offset 120 stores 120 as size,
		/// so setting br.Position to 120 lands on the next field's hashID.
		/// </summary>
		void DeserializeFieldVersionSafe(GBufferReader br){								
			String hashID = br.ReadString();
			String hashName = br.ReadString();
			int size = br.ReadInt32();
			if (ReadField.ContainsKey(hashID))
				ReadField[hashID](br, this);
			else {				
				// The hashID miss is logged even when the hashName fallback then finds a reader.
				Error.AddError("DeserializeBinVersionSafe: HashID clLogBlock." + hashName + " not found. Try load by hashName...");
				if (ReadField.ContainsKey(hashName))
					ReadField[hashName](br, this);
				else {
					Error.AddError("DeserializeBinVersionSafe: HashName clLogBlock." + hashName + " not found. Goto next field.");				
					br.Position = size;
				}
			}
		}
		
		/// <summary>
		/// Decompresses the whole file and then hands it to the byte[] overload, which skips the
		/// class name.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(String fileName){
			if(File.Exists(fileName)){
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// A missing file is ignored and leaves the block unchanged.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafe(String fileName){
			if(File.Exists(fileName)){
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// The bool from the inner call is dropped here, so callers of this overload see failures
		/// only through Error.
		/// </summary>
		public override void DeserializeBinVersionSafe(Byte[] data){
			using(GBufferReader br = new GBufferReader(data, 0)){
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(Byte[] data){
			Byte[] avdata = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(avdata, 0)){
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Writes the keyed form, which readers can still load after fields are added or removed.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(String fileName){
			File.WriteAllBytes(fileName, this.SerializeBinVersionSafe());
		}

		public override void SerializeToBinFileVersionSafeZip(String fileName){
			File.WriteAllBytes(fileName, Utils.CompressData(this.SerializeBinVersionSafe()));
		}

		/// <summary>
		/// A new writer is created for each call, so each inline object is written in full once per
		/// output.
		/// </summary>
		public override Byte[] SerializeBinVersionSafe(){
			using(GBufferWriter bw = new GBufferWriter()){
				this.SerializeBinVersionSafe(bw);
				return bw.ToArray();		
			}
		}

		public override Byte[] SerializeBinVersionSafeZip(){
			using(GBufferWriter bw = new GBufferWriter()){
				this.SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());		
			}
		}

		/// <summary>
		/// Keyed layout: class name, field count 7, then for each field hashID, hashName, an int
		/// placeholder, the payload, and a back-patch that fills the placeholder with the field's
		/// end offset. The count must equal the number of field blocks below. Each ReadField reader
		/// must consume exactly what its block's payload writes.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw){
			bw.Write("clLogBlock");
			bw.Write(7);
			
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));
			bw.Write(Utils.GetHash("ID", "long"));
			// Reserve the size slot, write the payload, seek back and overwrite the slot with the
			// current position, then return to the end. The reader's skip of unknown fields
			// depends on this end offset.
			int sizepos = bw.Position;
			bw.Write(sizepos);
			bw.Write(ID);
			int sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			// The list payload uses the same null, static and HashID element scheme as
			// SerializeBin. Nested objects use SerializeBinVersionSafe and sit inside this field's
			// span, so skipping the field skips them too.
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			if(AbItems == null)
				bw.Write(-1);
			else {
				bw.Write(AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++){
					if(AbItems[i] == null)
						bw.Write(-1);
					else if(AbItems[i].Static_ObjectID != 0){
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					} else {
						int objectID = AbItems[i].HashID;
						bw.Write(objectID);
									
						if(!bw.ContainSavedObject(objectID)){
							bw.AddToSaveObject(objectID);
							AbItems[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// Back-patch for AbItems; every field block repeats this same four-step seek sequence.
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			bw.Write(Utils.GetHash(6902805883139632963L, 4596933931114407275L));
			bw.Write(Utils.GetHash("ObjList", "List<clLogObject>"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			if(ObjList == null)
				bw.Write(-1);
			else {
				bw.Write(ObjList.Count);
				for(int i = 0; i < ObjList.Count; i++){
					if(ObjList[i] == null)
						bw.Write(-1);
					else if(ObjList[i].Static_ObjectID != 0){
						bw.Write(-2);
						bw.Write(ObjList[i].Static_ObjectID);
					} else {
						int objectID = ObjList[i].HashID;
						bw.Write(objectID);
									
						if(!bw.ContainSavedObject(objectID)){
							bw.AddToSaveObject(objectID);
							ObjList[i].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			bw.Write(Utils.GetHash(5621712436030843291L, 8503402090408999174L));
			bw.Write(Utils.GetHash("Character", "clCharacter"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			if(Character == null)
				bw.Write(-1);
			else if(Character.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Character.Static_ObjectID);
			} else {
				int objectID = Character.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Character.SerializeBinVersionSafe(bw);
				}
			}
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			bw.Write(Utils.GetHash(8792304511080443851L, 5405574217767038718L));
			bw.Write(Utils.GetHash("Type", "clLogBlockType"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			if(Type == null)
				bw.Write(-1);
			else if(Type.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Type.Static_ObjectID);
			} else {
				int objectID = Type.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Type.SerializeBinVersionSafe(bw);
				}
			}
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			// Time is a plain int32 payload, wrapped in the same key and size frame as the other
			// fields.
			bw.Write(Utils.GetHash(6561012333580596107L, 1L));
			bw.Write(Utils.GetHash("Time", "int"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			bw.Write(Time);
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;

			bw.Write(Utils.GetHash(3836936259881614390L, 1658143127153695044L));
			bw.Write(Utils.GetHash("Room", "clRoomType"));
			sizepos = bw.Position;
			bw.Write(sizepos);
			if(Room == null)
				bw.Write(-1);
			else if(Room.Static_ObjectID != 0){
				bw.Write(-2);
				bw.Write(Room.Static_ObjectID);
			} else {
				int objectID = Room.HashID;
				bw.Write(objectID);
							
				if(!bw.ContainSavedObject(objectID)){
					bw.AddToSaveObject(objectID);
					Room.SerializeBinVersionSafe(bw);
				}
			}
			sizepos2 = bw.Position;
			bw.Position = sizepos;
			bw.Write(sizepos2);
			bw.Position = sizepos2;


		}

		/// <summary>
		/// Adds up a progress total in pc before Save runs: two MaxValue increments for the block,
		/// one IncMax per nonzero scalar, and for each list two IncMax, one per element and one
		/// more. A static or already-seen reference counts once, while a reference first seen in
		/// pc.ObjSet recurses. Example: ID set, an empty ObjList, and AbItems, references and Time
		/// all empty gives two MaxValue increments and four IncMax(1) calls.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc){
			pc.MaxValue++;
			
			if(ID != 0)
				pc.IncMax(1);
			
			if(AbItems != null){
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < AbItems.Count; i++){
					if(AbItems[i] != null){
						if(AbItems[i].clAbilityItem_ObjectID != 0){
							pc.IncMax(1);
						} else {
							// pc.ObjSet keys on GetHashCode, the same key Save tests in fs.ObjSet,
							// so an object is counted in full here exactly when Save writes it in
							// full.
							if(!pc.ObjSet.Contains(AbItems[i].GetHashCode())){
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							} else
								pc.IncMax(1);
						}
					} else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
		
			if(ObjList != null){
				pc.IncMax(1);
				pc.IncMax(1);
				for(int i = 0; i < ObjList.Count; i++){
					if(ObjList[i] != null){
						if(ObjList[i].clLogObject_ObjectID != 0){
							pc.IncMax(1);
						} else {
							if(!pc.ObjSet.Contains(ObjList[i].GetHashCode())){
								pc.ObjSet.Add(ObjList[i].GetHashCode());
								ObjList[i].CalcMaxSize(pc);
							} else
								pc.IncMax(1);
						}
					} else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
		
			if(Character != null){
				if(Character.clCharacter_ObjectID != 0){
					pc.IncMax(1);
				} else {
					if(!pc.ObjSet.Contains(Character.GetHashCode())){
						pc.ObjSet.Add(Character.GetHashCode());
						Character.CalcMaxSize(pc);
					} else
						pc.IncMax(1);
				}
			}
		
			if(Type != null){
				if(Type.clLogBlockType_ObjectID != 0){
					pc.IncMax(1);
				} else {
					if(!pc.ObjSet.Contains(Type.GetHashCode())){
						pc.ObjSet.Add(Type.GetHashCode());
						Type.CalcMaxSize(pc);
					} else
						pc.IncMax(1);
				}
			}
		
			if(Time != 0)
				pc.IncMax(1);
			
			if(Room != null){
				if(Room.clRoomType_ObjectID != 0){
					pc.IncMax(1);
				} else {
					if(!pc.ObjSet.Contains(Room.GetHashCode())){
						pc.ObjSet.Add(Room.GetHashCode());
						Room.CalcMaxSize(pc);
					} else
						pc.IncMax(1);
				}
			}
		
			pc.MaxValue++;
		}

		/// <summary>
		/// With a ProgressCalc, CalcMaxSize sets the total first. The item stream is built in
		/// memory and written in one call, so an exception while building it leaves any existing
		/// file untouched.
		/// </summary>
		public override void Save(String fileName, ProgressCalc prg = null){
			if(prg != null)
				CalcMaxSize(prg);

			Byte[] buffer = null;
			using(FileStringSaver fs = new FileStringSaver(prg)){
				// The root item's Hash is this object's GetHashCode as an unsigned number string;
				// the class ID string is passed as objID.
				Save(fs, "clLogBlock", "51CB96FA1E03A465", ((uint)GetHashCode()).ToString(), "");
				buffer = fs.ToArray();		
			}
			File.WriteAllBytes(fileName, buffer);
		}

		/// <summary>
		/// Passes fileName to FileStringSaver instead of collecting a buffer and writing it
		/// afterwards.
		/// </summary>
		public override void SaveStr(String fileName, ProgressCalc prg = null){
			if(prg != null)
				CalcMaxSize(prg);

			using(FileStringSaver fs = new FileStringSaver(fileName, prg)){
				Save(fs, "clLogBlock", "51CB96FA1E03A465", ((uint)GetHashCode()).ToString(), "");
			}
		}

		/// <summary>
		/// Writes an 'O' item opening this object, 'P' items for scalars and references, nested
		/// 'O'…'E' groups for lists and inline objects, and a closing 'E' carrying objID. A
		/// nonempty objID adds class and field identification. List elements pass an empty objID,
		/// so their 'O' item has only name, key and hash.
		/// </summary>
		public override void Save(FileStringSaver fs, String objName, String objID, String objHash, String key = ""){
		
			if(objID != ""){
				fs.Write(new FSItem('O'){Name = objName, FieldType = "Class", ClassID = "51CB96FA1E03A465", FieldID = objID, KeyValue = key, Hash = objHash});
			} else {
				fs.Write(new FSItem('O'){Name = objName, KeyValue = key, Hash = objHash});
			}	
		
			if(ID != 0){
				fs.Write(new FSItem('P'){Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString()});
				
			}		
		
			if(AbItems != null){
				// The list group holds a Count item and then one item per element, written in
				// order. An element is a StaticID item when static, a full nested group or a
				// hash-only 'P' item otherwise, and Value "null" when null. Load reads them back
				// in this order.
				fs.Write(new FSItem('O'){Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString()});
				for(int i = 0; i < AbItems.Count; i++){
					if(AbItems[i] != null){
						if(AbItems[i].clAbilityItem_ObjectID != 0){
							fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", StaticID = AbItems[i].clAbilityItem_ObjectID.ToString()});
						} else {
							// Deduplication uses GetHashCode. The first time a hash code is seen
							// the full object is written. After that only a 'P' item with the hash
							// is written, and Load resolves it through sr.Objects.
							if(!fs.ObjSet.Contains(AbItems[i].GetHashCode())){
								fs.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].Save(fs, "AbItems[" + i + "]", "", ((uint)AbItems[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", Hash = ((uint)AbItems[i].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P'){Name = "AbItems[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "AbItems", FieldID = "1759FEC925AAF072"});		
			}
			
			if(ObjList != null){
				fs.Write(new FSItem('O'){Name = "ObjList", FieldID = "5FCBB160CA03AF43", ListType = "List", FieldType = "Class", ClassID = "3FCB970E0403A56B", Hash = ((uint)ObjList.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name = "Count", FieldType = "Int", Value = ObjList.Count.ToString()});
				for(int i = 0; i < ObjList.Count; i++){
					if(ObjList[i] != null){
						if(ObjList[i].clLogObject_ObjectID != 0){
							fs.Write(new FSItem('P'){Name = "ObjList[" + i + "]", StaticID = ObjList[i].clLogObject_ObjectID.ToString()});
						} else {
							if(!fs.ObjSet.Contains(ObjList[i].GetHashCode())){
								fs.ObjSet.Add(ObjList[i].GetHashCode());
								ObjList[i].Save(fs, "ObjList[" + i + "]", "", ((uint)ObjList[i].GetHashCode()).ToString());
							} else {
								fs.Write(new FSItem('P'){Name = "ObjList[" + i + "]", Hash = ((uint)ObjList[i].GetHashCode()).ToString()});
							}
						}
					} else {
						fs.Write(new FSItem('P'){Name = "ObjList[" + i + "]", Value = "null"});
					}
				}
				fs.Write(new FSItem('E'){Name = "ObjList", FieldID = "5FCBB160CA03AF43"});		
			}
			
			// A reference uses the same three cases as a list element. A null reference writes
			// nothing, so Load leaves the field at its current value.
			if(Character != null){
				if(Character.clCharacter_ObjectID != 0){
					fs.Write(new FSItem('P'){Name = "Character", ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4E0455ACEB03A99B", StaticID = Character.clCharacter_ObjectID.ToString()});
				} else {
					if(!fs.ObjSet.Contains(Character.GetHashCode())){
						fs.ObjSet.Add(Character.GetHashCode());
						Character.Save(fs, "Character", "4E0455ACEB03A99B", ((uint)Character.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P'){Name = "Character", Hash = ((uint)Character.GetHashCode()).ToString(), ClassID = "76022725F5247906", FieldType = "Class", FieldID = "4E0455ACEB03A99B"});
					}
				}
			}
			
			if(Type != null){
				if(Type.clLogBlockType_ObjectID != 0){
					fs.Write(new FSItem('P'){Name = "Type", ClassID = "4B04751C7103AEFE", FieldType = "Class", FieldID = "7A048A5E8403AFCB", StaticID = Type.clLogBlockType_ObjectID.ToString()});
				} else {
					if(!fs.ObjSet.Contains(Type.GetHashCode())){
						fs.ObjSet.Add(Type.GetHashCode());
						Type.Save(fs, "Type", "7A048A5E8403AFCB", ((uint)Type.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P'){Name = "Type", Hash = ((uint)Type.GetHashCode()).ToString(), ClassID = "4B04751C7103AEFE", FieldType = "Class", FieldID = "7A048A5E8403AFCB"});
					}
				}
			}
			
			if(Time != 0){
				fs.Write(new FSItem('P'){Name = "Time", FieldType = "Int", FieldID = "5B0D65F4A607338B", Value = Time.ToString()});
				
			}		
			
			if(Room != null){
				if(Room.clRoomType_ObjectID != 0){
					fs.Write(new FSItem('P'){Name = "Room", ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "353F89330C0F3C36", StaticID = Room.clRoomType_ObjectID.ToString()});
				} else {
					if(!fs.ObjSet.Contains(Room.GetHashCode())){
						fs.ObjSet.Add(Room.GetHashCode());
						Room.Save(fs, "Room", "353F89330C0F3C36", ((uint)Room.GetHashCode()).ToString());
					} else {
						fs.Write(new FSItem('P'){Name = "Room", Hash = ((uint)Room.GetHashCode()).ToString(), ClassID = "1702E86390C05944", FieldType = "Class", FieldID = "353F89330C0F3C36"});
					}
				}
			}
		
		
			fs.Write(new FSItem('E'){Name = objName, FieldID = objID});
		}

		/// <summary>
		/// A missing file is ignored. Otherwise all bytes are read and loaded through an in-memory
		/// FileStringLoader.
		/// </summary>
		public override void Load(String fileName, ProgressCalc prg = null){
			if(File.Exists(fileName)){
				Byte[] buffer = File.ReadAllBytes(fileName);
				using(FileStringLoader fs = new FileStringLoader(buffer, prg)){ 
					Load(fs);
				}
			}
		}

		/// <summary>
		/// Hands the path to FileStringLoader instead of reading the bytes first; a missing file is
		/// ignored.
		/// </summary>
		public override void LoadStr(String fileName, ProgressCalc prg = null){
		 	if(File.Exists(fileName)){
				using(FileStringLoader fs = new FileStringLoader(fileName, prg)){ 
					Load(fs);
				}	
			}
		}

		/// <summary>
		/// Reads items until the first 'E' at this level, which closes this object because each
		/// nested Load consumes its own group. Items are dispatched on FieldID and unknown FieldIDs
		/// are ignored. Fields without an item keep their current values, so Load does not reset
		/// the block.
		/// </summary>
		public override void Load(FileStringLoader sr){
			while(!sr.EndFile){
				FSItem prop = sr.Read();
				if(prop.Mode == 'E')
					return;
					// Each case checks the declared field type and, for classes, the class ID. On
					// a mismatch it reads forward to the 'E' item with the same FieldID or to the
					// end of the file.
					switch(prop.FieldID) {					
						case "31826FA7165422C5" :
							if(prop.FieldType == "Long"){
							FSItem fsProp = prop;
							if(fsProp.Mode == 'E' && fsProp.FieldID == "31826FA7165422C5"){
								break;
							}
								ID = fsProp.AsLong();
							} else {
							FSItem fsProp = prop;
								while((fsProp.Mode != 'E' || fsProp.FieldID != "31826FA7165422C5") && sr.EndFile == false)
									fsProp = sr.Read();
							}
							break;
						case "1759FEC925AAF072" : {
							FSItem arrProp = prop;
							if(prop.ListType == "List" && prop.FieldType == "Class" && prop.ClassID == "3B59FE6DC544EA69"){
							arrProp = sr.Read();
							int arrProp_Count;
							int.TryParse(arrProp.Value, out arrProp_Count);
							// The list is presized with nulls so each element can be stored by
							// index. A Count that does not parse gives 0 and an empty list.
							AbItems = new List<clAbilityItem>(new clAbilityItem[arrProp_Count]);
							for(int arrProp_i = 0; arrProp_i < arrProp_Count; arrProp_i++){
								arrProp = sr.Read();
								if(arrProp.Mode == 'E' && arrProp.FieldID == "1759FEC925AAF072"){
									break;
								}
								long static_ObjectID = 0;
								uint objectID = 0;
								clAbilityItem tempObj = null;
								if(!String.IsNullOrEmpty(arrProp.StaticID) && arrProp.StaticID != "0")
									long.TryParse(arrProp.StaticID, out static_ObjectID);
								if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
									tempObj = (clAbilityItem)ClassCreator.StaticObjects[static_ObjectID];
								else {
									if(!String.IsNullOrEmpty(arrProp.Hash) && arrProp.Hash != "0")
										uint.TryParse(arrProp.Hash, out objectID);
									// Resolution order: a known static ID, then an object already
									// loaded under the same hash, then a new object if the item
									// opens a group. A hash-only or null 'P' item that resolves to
									// nothing leaves the slot null.
									if(objectID != 0 && sr.Exists(objectID))
										tempObj = (clAbilityItem)sr.Objects[objectID];
									else {
										if(arrProp.Mode != 'P'){
											tempObj = new clAbilityItem();
											// Registered under its hash before Load runs, so later
											// hash-only items, including items inside its own
											// group, resolve to this instance.
											if(objectID != 0)
												sr.Objects[objectID] = tempObj;
											tempObj.Load(sr);
										}
									}
								}
								AbItems[arrProp_i] = tempObj;									
							}
							}
							// The list's own 'E' item is never read inside the loop, so this reads
							// forward to it. Example: Count 2 reads the Count item and two
							// elements, then this loop reads the closing 'E'. With Count 0 it
							// reads the 'E' straight after the Count item.
							if(arrProp.Mode != 'E' || arrProp.Mode == 'E' && arrProp.FieldID != "1759FEC925AAF072"){
								while((arrProp.Mode != 'E' || arrProp.FieldID != "1759FEC925AAF072") && sr.EndFile == false)
									arrProp = sr.Read();
							}
							}
							break;
						case "5FCBB160CA03AF43" : {
							FSItem arrProp = prop;
							if(prop.ListType == "List" && prop.FieldType == "Class" && prop.ClassID == "3FCB970E0403A56B"){
							arrProp = sr.Read();
							int arrProp_Count;
							int.TryParse(arrProp.Value, out arrProp_Count);
							ObjList = new List<clLogObject>(new clLogObject[arrProp_Count]);
							for(int arrProp_i = 0; arrProp_i < arrProp_Count; arrProp_i++){
								arrProp = sr.Read();
								if(arrProp.Mode == 'E' && arrProp.FieldID == "5FCBB160CA03AF43"){
									break;
								}
								long static_ObjectID = 0;
								uint objectID = 0;
								clLogObject tempObj = null;
								if(!String.IsNullOrEmpty(arrProp.StaticID) && arrProp.StaticID != "0")
									long.TryParse(arrProp.StaticID, out static_ObjectID);
								if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
									tempObj = (clLogObject)ClassCreator.StaticObjects[static_ObjectID];
								else {
									if(!String.IsNullOrEmpty(arrProp.Hash) && arrProp.Hash != "0")
										uint.TryParse(arrProp.Hash, out objectID);
									if(objectID != 0 && sr.Exists(objectID))
										tempObj = (clLogObject)sr.Objects[objectID];
									else {
										if(arrProp.Mode != 'P'){
											tempObj = new clLogObject();
											if(objectID != 0)
												sr.Objects[objectID] = tempObj;
											tempObj.Load(sr);
										}
									}
								}
								ObjList[arrProp_i] = tempObj;									
							}
							}
							if(arrProp.Mode != 'E' || arrProp.Mode == 'E' && arrProp.FieldID != "5FCBB160CA03AF43"){
								while((arrProp.Mode != 'E' || arrProp.FieldID != "5FCBB160CA03AF43") && sr.EndFile == false)
									arrProp = sr.Read();
							}
							}
							break;
						case "4E0455ACEB03A99B" :
							// fsProp is the item already read. For an inline object its group
							// continues in the following items, which the nested Load consumes.
							if(prop.FieldType == "Class" && prop.ClassID == "76022725F5247906"){
							FSItem fsProp = prop;
							if(fsProp.Mode == 'E' && fsProp.FieldID == "4E0455ACEB03A99B"){
								break;
							}
								long static_ObjectID = 0;
								uint objectID = 0;
								clCharacter tempObj = null;
								if(!String.IsNullOrEmpty(fsProp.StaticID) && fsProp.StaticID != "0")
									long.TryParse(fsProp.StaticID, out static_ObjectID);
								if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
									tempObj = (clCharacter)ClassCreator.StaticObjects[static_ObjectID];
								else {
									if(!String.IsNullOrEmpty(fsProp.Hash) && fsProp.Hash != "0")
										uint.TryParse(fsProp.Hash, out objectID);
									if(objectID != 0 && sr.Exists(objectID))
										tempObj = (clCharacter)sr.Objects[objectID];
									else {
										if(fsProp.Mode != 'P'){
											tempObj = new clCharacter();
											if(objectID != 0)
												sr.Objects[objectID] = tempObj;
											tempObj.Load(sr);
										}
									}
								}
								Character = tempObj;
							} else {
							FSItem fsProp = prop;
								while((fsProp.Mode != 'E' || fsProp.FieldID != "4E0455ACEB03A99B") && sr.EndFile == false)
									fsProp = sr.Read();
							}
							break;
						case "7A048A5E8403AFCB" :
							if(prop.FieldType == "Class" && prop.ClassID == "4B04751C7103AEFE"){
							FSItem fsProp = prop;
							if(fsProp.Mode == 'E' && fsProp.FieldID == "7A048A5E8403AFCB"){
								break;
							}
								long static_ObjectID = 0;
								uint objectID = 0;
								clLogBlockType tempObj = null;
								if(!String.IsNullOrEmpty(fsProp.StaticID) && fsProp.StaticID != "0")
									long.TryParse(fsProp.StaticID, out static_ObjectID);
								if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
									tempObj = (clLogBlockType)ClassCreator.StaticObjects[static_ObjectID];
								else {
									if(!String.IsNullOrEmpty(fsProp.Hash) && fsProp.Hash != "0")
										uint.TryParse(fsProp.Hash, out objectID);
									if(objectID != 0 && sr.Exists(objectID))
										tempObj = (clLogBlockType)sr.Objects[objectID];
									else {
										if(fsProp.Mode != 'P'){
											tempObj = new clLogBlockType();
											if(objectID != 0)
												sr.Objects[objectID] = tempObj;
											tempObj.Load(sr);
										}
									}
								}
								Type = tempObj;
							} else {
							FSItem fsProp = prop;
								while((fsProp.Mode != 'E' || fsProp.FieldID != "7A048A5E8403AFCB") && sr.EndFile == false)
									fsProp = sr.Read();
							}
							break;
						case "5B0D65F4A607338B" :
							// FieldType must be "Int" as Save writes it; AsInt converts the item's
							// value.
							if(prop.FieldType == "Int"){
							FSItem fsProp = prop;
							if(fsProp.Mode == 'E' && fsProp.FieldID == "5B0D65F4A607338B"){
								break;
							}
								Time = fsProp.AsInt();
							} else {
							FSItem fsProp = prop;
								while((fsProp.Mode != 'E' || fsProp.FieldID != "5B0D65F4A607338B") && sr.EndFile == false)
									fsProp = sr.Read();
							}
							break;
						case "353F89330C0F3C36" :
							if(prop.FieldType == "Class" && prop.ClassID == "1702E86390C05944"){
							FSItem fsProp = prop;
							if(fsProp.Mode == 'E' && fsProp.FieldID == "353F89330C0F3C36"){
								break;
							}
								long static_ObjectID = 0;
								uint objectID = 0;
								clRoomType tempObj = null;
								if(!String.IsNullOrEmpty(fsProp.StaticID) && fsProp.StaticID != "0")
									long.TryParse(fsProp.StaticID, out static_ObjectID);
								if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
									tempObj = (clRoomType)ClassCreator.StaticObjects[static_ObjectID];
								else {
									if(!String.IsNullOrEmpty(fsProp.Hash) && fsProp.Hash != "0")
										uint.TryParse(fsProp.Hash, out objectID);
									if(objectID != 0 && sr.Exists(objectID))
										tempObj = (clRoomType)sr.Objects[objectID];
									else {
										if(fsProp.Mode != 'P'){
											tempObj = new clRoomType();
											if(objectID != 0)
												sr.Objects[objectID] = tempObj;
											tempObj.Load(sr);
										}
									}
								}
								Room = tempObj;
							} else {
							FSItem fsProp = prop;
								while((fsProp.Mode != 'E' || fsProp.FieldID != "353F89330C0F3C36") && sr.EndFile == false)
									fsProp = sr.Read();
							}
							break;
					}
				}
		}
		/// <summary>
		/// Parses the tag text, finds the clLogBlock root object and applies it as a patch only
		/// when it has fields. The root is freed even when patching throws, and the exception is
		/// then rethrown.
		/// </summary>
		public override void LoadMod(String data){
			using(GStringReader br = new GStringReader(data)){
                if(br.RootObject != null){
                    ReadItem tag = br.RootObject.ReadObject("clLogBlock");
					try{ 
						if (tag != null && tag.Fields != null && tag.Fields.Count > 0) {
							LoadMod(tag);
						}                   
					} catch(Exception e) {
						throw e;
					} finally {
                        br.RootObject.Free();
                    }
                }
			}
		}

		/// <summary>
		/// Patch in which only keys present in sr change anything, and ID and Time are overwritten
		/// when present. List entries are matched by StaticObjectID against the current elements'
		/// Static_ObjectID: a match is patched in place, no match appends a new element registered
		/// in both static tables. Entries without a nonzero StaticObjectID are skipped.
		/// </summary>
		public override void LoadMod(ReadItem sr){
			if(sr == null)
				return;

 			int objectID = 0;
 			long static_ObjectID = 0;
			ReadItem readObj = null;
			ReadItem arrObj = null;
		
			if(sr.Exists("ID")){
				ID = sr.ReadInt64("ID");
			}
		
			arrObj = sr.ReadObject("AbItems");
			if(arrObj != null) {
				foreach(var arrObjField in arrObj.Fields){
					static_ObjectID = 0;
					if(arrObjField.Value.Exists("StaticObjectID"))
						static_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
					if(static_ObjectID != 0){
						clAbilityItem tempObj = null;
						// Linear search; if several elements share the static ID, the first one is
						// patched.
						foreach(var o in AbItems){
							if(o != null && o.Static_ObjectID == static_ObjectID){
								tempObj = o;
								break;
							}
						}
						if(tempObj != null){
							tempObj.LoadMod(arrObjField.Value);
						} else {
							if(sr.Exists("AbItems")){
								tempObj = new clAbilityItem();
								tempObj.LoadMod(arrObjField.Value);
								AbItems.Add(tempObj);
								// Registration overwrites any object already stored under that ID
								// in StaticObjects and AllStaticObjects.
								if(arrObjField.Value.Exists("StaticObjectID")){
									tempObj.clAbilityItem_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tempObj.clAbilityItem_ObjectID] = tempObj;
									ClassCreator.AllStaticObjects [tempObj.clAbilityItem_ObjectID] = tempObj;
								}
							}
						}
					}
				}
			}
		
			arrObj = sr.ReadObject("ObjList");
			if(arrObj != null) {
				foreach(var arrObjField in arrObj.Fields){
					static_ObjectID = 0;
					if(arrObjField.Value.Exists("StaticObjectID"))
						static_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
					if(static_ObjectID != 0){
						clLogObject tempObj = null;
						foreach(var o in ObjList){
							if(o != null && o.Static_ObjectID == static_ObjectID){
								tempObj = o;
								break;
							}
						}
						if(tempObj != null){
							tempObj.LoadMod(arrObjField.Value);
						} else {
							if(sr.Exists("ObjList")){
								tempObj = new clLogObject();
								tempObj.LoadMod(arrObjField.Value);
								ObjList.Add(tempObj);
								if(arrObjField.Value.Exists("StaticObjectID")){
									tempObj.clLogObject_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
									ClassCreator.StaticObjects[tempObj.clLogObject_ObjectID] = tempObj;
									ClassCreator.AllStaticObjects [tempObj.clLogObject_ObjectID] = tempObj;
								}
							}
						}
					}
				}
			}
		
			if(sr.Exists("Character")){
				readObj = sr.ReadObject("Character");
				if(readObj != null) {				
					// ValueID swaps in a different registered object, and an unknown ID leaves the
					// field unchanged. Without ValueID, the current object is patched from readObj.
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Character = (clCharacter)ClassCreator.AllStaticObjects[static_ObjectID];
					} else {
						Character.LoadMod(readObj);
		
					}
				}
			}
		
			if(sr.Exists("Type")){
				readObj = sr.ReadObject("Type");
				if(readObj != null) {				
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Type = (clLogBlockType)ClassCreator.AllStaticObjects[static_ObjectID];
					} else {
						Type.LoadMod(readObj);
		
					}
				}
			}
		
			if(sr.Exists("Time")){
				Time = sr.ReadInt32("Time");
			}
			
			if(sr.Exists("Room")){
				readObj = sr.ReadObject("Room");
				if(readObj != null) {				
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Room = (clRoomType)ClassCreator.AllStaticObjects[static_ObjectID];
					} else {
						Room.LoadMod(readObj);
		
					}
				}
			}
		
		
		}

		/// <summary>
		/// Same wrapper as LoadMod(String): it finds the clLogBlock root, skips it when it has no
		/// fields, and frees the root afterwards.
		/// </summary>
		public override void InitMod(String data){
			using(GStringReader br = new GStringReader(data)){
                if(br.RootObject != null){
                    ReadItem tag = br.RootObject.ReadObject("clLogBlock");
					try{ 
						if (tag != null && tag.Fields != null && tag.Fields.Count > 0) {
							InitMod(tag);
						}                   
					} catch(Exception e) {
						throw e;
					} finally {
                        br.RootObject.Free();
                    }
                }
			}
		}

		/// <summary>
		/// Unlike LoadMod, this only touches existing objects. ID and Time are never read, list
		/// entries patch matching elements through InitMod and never append, and references change
		/// only through ValueID, never patched in place.
		/// </summary>
		public override void InitMod(ReadItem sr){
			if(sr == null)
				return;

 			int objectID = 0;
 			long static_ObjectID = 0;
			ReadItem readObj = null;
			ReadItem arrObj = null;
		
			arrObj = sr.ReadObject("AbItems");
			if(arrObj != null) {
				foreach(var arrObjField in arrObj.Fields){
					static_ObjectID = 0;
					if(arrObjField.Value.Exists("StaticObjectID"))
						static_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
					if(static_ObjectID != 0){
						clAbilityItem tempObj = null;
						foreach(var o in AbItems){
							if(o != null && o.Static_ObjectID == static_ObjectID){
								tempObj = o;
								break;
							}
						}
						if(tempObj != null){
							tempObj.InitMod(arrObjField.Value);
						} 
					}
				}
			}
			
			arrObj = sr.ReadObject("ObjList");
			if(arrObj != null) {
				foreach(var arrObjField in arrObj.Fields){
					static_ObjectID = 0;
					if(arrObjField.Value.Exists("StaticObjectID"))
						static_ObjectID = arrObjField.Value.ReadInt64("StaticObjectID");
					if(static_ObjectID != 0){
						clLogObject tempObj = null;
						foreach(var o in ObjList){
							if(o != null && o.Static_ObjectID == static_ObjectID){
								tempObj = o;
								break;
							}
						}
						if(tempObj != null){
							tempObj.InitMod(arrObjField.Value);
						} 
					}
				}
			}
			
			if(sr.Exists("Character")){
				readObj = sr.ReadObject("Character");
				if(readObj != null) {				
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Character = (clCharacter)ClassCreator.AllStaticObjects[static_ObjectID];
					}
				}
			}
			
			if(sr.Exists("Type")){
				readObj = sr.ReadObject("Type");
				if(readObj != null) {				
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Type = (clLogBlockType)ClassCreator.AllStaticObjects[static_ObjectID];
					}
				}
			}
			
			if(sr.Exists("Room")){
				readObj = sr.ReadObject("Room");
				if(readObj != null) {				
					if(readObj.Exists("ValueID")){
						static_ObjectID = readObj.ReadInt64("ValueID");
						if(static_ObjectID != 0 && ClassCreator.AllStaticObjects.ContainsKey(static_ObjectID))
							Room = (clRoomType)ClassCreator.AllStaticObjects[static_ObjectID];
					}
				}
			}
		
		
		}
		/// <summary>
		/// An empty tag_name falls back to the class name in both overloads.
		/// </summary>
		public override String Serialize(String tag_name){
			if(tag_name=="")tag_name = "clLogBlock";
			using(GStringWriter sw = new GStringWriter()){
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Tag layout: ClassID 0, ID, then each list as a Count plus one key per element. A static
		/// element gets an ObjectID key; any other element gets a Hash key, and its object is
		/// written under its indexed name the first time that hash appears in sw. A null element
		/// writes no key, Time is always written, and a null reference writes no key.
		/// </summary>
		public override void Serialize(GStringWriter sw, String tag_name){
			if(tag_name=="")tag_name = "clLogBlock";
			if(sw == null)
				sw = new GStringWriter();
			
			sw.WriteObject(tag_name);
			// ClassID 0 is the value the static Deserialize requires before it reads any fields.
			sw.WriteField("ClassID", 0);
			sw.WriteField("ID", ID);
			
			if(AbItems != null){
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++){
					if(AbItems[i] != null){
						if(AbItems[i].clAbilityItem_ObjectID != 0){
							sw.WriteField("AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
						} else {
							// The Hash key is written even when the body was written earlier, so
							// Deserialize can find the earlier instance through it.
							sw.WriteField("AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
							if(!sw.ObjSet.Contains(AbItems[i].GetHashCode())){
								AbItems[i].Serialize(sw, "AbItems[" + i + "]");
								sw.ObjSet.Add(AbItems[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			
			if(ObjList != null){
				sw.WriteObject("ObjList");
				sw.WriteField("Count", ObjList.Count);
				for(int i = 0; i < ObjList.Count; i++){
					if(ObjList[i] != null){
						if(ObjList[i].clLogObject_ObjectID != 0){
							sw.WriteField("ObjList[" + i + "].ObjectID", ObjList[i].clLogObject_ObjectID);
						} else {
							sw.WriteField("ObjList[" + i + "].Hash", ObjList[i].GetHashCode());
							if(!sw.ObjSet.Contains(ObjList[i].GetHashCode())){
								ObjList[i].Serialize(sw, "ObjList[" + i + "]");
								sw.ObjSet.Add(ObjList[i].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ObjList");
			}
			
			if(Character != null){
				if(Character.clCharacter_ObjectID != 0){
					sw.WriteField("Character.ObjectID", Character.clCharacter_ObjectID);
				} else {
					sw.WriteField("Character.Hash", Character.GetHashCode());
					if(!sw.ObjSet.Contains(Character.GetHashCode())){
						Character.Serialize(sw, "Character");
						sw.ObjSet.Add(Character.GetHashCode());
					}
				}
			}

			if(Type != null){
				if(Type.clLogBlockType_ObjectID != 0){
					sw.WriteField("Type.ObjectID", Type.clLogBlockType_ObjectID);
				} else {
					sw.WriteField("Type.Hash", Type.GetHashCode());
					if(!sw.ObjSet.Contains(Type.GetHashCode())){
						Type.Serialize(sw, "Type");
						sw.ObjSet.Add(Type.GetHashCode());
					}
				}
			}

			sw.WriteField("Time", Time);
			
			if(Room != null){
				if(Room.clRoomType_ObjectID != 0){
					sw.WriteField("Room.ObjectID", Room.clRoomType_ObjectID);
				} else {
					sw.WriteField("Room.Hash", Room.GetHashCode());
					if(!sw.ObjSet.Contains(Room.GetHashCode())){
						Room.Serialize(sw, "Room");
						sw.ObjSet.Add(Room.GetHashCode());
					}
				}
			}

		
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Returns null when the text has no root or the tag is missing or empty. A tag whose
		/// ClassID is not 0 still returns a new block, but with no fields read. The root is freed
		/// in every case.
		/// </summary>
		public static clLogBlock Deserialize(String data, String tag_name, bool isStatic = false){
			if(tag_name=="")tag_name = "clLogBlock";
			using(GStringReader sr = new GStringReader(data)){
                if(sr.RootObject != null){
                    ReadItem tag = sr.RootObject.ReadObject(tag_name);
					try{ 
						if (tag != null && tag.Fields != null && tag.Fields.Count > 0) {
							clLogBlock obj = new clLogBlock();
							long classID = tag.ReadInt64("ClassID");
							if(classID == 0) obj.Deserialize(tag, isStatic);
							return obj;
						}                   
					} catch(Exception e) {
						throw e;
					} finally {
                        sr.RootObject.Free();
                    }
                }
			}
			return null;
		}

		/// <summary>
		/// Lists start empty and references null before reading, so keys missing from sr leave them
		/// that way, while ID and Time are read without an existence check. With isStatic,
		/// StaticObjectID becomes clLogBlock_ObjectID, and this block goes into AllStaticObjects
		/// unless another object already holds that ID.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false){
			AbItems = new List<clAbilityItem>();
		
			ObjList = new List<clLogObject>();
		
			Character = null;
		
			Type = null;
		
			Room = null;
		
			if(sr != null) {
				int objectID = 0;
				long static_ObjectID = 0;
				ReadItem readObj = null;
				ReadItem arrObj = null;
		
				if(sr.Exists("StaticObjectID") & isStatic){ 
					clLogBlock_ObjectID = sr.ReadInt64("StaticObjectID");
					if(clLogBlock_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clLogBlock_ObjectID))
						ClassCreator.AllStaticObjects[clLogBlock_ObjectID] = this;
 				}
		 
 				ID = sr.ReadInt64("ID");
		
				arrObj = sr.ReadObject("AbItems");
				if(arrObj != null) {
					int tAbItems_Count = arrObj.ReadInt32("Count");
					// Slots default to null, and an index with neither key, such as a null element
					// Serialize skipped, stays null. Example: Count 3 with keys only for [0] and
					// [2] gives [object, null, object].
					AbItems = new List<clAbilityItem>(new clAbilityItem[tAbItems_Count]);
					for(int arrObj_i = 0; arrObj_i < tAbItems_Count; arrObj_i++){
						if(arrObj.Exists("AbItems[" + arrObj_i + "].ObjectID")){
							static_ObjectID = arrObj.ReadInt64("AbItems[" + arrObj_i + "].ObjectID");
							// A static ID not found in StaticObjects leaves the slot null.
							if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
								AbItems[arrObj_i] = (clAbilityItem)ClassCreator.StaticObjects[static_ObjectID];
						} else if(arrObj.Exists("AbItems[" + arrObj_i + "]") || arrObj.Exists("AbItems[" + arrObj_i + "].Hash")){
							objectID = arrObj.ReadInt32("AbItems[" + arrObj_i + "].Hash");
							// An earlier element or field with the same hash is reused, so a
							// repeated object becomes one instance.
							if(objectID != 0 && arrObj.StringReader.Exists(objectID)){
								AbItems[arrObj_i] = (clAbilityItem)arrObj.StringReader.Objects[objectID];
							} else {
								AbItems[arrObj_i] = new clAbilityItem();
								ReadItem arrInfo = arrObj.ReadObject("AbItems[" + arrObj_i + "]");
								AbItems[arrObj_i].Deserialize(arrInfo, isStatic);
								// Registered after its own Deserialize finishes, so later siblings
								// and fields find it by hash.
								if(objectID != 0)
									arrObj.StringReader.Objects[objectID] = AbItems[arrObj_i];
							}
						}
					}
				}

				arrObj = sr.ReadObject("ObjList");
				if(arrObj != null) {
					int tObjList_Count = arrObj.ReadInt32("Count");
					ObjList = new List<clLogObject>(new clLogObject[tObjList_Count]);
					for(int arrObj_i = 0; arrObj_i < tObjList_Count; arrObj_i++){
						if(arrObj.Exists("ObjList[" + arrObj_i + "].ObjectID")){
							static_ObjectID = arrObj.ReadInt64("ObjList[" + arrObj_i + "].ObjectID");
							if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
								ObjList[arrObj_i] = (clLogObject)ClassCreator.StaticObjects[static_ObjectID];
						} else if(arrObj.Exists("ObjList[" + arrObj_i + "]") || arrObj.Exists("ObjList[" + arrObj_i + "].Hash")){
							objectID = arrObj.ReadInt32("ObjList[" + arrObj_i + "].Hash");
							if(objectID != 0 && arrObj.StringReader.Exists(objectID)){
								ObjList[arrObj_i] = (clLogObject)arrObj.StringReader.Objects[objectID];
							} else {
								ObjList[arrObj_i] = new clLogObject();
								ReadItem arrInfo = arrObj.ReadObject("ObjList[" + arrObj_i + "]");
								ObjList[arrObj_i].Deserialize(arrInfo, isStatic);
								if(objectID != 0)
									arrObj.StringReader.Objects[objectID] = ObjList[arrObj_i];
							}
						}
					}
				}

				// Character, Type and Room follow the element rules, with the field name as the
				// key prefix.
				if(sr.Exists("Character.ObjectID")){
					static_ObjectID = sr.ReadInt64("Character.ObjectID");
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						Character = (clCharacter)ClassCreator.StaticObjects[static_ObjectID];
				} else if(sr.Exists("Character") || sr.Exists("Character.Hash")){
					objectID = sr.ReadInt32("Character.Hash");
					if(objectID != 0 && sr.StringReader.Exists(objectID)){
						Character = (clCharacter)sr.StringReader.Objects[objectID];
					} else {
						Character = new clCharacter();
						ReadItem readInfo = sr.ReadObject("Character");
						Character.Deserialize(readInfo, isStatic);
						if(objectID != 0) 
							sr.StringReader.Objects[objectID] = Character;
					}
				}

				if(sr.Exists("Type.ObjectID")){
					static_ObjectID = sr.ReadInt64("Type.ObjectID");
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						Type = (clLogBlockType)ClassCreator.StaticObjects[static_ObjectID];
				} else if(sr.Exists("Type") || sr.Exists("Type.Hash")){
					objectID = sr.ReadInt32("Type.Hash");
					if(objectID != 0 && sr.StringReader.Exists(objectID)){
						Type = (clLogBlockType)sr.StringReader.Objects[objectID];
					} else {
						Type = new clLogBlockType();
						ReadItem readInfo = sr.ReadObject("Type");
						Type.Deserialize(readInfo, isStatic);
						if(objectID != 0) 
							sr.StringReader.Objects[objectID] = Type;
					}
				}

				Time = sr.ReadInt32("Time");
				
				if(sr.Exists("Room.ObjectID")){
					static_ObjectID = sr.ReadInt64("Room.ObjectID");
					if(static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(static_ObjectID))
						Room = (clRoomType)ClassCreator.StaticObjects[static_ObjectID];
				} else if(sr.Exists("Room") || sr.Exists("Room.Hash")){
					objectID = sr.ReadInt32("Room.Hash");
					if(objectID != 0 && sr.StringReader.Exists(objectID)){
						Room = (clRoomType)sr.StringReader.Objects[objectID];
					} else {
						Room = new clRoomType();
						ReadItem readInfo = sr.ReadObject("Room");
						Room.Deserialize(readInfo, isStatic);
						if(objectID != 0) 
							sr.StringReader.Objects[objectID] = Room;
					}
				}


			}
		}

		/// <summary>
		/// Shows the block type's text, or a fixed placeholder when Type is null.
		/// </summary>
		public override String ToString(){
			return "LogBlock: " + ((Type != null)? Type.ToString():"*Type null*");
		}

	}
}
