using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/*		SerializeToBinFile		*/
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/*		SerializeToBinFileZip		*/
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/*		SerializeBin		*/
		public override byte[] SerializeBinVersionSafe()
		{
			// Each field is written as: id hash, name hash, an int end position, then the value.
			// The end position lets a reader skip fields it does not know.
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return bw.ToArray();
			}
		}

		/*		SerializeBinZip		*/
		public override byte[] SerializeBinVersionSafeZip()
		{
			using(GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/*		SerializeBin		*/
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			//Запись имени класса
			bw.Write("clEffectSystem");

			//Запись количества полей
			bw.Write(4);

			//--------------------------
			//Запись поля: ID clEffectSystem

			//Запись идентификатора поля
			bw.Write(Utils.GetHash(3567536618255688389L, 8L));

			//Запись имени поля
			bw.Write(Utils.GetHash("ID","long"));

			//Создание ссылки размер поля
			int pos = bw.Position;
			// This is a placeholder, overwritten once the field's length is known. It records the
			// absolute end offset, not a size.
			bw.Write(pos);

				bw.Write(ID);

			//Проверка ссылки на размер и запись размера поля если требуется
			int sz = bw.Position;
			// Writes the end offset over the placeholder and then returns to the end. For example,
			// if the placeholder is at 100 and the field ends at 140, the int at 100 becomes 140
			// and writing resumes at 140.
			bw.Position = pos;
			bw.Write(sz);
			bw.Position = sz;
			//--------------------------

			//--------------------------
			//Запись поля: AbItems clEffectSystem

			//Запись идентификатора поля
			bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));

			//Запись имени поля
			bw.Write(Utils.GetHash("AbItems","List<clAbilityItem>"));

			//Создание ссылки размер поля
			pos = bw.Position;
			bw.Write(pos);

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
								bw.AddToSaveObject(hash);
								//Запись объекта
								AbItems[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}

			//Проверка ссылки на размер и запись размера поля если требуется
			sz = bw.Position;
			bw.Position = pos;
			bw.Write(sz);
			bw.Position = sz;
			//--------------------------

			//--------------------------
			//Запись поля: AlchemyEffects clEffectSystem

			//Запись идентификатора поля
			bw.Write(Utils.GetHash(4577050501803853407L, 6234126336467245472L));

			//Запись имени поля
			bw.Write(Utils.GetHash("AlchemyEffects","clList<clEffect>"));

			//Создание ссылки размер поля
			pos = bw.Position;
			bw.Write(pos);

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
								AlchemyEffects[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}

			//Проверка ссылки на размер и запись размера поля если требуется
			sz = bw.Position;
			bw.Position = pos;
			bw.Write(sz);
			bw.Position = sz;
			//--------------------------

			//--------------------------
			//Запись поля: SpellEffects clEffectSystem

			//Запись идентификатора поля
			bw.Write(Utils.GetHash(9044621430922856871L, 6234126336467245472L));

			//Запись имени поля
			bw.Write(Utils.GetHash("SpellEffects","clList<clEffect>"));

			//Создание ссылки размер поля
			pos = bw.Position;
			bw.Write(pos);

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
								SpellEffects[i].SerializeBinVersionSafe(bw);
							}
						}
					}
				}
			}

			//Проверка ссылки на размер и запись размера поля если требуется
			sz = bw.Position;
			bw.Position = pos;
			bw.Write(sz);
			bw.Position = sz;
			//--------------------------

		}

	}
}
