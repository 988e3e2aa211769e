/*
 * Reads a clEffectSystem from the binary format in one of two forms. The strict form reads ID,
 * AbItems, AlchemyEffects and SpellEffects in that fixed order. The version-safe form reads a
 * count of field records and dispatches each by key through ReadField. Byte-array entry points
 * skip the leading class-name string and pass the reader to the core method. Zip variants
 * decompress first, and file variants do nothing when the file does not exist. List elements start
 * with an int marker: -1 for null, -2 for a static id that follows, or any other value as the key
 * of a non-static object, which may already have been read.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/*		DeserializeFromBinFile		*/
		public override void DeserializeFromBinFile(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/*		DeserializeFromBinFileZip		*/
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/*		DeserializeBin		*/
		public override void DeserializeBin(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name written first by the serializer; the GBufferReader overload
				// expects the reader to be positioned just after it, as it is when nested elements
				// read their name in ClassCreator.Create.
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/*		DeserializeBinZip		*/
		public override void DeserializeBinZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/*		DeserializeBin		*/
		public override void DeserializeBin(GBufferReader br)
		{
			//Объявление переменных
			int z = 0;
			int count = 0;

			//чтение поля ID (long)
				ID = br.ReadInt64();


			//чтение поля AbItems (List`1)
				//Количество элементов
				count = br.ReadInt32();
				// A count of -1 restores a null list, while 0 gives an empty list.
				if(count == -1)
					AbItems = null;
				else
				{
					AbItems = new List<clAbilityItem>();
					for(int i = 0; i < count; i++)
					{
						// Per-element marker: -1 means null, -2 means a 64-bit static id follows,
						// and any other value is the key under which the reader tracks
						// already-read objects.
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							AbItems.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							// A zero id, or an id not present in ClassCreator.StaticObjects, adds
							// a null element instead of throwing.
							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[sid]);
							else
								AbItems.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								AbItems.Add((clAbilityItem)br.GetReadObject(z));
							else
							{
								// A first occurrence carries its class name; if ClassCreator
								// cannot produce a clAbilityItem from it, a null element is added.
								clAbilityItem obj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(obj != null)
								{
									// The object is registered under its key before its fields are
									// read, so nested or later references to the same key resolve
									// to this same instance.
									br.AddToReadObject(z, obj);
									obj.DeserializeBin(br);
								}
								AbItems.Add(obj);
							}
						}
					}
				}

			//чтение поля AlchemyEffects (clList`1)
				//Количество элементов
				count = br.ReadInt32();
				// Uses the same count and marker encoding as AbItems, with clEffect elements.
				if(count == -1)
					AlchemyEffects = null;
				else
				{
					AlchemyEffects = new clList<clEffect>();
					for(int i = 0; i < count; i++)
					{
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							AlchemyEffects.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								AlchemyEffects.Add((clEffect)ClassCreator.StaticObjects[sid]);
							else
								AlchemyEffects.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								AlchemyEffects.Add((clEffect)br.GetReadObject(z));
							else
							{
								clEffect obj = ClassCreator.Create(br.ReadString()) as clEffect;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(obj != null)
								{
									br.AddToReadObject(z, obj);
									obj.DeserializeBin(br);
								}
								AlchemyEffects.Add(obj);
							}
						}
					}
				}

			//чтение поля SpellEffects (clList`1)
				//Количество элементов
				count = br.ReadInt32();
				// Uses the same count and marker encoding as AbItems, with clEffect elements.
				if(count == -1)
					SpellEffects = null;
				else
				{
					SpellEffects = new clList<clEffect>();
					for(int i = 0; i < count; i++)
					{
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							SpellEffects.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								SpellEffects.Add((clEffect)ClassCreator.StaticObjects[sid]);
							else
								SpellEffects.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								SpellEffects.Add((clEffect)br.GetReadObject(z));
							else
							{
								clEffect obj = ClassCreator.Create(br.ReadString()) as clEffect;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(obj != null)
								{
									br.AddToReadObject(z, obj);
									obj.DeserializeBin(br);
								}
								SpellEffects.Add(obj);
							}
						}
					}
				}


		}

		/*		DeserializeObject		*/
		public static clEffectSystem DeserializeObject(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/*		DeserializeObject		*/
		public static clEffectSystem DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor runs the OnObjectCreated hook before any field is
			// read.
			clEffectSystem obj = new clEffectSystem();
			obj.DeserializeBin(br);
			return obj;
		}

		/*		DeserializeBinVersionSafe		*/
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool retVal = true;
			try
			{
				// Number of field records that follow; each one is a key, a second key and an end
				// position, then the field data.
				int count = br.ReadInt32();
				for(int i = 0; i < count; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch(Exception ex)
			{
				// Any exception stops reading, logs its message through Error.AddError and returns
				// false; fields already read keep their new values.
				retVal = false;
				Error.AddError(ex.Message);
			}
			return retVal;
		}

		/*		DeserializeFieldVersionSafe		*/
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			//Получение ID Hash поля
			string HashID = br.ReadString();

			//Получение имени поля
			string FieldName = br.ReadString();

			//Считывание позиции конца данных поля
			int l = br.ReadInt32();

			//Считывание HashID
			if(ReadField.ContainsKey(HashID))
				ReadField[HashID](br, this);
			else
			{
				// The first key was not found, so the second string, which ReadField also
				// registers for each field, is tried before giving up.
				Error.AddError("DeserializeBinVersionSafe: HashID clEffectSystem." + FieldName + " not found. Try load by hashName...");
				//Считывание HashName
				if(ReadField.ContainsKey(FieldName))
					ReadField[FieldName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clEffectSystem." + FieldName + " not found. Goto next field.");
					// Neither key is known, so the reader jumps to the stored end position l and
					// continues with the next field record.
					br.Position = l;
				}
			}
		}

		/*		DeserializeFromBinFileVersionSafeZip		*/
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if(File.Exists(fileName))
			{
				// Decompresses the file bytes, then reads them the same way as the byte-array
				// version-safe overload.
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/*		DeserializeFromBinFile		*/
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if(File.Exists(fileName))
			{
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		/*		DeserializeBin		*/
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name, as the strict path does, before reading the field count.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/*		DeserializeBinZip		*/
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(Utils.DecompressData(data), 0))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		/*		DeserializeObjectVersionSafe		*/
		public static clEffectSystem DeserializeObjectVersionSafe(byte[] data)
		{
			using(GBufferReader br = new GBufferReader(data, 0))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/*		DeserializeObjectVersionSafe		*/
		public static clEffectSystem DeserializeObjectVersionSafe(GBufferReader br)
		{
			// Returns a new object even when reading fails; the failure is reported only through
			// Error.
			clEffectSystem obj = new clEffectSystem();
			obj.DeserializeBinVersionSafe(br);
			return obj;
		}
	}
}
