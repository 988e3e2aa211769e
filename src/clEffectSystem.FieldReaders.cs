using System.Collections.Generic;
using System.IO;


namespace LogicEngine
{
	public partial class clEffectSystem : BaseObject, ISerializeBin
	{
		/// <summary>
		/// Maps a field key to its reader. Each field is stored under two keys: its string-based
		/// hash and its numeric-based hash.
		/// </summary>
		private delegate void DReadclEffectSystemField(GBufferReader br, clEffectSystem obj);
		private static Dictionary<string, DReadclEffectSystemField> ReadField = new Dictionary<string, DReadclEffectSystemField>();

		/// <summary>
		/// Runs once per type. It fills ReadField before any version-safe read of this class.
		/// </summary>
		static clEffectSystem()
		{
			//чтение поля clEffectSystem.ID
			ReadField[Utils.GetHash("ID","long")] = ReadField[Utils.GetHash(3567536618255688389L, 8L)] = delegate(GBufferReader br, clEffectSystem obj)
			{
				obj.ID = br.ReadInt64();
			};

			//чтение поля clEffectSystem.AbItems List<clAbilityItem>
			ReadField[Utils.GetHash("AbItems","List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)] = delegate(GBufferReader br, clEffectSystem obj)
			{
				// The readers mirror the list encoding of the binary writers. Markers are -1 for
				// null, -2 for a static id, and any other value is an object hash.
				int z = 0;
				int count = 0;

				//Количество элементов
				count = br.ReadInt32();
				if(count == -1)
					obj.AbItems = null;
				else
				{
					obj.AbItems = new List<clAbilityItem>();
					for(int i = 0; i < count; i++)
					{
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							obj.AbItems.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							// An unknown or zero static id yields a null element, so the list
							// count still matches the stream.
							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[sid]);
							else
								obj.AbItems.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								obj.AbItems.Add((clAbilityItem)br.GetReadObject(z));
							else
							{
								// The class name is read only when the hash has not been seen
								// before, which matches the writer emitting the body once. If
								// creation fails, a null is added and the object's bytes are not
								// consumed.
								clAbilityItem dobj = ClassCreator.Create(br.ReadString()) as clAbilityItem;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(dobj != null)
								{
									// The object is registered before its fields are read, so
									// back-references inside it resolve to this same instance.
									br.AddToReadObject(z, dobj);
									dobj.DeserializeBinVersionSafe(br);
								}
								obj.AbItems.Add(dobj);
							}
						}
					}
				}
			};

			//чтение поля clEffectSystem.AlchemyEffects clList<clEffect>
			ReadField[Utils.GetHash("AlchemyEffects","clList<clEffect>")] = ReadField[Utils.GetHash(4577050501803853407L, 6234126336467245472L)] = delegate(GBufferReader br, clEffectSystem obj)
			{
				int z = 0;
				int count = 0;

				//Количество элементов
				count = br.ReadInt32();
				if(count == -1)
					obj.AlchemyEffects = null;
				else
				{
					obj.AlchemyEffects = new clList<clEffect>();
					for(int i = 0; i < count; i++)
					{
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							obj.AlchemyEffects.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								obj.AlchemyEffects.Add((clEffect)ClassCreator.StaticObjects[sid]);
							else
								obj.AlchemyEffects.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								obj.AlchemyEffects.Add((clEffect)br.GetReadObject(z));
							else
							{
								clEffect dobj = ClassCreator.Create(br.ReadString()) as clEffect;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(dobj != null)
								{
									br.AddToReadObject(z, dobj);
									dobj.DeserializeBinVersionSafe(br);
								}
								obj.AlchemyEffects.Add(dobj);
							}
						}
					}
				}
			};

			//чтение поля clEffectSystem.SpellEffects clList<clEffect>
			ReadField[Utils.GetHash("SpellEffects","clList<clEffect>")] = ReadField[Utils.GetHash(9044621430922856871L, 6234126336467245472L)] = delegate(GBufferReader br, clEffectSystem obj)
			{
				int z = 0;
				int count = 0;

				//Количество элементов
				count = br.ReadInt32();
				if(count == -1)
					obj.SpellEffects = null;
				else
				{
					obj.SpellEffects = new clList<clEffect>();
					for(int i = 0; i < count; i++)
					{
						z = br.ReadInt32();
						//Если объект равен NULL
						if(z == -1)
							obj.SpellEffects.Add(null);
						//Объект статический
						else if(z == -2)
						{
							long sid = br.ReadInt64();

							if(sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
								obj.SpellEffects.Add((clEffect)ClassCreator.StaticObjects[sid]);
							else
								obj.SpellEffects.Add(null);
						}
						else
						{
							//Если объект существует, то присваиваем его
							if(br.ContainReadObject(z))
								obj.SpellEffects.Add((clEffect)br.GetReadObject(z));
							else
							{
								clEffect dobj = ClassCreator.Create(br.ReadString()) as clEffect;
								//Если класс был успешно создан, то добавляем его в буфер чтения и десериализуем
								if(dobj != null)
								{
									br.AddToReadObject(z, dobj);
									dobj.DeserializeBinVersionSafe(br);
								}
								obj.SpellEffects.Add(dobj);
							}
						}
					}
				}
			};


		}
	}
}
