using System;
using System.Linq;
using System.IO;


namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/*		SerializeToBinFile		*/
		public override void SerializeToBinFile(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/*		SerializeToBinFileZip		*/
		public override void SerializeToBinFileZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/*		SerializeBin		*/
		public override byte[] SerializeBin()
		{
			// The stream is class name, ID, and then three lists in this fixed order: AbItems,
			// AlchemyEffects, SpellEffects. DeserializeBin(GBufferReader) reads the same order
			// with no field tags, so reordering or adding fields breaks existing data.
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/*		SerializeBinZip		*/
		public override byte[] SerializeBinZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/*		SerializeBin		*/
		public override void SerializeBin(GBufferWriter bw)
		{
			//Запись имени класса
			bw.Write("clEffectSystem");

				// List encoding: a count, or -1 for a null list. Each element is -1 for null, or
				// -2 followed by an 8-byte static id, or a 4-byte hash followed by the object
				// body. The body is written only the first time that hash is seen in this writer.
				bw.Write(ID);
			// Список активных эффектов
			if(AbItems == null)
				bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for(int i = 0; i < AbItems.Count; i++)
				{
					if(AbItems[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						//Проверка, является ли объект статическим
						if(AbItems[i].Static_ObjectID != 0)
						{
							// Static elements are stored by id only. The reader resolves them
							// against ClassCreator.StaticObjects.
							bw.Write(-2);
							bw.Write(AbItems[i].Static_ObjectID);
						}
						else
						{
							//Получаем хэшкод объекта
							int hash = AbItems[i].HashID;
							//Записываем его
							bw.Write(hash);
							//Если в буфере записи его нет, то продолжаем сериализацию
							if(!bw.ContainSavedObject(hash))
							{
								// The hash is registered before the body is written, so a nested
								// reference back to the same object writes only the hash.
								bw.AddToSaveObject(hash);
								//Запись объекта
								AbItems[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			// Список эффектов полученных от Alchemy
			if(AlchemyEffects == null)
				bw.Write(-1);
			else
			{
				bw.Write(AlchemyEffects.Count);
				for(int i = 0; i < AlchemyEffects.Count; i++)
				{
					if(AlchemyEffects[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						//Проверка, является ли объект статическим
						if(AlchemyEffects[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(AlchemyEffects[i].Static_ObjectID);
						}
						else
						{
							//Получаем хэшкод объекта
							int hash = AlchemyEffects[i].HashID;
							//Записываем его
							bw.Write(hash);
							//Если в буфере записи его нет, то продолжаем сериализацию
							if(!bw.ContainSavedObject(hash))
							{
								bw.AddToSaveObject(hash);
								//Запись объекта
								AlchemyEffects[i].SerializeBin(bw);
							}
						}
					}
				}
			}
			// Список эффектов полученных от SPells
			if(SpellEffects == null)
				bw.Write(-1);
			else
			{
				bw.Write(SpellEffects.Count);
				for(int i = 0; i < SpellEffects.Count; i++)
				{
					if(SpellEffects[i] == null)
					{
						bw.Write(-1);
					}
					else
					{
						//Проверка, является ли объект статическим
						if(SpellEffects[i].Static_ObjectID != 0)
						{
							bw.Write(-2);
							bw.Write(SpellEffects[i].Static_ObjectID);
						}
						else
						{
							//Получаем хэшкод объекта
							int hash = SpellEffects[i].HashID;
							//Записываем его
							bw.Write(hash);
							//Если в буфере записи его нет, то продолжаем сериализацию
							if(!bw.ContainSavedObject(hash))
							{
								bw.AddToSaveObject(hash);
								//Запись объекта
								SpellEffects[i].SerializeBin(bw);
							}
						}
					}
				}
			}

		}




	}
}
