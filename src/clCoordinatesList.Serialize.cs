//This file generated automatically!

using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public partial class clCoordinatesList : ISerializeBin
	{
		#region Serialize Bin

		/// <summary>
		/// Writes the SerializeBin output to the file unchanged.
		/// </summary>
		public void SerializeToBinFile(string fileName)
		{
					File.WriteAllBytes(fileName, SerializeBin());
		}
		
		/// <summary>
		/// Same as SerializeToBinFile, but the bytes are compressed with Utils.CompressData first.
		/// </summary>
		public void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}
		
		/// <summary>
		/// Uses a single-use writer, and the array is taken before the writer is disposed.
		/// </summary>
		public byte[] SerializeBin()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Writes an Int32 count (-1 for a null list), then one Int32 tag per element. The tag is
		/// -1 for null, or -2 followed by the Int64 Static_ObjectID, or the element's HashID. The
		/// element's own data follows its HashID only the first time that HashID is written.
		/// Example: [a, a] writes 2, then a's HashID with a's data, then a's HashID alone.
		/// </summary>
		public void SerializeBin(GBufferWriter bw)
		{
			// The reading side consumes this string before the fields. DeserializeBin(byte[])
			// discards it, and for an element the reader passes it to ClassCreator.Create.
			bw.Write("clCoordinatesList");

			if (Coords == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write (Coords.Count);
				for(int i1=0; i1<Coords.Count; i1++)
				{
					if (Coords[i1] == null)
						bw.Write((Int32)(-1));
					else if (Coords[i1].Static_ObjectID != 0)
					{
						bw.Write((Int32)(-2));
						bw.Write(Coords[i1].Static_ObjectID);
					}
					else
					{
						Int32 hashID = Coords[i1].HashID;
						bw.Write(hashID);

						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Coords[i1].SerializeBin(bw);
						}
					}
				}
			}
		}

		#endregion

		#region Serialize Bin Version Safe

		public void SerializeToBinFileVersionSafe(string fileName)
		{
					File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		
		public void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		
		public byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		public byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
		
		/// <summary>
		/// Writes the class name, then an Int32 that the reader takes as the number of fields (1
		/// here). For the single field it writes an id hash, a name/type hash and an Int32 slot for
		/// the field's end position, then the same count-and-tag data as SerializeBin.
		/// </summary>
		public void SerializeBinVersionSafe(GBufferWriter bw)
		{
			bw.Write("clCoordinatesList");
			bw.Write((Int32)1);//version
			// Coords List<clCoordinates>
			bw.Write(Utils.GetHash(991600292658851919L, 6774196124361171669L));
			bw.Write(Utils.GetHash("Coords","List<clCoordinates>"));
			// Records where the slot sits and writes a placeholder. After the data, the slot is
			// overwritten with the end position, which the reader jumps to when it cannot handle
			// the field. The cursor is then restored to the end so that later writes append.
			Int32 posSize_Coords = bw.Position;
			bw.Write(posSize_Coords);
			
			if (Coords == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write (Coords.Count);
				for(int i2=0; i2<Coords.Count; i2++)
				{
					if (Coords[i2] == null)
						bw.Write((Int32)(-1));
					else if (Coords[i2].Static_ObjectID != 0)
					{
						bw.Write((Int32)(-2));
						bw.Write(Coords[i2].Static_ObjectID);
					}
					else
					{
						Int32 hashID = Coords[i2].HashID;
						bw.Write(hashID);

						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Coords[i2].SerializeBinVersionSafe(bw);
						}
					}
				}
			}

			Int32 newSize_Coords = bw.Position;
			bw.Position = posSize_Coords;
			bw.Write(newSize_Coords);
			bw.Position = newSize_Coords;
		}

		#endregion

		#region Deserialize Bin

		/// <summary>
		/// A missing file is ignored: no exception is raised and nothing changes.
		/// </summary>
		public void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		public void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
		/// <summary>
		/// Skips the leading class-name string, then reads the fields.
		/// </summary>
		public void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		public void DeserializeBinZip(byte[] data)
		{
			var bytes = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(bytes, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// Mirrors SerializeBin. A count of -1 gives a null list. For each element, -1 adds null.
		/// -2 reads an Int64 ID and adds that static object, or null if the ID is unknown. A HashID
		/// already read adds the same instance. A new HashID reads a class name, creates the object
		/// through ClassCreator and reads its data.
		/// </summary>
		public void DeserializeBin(GBufferReader br)
		{
			Int32 hashID = 0;
			Int32 qtyObjects = 0;

						qtyObjects = br.ReadInt32();
			if (qtyObjects == -1)
				Coords = null;
			else
			{
				Coords = new List<clCoordinates>();
				for(int i3=0; i3<qtyObjects; i3++)
				{
							hashID = br.ReadInt32();
					if (hashID == -1)
						Coords.Add(null);
					else if (hashID == -2)//Static Object
					{
						Int64 staticID = br.ReadInt64();
						if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
							Coords.Add((clCoordinates)ClassCreator.StaticObjects[staticID]);
						else
							Coords.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						Coords.Add((clCoordinates)br.GetReadObject(hashID));
					else
					{
						clCoordinates newObj = ClassCreator.Create(br.ReadString()) as clCoordinates;
						if (newObj != null)
						{
							// The element is registered before its data is read, so references to
							// it inside that data resolve to this instance.
							br.AddToReadObject(hashID, newObj);
							newObj.DeserializeBin(br);
						}
						Coords.Add(newObj);
					}
				}
			}
		}
		
		/// <summary>
		/// Factory form: skips the class name and returns a new list filled from data.
		/// </summary>
		public static clCoordinatesList DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		
		public static clCoordinatesList DeserializeObject(GBufferReader br)
		{
			clCoordinatesList tempObj = new clCoordinatesList();
			tempObj.DeserializeBin(br);
			return tempObj;
		}

		#endregion

		#region Deserialize Bin Version Safe

		/// <summary>
		/// Reads the field count, then each field in turn. Any exception is logged through
		/// Error.AddError and reported as false, and fields already read keep their values.
		/// </summary>
		public bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool Success = true;
			try
			{
						Int32 qtyFields = br.ReadInt32();//qtyFields
				for(int i=0; i<qtyFields; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception e)
			{
				Success = false;
				Error.AddError(e.Message);
			}
			return Success;
		}

		delegate void DReadclCoordinatesListField(GBufferReader br, clCoordinatesList obj);

		/// <summary>
		/// Maps field keys to reader delegates and is filled once, in the static constructor.
		/// </summary>
		static Dictionary<string, DReadclCoordinatesListField> ReadField;

		static clCoordinatesList()
		{
			ReadField = new Dictionary<string, DReadclCoordinatesListField>();
			// Registers the Coords field under both its name/type hash and its id hash, pointing
			// to the same reader. The reader's body matches DeserializeBin, except that elements
			// are read with their version-safe method.
			ReadField[Utils.GetHash("Coords","List<clCoordinates>")] = ReadField[Utils.GetHash(991600292658851919L, 6774196124361171669L)] = (GBufferReader br, clCoordinatesList obj) =>
			{
				Int32 hashID = 0;
				Int32 qtyObjects = 0;

				qtyObjects = br.ReadInt32();
				if (qtyObjects == -1)
					obj.Coords = null;
				else
				{
					obj.Coords = new List<clCoordinates>();
					for(int i=0; i<qtyObjects; i++)
					{
						hashID = br.ReadInt32();
						if (hashID == -1)
							obj.Coords.Add(null);
						else if (hashID == -2)//Static Object
						{
							Int64 staticID = br.ReadInt64();
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								obj.Coords.Add((clCoordinates)ClassCreator.StaticObjects[staticID]);
							else
								obj.Coords.Add(null);
						}
						else if (br.ContainReadObject(hashID))
							obj.Coords.Add((clCoordinates)br.GetReadObject(hashID));
						else
						{
							clCoordinates newObj = ClassCreator.Create(br.ReadString()) as clCoordinates;
							if (newObj != null)
							{
								br.AddToReadObject(hashID, newObj);
								newObj.DeserializeBinVersionSafe(br);
							}
							obj.Coords.Add(newObj);
						}
					}
				}
			};
		}

		/// <summary>
		/// Reads a field header: the id hash, the name/type hash and the end position. It tries the
		/// id hash first, then the name/type hash. If neither is known, it logs the miss and jumps
		/// to posEnd, skipping the field's data entirely.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string fieldName = br.ReadString();
			string fieldType = br.ReadString();
			Int32 posEnd = br.ReadInt32();
			if (ReadField.ContainsKey(fieldName))
				ReadField[fieldName](br, this);
			else
			{
				Error.AddError("DeserializeBinVersionSafe: HashID clCoordinatesList."+fieldType+" not found. Try load by hashName...");
				if (ReadField.ContainsKey(fieldType))
					ReadField[fieldType](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clCoordinatesList."+fieldType+" not found. Goto next field.");
					br.Position = posEnd;
				}
			}
		}

		/// <summary>
		/// Decompresses the file's bytes before reading; a missing file is ignored.
		/// </summary>
		public void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
		public void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary>
		/// Skips the class name, then reads. The bool result is dropped here, so failures show only
		/// through Error.
		/// </summary>
		public void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public void DeserializeBinVersionSafeZip(byte[] data)
		{
			var bytes = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(bytes, 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		
		public static clCoordinatesList DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		
		/// <summary>
		/// Returns the new list even when reading fails; the failure is recorded only in Error.
		/// </summary>
		public static clCoordinatesList DeserializeObjectVersionSafe(GBufferReader br)
		{
			clCoordinatesList tempObj = new clCoordinatesList();
			tempObj.DeserializeBinVersionSafe(br);
			return tempObj;
		}
		
		#endregion
	}
}
