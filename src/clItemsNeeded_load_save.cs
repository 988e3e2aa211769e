/*
 * Reads and writes the object in two binary layouts, each with byte-array, compressed and file
 * wrappers. The plain layout is the class name followed by the field values in fixed order. The
 * version-safe layout adds a field count and writes each field as a block with two lookup keys and
 * its end position, so the reader can decode fields through ReadField and skip unknown ones. In
 * both layouts a sub-object is -1 for null, -2 plus a static ID, or its HashID, with the nested
 * record only on its first appearance in that buffer.
 */
using System;

namespace LogicEngine
{
	public partial class clItemsNeeded
	{
		public void SerializeToBinFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBin());
		}		
		
		public void SerializeToBinFileZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}		
		
		public byte[] SerializeBin()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}
		
		public byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Writes the fields in a fixed order with no tags, so DeserializeBin must read them in
		/// exactly this order. Data written before a change to the fields can no longer be read
		/// field for field.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{	
			bw.Write("clItemsNeeded");
			// Writes -1 for null and -2 plus the ID for a registered static object. Otherwise it
			// writes the HashID, and the sub-object's record follows only the first time this
			// writer sees that hash, so a shared sub-object is stored once.
			if(ItemType==null) bw.Write(-1);
			else
			if(ItemType.Static_ObjectID != 0) 
			{
			bw.Write(-2); 
			bw.Write((long)ItemType.Static_ObjectID);
			}else
			{
				int objHash = ItemType.HashID;
				bw.Write(objHash);
				if(!bw.ContainSavedObject(objHash))
				{
						bw.AddToSaveObject(objHash);
				ItemType.SerializeBin(bw);
}}
			bw.Write((int)Quantity);
			bw.Write((int)Level);
			if(Property==null) bw.Write(-1);
			else
			if(Property.Static_ObjectID != 0) 
			{
			bw.Write(-2); 
			bw.Write((long)Property.Static_ObjectID);
			}else
			{
				int objHash = Property.HashID;
				bw.Write(objHash);
				if(!bw.ContainSavedObject(objHash))
				{
						bw.AddToSaveObject(objHash);
				Property.SerializeBin(bw);
}}
					}
		public void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}		
		
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}		
		
		public byte[] SerializeBinVersionSafe()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}
		
		public byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{	
			bw.Write("clItemsNeeded");
			// The field count that DeserializeBinVersionSafe loops over; it must equal the number
			// of field blocks written below.
			bw.Write((int)4);
			bw.Write(Utils.GetHash(4396373229794618083, 1405742100731796767));//HashName
			bw.Write(Utils.GetHash("ItemType", "clItemType"));//Name
			// This is a placeholder. After the field value is written, the writer jumps back here,
			// overwrites it with the field's absolute end position P, and returns to P. A reader
			// that cannot decode the field then sets its Position to P to skip it.
			int posSize = bw.Position;
			bw.Write(posSize);//SizeOfThisField
			if(ItemType==null) bw.Write(-1);
			else
			if(ItemType.Static_ObjectID != 0) 
			{
			bw.Write(-2); 
			bw.Write((long)ItemType.Static_ObjectID);
			}else
			{
				int objHash = ItemType.HashID;
				bw.Write(objHash);
				if(!bw.ContainSavedObject(objHash))
				{
						bw.AddToSaveObject(objHash);
				ItemType.SerializeBinVersionSafe(bw);
}}
			int posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(7999252931738022925, 1));//HashName
			bw.Write(Utils.GetHash("Quantity", "int"));//Name
			posSize = bw.Position;
			bw.Write(posSize);//SizeOfThisField
			bw.Write((int)Quantity);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(7732807118050649996, 1));//HashName
			bw.Write(Utils.GetHash("Level", "int"));//Name
			posSize = bw.Position;
			bw.Write(posSize);//SizeOfThisField
			bw.Write((int)Level);
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
			bw.Write(Utils.GetHash(5470044754761054602, 991488818885751127));//HashName
			bw.Write(Utils.GetHash("Property", "clIngredientPropertyType"));//Name
			posSize = bw.Position;
			bw.Write(posSize);//SizeOfThisField
			if(Property==null) bw.Write(-1);
			else
			if(Property.Static_ObjectID != 0) 
			{
			bw.Write(-2); 
			bw.Write((long)Property.Static_ObjectID);
			}else
			{
				int objHash = Property.HashID;
				bw.Write(objHash);
				if(!bw.ContainSavedObject(objHash))
				{
						bw.AddToSaveObject(objHash);
				Property.SerializeBinVersionSafe(bw);
}}
			posEnd = bw.Position;
			bw.Position = posSize;
			bw.Write(posEnd);
			bw.Position = posEnd;
		}
		public void DeserializeFromBinFile(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}		
		
		public void DeserializeFromBinFileZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}		
		
		/// <summary>
		/// Consumes the leading class name, which DeserializeBin(GBufferReader) does not read
		/// itself.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		public void DeserializeBinZip(byte[] data)
		{
			var temp = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// Reads in exactly the order SerializeBin writes. For a new hash, the class name read next
		/// is passed to ClassCreator.Create; if that does not produce a clItemType, ItemType is
		/// left null and no nested fields are read.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{	
			int hash = 0;
			hash = br.ReadInt32();
			if(hash == -1) ItemType = null; else
			if(hash == -2)
			{
				long staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) ItemType = (clItemType)ClassCreator.StaticObjects[staticID]; else ItemType = null;
			}else
			{
			if(br.ContainReadObject(hash))
				ItemType = (clItemType)br.GetReadObject(hash);
			else {
			ItemType = ClassCreator.Create(br.ReadString()) as clItemType;
			if(ItemType != null)
			{
				// Added before the nested read, so references back to this hash inside it reuse
				// this instance.
				br.AddToReadObject(hash, ItemType);
				ItemType.DeserializeBin(br);
			}
			}}
			Quantity=br.ReadInt32();
			Level=br.ReadInt32();
			hash = br.ReadInt32();
			if(hash == -1) Property = null; else
			if(hash == -2)
			{
				long staticID = br.ReadInt64();
				if(staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID)) Property = (clIngredientPropertyType)ClassCreator.StaticObjects[staticID]; else Property = null;
			}else
			{
			if(br.ContainReadObject(hash))
				Property = (clIngredientPropertyType)br.GetReadObject(hash);
			else {
			Property = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
			if(Property != null)
			{
				br.AddToReadObject(hash, Property);
				Property.DeserializeBin(br);
			}
			}}
					}
		public static clItemsNeeded DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		public static clItemsNeeded DeserializeObject(GBufferReader br)
		{
			clItemsNeeded obj = new clItemsNeeded();
			obj.DeserializeBin(br);
			return obj;
		}
		
		/// <summary>
		/// Returns false and logs through Error.AddError if any field read throws; fields read
		/// before the failure keep their new values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool success = true;
			try
			{
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception e)
			{	
				success = false;
				Error.AddError(e.Message, "");
			}
			return success;
		}
		
		/// <summary>
		/// Each block starts with two keys and the field's end position, which is named
		/// sizeOfThisField but holds the absolute position patched in by SerializeBinVersionSafe.
		/// The reader tries the first key, then the name key. If neither is in ReadField, it jumps
		/// to the end position, so unknown fields are skipped, and fields missing from the data
		/// keep their current values.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string hashName = br.ReadString();
			string name = br.ReadString();
			int sizeOfThisField = br.ReadInt32();
			
			if(ReadField.ContainsKey(hashName))
				ReadField[hashName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clItemsNeeded."+ name +" not found. Try load by hashName...", "");
				if(ReadField.ContainsKey(name))
					ReadField[name](br, this);
				else 
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clItemsNeeded."+ name +" not found. Goto next field.", "");
					br.Position = sizeOfThisField;
				}
			}
		}
		
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}		
		
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(System.IO.File.Exists(fileName))
			{
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}		
		
		/// <summary>
		/// Skips the class name before the field count.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
          			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}		
		
		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			var temp = Utils.DecompressData(data);
			using(GBufferReader br = new GBufferReader(temp, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static clItemsNeeded DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Read errors are logged, not thrown, so the returned object may be only partly filled.
		/// </summary>
		public static clItemsNeeded DeserializeObjectVersionSafe(GBufferReader br)
		{
			clItemsNeeded obj = new clItemsNeeded();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
	}
}
