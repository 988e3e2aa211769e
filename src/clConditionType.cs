/*
 * Holds one condition type: display strings looked up through tag ids, scalar settings, and
 * references to stats, a condition group, symptom progressions, knowledge, abilities and an evolve
 * object, with code to copy, clear and persist them. Persistence comes in five paths: positional
 * binary, keyed binary with end offsets (VersionSafe), an FSItem stream (Save/Load), named-field
 * text (Serialize/Deserialize) and mod merging (LoadMod/InitMod). Each writer emits a referenced
 * object with a nonzero static id as that id alone. Other referenced objects are written in full
 * once and by hash afterwards. Each reader must consume fields in the order and form its writer
 * emits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LogicEngine
{
	/// <summary>
	/// Тип заболевания
	/// </summary>
	public class clConditionType : BaseObject, ISerializeBin
	{	
		/// <summary>
		/// Name passes through TagValues and any OnGetTag_Name hook, so a null result from either
		/// gives the placeholder text instead of null.
		/// </summary>
		public override string ToString()
		{
			return Name != null ? Name : "*No condition name*";
		}
		
		#region Calc Field
		/// <summary>
		/// A plain auto-property that none of the copy, clear or persistence methods in this class
		/// read or write, so its value is lost on a clone or a reload.
		/// </summary>
		public override string EditorObjectName
		{
			get;set;
		}
		/// <summary>
		/// Returns clConditionType_ObjectID, so the object counts as a static, shared entry exactly
		/// when that field is nonzero. The writers in this class apply the same nonzero test to
		/// each child to decide between writing an id and writing the whole object.
		/// </summary>
		public override long Static_ObjectID
		{
			get
			{
				return clConditionType_ObjectID;
			}
		}
		#endregion

		#region Tag
		/// <summary>
		/// Per-instance hook for Name. When set, it receives this object and the raw tag text, and
		/// its return value replaces that text. It is not copied by the copy constructor or by
		/// CopyFrom.
		/// </summary>
		public DOnGetTagValue<clConditionType> OnGetTag_Name = null;
		public String Name
		{
			get
			{
				// Without a hook, the raw value from TagValues is returned as is.
				if (OnGetTag_Name == null)
					return TagValues.GetValue(Name_TagID);
				else
					return OnGetTag_Name(this,TagValues.GetValue(Name_TagID));
			}
		}
		/// <summary>
		/// Key into TagValues for Name. It starts nonzero, so Save emits it unless it has been set
		/// to 0, while Serialize and both binary writers always emit it.
		/// </summary>
		public long Name_TagID = 1856173721428416269;

		/// <summary>
		/// FemaleName, Description and FemaleDescription follow the same hook-then-tag pattern as
		/// Name, each with its own tag id and hook.
		/// </summary>
		public DOnGetTagValue<clConditionType> OnGetTag_FemaleName = null;
		public String FemaleName
		{
			get
			{
				if (OnGetTag_FemaleName == null)
					return TagValues.GetValue(FemaleName_TagID);
				else
					return OnGetTag_FemaleName(this,TagValues.GetValue(FemaleName_TagID));
			}
		}
		public long FemaleName_TagID = 4786305747715901444;

		public DOnGetTagValue<clConditionType> OnGetTag_Description = null;
		public String Description
		{
			get
			{
				if (OnGetTag_Description == null)
					return TagValues.GetValue(Description_TagID);
				else
					return OnGetTag_Description(this,TagValues.GetValue(Description_TagID));
			}
		}
		public long Description_TagID = 5080751059138818536;

		public DOnGetTagValue<clConditionType> OnGetTag_FemaleDescription = null;
		public String FemaleDescription
		{
			get
			{
				if (OnGetTag_FemaleDescription == null)
					return TagValues.GetValue(FemaleDescription_TagID);
				else
					return OnGetTag_FemaleDescription(this,TagValues.GetValue(FemaleDescription_TagID));
			}
		}
		public long FemaleDescription_TagID = 1111409405116828645;

		#endregion

		#region Fields
		/// <summary>
		/// Backing value of Static_ObjectID. It is zero for new objects and for clones. Deserialize
		/// sets it only when isStatic is true and a StaticObjectID key is present; the binary
		/// readers, Load and Clear in this class do not touch it.
		/// </summary>
		public long clConditionType_ObjectID;
		/// <summary>
		/// Lists may be null, empty or hold null slots. Both binary layouts keep these three cases
		/// apart. Save/Load and Serialize/Deserialize write nothing for a null list, so it reads
		/// back as an empty one.
		/// </summary>
		public List<clStat> StatChange = new List<clStat>();
		/// <summary>
		/// ConditionGroup, Knowledge and Evolve are single references that the copy constructor
		/// shares rather than duplicates.
		/// </summary>
		public clConditionGroup ConditionGroup = null;
		/// <summary>
		/// Symptom entries not in the static registry are duplicated by the copy constructor,
		/// unlike the HealMethods and ImmuneMethods entries.
		/// </summary>
		public List<clConditionProgression> Symptoms = new List<clConditionProgression>();
		public Boolean Hidden = false;
		public Int32 Time = 0;
		public Int32 Power = 0;
		public Boolean MultiCopy = false;
		public clKnowledgeType Knowledge = null;
		/// <summary>
		/// The copy constructor builds a new list for HealMethods, and for ImmuneMethods below, but
		/// fills it with the same clAbility instances as the source.
		/// </summary>
		public List<clAbility> HealMethods = new List<clAbility>();
		public List<clAbility> ImmuneMethods = new List<clAbility>();
		public Int32 Infectiousness = 0;
		public clConditionEvolve Evolve = null;
		#endregion
		
		#region In Collection
		#endregion
		
		#region Class
		/// <summary>
		/// Only this parameterless constructor raises OnObjectCreated. Objects built by
		/// DeserializeObject, DeserializeObjectVersionSafe and Deserialize(String,…) therefore
		/// trigger it before any field is read, while the copy constructor and Clone do not trigger
		/// it.
		/// </summary>
		public clConditionType()
		{
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}
        /// <summary>
        /// Pakc all non static fields to the list
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            // The goInDeep argument is dropped and false is passed to the base, so this override
            // gives the same result whichever value the caller passes.
            base.GetFieldList(list, false);
        }
        /// <summary>
        /// Pack all ability not static, this used abilities and all child classes to list
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            // Unlike GetFieldList, this forwards goInDeep unchanged.
            base.GetAbilityFieldList(list, goInDeep);
        }
        ~clConditionType()
		{
		}
		/// <summary>
		/// A single static hook shared by all instances. Assigning it with = replaces any earlier
		/// handler; += combines them.
		/// </summary>
		public static Action<clConditionType> OnObjectCreated;
		#endregion

		#region Copy
		/// <summary>
		/// Shallow copy. A null argument leaves this object unchanged.
		/// </summary>
		public void CopyFrom(clConditionType obj)
		{
			if (obj == null)
				return;
			// Takes over the source's ID, whereas the copy constructor issues a fresh one. Tag
			// ids, clConditionType_ObjectID and the OnGetTag hooks are not copied here.
			ID = obj.ID;
			// The list instances themselves are assigned, so both objects then share AbItems,
			// StatChange, Symptoms, HealMethods and ImmuneMethods. Adding to a list through one
			// object shows in the other, and Clear on one empties the other's lists too.
			AbItems = obj.AbItems;
			StatChange = obj.StatChange;
			ConditionGroup = obj.ConditionGroup;
			Symptoms = obj.Symptoms;
			Hidden = obj.Hidden;
			Time = obj.Time;
			Power = obj.Power;
			MultiCopy = obj.MultiCopy;
			Knowledge = obj.Knowledge;
			HealMethods = obj.HealMethods;
			ImmuneMethods = obj.ImmuneMethods;
			Infectiousness = obj.Infectiousness;
			Evolve = obj.Evolve;
		}

		/// <summary>
		/// Создание копии объекта, новый объект будет только со своими значениями, все ссылки на другие объекты будут работать, но ссылка на создавамый объекта будет новая.
		/// Т.К. происходит полное копирование, для ссылочных типов .
		/// </summary>
		/// <param name="obj"></param>
		public clConditionType(clConditionType obj)
		{
			// With a null argument, the new object keeps only its field initializers: ID is not
			// assigned, the lists are empty and the tag ids keep their defaults.
			if (obj == null)
				return;
			// A non-null source always yields a new ID from Uin.NewUIN, so the clone is a distinct
			// object. clConditionType_ObjectID is not copied, so the clone's Static_ObjectID is 0
			// even when the source is a static entry.
			ID = Uin.NewUIN;
			// Each list is rebuilt rather than shared. A null source list stays null, null slots
			// stay null and element order is kept.
			if (obj.AbItems != null)
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < obj.AbItems.Count; i++)
				{
					if (obj.AbItems[i] != null)
					{
						// Elements whose Static_ObjectID is a key of ClassCreator.StaticObjects
						// are shared registry entries and are added as the same instance. Any
						// other element is duplicated through its copy constructor. For example,
						// an item with static id 42 present in the registry is shared, while one
						// with id 0 is copied.
						if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						{
							AbItems.Add(obj.AbItems[i]);
						}
						else
						{
							AbItems.Add(new clAbilityItem(obj.AbItems[i]));
						}
					}
					else
						AbItems.Add(null);
				}
			}
			else
				AbItems = null;
			// Tag ids are value copies, so the clone shows the same texts, but changing its ids
			// later does not affect the source.
			Name_TagID = obj.Name_TagID;
			FemaleName_TagID = obj.FemaleName_TagID;
			Description_TagID = obj.Description_TagID;
			FemaleDescription_TagID = obj.FemaleDescription_TagID;
			if (obj.StatChange != null)
			{
				StatChange = new List<clStat>();
				for (int i = 0; i < obj.StatChange.Count; i++)
				{
					if (obj.StatChange[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.StatChange[i].Static_ObjectID))
						{
							StatChange.Add(obj.StatChange[i]);
						}
						else
						{
							StatChange.Add(new clStat(obj.StatChange[i]));
						}
					}
					else
						StatChange.Add(null);
				}
			}
			else
				StatChange = null;
			// Both branches assign the source's reference, so ConditionGroup is shared whether or
			// not it is registered as static.
			if (obj.ConditionGroup != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.ConditionGroup.Static_ObjectID))
				{
					ConditionGroup = obj.ConditionGroup;
				}
				else
				{
					ConditionGroup = obj.ConditionGroup;
				}
			}
			else
				ConditionGroup = null;
			// Symptoms follow the AbItems and StatChange rule: registered entries are shared, and
			// the rest are copied with the clConditionProgression copy constructor.
			if (obj.Symptoms != null)
			{
				Symptoms = new List<clConditionProgression>();
				for (int i = 0; i < obj.Symptoms.Count; i++)
				{
					if (obj.Symptoms[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.Symptoms[i].Static_ObjectID))
						{
							Symptoms.Add(obj.Symptoms[i]);
						}
						else
						{
							Symptoms.Add(new clConditionProgression(obj.Symptoms[i]));
						}
					}
					else
						Symptoms.Add(null);
				}
			}
			else
				Symptoms = null;
			Hidden = obj.Hidden;
			Time = obj.Time;
			Power = obj.Power;
			MultiCopy = obj.MultiCopy;
			// Knowledge is shared in every case, like ConditionGroup.
			if (obj.Knowledge != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID))
				{
					Knowledge = obj.Knowledge;
				}
				else
				{
					Knowledge = obj.Knowledge;
				}
			}
			else
				Knowledge = null;
			// A new list is created, but both branches add the source element itself, so the
			// clone's HealMethods holds the source's clAbility instances.
			if (obj.HealMethods != null)
			{
				HealMethods = new List<clAbility>();
				for (int i = 0; i < obj.HealMethods.Count; i++)
				{
					if (obj.HealMethods[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.HealMethods[i].Static_ObjectID))
						{
							HealMethods.Add(obj.HealMethods[i]);
						}
						else
						{
							HealMethods.Add(obj.HealMethods[i]);
						}
					}
					else
						HealMethods.Add(null);
				}
			}
			else
				HealMethods = null;
			// ImmuneMethods is handled exactly like HealMethods: a new list holding the same
			// instances.
			if (obj.ImmuneMethods != null)
			{
				ImmuneMethods = new List<clAbility>();
				for (int i = 0; i < obj.ImmuneMethods.Count; i++)
				{
					if (obj.ImmuneMethods[i] != null)
					{
						if (ClassCreator.StaticObjects.ContainsKey(obj.ImmuneMethods[i].Static_ObjectID))
						{
							ImmuneMethods.Add(obj.ImmuneMethods[i]);
						}
						else
						{
							ImmuneMethods.Add(obj.ImmuneMethods[i]);
						}
					}
					else
						ImmuneMethods.Add(null);
				}
			}
			else
				ImmuneMethods = null;
			Infectiousness = obj.Infectiousness;
			// Evolve is shared in every case, so the clone and its source point at one
			// clConditionEvolve.
			if (obj.Evolve != null)
			{
				if (ClassCreator.StaticObjects.ContainsKey(obj.Evolve.Static_ObjectID))
				{
					Evolve = obj.Evolve;
				}
				else
				{
					Evolve = obj.Evolve;
				}
			}
			else
				Evolve = null;
		}
		#endregion
		
		#region Clear
		/// <summary>
		/// Очистка объекта. Для уменьшения размера коллекции для сериализации
		/// </summary>
		public override void Clear()
		{
			// Lists are emptied in place and kept, never set to null, so a later Save writes them
			// as empty lists. Any object holding the same list instance, such as one filled by
			// CopyFrom, sees it emptied.
			if (StatChange != null)
			{
				StatChange.Clear();
			}
			// ConditionGroup, Knowledge and Evolve are cleared in place and stay referenced. Any
			// other object holding the same instance, including copies made by the copy
			// constructor, sees its contents reset.
			if (ConditionGroup != null)
				ConditionGroup.Clear();
			if (Symptoms != null)
			{
				Symptoms.Clear();
			}
			// Scalars return to their initializer values. ID, the tag ids and
			// clConditionType_ObjectID are not reset by this class's part of Clear.
			Hidden = false;
			Time = 0;
			Power = 0;
			MultiCopy = false;
			if (Knowledge != null)
				Knowledge.Clear();
			if (HealMethods != null)
			{
				HealMethods.Clear();
			}
			if (ImmuneMethods != null)
			{
				ImmuneMethods.Clear();
			}
			Infectiousness = 0;
			if (Evolve != null)
				Evolve.Clear();
			// base.Clear runs last, after this class's own fields have been reset.
			base.Clear();
		}
		#endregion

		#region Clone
		/// <summary>
		/// Clone is the copy constructor: a new ID, shared registry entries and single references,
		/// and duplicated unregistered list elements from AbItems, StatChange and Symptoms.
		/// </summary>
		public clConditionType Clone()
		{
			return new clConditionType(this);
		}
		#endregion
		#region Serialize/Deserialize
		/// <summary>
		/// Сохранения объекта в бинарный файл, без сжатия
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFile(string fileName)
		{
			// Writes the plain positional layout without compression, replacing any existing file.
			File.WriteAllBytes(fileName, SerializeBin());
		}

		/// <summary>
		/// Сохранения объекта в бинарный сжатый файл
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileZip(string fileName)
		{
			// Compresses the whole plain layout with Utils.CompressData. The file must be read
			// back with DeserializeFromBinFileZip or DeserializeBinZip, not with the uncompressed
			// readers.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
		}

		/// <summary>
		/// Сериализация объекта в бинарный массив без сжатия
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBin()
		{
			// Each call uses a fresh writer, so its table of saved hashes starts empty and every
			// non-static child is written in full at its first occurrence in this output.
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сериализация объекта в бинарный массив со сжатием
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBin(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализация объекта в потом объекта
		/// </summary>
		/// <param name="bw"></param>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The layout opens with the class name so a reader that creates objects by name, as
			// ClassCreator.Create does in DeserializeBin, can choose the type.
			// DeserializeBin(GBufferReader) itself starts after this string, which its callers
			// read first.
			bw.Write("clConditionType");
			bw.Write(ID);
			// Lists are encoded as -1 for null, or otherwise as the count and one entry per
			// element. For AbItems = [null, s, x, x], where s has static id 42 and x has HashID h,
			// the output is 4, -1, -2, 42, h, x's full body, h.
			if (AbItems == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)AbItems.Count);
				for(int bi = 0; bi < AbItems.Count; bi++)
				{
					if (AbItems[bi] == null)
						bw.Write((Int32)(-1));
					else if (AbItems[bi].Static_ObjectID != 0 )
					{
						// -2 marks a static reference and is followed by the 64-bit static id
						// instead of a body.
						bw.Write((Int32)(-2));
						bw.Write(AbItems[bi].Static_ObjectID);
					}
					else
					{
						// Any other value is the element's HashID. The element's body follows only
						// the first time that hash goes through this writer.
						Int32 AbItems__hash = AbItems[bi].HashID;
						bw.Write(AbItems__hash);
						// The hash is recorded before the nested SerializeBin call. If the nested
						// object refers back to an object still being written, only its hash is
						// emitted and the recursion ends.
						if (!bw.ContainSavedObject(AbItems__hash))
						{
							bw.AddToSaveObject(AbItems__hash);
							AbItems[bi].SerializeBin(bw);
						}
					}
				}
			}
			// Tag ids are raw 64-bit values placed between AbItems and StatChange with no marker,
			// so DeserializeBin reads them unconditionally at exactly this point.
			bw.Write(Name_TagID);
			bw.Write(FemaleName_TagID);
			bw.Write(Description_TagID);
			bw.Write(FemaleDescription_TagID);
			if (StatChange == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)StatChange.Count);
				for(int si = 0; si < StatChange.Count; si++)
				{
					if (StatChange[si] == null)
						bw.Write((Int32)(-1));
					else if (StatChange[si].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(StatChange[si].Static_ObjectID);
					}
					else
					{
						Int32 StatChange__hash = StatChange[si].HashID;
						bw.Write(StatChange__hash);
						if (!bw.ContainSavedObject(StatChange__hash))
						{
							bw.AddToSaveObject(StatChange__hash);
							StatChange[si].SerializeBin(bw);
						}
					}
				}
			}
			// Single references use the same -1, -2 plus id, or hash encoding as list elements,
			// without a count.
			if (ConditionGroup == null)
				bw.Write((Int32)(-1));
			else if (ConditionGroup.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(ConditionGroup.Static_ObjectID);
			}
			else
			{
				Int32 ConditionGroup__hash = ConditionGroup.HashID;
				bw.Write(ConditionGroup__hash);
				if (!bw.ContainSavedObject(ConditionGroup__hash))
				{
					bw.AddToSaveObject(ConditionGroup__hash);
					ConditionGroup.SerializeBin(bw);
				}
			}
			if (Symptoms == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)Symptoms.Count);
				for(int si = 0; si < Symptoms.Count; si++)
				{
					if (Symptoms[si] == null)
						bw.Write((Int32)(-1));
					else if (Symptoms[si].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(Symptoms[si].Static_ObjectID);
					}
					else
					{
						Int32 Symptoms__hash = Symptoms[si].HashID;
						bw.Write(Symptoms__hash);
						if (!bw.ContainSavedObject(Symptoms__hash))
						{
							bw.AddToSaveObject(Symptoms__hash);
							Symptoms[si].SerializeBin(bw);
						}
					}
				}
			}
			// Scalars are written in a fixed order, two booleans around two Int32 values, and
			// DeserializeBin reads them back in that order.
			bw.Write(Hidden);
			bw.Write(Time);
			bw.Write(Power);
			bw.Write(MultiCopy);
			if (Knowledge == null)
				bw.Write((Int32)(-1));
			else if (Knowledge.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				Int32 Knowledge__hash = Knowledge.HashID;
				bw.Write(Knowledge__hash);
				if (!bw.ContainSavedObject(Knowledge__hash))
				{
					bw.AddToSaveObject(Knowledge__hash);
					Knowledge.SerializeBin(bw);
				}
			}
			if (HealMethods == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)HealMethods.Count);
				for(int hi = 0; hi < HealMethods.Count; hi++)
				{
					if (HealMethods[hi] == null)
						bw.Write((Int32)(-1));
					else if (HealMethods[hi].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(HealMethods[hi].Static_ObjectID);
					}
					else
					{
						Int32 HealMethods__hash = HealMethods[hi].HashID;
						bw.Write(HealMethods__hash);
						if (!bw.ContainSavedObject(HealMethods__hash))
						{
							bw.AddToSaveObject(HealMethods__hash);
							HealMethods[hi].SerializeBin(bw);
						}
					}
				}
			}
			if (ImmuneMethods == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)ImmuneMethods.Count);
				for(int ii = 0; ii < ImmuneMethods.Count; ii++)
				{
					if (ImmuneMethods[ii] == null)
						bw.Write((Int32)(-1));
					else if (ImmuneMethods[ii].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(ImmuneMethods[ii].Static_ObjectID);
					}
					else
					{
						Int32 ImmuneMethods__hash = ImmuneMethods[ii].HashID;
						bw.Write(ImmuneMethods__hash);
						if (!bw.ContainSavedObject(ImmuneMethods__hash))
						{
							bw.AddToSaveObject(ImmuneMethods__hash);
							ImmuneMethods[ii].SerializeBin(bw);
						}
					}
				}
			}
			// Infectiousness sits between ImmuneMethods and Evolve. Moving it would shift every
			// later read in DeserializeBin.
			bw.Write(Infectiousness);
			if (Evolve == null)
				bw.Write((Int32)(-1));
			else if (Evolve.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(Evolve.Static_ObjectID);
			}
			else
			{
				Int32 Evolve__hash = Evolve.HashID;
				bw.Write(Evolve__hash);
				if (!bw.ContainSavedObject(Evolve__hash))
				{
					bw.AddToSaveObject(Evolve__hash);
					Evolve.SerializeBin(bw);
				}
			}
		}


		/// <summary>
		/// Сохранение объекта в бинарный файл, без сжатия, с инофрмацией о объекте
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			// Same as SerializeToBinFile, but uses the keyed layout that
			// DeserializeFromBinFileVersionSafe reads.
			File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}

		/// <summary>
		/// Сохранение объекта в бинарный сжатый файл, с информацией о объекте
		/// </summary>
		/// <param name="fileName"></param>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			// Compresses the keyed layout; DeserializeFromBinFileVersionSafeZip is its reader.
			File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}

		/// <summary>
		/// Сериализация объекта в бинарный массив без сжатия, с информацией об объекте
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				// As in SerializeBin(), each call uses a fresh writer, so its object table starts
				// empty.
				return bw.ToArray();
			}
		}

		/// <summary>
		/// Сериализация объекта в бинарный массив со сжатием, с информацией об объекте
		/// </summary>
		/// <returns></returns>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}

		/// <summary>
		/// Сериализация объекта в потом, с информацией о объекте
		/// </summary>
		/// <param name="bw"></param>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The header is the class name followed by the field count 18, which equals the number
			// of field blocks written below. DeserializeBinVersionSafe loops exactly that many
			// times, so adding or removing a block requires changing this number too.
			bw.Write("clConditionType");
			bw.Write(18);
			// Each block starts with two keys from Utils.GetHash: one built from numbers, and one
			// from the field name and type name. ReadField holds the matching reader under both
			// keys, and the second key lets a field be found by name when the first is unknown.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// The current position is written as a placeholder Int32 and patched after the value
			// is written. If the slot is at 100 and the value ends at 112, Position moves back to
			// 100, 112 is written there, and Position returns to 112. This end offset lets the
			// reader skip a field it cannot read.
			Int32 lenID = bw.Position;
			bw.Write(lenID);
			bw.Write(ID);
			Int32 lastPositionID = bw.Position;
			bw.Position = lenID;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			// AbItems uses the same markers as SerializeBin, but nested bodies go through
			// SerializeBinVersionSafe, so the whole tree is in the keyed layout.
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			Int32 lenAbItems = bw.Position;
			bw.Write(lenAbItems);
			if (AbItems == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)AbItems.Count);
				for(int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] == null)
						bw.Write((Int32)(-1));
					else if (AbItems[i1].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(AbItems[i1].Static_ObjectID);
					}
					else
					{
						Int32 AbItems__hash = AbItems[i1].HashID;
						bw.Write(AbItems__hash);
						if (!bw.ContainSavedObject(AbItems__hash))
						{
							bw.AddToSaveObject(AbItems__hash);
							AbItems[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			// lastPositionID is reused for every block; only the slot variable differs per field.
			lastPositionID = bw.Position;
			bw.Position = lenAbItems;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			// Tag id blocks take their name key from the property name ("Name") rather than the
			// field name ("Name_TagID"), and the static constructor keys ReadField the same way.
			bw.Write(Utils.GetHash(1856173721428416269, 8));
			bw.Write(Utils.GetHash("Name", "long"));
			Int32 lenName_TagID = bw.Position;
			bw.Write(lenName_TagID);
			bw.Write(Name_TagID);
			lastPositionID = bw.Position;
			bw.Position = lenName_TagID;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(4786305747715901444, 8));
			bw.Write(Utils.GetHash("FemaleName", "long"));
			Int32 lenFemaleName_TagID = bw.Position;
			bw.Write(lenFemaleName_TagID);
			bw.Write(FemaleName_TagID);
			lastPositionID = bw.Position;
			bw.Position = lenFemaleName_TagID;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(5080751059138818536, 8));
			bw.Write(Utils.GetHash("Description", "long"));
			Int32 lenDescription_TagID = bw.Position;
			bw.Write(lenDescription_TagID);
			bw.Write(Description_TagID);
			lastPositionID = bw.Position;
			bw.Position = lenDescription_TagID;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(1111409405116828645, 8));
			bw.Write(Utils.GetHash("FemaleDescription", "long"));
			Int32 lenFemaleDescription_TagID = bw.Position;
			bw.Write(lenFemaleDescription_TagID);
			bw.Write(FemaleDescription_TagID);
			lastPositionID = bw.Position;
			bw.Position = lenFemaleDescription_TagID;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(2540720865225635853, 8503402085071805518));
			bw.Write(Utils.GetHash("StatChange", "List<clStat>"));
			Int32 lenStatChange = bw.Position;
			bw.Write(lenStatChange);
			if (StatChange == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)StatChange.Count);
				for(int i1 = 0; i1 < StatChange.Count; i1++)
				{
					if (StatChange[i1] == null)
						bw.Write((Int32)(-1));
					else if (StatChange[i1].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(StatChange[i1].Static_ObjectID);
					}
					else
					{
						Int32 StatChange__hash = StatChange[i1].HashID;
						bw.Write(StatChange__hash);
						if (!bw.ContainSavedObject(StatChange__hash))
						{
							bw.AddToSaveObject(StatChange__hash);
							StatChange[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenStatChange;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(4071944740361408375, 2378591280198911317));
			bw.Write(Utils.GetHash("ConditionGroup", "clConditionGroup"));
			Int32 lenConditionGroup = bw.Position;
			bw.Write(lenConditionGroup);
			if (ConditionGroup == null)
				bw.Write((Int32)(-1));
			else if (ConditionGroup.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(ConditionGroup.Static_ObjectID);
			}
			else
			{
				Int32 ConditionGroup__hash = ConditionGroup.HashID;
				bw.Write(ConditionGroup__hash);
				if (!bw.ContainSavedObject(ConditionGroup__hash))
				{
					bw.AddToSaveObject(ConditionGroup__hash);
					ConditionGroup.SerializeBinVersionSafe(bw);
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenConditionGroup;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(8233297595743187780, 8840818217367919392));
			bw.Write(Utils.GetHash("Symptoms", "List<clConditionProgression>"));
			Int32 lenSymptoms = bw.Position;
			bw.Write(lenSymptoms);
			if (Symptoms == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)Symptoms.Count);
				for(int i1 = 0; i1 < Symptoms.Count; i1++)
				{
					if (Symptoms[i1] == null)
						bw.Write((Int32)(-1));
					else if (Symptoms[i1].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(Symptoms[i1].Static_ObjectID);
					}
					else
					{
						Int32 Symptoms__hash = Symptoms[i1].HashID;
						bw.Write(Symptoms__hash);
						if (!bw.ContainSavedObject(Symptoms__hash))
						{
							bw.AddToSaveObject(Symptoms__hash);
							Symptoms[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenSymptoms;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			// Boolean and integer blocks have the same slot-and-patch frame around a single value
			// written directly.
			bw.Write(Utils.GetHash(5026901358387849648, 3));
			bw.Write(Utils.GetHash("Hidden", "bool"));
			Int32 lenHidden = bw.Position;
			bw.Write(lenHidden);
			bw.Write(Hidden);
			lastPositionID = bw.Position;
			bw.Position = lenHidden;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(8035305976091254565, 1));
			bw.Write(Utils.GetHash("Time", "int"));
			Int32 lenTime = bw.Position;
			bw.Write(lenTime);
			bw.Write(Time);
			lastPositionID = bw.Position;
			bw.Position = lenTime;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(104546332110659355, 1));
			bw.Write(Utils.GetHash("Power", "int"));
			Int32 lenPower = bw.Position;
			bw.Write(lenPower);
			bw.Write(Power);
			lastPositionID = bw.Position;
			bw.Position = lenPower;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(5431899904597643761, 3));
			bw.Write(Utils.GetHash("MultiCopy", "bool"));
			Int32 lenMultiCopy = bw.Position;
			bw.Write(lenMultiCopy);
			bw.Write(MultiCopy);
			lastPositionID = bw.Position;
			bw.Position = lenMultiCopy;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(844315191251591424, 5206769749451363097));
			bw.Write(Utils.GetHash("Knowledge", "clKnowledgeType"));
			Int32 lenKnowledge = bw.Position;
			bw.Write(lenKnowledge);
			if (Knowledge == null)
				bw.Write((Int32)(-1));
			else if (Knowledge.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(Knowledge.Static_ObjectID);
			}
			else
			{
				Int32 Knowledge__hash = Knowledge.HashID;
				bw.Write(Knowledge__hash);
				if (!bw.ContainSavedObject(Knowledge__hash))
				{
					bw.AddToSaveObject(Knowledge__hash);
					Knowledge.SerializeBinVersionSafe(bw);
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenKnowledge;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(267548663935690500, 6558119227042850098));
			bw.Write(Utils.GetHash("HealMethods", "List<clAbility>"));
			Int32 lenHealMethods = bw.Position;
			bw.Write(lenHealMethods);
			if (HealMethods == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)HealMethods.Count);
				for(int i1 = 0; i1 < HealMethods.Count; i1++)
				{
					if (HealMethods[i1] == null)
						bw.Write((Int32)(-1));
					else if (HealMethods[i1].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(HealMethods[i1].Static_ObjectID);
					}
					else
					{
						Int32 HealMethods__hash = HealMethods[i1].HashID;
						bw.Write(HealMethods__hash);
						if (!bw.ContainSavedObject(HealMethods__hash))
						{
							bw.AddToSaveObject(HealMethods__hash);
							HealMethods[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenHealMethods;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(6090710552056174209, 6558119227042850098));
			bw.Write(Utils.GetHash("ImmuneMethods", "List<clAbility>"));
			Int32 lenImmuneMethods = bw.Position;
			bw.Write(lenImmuneMethods);
			if (ImmuneMethods == null)
				bw.Write((Int32)(-1));
			else
			{
				bw.Write((Int32)ImmuneMethods.Count);
				for(int i1 = 0; i1 < ImmuneMethods.Count; i1++)
				{
					if (ImmuneMethods[i1] == null)
						bw.Write((Int32)(-1));
					else if (ImmuneMethods[i1].Static_ObjectID != 0 )
					{
						bw.Write((Int32)(-2));
						bw.Write(ImmuneMethods[i1].Static_ObjectID);
					}
					else
					{
						Int32 ImmuneMethods__hash = ImmuneMethods[i1].HashID;
						bw.Write(ImmuneMethods__hash);
						if (!bw.ContainSavedObject(ImmuneMethods__hash))
						{
							bw.AddToSaveObject(ImmuneMethods__hash);
							ImmuneMethods[i1].SerializeBinVersionSafe(bw);
						}
					}
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenImmuneMethods;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(1348727343078739034, 1));
			bw.Write(Utils.GetHash("Infectiousness", "int"));
			Int32 lenInfectiousness = bw.Position;
			bw.Write(lenInfectiousness);
			bw.Write(Infectiousness);
			lastPositionID = bw.Position;
			bw.Position = lenInfectiousness;
			bw.Write(lastPositionID);
			bw.Position = lastPositionID;
			bw.Write(Utils.GetHash(3716945289329502059, 9172547725689218752));
			bw.Write(Utils.GetHash("Evolve", "clConditionEvolve"));
			Int32 lenEvolve = bw.Position;
			bw.Write(lenEvolve);
			if (Evolve == null)
				bw.Write((Int32)(-1));
			else if (Evolve.Static_ObjectID != 0 )
			{
				bw.Write((Int32)(-2));
				bw.Write(Evolve.Static_ObjectID);
			}
			else
			{
				Int32 Evolve__hash = Evolve.HashID;
				bw.Write(Evolve__hash);
				if (!bw.ContainSavedObject(Evolve__hash))
				{
					bw.AddToSaveObject(Evolve__hash);
					Evolve.SerializeBinVersionSafe(bw);
				}
			}
			lastPositionID = bw.Position;
			bw.Position = lenEvolve;
			bw.Write(lastPositionID);
			// After the last patch, Position is back at the end of the data, so whatever a caller
			// writes next follows this object.
			bw.Position = lastPositionID;
		}


		/// <summary>
		/// Десериализация данных из бинарного файла без сжатия
		/// </summary>
		/// <param name="fileName"></param>
		public override void DeserializeFromBinFile(string fileName)
		{
			// A missing file leaves the object unchanged and raises no error. An existing file is
			// read as the plain, uncompressed layout.
			if (File.Exists(fileName))
			{
				DeserializeBin(File.ReadAllBytes(fileName));
			}
		}

		/// <summary>
		/// Десериализация данных из бинарного сжатого файла
		/// </summary>
		/// <param name="fileName"></param>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Expects a file written by SerializeToBinFileZip; the bytes are decompressed
				// before the class name is read.
				DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Reads and discards the leading class name before the fields, with no check that it names
		/// this class.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// This string is the one SerializeBin writes first.
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Decompresses once and then reads the plain layout. It is the reader for the output of
		/// SerializeBinZip().
		/// </summary>
		public override void DeserializeBinZip(byte[] data)
		{
            byte[] a = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(a, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}

		/// <summary>
		/// Reads fields in exactly SerializeBin's order, with no keys or offsets, so any field
		/// added, removed or reordered in the writer must be mirrored here. Objects already read by
		/// hash are tracked in br, so a reader shared across a whole tree resolves repeated
		/// references to one instance.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			Int32 hashID = 0;
			Int32 count = 0;
			ID = br.ReadInt64();
			// -1 sets the list to null, 0 gives an empty list, and any other count reads that many
			// entries.
			count = br.ReadInt32();
			if (count == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i1 = 0; i1 < count; i1++)
				{
					hashID = br.ReadInt32();
					if (hashID == -1)
						AbItems.Add(null);
					else if (hashID == -2)
					{
						// The static id is always consumed, even when it is 0 or missing from
						// ClassCreator.StaticObjects. In those cases the slot becomes null and the
						// stream stays aligned.
						Int64 AbItems__static_id = br.ReadInt64();
						if ((AbItems__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(AbItems__static_id))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[AbItems__static_id]);
						else
							AbItems.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
					else
					{
						// A new nested object starts with its class-name string, which
						// ClassCreator turns into an instance. If the name does not map to a
						// clAbilityItem, null is added and the nested object's bytes are not
						// consumed, so the following reads are misaligned.
						clAbilityItem tempAbItems = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (tempAbItems != null)
						{
							// The new object is registered under its hash before its fields are
							// read. A reference back to it from inside its own data then resolves
							// to this instance instead of starting another.
							br.AddToReadObject(hashID, tempAbItems);
							tempAbItems.DeserializeBin(br);
						}
						AbItems.Add(tempAbItems);
					}
				}
			}
			// Four raw Int64 tag ids, read with no marker, matching SerializeBin.
			Name_TagID = br.ReadInt64();
			FemaleName_TagID = br.ReadInt64();
			Description_TagID = br.ReadInt64();
			FemaleDescription_TagID = br.ReadInt64();
			// StatChange follows the same count and marker scheme as AbItems, with clStat as the
			// element type.
			count = br.ReadInt32();
			if (count == -1)
				StatChange = null;
			else
			{
				StatChange = new List<clStat>();
				for (int i1 = 0; i1 < count; i1++)
				{
					hashID = br.ReadInt32();
					if (hashID == -1)
						StatChange.Add(null);
					else if (hashID == -2)
					{
						Int64 StatChange__static_id = br.ReadInt64();
						if ((StatChange__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(StatChange__static_id))
							StatChange.Add((clStat)ClassCreator.StaticObjects[StatChange__static_id]);
						else
							StatChange.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						StatChange.Add((clStat)br.GetReadObject(hashID));
					else
					{
						clStat tempStatChange = ClassCreator.Create(br.ReadString()) as clStat;
						if (tempStatChange != null)
						{
							br.AddToReadObject(hashID, tempStatChange);
							tempStatChange.DeserializeBin(br);
						}
						StatChange.Add(tempStatChange);
					}
				}
			}
			// Single reference: the same markers as a list entry, read once with no count.
			hashID = br.ReadInt32();

			if (hashID == -1)
				ConditionGroup = null;
			else if (hashID == -2)
			{
				Int64 ConditionGroup__static_id = br.ReadInt64();
				if ((ConditionGroup__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(ConditionGroup__static_id))
					ConditionGroup = (clConditionGroup)ClassCreator.StaticObjects[ConditionGroup__static_id];
				else
					ConditionGroup = null;
			}
			else if (br.ContainReadObject(hashID))
				ConditionGroup = (clConditionGroup)br.GetReadObject(hashID);
			else
			{
				// The class name read here selects the type. A name that does not yield a
				// clConditionGroup makes the cast, and so ConditionGroup, null.
				ConditionGroup = ClassCreator.Create(br.ReadString()) as clConditionGroup;
				if (ConditionGroup != null)
				{
					br.AddToReadObject(hashID, ConditionGroup);
					ConditionGroup.DeserializeBin(br);
				}
			}
			// Symptoms entries are read with the same scheme and cast to clConditionProgression.
			count = br.ReadInt32();
			if (count == -1)
				Symptoms = null;
			else
			{
				Symptoms = new List<clConditionProgression>();
				for (int i1 = 0; i1 < count; i1++)
				{
					hashID = br.ReadInt32();
					if (hashID == -1)
						Symptoms.Add(null);
					else if (hashID == -2)
					{
						Int64 Symptoms__static_id = br.ReadInt64();
						if ((Symptoms__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Symptoms__static_id))
							Symptoms.Add((clConditionProgression)ClassCreator.StaticObjects[Symptoms__static_id]);
						else
							Symptoms.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						Symptoms.Add((clConditionProgression)br.GetReadObject(hashID));
					else
					{
						clConditionProgression tempSymptoms = ClassCreator.Create(br.ReadString()) as clConditionProgression;
						if (tempSymptoms != null)
						{
							br.AddToReadObject(hashID, tempSymptoms);
							tempSymptoms.DeserializeBin(br);
						}
						Symptoms.Add(tempSymptoms);
					}
				}
			}
			// Scalars are read in SerializeBin's order: Hidden, Time, Power, MultiCopy.
			Hidden = br.ReadBool();
			Time = br.ReadInt32();
			Power = br.ReadInt32();
			MultiCopy = br.ReadBool();
			hashID = br.ReadInt32();

			if (hashID == -1)
				Knowledge = null;
			else if (hashID == -2)
			{
				Int64 Knowledge__static_id = br.ReadInt64();
				if ((Knowledge__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Knowledge__static_id))
					Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[Knowledge__static_id];
				else
					Knowledge = null;
			}
			else if (br.ContainReadObject(hashID))
				Knowledge = (clKnowledgeType)br.GetReadObject(hashID);
			else
			{
				Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
				if (Knowledge != null)
				{
					br.AddToReadObject(hashID, Knowledge);
					Knowledge.DeserializeBin(br);
				}
			}
			// HealMethods and ImmuneMethods below both hold clAbility entries and are read one
			// after the other, as they were written.
			count = br.ReadInt32();
			if (count == -1)
				HealMethods = null;
			else
			{
				HealMethods = new List<clAbility>();
				for (int i1 = 0; i1 < count; i1++)
				{
					hashID = br.ReadInt32();
					if (hashID == -1)
						HealMethods.Add(null);
					else if (hashID == -2)
					{
						Int64 HealMethods__static_id = br.ReadInt64();
						if ((HealMethods__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(HealMethods__static_id))
							HealMethods.Add((clAbility)ClassCreator.StaticObjects[HealMethods__static_id]);
						else
							HealMethods.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						HealMethods.Add((clAbility)br.GetReadObject(hashID));
					else
					{
						clAbility tempHealMethods = ClassCreator.Create(br.ReadString()) as clAbility;
						if (tempHealMethods != null)
						{
							br.AddToReadObject(hashID, tempHealMethods);
							tempHealMethods.DeserializeBin(br);
						}
						HealMethods.Add(tempHealMethods);
					}
				}
			}
			count = br.ReadInt32();
			if (count == -1)
				ImmuneMethods = null;
			else
			{
				ImmuneMethods = new List<clAbility>();
				for (int i1 = 0; i1 < count; i1++)
				{
					hashID = br.ReadInt32();
					if (hashID == -1)
						ImmuneMethods.Add(null);
					else if (hashID == -2)
					{
						Int64 ImmuneMethods__static_id = br.ReadInt64();
						if ((ImmuneMethods__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(ImmuneMethods__static_id))
							ImmuneMethods.Add((clAbility)ClassCreator.StaticObjects[ImmuneMethods__static_id]);
						else
							ImmuneMethods.Add(null);
					}
					else if (br.ContainReadObject(hashID))
						ImmuneMethods.Add((clAbility)br.GetReadObject(hashID));
					else
					{
						clAbility tempImmuneMethods = ClassCreator.Create(br.ReadString()) as clAbility;
						if (tempImmuneMethods != null)
						{
							br.AddToReadObject(hashID, tempImmuneMethods);
							tempImmuneMethods.DeserializeBin(br);
						}
						ImmuneMethods.Add(tempImmuneMethods);
					}
				}
			}
			// Infectiousness is read between ImmuneMethods and Evolve, exactly where SerializeBin
			// wrote it.
			Infectiousness = br.ReadInt32();
			hashID = br.ReadInt32();

			if (hashID == -1)
				Evolve = null;
			else if (hashID == -2)
			{
				Int64 Evolve__static_id = br.ReadInt64();
				if ((Evolve__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Evolve__static_id))
					Evolve = (clConditionEvolve)ClassCreator.StaticObjects[Evolve__static_id];
				else
					Evolve = null;
			}
			else if (br.ContainReadObject(hashID))
				Evolve = (clConditionEvolve)br.GetReadObject(hashID);
			else
			{
				// Evolve is the last field. Nothing after it is read, so bytes written later by a
				// caller remain for the caller.
				Evolve = ClassCreator.Create(br.ReadString()) as clConditionEvolve;
				if (Evolve != null)
				{
					br.AddToReadObject(hashID, Evolve);
					Evolve.DeserializeBin(br);
				}
			}
		}


		/// <summary>
		/// Десериализация объекта из бинарного массива
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		static public clConditionType DeserializeObject(byte[] data)
		{
			// Skips the class name and reads into a new instance. The returned object is never
			// null, though exceptions from the reader propagate.
			using (GBufferReader br = new GBufferReader(data,0))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}

		/// <summary>
		/// Десериализация объекта из потока
		/// </summary>
		/// <param name="br"></param>
		/// <returns></returns>
		static public clConditionType DeserializeObject(GBufferReader br)
		{
			// The parameterless constructor runs first, so OnObjectCreated sees the object with
			// default fields.
			clConditionType result = new clConditionType();
			result.DeserializeBin(br);
			return result;
		}

		/// <summary>
		/// Per-field readers for the keyed layout. The initializer keys each reader by the numeric
		/// key that SerializeBinVersionSafe writes first in a block, and the static constructor
		/// adds the name keys. Each reader consumes only the field's value;
		/// DeserializeFieldVersionSafe reads the keys and the end offset.
		/// </summary>
		static private Dictionary<String, DReadclConditionTypeField> ReadField = new Dictionary<String, DReadclConditionTypeField>()
					{ 
						{Utils.GetHash(3567536618255688389,8), (br,obj) => 
						{
							obj.ID = br.ReadInt64();
						}
						},
						{Utils.GetHash(1682656075673432178,4276729068579514985), (br,obj) => 
						{
							// Uses the same marker handling as DeserializeBin, but a new nested
							// object is read with DeserializeBinVersionSafe to match the keyed
							// writer.
							Int32 count = 0;
							Int32 hashID = 0; 
							count = br.ReadInt32();
							if (count == -1)
								obj.AbItems = null;
							else
							{
								obj.AbItems = new List<clAbilityItem>();
								for (int i1 = 0; i1 < count; i1++)
								{
									hashID = br.ReadInt32();
									if (hashID == -1)
										obj.AbItems.Add(null);
									else if (hashID == -2)
									{
										Int64 AbItems__static_id = br.ReadInt64();
										if ((AbItems__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(AbItems__static_id))
											obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[AbItems__static_id]);
										else
											obj.AbItems.Add(null);
									}
									else if (br.ContainReadObject(hashID))
										obj.AbItems.Add((clAbilityItem)br.GetReadObject(hashID));
									else
									{
										clAbilityItem item = ClassCreator.Create(br.ReadString()) as clAbilityItem;
										if (item != null)
										{
											br.AddToReadObject(hashID, item);
											// The item is registered under hashID before its own
											// blocks are read, as in DeserializeBin.
											item.DeserializeBinVersionSafe(br);
										}
										obj.AbItems.Add(item);
									}
								}
							}
						}
						},
						{Utils.GetHash(1856173721428416269,8), (br,obj) => 
						{
							// Each tag reader consumes a single Int64, just as the ID reader does.
							obj.Name_TagID = br.ReadInt64();
						}
						},
						{Utils.GetHash(4786305747715901444,8), (br,obj) => 
						{
							obj.FemaleName_TagID = br.ReadInt64();
						}
						},
						{Utils.GetHash(5080751059138818536,8), (br,obj) => 
						{
							obj.Description_TagID = br.ReadInt64();
						}
						},
						{Utils.GetHash(1111409405116828645,8), (br,obj) => 
						{
							obj.FemaleDescription_TagID = br.ReadInt64();
						}
						},
						{Utils.GetHash(2540720865225635853,8503402085071805518), (br,obj) => 
						{
							Int32 count = 0;
							Int32 hashID = 0; 
							count = br.ReadInt32();
							if (count == -1)
								obj.StatChange = null;
							else
							{
								obj.StatChange = new List<clStat>();
								for (int i1 = 0; i1 < count; i1++)
								{
									hashID = br.ReadInt32();
									if (hashID == -1)
										obj.StatChange.Add(null);
									else if (hashID == -2)
									{
										Int64 StatChange__static_id = br.ReadInt64();
										if ((StatChange__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(StatChange__static_id))
											obj.StatChange.Add((clStat)ClassCreator.StaticObjects[StatChange__static_id]);
										else
											obj.StatChange.Add(null);
									}
									else if (br.ContainReadObject(hashID))
										obj.StatChange.Add((clStat)br.GetReadObject(hashID));
									else
									{
										clStat item = ClassCreator.Create(br.ReadString()) as clStat;
										if (item != null)
										{
											br.AddToReadObject(hashID, item);
											item.DeserializeBinVersionSafe(br);
										}
										obj.StatChange.Add(item);
									}
								}
							}
						}
						},
						{Utils.GetHash(4071944740361408375,2378591280198911317), (br,obj) => 
						{
							// Single-reference readers consume one marker and then, depending on
							// it, a static id, nothing more, or a class name plus a keyed body.
							Int32 hashID = 0; 
							hashID = br.ReadInt32();

							if (hashID == -1)
								obj.ConditionGroup = null;
							else if (hashID == -2)
							{
								Int64 ConditionGroup__static_id = br.ReadInt64();
								if ((ConditionGroup__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(ConditionGroup__static_id))
									obj.ConditionGroup = (clConditionGroup)ClassCreator.StaticObjects[ConditionGroup__static_id];
								else
									obj.ConditionGroup = null;
							}
							else if (br.ContainReadObject(hashID))
								obj.ConditionGroup = (clConditionGroup)br.GetReadObject(hashID);
							else
							{
								obj.ConditionGroup = ClassCreator.Create(br.ReadString()) as clConditionGroup;
								if (obj.ConditionGroup != null)
								{
									br.AddToReadObject(hashID, obj.ConditionGroup);
									obj.ConditionGroup.DeserializeBinVersionSafe(br);
								}
							}
						}
						},
						{Utils.GetHash(8233297595743187780,8840818217367919392), (br,obj) => 
						{
							Int32 count = 0;
							Int32 hashID = 0; 
							count = br.ReadInt32();
							if (count == -1)
								obj.Symptoms = null;
							else
							{
								obj.Symptoms = new List<clConditionProgression>();
								for (int i1 = 0; i1 < count; i1++)
								{
									hashID = br.ReadInt32();
									if (hashID == -1)
										obj.Symptoms.Add(null);
									else if (hashID == -2)
									{
										Int64 Symptoms__static_id = br.ReadInt64();
										if ((Symptoms__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Symptoms__static_id))
											obj.Symptoms.Add((clConditionProgression)ClassCreator.StaticObjects[Symptoms__static_id]);
										else
											obj.Symptoms.Add(null);
									}
									else if (br.ContainReadObject(hashID))
										obj.Symptoms.Add((clConditionProgression)br.GetReadObject(hashID));
									else
									{
										clConditionProgression item = ClassCreator.Create(br.ReadString()) as clConditionProgression;
										if (item != null)
										{
											br.AddToReadObject(hashID, item);
											item.DeserializeBinVersionSafe(br);
										}
										obj.Symptoms.Add(item);
									}
								}
							}
						}
						},
						{Utils.GetHash(5026901358387849648,3), (br,obj) => 
						{
							// Boolean and integer readers consume exactly the one value the writer
							// put between slot and patch.
							obj.Hidden = br.ReadBool();
						}
						},
						{Utils.GetHash(8035305976091254565,1), (br,obj) => 
						{
							obj.Time = br.ReadInt32();
						}
						},
						{Utils.GetHash(104546332110659355,1), (br,obj) => 
						{
							obj.Power = br.ReadInt32();
						}
						},
						{Utils.GetHash(5431899904597643761,3), (br,obj) => 
						{
							obj.MultiCopy = br.ReadBool();
						}
						},
						{Utils.GetHash(844315191251591424,5206769749451363097), (br,obj) => 
						{
							Int32 hashID = 0; 
							hashID = br.ReadInt32();

							if (hashID == -1)
								obj.Knowledge = null;
							else if (hashID == -2)
							{
								Int64 Knowledge__static_id = br.ReadInt64();
								if ((Knowledge__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Knowledge__static_id))
									obj.Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[Knowledge__static_id];
								else
									obj.Knowledge = null;
							}
							else if (br.ContainReadObject(hashID))
								obj.Knowledge = (clKnowledgeType)br.GetReadObject(hashID);
							else
							{
								obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
								if (obj.Knowledge != null)
								{
									br.AddToReadObject(hashID, obj.Knowledge);
									// Nested single references are read with
									// DeserializeBinVersionSafe, so their own field count and
									// blocks follow the class name.
									obj.Knowledge.DeserializeBinVersionSafe(br);
								}
							}
						}
						},
						{Utils.GetHash(267548663935690500,6558119227042850098), (br,obj) => 
						{
							Int32 count = 0;
							Int32 hashID = 0; 
							count = br.ReadInt32();
							if (count == -1)
								obj.HealMethods = null;
							else
							{
								obj.HealMethods = new List<clAbility>();
								for (int i1 = 0; i1 < count; i1++)
								{
									hashID = br.ReadInt32();
									if (hashID == -1)
										obj.HealMethods.Add(null);
									else if (hashID == -2)
									{
										Int64 HealMethods__static_id = br.ReadInt64();
										if ((HealMethods__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(HealMethods__static_id))
											obj.HealMethods.Add((clAbility)ClassCreator.StaticObjects[HealMethods__static_id]);
										else
											obj.HealMethods.Add(null);
									}
									else if (br.ContainReadObject(hashID))
										obj.HealMethods.Add((clAbility)br.GetReadObject(hashID));
									else
									{
										clAbility item = ClassCreator.Create(br.ReadString()) as clAbility;
										if (item != null)
										{
											br.AddToReadObject(hashID, item);
											item.DeserializeBinVersionSafe(br);
										}
										obj.HealMethods.Add(item);
									}
								}
							}
						}
						},
						{Utils.GetHash(6090710552056174209,6558119227042850098), (br,obj) => 
						{
							Int32 count = 0;
							Int32 hashID = 0; 
							count = br.ReadInt32();
							if (count == -1)
								obj.ImmuneMethods = null;
							else
							{
								obj.ImmuneMethods = new List<clAbility>();
								for (int i1 = 0; i1 < count; i1++)
								{
									hashID = br.ReadInt32();
									if (hashID == -1)
										obj.ImmuneMethods.Add(null);
									else if (hashID == -2)
									{
										Int64 ImmuneMethods__static_id = br.ReadInt64();
										if ((ImmuneMethods__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(ImmuneMethods__static_id))
											obj.ImmuneMethods.Add((clAbility)ClassCreator.StaticObjects[ImmuneMethods__static_id]);
										else
											obj.ImmuneMethods.Add(null);
									}
									else if (br.ContainReadObject(hashID))
										obj.ImmuneMethods.Add((clAbility)br.GetReadObject(hashID));
									else
									{
										clAbility item = ClassCreator.Create(br.ReadString()) as clAbility;
										if (item != null)
										{
											br.AddToReadObject(hashID, item);
											item.DeserializeBinVersionSafe(br);
										}
										obj.ImmuneMethods.Add(item);
									}
								}
							}
						}
						},
						{Utils.GetHash(1348727343078739034,1), (br,obj) => 
						{
							// Infectiousness reads an Int32, matching the int block written for
							// it.
							obj.Infectiousness = br.ReadInt32();
						}
						},
						{Utils.GetHash(3716945289329502059,9172547725689218752), (br,obj) => 
						{
							Int32 hashID = 0; 
							hashID = br.ReadInt32();

							if (hashID == -1)
								obj.Evolve = null;
							else if (hashID == -2)
							{
								Int64 Evolve__static_id = br.ReadInt64();
								if ((Evolve__static_id != 0) && ClassCreator.StaticObjects.ContainsKey(Evolve__static_id))
									obj.Evolve = (clConditionEvolve)ClassCreator.StaticObjects[Evolve__static_id];
								else
									obj.Evolve = null;
							}
							else if (br.ContainReadObject(hashID))
								obj.Evolve = (clConditionEvolve)br.GetReadObject(hashID);
							else
							{
								obj.Evolve = ClassCreator.Create(br.ReadString()) as clConditionEvolve;
								if (obj.Evolve != null)
								{
									br.AddToReadObject(hashID, obj.Evolve);
									obj.Evolve.DeserializeBinVersionSafe(br);
								}
							}
						}
						},
					};
		/// <summary>
		/// Signature shared by every ReadField entry: the reader positioned at a field's value, and
		/// the object to fill.
		/// </summary>
		private delegate void DReadclConditionTypeField(GBufferReader br, clConditionType obj);

		/// <summary>
		/// Static field initializers run before a static constructor's body, so ReadField is
		/// already filled when these lines copy each delegate under its second key. Both keys of a
		/// field then point at one delegate, which lets DeserializeFieldVersionSafe fall back from
		/// the first key to the second.
		/// </summary>
		static clConditionType()
		{
			ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389,8)];
			ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")] = ReadField[Utils.GetHash(1682656075673432178,4276729068579514985)];
			ReadField[Utils.GetHash("Name", "long")] = ReadField[Utils.GetHash(1856173721428416269,8)];
			ReadField[Utils.GetHash("FemaleName", "long")] = ReadField[Utils.GetHash(4786305747715901444,8)];
			ReadField[Utils.GetHash("Description", "long")] = ReadField[Utils.GetHash(5080751059138818536,8)];
			ReadField[Utils.GetHash("FemaleDescription", "long")] = ReadField[Utils.GetHash(1111409405116828645,8)];
			ReadField[Utils.GetHash("StatChange", "List<clStat>")] = ReadField[Utils.GetHash(2540720865225635853,8503402085071805518)];
			ReadField[Utils.GetHash("ConditionGroup", "clConditionGroup")] = ReadField[Utils.GetHash(4071944740361408375,2378591280198911317)];
			ReadField[Utils.GetHash("Symptoms", "List<clConditionProgression>")] = ReadField[Utils.GetHash(8233297595743187780,8840818217367919392)];
			ReadField[Utils.GetHash("Hidden", "bool")] = ReadField[Utils.GetHash(5026901358387849648,3)];
			ReadField[Utils.GetHash("Time", "int")] = ReadField[Utils.GetHash(8035305976091254565,1)];
			ReadField[Utils.GetHash("Power", "int")] = ReadField[Utils.GetHash(104546332110659355,1)];
			ReadField[Utils.GetHash("MultiCopy", "bool")] = ReadField[Utils.GetHash(5431899904597643761,3)];
			ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")] = ReadField[Utils.GetHash(844315191251591424,5206769749451363097)];
			ReadField[Utils.GetHash("HealMethods", "List<clAbility>")] = ReadField[Utils.GetHash(267548663935690500,6558119227042850098)];
			ReadField[Utils.GetHash("ImmuneMethods", "List<clAbility>")] = ReadField[Utils.GetHash(6090710552056174209,6558119227042850098)];
			ReadField[Utils.GetHash("Infectiousness", "int")] = ReadField[Utils.GetHash(1348727343078739034,1)];
			ReadField[Utils.GetHash("Evolve", "clConditionEvolve")] = ReadField[Utils.GetHash(3716945289329502059,9172547725689218752)];
		}


		/// <summary>
		/// Десерилизация данных объекта их бинарного массива с сохранением информации об самом объекте.
		/// </summary>
		/// <param name="data"></param>
		/// <returns>вернет true если не было ошибок при чтении</returns>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			// Reads the field count written by SerializeBinVersionSafe, then one block per count.
			// Any exception stops the loop, is logged through Error.AddError, and becomes a false
			// result. Fields read before the failure keep their new values.
			bool result = true;
			try
			{
				int fieldCount = br.ReadInt32();
				for (int fieldNumber = 0; fieldNumber < fieldCount; fieldNumber++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception E)
			{
				result = false;
				Error.AddError(E.Message, "");
			}
			return result;
		}

		/// <summary>
		/// Reads one block's two keys and end offset, then dispatches on the first key and falls
		/// back to the second. The offset is used only when neither key is known. Otherwise the
		/// field reader must consume exactly the value, because whatever it leaves is read next as
		/// the following block's keys.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			String name = br.ReadString();
			String Hash_Name = br.ReadString();
			// The end offset that SerializeBinVersionSafe patched into the slot after writing the
			// value.
			int position = br.ReadInt32();
			if (ReadField.ContainsKey(name))
			{
				ReadField[name](br, this);
				return;
			}
			// This is logged whenever the first key is missing, even if the second key then
			// succeeds, so the message alone does not mean data was lost.
			Error.AddError(@"DeserializeBinVersionSafe: HashID clConditionType." + Hash_Name + " not found. Try load by hashName...", "");
			if (ReadField.ContainsKey(Hash_Name))
			{
				ReadField[Hash_Name](br, this);
				return;
			}
			Error.AddError(@"DeserializeBinVersionSafe: HashName clConditionType." + Hash_Name + " not found. Goto next field.", "");
			// Jumps to the patched end offset, skipping the unknown value. With an end offset of
			// 112, the next block's keys are read starting at 112.
			br.Position = position;
		}

		/// <summary>
		/// Десериализация данных из бинарного файла 
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			// Decompresses the file and reads it with the keyed reader. A missing file is ignored.
			if (File.Exists(fileName))
			{
				DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
			}
		}

		/// <summary>
		/// Десериализация данных из бинарного файла 
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (File.Exists(fileName))
			{
				// Reads the file uncompressed with the keyed reader. A missing file is ignored.
				DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
			}
		}

		public override void DeserializeBinVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class name. The keyed reader's true or false result is discarded here,
				// so failures show only through Error.
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}

		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
            byte[] a = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(a, 0))
			{
				br.ReadString();
				// Decompresses once, then behaves like DeserializeBinVersionSafe(byte[]).
				DeserializeBinVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализация объекта из бинарного массива
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		static public clConditionType DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data,0)) 
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}

		/// <summary>
		/// Десериализация объекта из потока с сохранением информации про объекте
		/// </summary>
		/// <param name="br"></param>
		/// <returns></returns>
		static public clConditionType DeserializeObjectVersionSafe(GBufferReader br)
		{
			// The result of DeserializeBinVersionSafe is not checked, so a partly read object can
			// be returned.
			clConditionType result = new clConditionType();
			result.DeserializeBinVersionSafe(br);
			return result;
		}
		#endregion
		/// <summary>
		/// Counts how many FSItems Save will write for this object and its unshared children, so a
		/// ProgressCalc can be sized before saving. Every branch mirrors one in
		/// Save(FileStringSaver…). Take ID 7, Time 5, AbItems null, the other four lists empty,
		/// default tag ids and everything else zero, null or false. That gives 20 increments: open,
		/// ID, four tags, three per empty list, Time and close, the same 20 items Save writes.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			// Counts the opening item that Save writes first.
			pc.MaxValue++;
			if (ID != 0)
				pc.IncMax(1);
			if (AbItems != null)
			{
				// Two increments for the list's open item and Count item, then one per element (or
				// a nested count for a first-seen object), then one after the loop for the list's
				// end item.
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i1 = 0; i1 < AbItems.Count; i1++)
				{
					if (AbItems[i1] != null)
					{
						// Tests clAbilityItem_ObjectID, the same field Save tests, to predict a
						// one-item static reference.
						if (AbItems[i1].clAbilityItem_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							// pc.ObjSet, keyed by GetHashCode, mirrors fs.ObjSet in Save. At the
							// first sighting the count recurses into the child, and later
							// sightings count one reference item.
							if (!pc.ObjSet.Contains(AbItems[i1].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i1].GetHashCode());
								AbItems[i1].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// Tag ids, like the scalars, count only when nonzero or true, because Save skips them
			// otherwise.
			if (Name_TagID != 0)
				pc.IncMax(1);
			if (FemaleName_TagID != 0)
				pc.IncMax(1);
			if (Description_TagID != 0)
				pc.IncMax(1);
			if (FemaleDescription_TagID != 0)
				pc.IncMax(1);
			if (StatChange != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i1 = 0; i1 < StatChange.Count; i1++)
				{
					if (StatChange[i1] != null)
					{
						if (StatChange[i1].clStat_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(StatChange[i1].GetHashCode()))
							{
								pc.ObjSet.Add(StatChange[i1].GetHashCode());
								StatChange[i1].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			// A single reference counts one item when static or already seen, and otherwise its
			// own full count, matching Save's three forms.
			if (ConditionGroup != null)
			{
				if (ConditionGroup.clConditionGroup_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(ConditionGroup.GetHashCode()))
					{
						pc.ObjSet.Add(ConditionGroup.GetHashCode());
						ConditionGroup.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (Symptoms != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i1 = 0; i1 < Symptoms.Count; i1++)
				{
					if (Symptoms[i1] != null)
					{
						if (Symptoms[i1].clConditionProgression_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(Symptoms[i1].GetHashCode()))
							{
								pc.ObjSet.Add(Symptoms[i1].GetHashCode());
								Symptoms[i1].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Hidden)
				pc.IncMax(1);
			if (Time != 0)
				pc.IncMax(1);
			if (Power != 0)
				pc.IncMax(1);
			if (MultiCopy)
				pc.IncMax(1);
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						pc.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			if (HealMethods != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i1 = 0; i1 < HealMethods.Count; i1++)
				{
					if (HealMethods[i1] != null)
					{
						if (HealMethods[i1].clAbility_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(HealMethods[i1].GetHashCode()))
							{
								pc.ObjSet.Add(HealMethods[i1].GetHashCode());
								HealMethods[i1].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (ImmuneMethods != null)
			{
				pc.IncMax(1);
				pc.IncMax(1);
				for( int i1 = 0; i1 < ImmuneMethods.Count; i1++)
				{
					if (ImmuneMethods[i1] != null)
					{
						if (ImmuneMethods[i1].clAbility_ObjectID != 0)
							pc.IncMax(1);
						else
						{
							if (!pc.ObjSet.Contains(ImmuneMethods[i1].GetHashCode()))
							{
								pc.ObjSet.Add(ImmuneMethods[i1].GetHashCode());
								ImmuneMethods[i1].CalcMaxSize(pc);
							}
							else
								pc.IncMax(1);
						}
					}
					else
						pc.IncMax(1);
				}
				pc.IncMax(1);
			}
			if (Infectiousness != 0)
				pc.IncMax(1);
			if (Evolve != null)
			{
				if (Evolve.clConditionEvolve_ObjectID != 0)
				{
					pc.IncMax(1);
				}
				else
				{
					if (!pc.ObjSet.Contains(Evolve.GetHashCode()))
					{
						pc.ObjSet.Add(Evolve.GetHashCode());
						Evolve.CalcMaxSize(pc);
					}
					else
						pc.IncMax(1);
				}
			}
			// Counts the closing item.
			pc.MaxValue++;
		}

		/// <summary>
		/// When a ProgressCalc is given, CalcMaxSize sizes it first, and the FileStringSaver then
		/// reports against it while writing. The whole item stream is built in memory and written
		/// with File.WriteAllBytes after the saver is disposed.
		/// </summary>
		public override void Save(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			byte[] result = null;
			using (FileStringSaver fs = new FileStringSaver(prg))
			{
				// The root gets the same fixed string as both object id and class id, and its own
				// GetHashCode, cast to uint, as its hash.
				Save(fs, "clConditionType", "4542742A42718DCB", ((uint)GetHashCode()).ToString());
				result = fs.ToArray();
			}
			File.WriteAllBytes(fileName, result);
		}
		/// <summary>
		/// Writes the same stream, but passes the file name to the FileStringSaver constructor
		/// instead of writing bytes here.
		/// </summary>
		public override void SaveStr(string fileName, ProgressCalc prg = null)
		{
			if (prg != null)
				CalcMaxSize(prg);
			using (FileStringSaver fs = new FileStringSaver(fileName, prg))
			{
				// Identical root arguments to Save(string,…), so both outputs start with the same
				// open item.
				Save(fs, "clConditionType", "4542742A42718DCB", ((uint)GetHashCode()).ToString());
			}
		}
		/// <summary>
		/// Writes an open item, one item per set field, and a close item with the same name and
		/// objID. A nonempty objID produces the full open item with class and field ids, used for
		/// the root and for single references. List elements pass "" and get the short form.
		/// </summary>
		public override void Save(FileStringSaver fs, string objName, String objID, String objHash, String key = "")
		{
			if (objID != "")
				fs.Write(new FSItem('O') { Name = objName, FieldType = "Class", ClassID = "4542742A42718DCB", FieldID = objID, KeyValue = key, Hash = objHash });
			else
				fs.Write(new FSItem('O') { Name = objName, KeyValue = key, Hash = objHash });
			// A zero ID is omitted, so on Load the field keeps whatever the target object already
			// holds.
			if (ID != 0)
			{
				fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
			}
			if (AbItems != null)
			{
				// A list becomes an open item carrying the list's field id, a Count item, one item
				// per element, and an end item with the same field id. Load uses that id to find
				// both the list and its end.
				fs.Write(new FSItem('O') { Name = "AbItems", FieldID = "1759FEC925AAF072", ListType = "List", FieldType = "Class", ClassID = "3B59FE6DC544EA69", Hash = ((uint)AbItems.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AbItems.Count.ToString() });
				// A null element is written as a P item with Value "null". Load leaves it as a
				// null slot because the item has neither a static id nor a hash.
				for(int i10 = 0; i10 < AbItems.Count; i10++)
				{
					if (AbItems[i10] != null)
					{
						if (AbItems[i10].clAbilityItem_ObjectID != 0)
						{
							// A static element becomes one P item carrying only StaticID, which
							// Load resolves through ClassCreator.StaticObjects.
							fs.Write(new FSItem('P') { Name = "AbItems[" + i10 + "]", StaticID = AbItems[i10].clAbilityItem_ObjectID.ToString() });
						}
						else
						{
							// The hash is added before recursing. A child reached again inside its
							// own subtree is then written as a reference item, and the recursion
							// stops.
							if (!fs.ObjSet.Contains(AbItems[i10].GetHashCode()))
							{
								fs.ObjSet.Add(AbItems[i10].GetHashCode());
								// A first-seen element is written in full, named by its list
								// index, with its GetHashCode as uint, so Load can register it for
								// later references.
								AbItems[i10].Save(fs, "AbItems[" + i10 + "]", "", ((uint)AbItems[i10].GetHashCode()).ToString());
							}
							else
							{
								// A repeat sighting writes only the hash, which Load looks up in
								// sr.Objects.
								fs.Write(new FSItem('P') { Name = "AbItems[" + i10 + "]", Hash = ((uint)AbItems[i10].GetHashCode()).ToString() });
							}
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "AbItems[" + i10 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "AbItems", FieldID = "1759FEC925AAF072" });
			}
			// Tag ids are emitted only when nonzero. A zeroed id is therefore skipped, and Load
			// keeps the target's current value, which for a new object is the nonzero default from
			// the initializer.
			if (Name_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Name", FieldType = "Long", FieldID = "19C2742A4B27D70D", Value = Name_TagID.ToString() });
			}
			if (FemaleName_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "FemaleName", FieldType = "Long", FieldID = "426C5FB7F7044804", Value = FemaleName_TagID.ToString() });
			}
			if (Description_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "Description", FieldType = "Long", FieldID = "4682742B5828B1E8", Value = Description_TagID.ToString() });
			}
			if (FemaleDescription_TagID != 0)
			{
				fs.Write(new FSItem('P') { Name = "FemaleDescription", FieldType = "Long", FieldID = "0F6C84F728044BE5", Value = FemaleDescription_TagID.ToString() });
			}
			if (StatChange != null)
			{
				fs.Write(new FSItem('O') { Name = "StatChange", FieldID = "2342742A6532780D", ListType = "List", FieldType = "Class", ClassID = "76022724B7055C4E", Hash = ((uint)StatChange.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = StatChange.Count.ToString() });
				for(int i10 = 0; i10 < StatChange.Count; i10++)
				{
					if (StatChange[i10] != null)
					{
						if (StatChange[i10].clStat_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "StatChange[" + i10 + "]", StaticID = StatChange[i10].clStat_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(StatChange[i10].GetHashCode()))
							{
								fs.ObjSet.Add(StatChange[i10].GetHashCode());
								StatChange[i10].Save(fs, "StatChange[" + i10 + "]", "", ((uint)StatChange[i10].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "StatChange[" + i10 + "]", Hash = ((uint)StatChange[i10].GetHashCode()).ToString() });
							}
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "StatChange[" + i10 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "StatChange", FieldID = "2342742A6532780D" });
			}
			// A single reference takes one of three forms: a P item with StaticID, the full nested
			// object written by its own Save under this field id, or a P item with the hash for a
			// repeat.
			if (ConditionGroup != null)
			{
				if (ConditionGroup.clConditionGroup_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "ConditionGroup", ClassID = "2102742AC2190555", FieldType = "Class", FieldID = "3882742AD2430F77", StaticID = ConditionGroup.clConditionGroup_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(ConditionGroup.GetHashCode()))
					{
						fs.ObjSet.Add(ConditionGroup.GetHashCode());
						ConditionGroup.Save(fs, "ConditionGroup", "3882742AD2430F77", ((uint)ConditionGroup.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "ConditionGroup", Hash = ((uint)ConditionGroup.GetHashCode()).ToString(), ClassID = "2102742AC2190555", FieldType = "Class", FieldID = "3882742AD2430F77" });
					}
				}
			}
			if (Symptoms != null)
			{
				fs.Write(new FSItem('O') { Name = "Symptoms", FieldID = "72428C8A9C59B344", ListType = "List", FieldType = "Class", ClassID = "7AB0E553FA045B20", Hash = ((uint)Symptoms.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Symptoms.Count.ToString() });
				for(int i10 = 0; i10 < Symptoms.Count; i10++)
				{
					if (Symptoms[i10] != null)
					{
						if (Symptoms[i10].clConditionProgression_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "Symptoms[" + i10 + "]", StaticID = Symptoms[i10].clConditionProgression_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(Symptoms[i10].GetHashCode()))
							{
								fs.ObjSet.Add(Symptoms[i10].GetHashCode());
								Symptoms[i10].Save(fs, "Symptoms[" + i10 + "]", "", ((uint)Symptoms[i10].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "Symptoms[" + i10 + "]", Hash = ((uint)Symptoms[i10].GetHashCode()).ToString() });
							}
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "Symptoms[" + i10 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "Symptoms", FieldID = "72428C8A9C59B344" });
			}
			// Booleans are written only when true and numbers only when nonzero, so false and 0
			// are represented by absence.
			if (Hidden)
			{
				fs.Write(new FSItem('P') { Name = "Hidden", FieldType = "Bool", FieldID = "45C32426DBA2E9B0", Value = Hidden.ToString() });
			}
			if (Time != 0)
			{
				fs.Write(new FSItem('P') { Name = "Time", FieldType = "Int", FieldID = "6F8324365E7E1F25", Value = Time.ToString() });
			}
			if (Power != 0)
			{
				fs.Write(new FSItem('P') { Name = "Power", FieldType = "Int", FieldID = "01736C55CC069F1B", Value = Power.ToString() });
			}
			if (MultiCopy)
			{
				fs.Write(new FSItem('P') { Name = "MultiCopy", FieldType = "Bool", FieldID = "4B61FC2F0D0551F1", Value = MultiCopy.ToString() });
			}
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Knowledge", ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "0BB79C316D046100", StaticID = Knowledge.clKnowledgeType_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						fs.ObjSet.Add(Knowledge.GetHashCode());
						Knowledge.Save(fs, "Knowledge", "0BB79C316D046100", ((uint)Knowledge.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Knowledge", Hash = ((uint)Knowledge.GetHashCode()).ToString(), ClassID = "484229801F4C5319", FieldType = "Class", FieldID = "0BB79C316D046100" });
					}
				}
			}
			if (HealMethods != null)
			{
				fs.Write(new FSItem('O') { Name = "HealMethods", FieldID = "03B68617A2046704", ListType = "List", FieldType = "Class", ClassID = "5B031EB0CA8C6532", Hash = ((uint)HealMethods.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = HealMethods.Count.ToString() });
				for(int i10 = 0; i10 < HealMethods.Count; i10++)
				{
					if (HealMethods[i10] != null)
					{
						if (HealMethods[i10].clAbility_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "HealMethods[" + i10 + "]", StaticID = HealMethods[i10].clAbility_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(HealMethods[i10].GetHashCode()))
							{
								fs.ObjSet.Add(HealMethods[i10].GetHashCode());
								HealMethods[i10].Save(fs, "HealMethods[" + i10 + "]", "", ((uint)HealMethods[i10].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "HealMethods[" + i10 + "]", Hash = ((uint)HealMethods[i10].GetHashCode()).ToString() });
							}
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "HealMethods[" + i10 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "HealMethods", FieldID = "03B68617A2046704" });
			}
			if (ImmuneMethods != null)
			{
				fs.Write(new FSItem('O') { Name = "ImmuneMethods", FieldID = "54868CFA25081681", ListType = "List", FieldType = "Class", ClassID = "5B031EB0CA8C6532", Hash = ((uint)ImmuneMethods.GetHashCode()).ToString() });
				fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = ImmuneMethods.Count.ToString() });
				for(int i10 = 0; i10 < ImmuneMethods.Count; i10++)
				{
					if (ImmuneMethods[i10] != null)
					{
						if (ImmuneMethods[i10].clAbility_ObjectID != 0)
						{
							fs.Write(new FSItem('P') { Name = "ImmuneMethods[" + i10 + "]", StaticID = ImmuneMethods[i10].clAbility_ObjectID.ToString() });
						}
						else
						{
							if (!fs.ObjSet.Contains(ImmuneMethods[i10].GetHashCode()))
							{
								fs.ObjSet.Add(ImmuneMethods[i10].GetHashCode());
								ImmuneMethods[i10].Save(fs, "ImmuneMethods[" + i10 + "]", "", ((uint)ImmuneMethods[i10].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P') { Name = "ImmuneMethods[" + i10 + "]", Hash = ((uint)ImmuneMethods[i10].GetHashCode()).ToString() });
							}
						}
					}
					else
						fs.Write(new FSItem('P') { Name = "ImmuneMethods[" + i10 + "]", Value = "null" });
				}
				fs.Write(new FSItem('E') { Name = "ImmuneMethods", FieldID = "54868CFA25081681" });
			}
			if (Infectiousness != 0)
			{
				fs.Write(new FSItem('P') { Name = "Infectiousness", FieldType = "Int", FieldID = "12B7A45F67108C5A", Value = Infectiousness.ToString() });
			}
			if (Evolve != null)
			{
				if (Evolve.clConditionEvolve_ObjectID != 0)
				{
					fs.Write(new FSItem('P') { Name = "Evolve", ClassID = "7F4B6F8EEB05E6C0", FieldType = "Class", FieldID = "33953E0C240BE76B", StaticID = Evolve.clConditionEvolve_ObjectID.ToString() });
				}
				else
				{
					if (!fs.ObjSet.Contains(Evolve.GetHashCode()))
					{
						fs.ObjSet.Add(Evolve.GetHashCode());
						Evolve.Save(fs, "Evolve", "33953E0C240BE76B", ((uint)Evolve.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P') { Name = "Evolve", Hash = ((uint)Evolve.GetHashCode()).ToString(), ClassID = "7F4B6F8EEB05E6C0", FieldType = "Class", FieldID = "33953E0C240BE76B" });
					}
				}
			}
			// Closes this object. Load returns when it reads an end item, so this item hands
			// control back to the caller's loop.
			fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
		}
		/// <summary>
		/// A missing file leaves the object unchanged. Otherwise the whole file is read into memory
		/// and parsed by FileStringLoader.
		/// </summary>
		public override void Load(string fileName, ProgressCalc prg = null)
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
		/// <summary>
		/// Same as Load(string,…), but FileStringLoader receives the file name instead of the
		/// bytes.
		/// </summary>
		public override void LoadStr(string fileName, ProgressCalc prg = null)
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
		/// Reads items until the first end item or the end of the file, dispatching on FieldID.
		/// Items whose FieldID matches no case are passed over one at a time. Nested objects are
		/// read by recursive Load calls that stop at their own end item, which is why each list
		/// case reads on to the list's own end item.
		/// </summary>
		public override void Load(FileStringLoader sr)
		{
			while (!sr.EndFile)
			{
				FSItem fsObj = sr.Read();
				// Any end item ends this object, including the one Save writes for the root.
				// Fields that were never seen keep their previous values.
				if (fsObj.Mode == 'E')
					return;
				else switch(fsObj.FieldID)
				{
					// Each scalar case checks the recorded type. On a match the value is parsed;
					// otherwise items are read until an end item carrying this field id, or until
					// the end of the file.
					case "31826FA7165422C5":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Long"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "31826FA7165422C5"))
								break;
							ID = fsItem.AsLong();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "31826FA7165422C5")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "31826FA7165422C5"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					// The next item is the Count. The list is rebuilt with that many null slots,
					// and each slot is filled from one element item.
					case "1759FEC925AAF072":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "3B59FE6DC544EA69"))
						{
							fsItem = sr.Read();
							int count;
							// A Count that does not parse leaves count at 0 and gives an empty
							// list. The skip after the loop then reads on to the list's end item.
							int.TryParse(fsItem.Value, out count)	;
							AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

							for(int i9 = 0; i9 < count; i9++)
							{
								fsItem = sr.Read();
								// An end item for this list before count elements have been read
								// stops early, and the remaining slots stay null.
								if ((fsItem.Mode == 'E') && (fsItem.FieldID == "1759FEC925AAF072"))
									break;

								Int64 staticID_AbItems_Item = 0;
								UInt32 hash_AbItems_Item = 0;
								clAbilityItem AbItems_Item = null;
								// A nonzero StaticID found in ClassCreator.StaticObjects takes
								// precedence; otherwise the hash is tried.
								if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
									Int64.TryParse(fsItem.StaticID, out staticID_AbItems_Item);
								if ((staticID_AbItems_Item != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_AbItems_Item))
									AbItems_Item = (clAbilityItem)ClassCreator.StaticObjects[staticID_AbItems_Item];
								else
								{
									// The hash is the uint written by Save. A value of 0 or one
									// that does not parse means no lookup.
									if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
										UInt32.TryParse(fsItem.Hash, out hash_AbItems_Item);
									if ((hash_AbItems_Item != 0) && sr.Exists(hash_AbItems_Item))
										AbItems_Item = (clAbilityItem)sr.Objects[hash_AbItems_Item];
									else if (fsItem.Mode != 'P')
									{
										// Only a non-P item, the start of a full nested object,
										// creates a new element. It is registered under its hash
										// before Load, so references to it from within its own
										// data resolve here. A P item with an unknown hash or
										// static id, or a "null" item, leaves the slot null.
										AbItems_Item = new clAbilityItem();
										if (hash_AbItems_Item != 0)
											sr.Objects[hash_AbItems_Item] = AbItems_Item;
										AbItems_Item.Load(sr);
									}
								}
								AbItems[i9] = AbItems_Item;
							}
						}
						// After a full loop, fsItem is the last element's item rather than the
						// list's end item, so this reads on until that end item and consumes it.
						// Otherwise the outer loop would take it as this object's end and return
						// early.
						if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "1759FEC925AAF072")))
						{
							while ((fsItem.Mode != 'E') || (fsItem.FieldID != "1759FEC925AAF072"))
							{
								fsItem = sr.Read();
								if (sr.EndFile)
									break;
							}
						}
						break;
					}
					case "19C2742A4B27D70D":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Long"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "19C2742A4B27D70D"))
								break;
							Name_TagID = fsItem.AsLong();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "19C2742A4B27D70D")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "19C2742A4B27D70D"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "426C5FB7F7044804":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Long"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "426C5FB7F7044804"))
								break;
							FemaleName_TagID = fsItem.AsLong();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "426C5FB7F7044804")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "426C5FB7F7044804"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "4682742B5828B1E8":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Long"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "4682742B5828B1E8"))
								break;
							Description_TagID = fsItem.AsLong();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "4682742B5828B1E8")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "4682742B5828B1E8"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "0F6C84F728044BE5":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Long"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "0F6C84F728044BE5"))
								break;
							FemaleDescription_TagID = fsItem.AsLong();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "0F6C84F728044BE5")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "0F6C84F728044BE5"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "2342742A6532780D":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "76022724B7055C4E"))
						{
							fsItem = sr.Read();
							int count;
							int.TryParse(fsItem.Value, out count)	;
							StatChange = new List<clStat>(new clStat[count]);

							for(int i9 = 0; i9 < count; i9++)
							{
								fsItem = sr.Read();
								if ((fsItem.Mode == 'E') && (fsItem.FieldID == "2342742A6532780D"))
									break;

								Int64 staticID_StatChange_Item = 0;
								UInt32 hash_StatChange_Item = 0;
								clStat StatChange_Item = null;
								if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
									Int64.TryParse(fsItem.StaticID, out staticID_StatChange_Item);
								if ((staticID_StatChange_Item != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_StatChange_Item))
									StatChange_Item = (clStat)ClassCreator.StaticObjects[staticID_StatChange_Item];
								else
								{
									if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
										UInt32.TryParse(fsItem.Hash, out hash_StatChange_Item);
									if ((hash_StatChange_Item != 0) && sr.Exists(hash_StatChange_Item))
										StatChange_Item = (clStat)sr.Objects[hash_StatChange_Item];
									else if (fsItem.Mode != 'P')
									{
										StatChange_Item = new clStat();
										if (hash_StatChange_Item != 0)
											sr.Objects[hash_StatChange_Item] = StatChange_Item;
										StatChange_Item.Load(sr);
									}
								}
								StatChange[i9] = StatChange_Item;
							}
						}
						if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "2342742A6532780D")))
						{
							while ((fsItem.Mode != 'E') || (fsItem.FieldID != "2342742A6532780D"))
							{
								fsItem = sr.Read();
								if (sr.EndFile)
									break;
							}
						}
						break;
					}
					// Single references follow the same static, then hash, then new-object order
					// as list elements. No trailing skip is needed, because a P item has no end
					// item and a nested Load consumes its own.
					case "3882742AD2430F77":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "2102742AC2190555"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "3882742AD2430F77"))
								break;
							Int64 staticID_ConditionGroup = 0;
							UInt32 hashConditionGroup = 0;
							clConditionGroup tempConditionGroup = null;
							if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
								Int64.TryParse(fsItem.StaticID, out staticID_ConditionGroup);
							if ((staticID_ConditionGroup != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_ConditionGroup))
								tempConditionGroup = (clConditionGroup)ClassCreator.StaticObjects[staticID_ConditionGroup];
							else
							{
								if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
									UInt32.TryParse(fsItem.Hash, out hashConditionGroup);
								if ((hashConditionGroup != 0) && sr.Exists(hashConditionGroup))
									tempConditionGroup = (clConditionGroup)sr.Objects[hashConditionGroup];
								else if (fsItem.Mode != 'P')
								{
									tempConditionGroup = new clConditionGroup();
									if (hashConditionGroup != 0)
										sr.Objects[hashConditionGroup] = tempConditionGroup;
									tempConditionGroup.Load(sr);
								}
							}
							ConditionGroup = tempConditionGroup;
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "3882742AD2430F77")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "3882742AD2430F77"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "72428C8A9C59B344":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "7AB0E553FA045B20"))
						{
							fsItem = sr.Read();
							int count;
							int.TryParse(fsItem.Value, out count)	;
							Symptoms = new List<clConditionProgression>(new clConditionProgression[count]);

							for(int i9 = 0; i9 < count; i9++)
							{
								fsItem = sr.Read();
								if ((fsItem.Mode == 'E') && (fsItem.FieldID == "72428C8A9C59B344"))
									break;

								Int64 staticID_Symptoms_Item = 0;
								UInt32 hash_Symptoms_Item = 0;
								clConditionProgression Symptoms_Item = null;
								if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
									Int64.TryParse(fsItem.StaticID, out staticID_Symptoms_Item);
								if ((staticID_Symptoms_Item != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_Symptoms_Item))
									Symptoms_Item = (clConditionProgression)ClassCreator.StaticObjects[staticID_Symptoms_Item];
								else
								{
									if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
										UInt32.TryParse(fsItem.Hash, out hash_Symptoms_Item);
									if ((hash_Symptoms_Item != 0) && sr.Exists(hash_Symptoms_Item))
										Symptoms_Item = (clConditionProgression)sr.Objects[hash_Symptoms_Item];
									else if (fsItem.Mode != 'P')
									{
										Symptoms_Item = new clConditionProgression();
										if (hash_Symptoms_Item != 0)
											sr.Objects[hash_Symptoms_Item] = Symptoms_Item;
										Symptoms_Item.Load(sr);
									}
								}
								Symptoms[i9] = Symptoms_Item;
							}
						}
						if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "72428C8A9C59B344")))
						{
							while ((fsItem.Mode != 'E') || (fsItem.FieldID != "72428C8A9C59B344"))
							{
								fsItem = sr.Read();
								if (sr.EndFile)
									break;
							}
						}
						break;
					}
					case "45C32426DBA2E9B0":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Bool"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "45C32426DBA2E9B0"))
								break;
							Hidden = fsItem.AsBool();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "45C32426DBA2E9B0")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "45C32426DBA2E9B0"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "6F8324365E7E1F25":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Int"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "6F8324365E7E1F25"))
								break;
							Time = fsItem.AsInt();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "6F8324365E7E1F25")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "6F8324365E7E1F25"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "01736C55CC069F1B":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Int"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "01736C55CC069F1B"))
								break;
							Power = fsItem.AsInt();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "01736C55CC069F1B")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "01736C55CC069F1B"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "4B61FC2F0D0551F1":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Bool"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "4B61FC2F0D0551F1"))
								break;
							MultiCopy = fsItem.AsBool();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "4B61FC2F0D0551F1")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "4B61FC2F0D0551F1"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "0BB79C316D046100":
					{
						FSItem fsItem = fsObj;
						// Knowledge is read like ConditionGroup: the type and class id must match,
						// or items are skipped to this field's end item.
						if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "484229801F4C5319"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "0BB79C316D046100"))
								break;
							Int64 staticID_Knowledge = 0;
							UInt32 hashKnowledge = 0;
							clKnowledgeType tempKnowledge = null;
							if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
								Int64.TryParse(fsItem.StaticID, out staticID_Knowledge);
							if ((staticID_Knowledge != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_Knowledge))
								tempKnowledge = (clKnowledgeType)ClassCreator.StaticObjects[staticID_Knowledge];
							else
							{
								if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
									UInt32.TryParse(fsItem.Hash, out hashKnowledge);
								if ((hashKnowledge != 0) && sr.Exists(hashKnowledge))
									tempKnowledge = (clKnowledgeType)sr.Objects[hashKnowledge];
								else if (fsItem.Mode != 'P')
								{
									tempKnowledge = new clKnowledgeType();
									if (hashKnowledge != 0)
										sr.Objects[hashKnowledge] = tempKnowledge;
									tempKnowledge.Load(sr);
								}
							}
							Knowledge = tempKnowledge;
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "0BB79C316D046100")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "0BB79C316D046100"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "03B68617A2046704":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "5B031EB0CA8C6532"))
						{
							fsItem = sr.Read();
							int count;
							int.TryParse(fsItem.Value, out count)	;
							HealMethods = new List<clAbility>(new clAbility[count]);

							for(int i9 = 0; i9 < count; i9++)
							{
								fsItem = sr.Read();
								if ((fsItem.Mode == 'E') && (fsItem.FieldID == "03B68617A2046704"))
									break;

								Int64 staticID_HealMethods_Item = 0;
								UInt32 hash_HealMethods_Item = 0;
								clAbility HealMethods_Item = null;
								if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
									Int64.TryParse(fsItem.StaticID, out staticID_HealMethods_Item);
								if ((staticID_HealMethods_Item != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_HealMethods_Item))
									HealMethods_Item = (clAbility)ClassCreator.StaticObjects[staticID_HealMethods_Item];
								else
								{
									if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
										UInt32.TryParse(fsItem.Hash, out hash_HealMethods_Item);
									if ((hash_HealMethods_Item != 0) && sr.Exists(hash_HealMethods_Item))
										HealMethods_Item = (clAbility)sr.Objects[hash_HealMethods_Item];
									else if (fsItem.Mode != 'P')
									{
										HealMethods_Item = new clAbility();
										if (hash_HealMethods_Item != 0)
											sr.Objects[hash_HealMethods_Item] = HealMethods_Item;
										HealMethods_Item.Load(sr);
									}
								}
								HealMethods[i9] = HealMethods_Item;
							}
						}
						if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "03B68617A2046704")))
						{
							while ((fsItem.Mode != 'E') || (fsItem.FieldID != "03B68617A2046704"))
							{
								fsItem = sr.Read();
								if (sr.EndFile)
									break;
							}
						}
						break;
					}
					case "54868CFA25081681":
					{
						FSItem fsItem = fsObj;
						if ((fsItem.ListType == "List") && (fsItem.FieldType == "Class") && (fsItem.ClassID == "5B031EB0CA8C6532"))
						{
							fsItem = sr.Read();
							int count;
							int.TryParse(fsItem.Value, out count)	;
							ImmuneMethods = new List<clAbility>(new clAbility[count]);

							for(int i9 = 0; i9 < count; i9++)
							{
								fsItem = sr.Read();
								if ((fsItem.Mode == 'E') && (fsItem.FieldID == "54868CFA25081681"))
									break;

								Int64 staticID_ImmuneMethods_Item = 0;
								UInt32 hash_ImmuneMethods_Item = 0;
								clAbility ImmuneMethods_Item = null;
								if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
									Int64.TryParse(fsItem.StaticID, out staticID_ImmuneMethods_Item);
								if ((staticID_ImmuneMethods_Item != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_ImmuneMethods_Item))
									ImmuneMethods_Item = (clAbility)ClassCreator.StaticObjects[staticID_ImmuneMethods_Item];
								else
								{
									if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
										UInt32.TryParse(fsItem.Hash, out hash_ImmuneMethods_Item);
									if ((hash_ImmuneMethods_Item != 0) && sr.Exists(hash_ImmuneMethods_Item))
										ImmuneMethods_Item = (clAbility)sr.Objects[hash_ImmuneMethods_Item];
									else if (fsItem.Mode != 'P')
									{
										ImmuneMethods_Item = new clAbility();
										if (hash_ImmuneMethods_Item != 0)
											sr.Objects[hash_ImmuneMethods_Item] = ImmuneMethods_Item;
										ImmuneMethods_Item.Load(sr);
									}
								}
								ImmuneMethods[i9] = ImmuneMethods_Item;
							}
						}
						if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "54868CFA25081681")))
						{
							while ((fsItem.Mode != 'E') || (fsItem.FieldID != "54868CFA25081681"))
							{
								fsItem = sr.Read();
								if (sr.EndFile)
									break;
							}
						}
						break;
					}
					case "12B7A45F67108C5A":
					{
						FSItem fsItem = fsObj;
						if ((fsObj.FieldType == "Int"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "12B7A45F67108C5A"))
								break;
							Infectiousness = fsItem.AsInt();
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "12B7A45F67108C5A")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "12B7A45F67108C5A"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
					case "33953E0C240BE76B":
					{
						FSItem fsItem = fsObj;
						// Evolve is the last case and uses the same three-way resolution as the
						// other single references.
						if ((fsItem.FieldType == "Class") && (fsItem.ClassID == "7F4B6F8EEB05E6C0"))
						{
							if ((fsItem.Mode == 'E') && (fsItem.FieldID == "33953E0C240BE76B"))
								break;
							Int64 staticID_Evolve = 0;
							UInt32 hashEvolve = 0;
							clConditionEvolve tempEvolve = null;
							if (!string.IsNullOrEmpty(fsItem.StaticID) && (fsItem.StaticID != "0"))
								Int64.TryParse(fsItem.StaticID, out staticID_Evolve);
							if ((staticID_Evolve != 0) && ClassCreator.StaticObjects.ContainsKey(staticID_Evolve))
								tempEvolve = (clConditionEvolve)ClassCreator.StaticObjects[staticID_Evolve];
							else
							{
								if (!string.IsNullOrEmpty(fsItem.Hash) && (fsItem.Hash != "0"))
									UInt32.TryParse(fsItem.Hash, out hashEvolve);
								if ((hashEvolve != 0) && sr.Exists(hashEvolve))
									tempEvolve = (clConditionEvolve)sr.Objects[hashEvolve];
								else if (fsItem.Mode != 'P')
								{
									tempEvolve = new clConditionEvolve();
									if (hashEvolve != 0)
										sr.Objects[hashEvolve] = tempEvolve;
									tempEvolve.Load(sr);
								}
							}
							Evolve = tempEvolve;
						}
						else
						{
							if ((fsItem.Mode != 'E') || ((fsItem.Mode == 'E') && (fsItem.FieldID != "33953E0C240BE76B")))
							{
								while ((fsItem.Mode != 'E') || (fsItem.FieldID != "33953E0C240BE76B"))
								{
									fsItem = sr.Read();
									if (sr.EndFile)
										break;
								}
							}
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Parses the text and applies the "clConditionType" object under the root if it has any
		/// fields. The root is freed in finally whether or not applying succeeds, and exceptions
		/// are rethrown to the caller.
		/// </summary>
		public override void LoadMod(String data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem readObj = sr.RootObject.ReadObject("clConditionType");
					try
					{
						if ((readObj != null) && (readObj.Fields != null) && (readObj.Fields.Count > 0))
							LoadMod(readObj); 
					}
					catch(Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// Merges a mod into this object. Only keys present in sr change anything, so absent fields
		/// keep their values. List entries are matched by static id to existing elements and
		/// updated in place, or added as new registered elements.
		/// </summary>
		public override void LoadMod(ReadItem sr)
		{
			if (sr != null)
			{
				int hashID;
				long staticID;
				ReadItem readObj = null;
				ReadItem readModObj = null;
				if (sr.Exists("ID"))
				{
					ID = sr.ReadInt64("ID");
				}
				// Each field of the mod's list object is one entry. An entry without a nonzero
				// StaticObjectID is ignored.
				readModObj = sr.ReadObject("AbItems");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbilityItem readModObjValueObj = null;
								// Linear search for an element with the same Static_ObjectID; the
								// first match is updated in place.
								foreach (var i in AbItems)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.LoadMod(p.Value);
								}
								else
								{
									if (sr.Exists("AbItems"))
									{
										// With no match, a new element is built from the entry,
										// appended, and stored in both ClassCreator.StaticObjects
										// and AllStaticObjects under that id, so later static
										// references and mods find it. An existing registry entry
										// with the same id is replaced.
										readModObjValueObj = new clAbilityItem();
										readModObjValueObj.LoadMod(p.Value);
										AbItems.Add(readModObjValueObj);
										if (p.Value.Exists("StaticObjectID"))
										{
											readModObjValueObj.clAbilityItem_ObjectID = p.Value.ReadInt64("StaticObjectID");
											ClassCreator.StaticObjects[readModObjValueObj.clAbilityItem_ObjectID] = readModObjValueObj;
											ClassCreator.AllStaticObjects[readModObjValueObj.clAbilityItem_ObjectID] = readModObjValueObj;
										}
									}
								}
							}
					}
				}
				// Tag ids and scalars are replaced only when their key exists in the mod.
				if (sr.Exists("Name"))
				{
					Name_TagID = sr.ReadInt64("Name");
				}
				if (sr.Exists("FemaleName"))
				{
					FemaleName_TagID = sr.ReadInt64("FemaleName");
				}
				if (sr.Exists("Description"))
				{
					Description_TagID = sr.ReadInt64("Description");
				}
				if (sr.Exists("FemaleDescription"))
				{
					FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
				}
				readModObj = sr.ReadObject("StatChange");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clStat readModObjValueObj = null;
								foreach (var i in StatChange)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.LoadMod(p.Value);
								}
								else
								{
									if (sr.Exists("StatChange"))
									{
										readModObjValueObj = new clStat();
										readModObjValueObj.LoadMod(p.Value);
										StatChange.Add(readModObjValueObj);
										if (p.Value.Exists("StaticObjectID"))
										{
											readModObjValueObj.clStat_ObjectID = p.Value.ReadInt64("StaticObjectID");
											ClassCreator.StaticObjects[readModObjValueObj.clStat_ObjectID] = readModObjValueObj;
											ClassCreator.AllStaticObjects[readModObjValueObj.clStat_ObjectID] = readModObjValueObj;
										}
									}
								}
							}
					}
				}
				// ValueID switches to another object from ClassCreator.AllStaticObjects, but only
				// when that id is nonzero and registered; otherwise the field is left as it is.
				// Without ValueID, the mod's fields are applied to the currently referenced object
				// itself, which other holders share.
				if (sr.Exists("ConditionGroup"))
				{
					readObj = sr.ReadObject("ConditionGroup");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								ConditionGroup = (clConditionGroup)ClassCreator.AllStaticObjects[staticID];
						}
						else
						{
							ConditionGroup.LoadMod(readObj);
						}
					}
				}
				readModObj = sr.ReadObject("Symptoms");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clConditionProgression readModObjValueObj = null;
								foreach (var i in Symptoms)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.LoadMod(p.Value);
								}
								else
								{
									if (sr.Exists("Symptoms"))
									{
										readModObjValueObj = new clConditionProgression();
										readModObjValueObj.LoadMod(p.Value);
										Symptoms.Add(readModObjValueObj);
										if (p.Value.Exists("StaticObjectID"))
										{
											readModObjValueObj.clConditionProgression_ObjectID = p.Value.ReadInt64("StaticObjectID");
											ClassCreator.StaticObjects[readModObjValueObj.clConditionProgression_ObjectID] = readModObjValueObj;
											ClassCreator.AllStaticObjects[readModObjValueObj.clConditionProgression_ObjectID] = readModObjValueObj;
										}
									}
								}
							}
					}
				}
				if (sr.Exists("Hidden"))
				{
					Hidden = sr.ReadBoolean("Hidden");
				}
				if (sr.Exists("Time"))
				{
					Time = sr.ReadInt32("Time");
				}
				if (sr.Exists("Power"))
				{
					Power = sr.ReadInt32("Power");
				}
				if (sr.Exists("MultiCopy"))
				{
					MultiCopy = sr.ReadBoolean("MultiCopy");
				}
				// Knowledge and Evolve below follow the same ValueID-or-edit-in-place rule as
				// ConditionGroup.
				if (sr.Exists("Knowledge"))
				{
					readObj = sr.ReadObject("Knowledge");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[staticID];
						}
						else
						{
							Knowledge.LoadMod(readObj);
						}
					}
				}
				readModObj = sr.ReadObject("HealMethods");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbility readModObjValueObj = null;
								foreach (var i in HealMethods)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.LoadMod(p.Value);
								}
								else
								{
									if (sr.Exists("HealMethods"))
									{
										readModObjValueObj = new clAbility();
										readModObjValueObj.LoadMod(p.Value);
										HealMethods.Add(readModObjValueObj);
										if (p.Value.Exists("StaticObjectID"))
										{
											readModObjValueObj.clAbility_ObjectID = p.Value.ReadInt64("StaticObjectID");
											ClassCreator.StaticObjects[readModObjValueObj.clAbility_ObjectID] = readModObjValueObj;
											ClassCreator.AllStaticObjects[readModObjValueObj.clAbility_ObjectID] = readModObjValueObj;
										}
									}
								}
							}
					}
				}
				readModObj = sr.ReadObject("ImmuneMethods");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbility readModObjValueObj = null;
								foreach (var i in ImmuneMethods)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.LoadMod(p.Value);
								}
								else
								{
									if (sr.Exists("ImmuneMethods"))
									{
										readModObjValueObj = new clAbility();
										readModObjValueObj.LoadMod(p.Value);
										ImmuneMethods.Add(readModObjValueObj);
										if (p.Value.Exists("StaticObjectID"))
										{
											readModObjValueObj.clAbility_ObjectID = p.Value.ReadInt64("StaticObjectID");
											ClassCreator.StaticObjects[readModObjValueObj.clAbility_ObjectID] = readModObjValueObj;
											ClassCreator.AllStaticObjects[readModObjValueObj.clAbility_ObjectID] = readModObjValueObj;
										}
									}
								}
							}
					}
				}
				if (sr.Exists("Infectiousness"))
				{
					Infectiousness = sr.ReadInt32("Infectiousness");
				}
				if (sr.Exists("Evolve"))
				{
					readObj = sr.ReadObject("Evolve");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								Evolve = (clConditionEvolve)ClassCreator.AllStaticObjects[staticID];
						}
						else
						{
							Evolve.LoadMod(readObj);
						}
					}
				}
			}
		}
		/// <summary>
		/// Same parsing and cleanup as LoadMod(String), but applies InitMod.
		/// </summary>
		public override void InitMod(String data)
		{
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					// Looks for the same "clConditionType" object name that LoadMod and
					// Serialize's default use.
					ReadItem readObj = sr.RootObject.ReadObject("clConditionType");
					try
					{
						if ((readObj != null) && (readObj.Fields != null) && (readObj.Fields.Count > 0))
							InitMod(readObj); 
					}
					catch(Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
		}
		/// <summary>
		/// A narrower pass than LoadMod. It forwards entries to the InitMod of existing list
		/// elements matched by static id and switches single references by ValueID. It never adds
		/// list elements, never edits a referenced single object, and never reads ID, tag ids or
		/// scalars.
		/// </summary>
		public override void InitMod(ReadItem sr)
		{
			if (sr != null)
			{
				int hashID;
				long staticID;
				ReadItem readObj = null;
				ReadItem readModObj = null;
				readModObj = sr.ReadObject("AbItems");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbilityItem readModObjValueObj = null;
								foreach (var i in AbItems)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.InitMod(p.Value);
								}
							}
					}
				}
				readModObj = sr.ReadObject("StatChange");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clStat readModObjValueObj = null;
								foreach (var i in StatChange)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.InitMod(p.Value);
								}
							}
					}
				}
				// A missing, zero or unregistered ValueID leaves ConditionGroup unchanged here,
				// and there is no in-place edit branch.
				if (sr.Exists("ConditionGroup"))
				{
					readObj = sr.ReadObject("ConditionGroup");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								ConditionGroup = (clConditionGroup)ClassCreator.AllStaticObjects[staticID];
						}
					}
				}
				readModObj = sr.ReadObject("Symptoms");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clConditionProgression readModObjValueObj = null;
								foreach (var i in Symptoms)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.InitMod(p.Value);
								}
							}
					}
				}
				if (sr.Exists("Knowledge"))
				{
					readObj = sr.ReadObject("Knowledge");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[staticID];
						}
					}
				}
				readModObj = sr.ReadObject("HealMethods");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbility readModObjValueObj = null;
								foreach (var i in HealMethods)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.InitMod(p.Value);
								}
							}
					}
				}
				readModObj = sr.ReadObject("ImmuneMethods");
				if (readModObj != null)
				{
					foreach(var p in readModObj.Fields)
					{
							long readModObjValueStaticID = 0;if (p.Value.Exists("StaticObjectID")) readModObjValueStaticID = p.Value.ReadInt64("StaticObjectID");
							if (readModObjValueStaticID != 0)
							{
								clAbility readModObjValueObj = null;
								foreach (var i in ImmuneMethods)
								{
									if (i != null && i.Static_ObjectID == readModObjValueStaticID)
									{
										readModObjValueObj = i;
										break;
									}
								}
								if (readModObjValueObj != null)
								{
									readModObjValueObj.InitMod(p.Value);
								}
							}
					}
				}
				if (sr.Exists("Evolve"))
				{
					readObj = sr.ReadObject("Evolve");
					if (readObj != null)
					{
						if (readObj.Exists("ValueID"))
						{
							staticID = readObj.ReadInt64("ValueID");
							if ((staticID != 0) && ClassCreator.AllStaticObjects.ContainsKey(staticID))
								Evolve = (clConditionEvolve)ClassCreator.AllStaticObjects[staticID];
						}
					}
				}
			}
		}
		/// <summary>
		/// An empty tag name becomes "clConditionType", the same default that Deserialize(String,…)
		/// uses.
		/// </summary>
		public override string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clConditionType";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}
		public override void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clConditionType";
			if (sw == null)
				sw = new GStringWriter();
			sw.WriteObject(tag_name);
			// A fixed class marker that Deserialize(String,…) compares before filling the result.
			// If it does not match, no fields are read.
			sw.WriteField("ClassID", 4990679061932117451);
			// ID, tag ids and the integer fields are written even when zero, unlike Save, which
			// omits zero values.
			sw.WriteField("ID", ID);
			if (AbItems != null)
			{
				sw.WriteObject("AbItems");
				sw.WriteField("Count", AbItems.Count);
				// Null elements write nothing, but Count still includes them, so Deserialize keeps
				// those slots null.
				for(int i9 = 0; i9 < AbItems.Count; i9++)
				{
					if (AbItems[i9] != null)
					{
						if (AbItems[i9].clAbilityItem_ObjectID != 0)
						{
							// A static element is written as its id alone, under
							// "AbItems[i].ObjectID".
							sw.WriteField("AbItems[" + i9 + "].ObjectID", AbItems[i9].clAbilityItem_ObjectID);
						}
						else
						{
							// Otherwise a ".Hash" field is always written, and the body, tagged
							// "AbItems[i]", follows only on first sighting. The hash is added to
							// the set after the body has been written.
							sw.WriteField("AbItems[" + i9 + "].Hash", AbItems[i9].GetHashCode());
							if (!sw.ObjSet.Contains(AbItems[i9].GetHashCode()))
							{
								AbItems[i9].Serialize(sw, "AbItems[" + i9 + "]");
								sw.ObjSet.Add(AbItems[i9].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("AbItems");
			}
			sw.WriteField("Name", Name_TagID);
			sw.WriteField("FemaleName", FemaleName_TagID);
			sw.WriteField("Description", Description_TagID);
			sw.WriteField("FemaleDescription", FemaleDescription_TagID);
			if (StatChange != null)
			{
				sw.WriteObject("StatChange");
				sw.WriteField("Count", StatChange.Count);
				for(int i9 = 0; i9 < StatChange.Count; i9++)
				{
					if (StatChange[i9] != null)
					{
						if (StatChange[i9].clStat_ObjectID != 0)
						{
							sw.WriteField("StatChange[" + i9 + "].ObjectID", StatChange[i9].clStat_ObjectID);
						}
						else
						{
							sw.WriteField("StatChange[" + i9 + "].Hash", StatChange[i9].GetHashCode());
							if (!sw.ObjSet.Contains(StatChange[i9].GetHashCode()))
							{
								StatChange[i9].Serialize(sw, "StatChange[" + i9 + "]");
								sw.ObjSet.Add(StatChange[i9].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("StatChange");
			}
			// Single references use the same ObjectID or Hash-plus-body scheme, named after the
			// field.
			if (ConditionGroup != null)
			{
				if (ConditionGroup.clConditionGroup_ObjectID != 0)
				{
					sw.WriteField("ConditionGroup.ObjectID", ConditionGroup.clConditionGroup_ObjectID);
				}
				else
				{
					sw.WriteField("ConditionGroup.Hash", ConditionGroup.GetHashCode());
					if (!sw.ObjSet.Contains(ConditionGroup.GetHashCode()))
					{
						ConditionGroup.Serialize(sw, "ConditionGroup");
						sw.ObjSet.Add(ConditionGroup.GetHashCode());
					}
				}
			}
			if (Symptoms != null)
			{
				sw.WriteObject("Symptoms");
				sw.WriteField("Count", Symptoms.Count);
				for(int i9 = 0; i9 < Symptoms.Count; i9++)
				{
					if (Symptoms[i9] != null)
					{
						if (Symptoms[i9].clConditionProgression_ObjectID != 0)
						{
							sw.WriteField("Symptoms[" + i9 + "].ObjectID", Symptoms[i9].clConditionProgression_ObjectID);
						}
						else
						{
							sw.WriteField("Symptoms[" + i9 + "].Hash", Symptoms[i9].GetHashCode());
							if (!sw.ObjSet.Contains(Symptoms[i9].GetHashCode()))
							{
								Symptoms[i9].Serialize(sw, "Symptoms[" + i9 + "]");
								sw.ObjSet.Add(Symptoms[i9].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Symptoms");
			}
			// The scalars are written in the same relative order that Deserialize reads them.
			sw.WriteField("Hidden", Hidden, false);
			sw.WriteField("Time", Time);
			sw.WriteField("Power", Power);
			sw.WriteField("MultiCopy", MultiCopy, false);
			if (Knowledge != null)
			{
				if (Knowledge.clKnowledgeType_ObjectID != 0)
				{
					sw.WriteField("Knowledge.ObjectID", Knowledge.clKnowledgeType_ObjectID);
				}
				else
				{
					sw.WriteField("Knowledge.Hash", Knowledge.GetHashCode());
					if (!sw.ObjSet.Contains(Knowledge.GetHashCode()))
					{
						Knowledge.Serialize(sw, "Knowledge");
						sw.ObjSet.Add(Knowledge.GetHashCode());
					}
				}
			}
			if (HealMethods != null)
			{
				sw.WriteObject("HealMethods");
				sw.WriteField("Count", HealMethods.Count);
				for(int i9 = 0; i9 < HealMethods.Count; i9++)
				{
					if (HealMethods[i9] != null)
					{
						if (HealMethods[i9].clAbility_ObjectID != 0)
						{
							sw.WriteField("HealMethods[" + i9 + "].ObjectID", HealMethods[i9].clAbility_ObjectID);
						}
						else
						{
							sw.WriteField("HealMethods[" + i9 + "].Hash", HealMethods[i9].GetHashCode());
							if (!sw.ObjSet.Contains(HealMethods[i9].GetHashCode()))
							{
								HealMethods[i9].Serialize(sw, "HealMethods[" + i9 + "]");
								sw.ObjSet.Add(HealMethods[i9].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("HealMethods");
			}
			if (ImmuneMethods != null)
			{
				sw.WriteObject("ImmuneMethods");
				sw.WriteField("Count", ImmuneMethods.Count);
				for(int i9 = 0; i9 < ImmuneMethods.Count; i9++)
				{
					if (ImmuneMethods[i9] != null)
					{
						if (ImmuneMethods[i9].clAbility_ObjectID != 0)
						{
							sw.WriteField("ImmuneMethods[" + i9 + "].ObjectID", ImmuneMethods[i9].clAbility_ObjectID);
						}
						else
						{
							sw.WriteField("ImmuneMethods[" + i9 + "].Hash", ImmuneMethods[i9].GetHashCode());
							if (!sw.ObjSet.Contains(ImmuneMethods[i9].GetHashCode()))
							{
								ImmuneMethods[i9].Serialize(sw, "ImmuneMethods[" + i9 + "]");
								sw.ObjSet.Add(ImmuneMethods[i9].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("ImmuneMethods");
			}
			sw.WriteField("Infectiousness", Infectiousness);
			if (Evolve != null)
			{
				if (Evolve.clConditionEvolve_ObjectID != 0)
				{
					sw.WriteField("Evolve.ObjectID", Evolve.clConditionEvolve_ObjectID);
				}
				else
				{
					sw.WriteField("Evolve.Hash", Evolve.GetHashCode());
					if (!sw.ObjSet.Contains(Evolve.GetHashCode()))
					{
						Evolve.Serialize(sw, "Evolve");
						sw.ObjSet.Add(Evolve.GetHashCode());
					}
				}
			}
			sw.WriteEndObject(tag_name);
		}
		/// <summary>
		/// Parses the text and looks up tag_name under the root. Returns null when there is no root
		/// or the object is missing or empty. Otherwise it returns a new object, filled only if its
		/// ClassID equals the marker Serialize writes. The root is freed in finally.
		/// </summary>
		static public clConditionType Deserialize(String data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clConditionType";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem readObj = sr.RootObject.ReadObject(tag_name);
					try
					{
						if ((readObj != null) && (readObj.Fields != null) && (readObj.Fields.Count > 0))
						{
							clConditionType result = new clConditionType();
							long classTypeID = readObj.ReadInt64("ClassID");
							if (classTypeID == 4990679061932117451)
								result.Deserialize(readObj, isStatic);
							// A ClassID mismatch still returns an object, left with default
							// values, rather than null.
							return result;
						}
					}
					catch(Exception E)
					{
						throw E;
					}
					finally
					{
						sr.RootObject.Free();
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Every list is reset to empty and every single reference to null before reading, so
		/// anything absent from sr ends up empty or null instead of keeping earlier contents. A
		/// null sr leaves the object in that reset state.
		/// </summary>
		public override void Deserialize(ReadItem sr, bool isStatic = false)
		{
			AbItems = new List<clAbilityItem>();
			StatChange = new List<clStat>();
			ConditionGroup = null;
			Symptoms = new List<clConditionProgression>();
			Knowledge = null;
			HealMethods = new List<clAbility>();
			ImmuneMethods = new List<clAbility>();
			Evolve = null;
			if (sr != null)
			{
				int hashID;
				long staticID;
				ReadItem readObj = null;
				int count;
				// With isStatic, the object registers itself in ClassCreator.AllStaticObjects
				// under its StaticObjectID only if no entry exists yet, so the first object read
				// with a given id keeps it.
				if (sr.Exists("StaticObjectID") && isStatic)
				{
					clConditionType_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clConditionType_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clConditionType_ObjectID))
						ClassCreator.AllStaticObjects[clConditionType_ObjectID] = this;
				}
				// ID, the tag ids and the scalars are read without an Exists check.
				ID = sr.ReadInt64("ID");
				readObj = sr.ReadObject("AbItems");
				if (readObj != null)
				{
					// The list gets Count null slots first, so elements missing from the text,
					// such as the null elements that Serialize skips, stay null.
					count = readObj.ReadInt32("Count");
					AbItems = new List<clAbilityItem>(new clAbilityItem[count]);

					for (int i1 = 0; i1 < count; i1++)
					{
						// A static element resolves through ClassCreator.StaticObjects, not
						// AllStaticObjects, and an unknown id leaves the slot null.
						if (readObj.Exists("AbItems[" + i1 + "].ObjectID"))
						{
							staticID = readObj.ReadInt64("AbItems[" + i1 + "].ObjectID");
							if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
								AbItems[i1] = (clAbilityItem)ClassCreator.StaticObjects[staticID];
						}
						else if (readObj.Exists("AbItems[" + i1 + "]") || readObj.Exists("AbItems[" + i1 + "].Hash"))
						{
							// A known nonzero hash reuses the object already read under it from
							// StringReader.Objects. Otherwise a new element is read from the
							// nested "AbItems[i]" object.
							hashID = readObj.ReadInt32("AbItems[" + i1 + "].Hash");
							if ((hashID != 0) && readObj.StringReader.Exists(hashID))
							{
								AbItems[i1] = (clAbilityItem)readObj.StringReader.Objects[hashID];
							}
							else
							{
								AbItems[i1] = new clAbilityItem();
								ReadItem readObjValue = readObj.ReadObject("AbItems[" + i1 + "]");
								AbItems[i1].Deserialize(readObjValue, isStatic);
								// The new element is registered after its Deserialize returns, so
								// later entries with the same hash reuse this instance.
								if (hashID != 0)
									readObj.StringReader.Objects[hashID] = AbItems[i1];
							}
						}
					}
				}
				// Tag ids are read under the property names that Serialize writes, not the field
				// names.
				Name_TagID = sr.ReadInt64("Name");
				FemaleName_TagID = sr.ReadInt64("FemaleName");
				Description_TagID = sr.ReadInt64("Description");
				FemaleDescription_TagID = sr.ReadInt64("FemaleDescription");
				readObj = sr.ReadObject("StatChange");
				if (readObj != null)
				{
					count = readObj.ReadInt32("Count");
					StatChange = new List<clStat>(new clStat[count]);

					for (int i1 = 0; i1 < count; i1++)
					{
						if (readObj.Exists("StatChange[" + i1 + "].ObjectID"))
						{
							staticID = readObj.ReadInt64("StatChange[" + i1 + "].ObjectID");
							if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
								StatChange[i1] = (clStat)ClassCreator.StaticObjects[staticID];
						}
						else if (readObj.Exists("StatChange[" + i1 + "]") || readObj.Exists("StatChange[" + i1 + "].Hash"))
						{
							hashID = readObj.ReadInt32("StatChange[" + i1 + "].Hash");
							if ((hashID != 0) && readObj.StringReader.Exists(hashID))
							{
								StatChange[i1] = (clStat)readObj.StringReader.Objects[hashID];
							}
							else
							{
								StatChange[i1] = new clStat();
								ReadItem readObjValue = readObj.ReadObject("StatChange[" + i1 + "]");
								StatChange[i1].Deserialize(readObjValue, isStatic);
								if (hashID != 0)
									readObj.StringReader.Objects[hashID] = StatChange[i1];
							}
						}
					}
				}
				// ConditionGroup, Knowledge and Evolve use the same static-id, hash or
				// nested-object order. When none of their keys exist, they stay null from the
				// reset at the start.
				if (sr.Exists("ConditionGroup.ObjectID"))
				{
					staticID = sr.ReadInt64("ConditionGroup.ObjectID");
					if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
						ConditionGroup = (clConditionGroup)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("ConditionGroup") || sr.Exists("ConditionGroup.Hash"))
				{
					hashID = sr.ReadInt32("ConditionGroup.Hash");
					if ((hashID != 0) && sr.StringReader.Exists(hashID))
					{
						ConditionGroup = (clConditionGroup)sr.StringReader.Objects[hashID];
					}
					else
					{
						ConditionGroup = new clConditionGroup();
						ReadItem readObjValue = sr.ReadObject("ConditionGroup");
						ConditionGroup.Deserialize(readObjValue, isStatic);
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = ConditionGroup;
					}
				}
				readObj = sr.ReadObject("Symptoms");
				if (readObj != null)
				{
					count = readObj.ReadInt32("Count");
					Symptoms = new List<clConditionProgression>(new clConditionProgression[count]);

					for (int i1 = 0; i1 < count; i1++)
					{
						if (readObj.Exists("Symptoms[" + i1 + "].ObjectID"))
						{
							staticID = readObj.ReadInt64("Symptoms[" + i1 + "].ObjectID");
							if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
								Symptoms[i1] = (clConditionProgression)ClassCreator.StaticObjects[staticID];
						}
						else if (readObj.Exists("Symptoms[" + i1 + "]") || readObj.Exists("Symptoms[" + i1 + "].Hash"))
						{
							hashID = readObj.ReadInt32("Symptoms[" + i1 + "].Hash");
							if ((hashID != 0) && readObj.StringReader.Exists(hashID))
							{
								Symptoms[i1] = (clConditionProgression)readObj.StringReader.Objects[hashID];
							}
							else
							{
								Symptoms[i1] = new clConditionProgression();
								ReadItem readObjValue = readObj.ReadObject("Symptoms[" + i1 + "]");
								Symptoms[i1].Deserialize(readObjValue, isStatic);
								if (hashID != 0)
									readObj.StringReader.Objects[hashID] = Symptoms[i1];
							}
						}
					}
				}
				// Scalars are read in Serialize's order.
				Hidden = sr.ReadBoolean("Hidden");
				Time = sr.ReadInt32("Time");
				Power = sr.ReadInt32("Power");
				MultiCopy = sr.ReadBoolean("MultiCopy");
				if (sr.Exists("Knowledge.ObjectID"))
				{
					staticID = sr.ReadInt64("Knowledge.ObjectID");
					if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
						Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("Knowledge") || sr.Exists("Knowledge.Hash"))
				{
					hashID = sr.ReadInt32("Knowledge.Hash");
					if ((hashID != 0) && sr.StringReader.Exists(hashID))
					{
						Knowledge = (clKnowledgeType)sr.StringReader.Objects[hashID];
					}
					else
					{
						Knowledge = new clKnowledgeType();
						ReadItem readObjValue = sr.ReadObject("Knowledge");
						Knowledge.Deserialize(readObjValue, isStatic);
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = Knowledge;
					}
				}
				readObj = sr.ReadObject("HealMethods");
				if (readObj != null)
				{
					count = readObj.ReadInt32("Count");
					HealMethods = new List<clAbility>(new clAbility[count]);

					for (int i1 = 0; i1 < count; i1++)
					{
						if (readObj.Exists("HealMethods[" + i1 + "].ObjectID"))
						{
							staticID = readObj.ReadInt64("HealMethods[" + i1 + "].ObjectID");
							if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
								HealMethods[i1] = (clAbility)ClassCreator.StaticObjects[staticID];
						}
						else if (readObj.Exists("HealMethods[" + i1 + "]") || readObj.Exists("HealMethods[" + i1 + "].Hash"))
						{
							hashID = readObj.ReadInt32("HealMethods[" + i1 + "].Hash");
							if ((hashID != 0) && readObj.StringReader.Exists(hashID))
							{
								HealMethods[i1] = (clAbility)readObj.StringReader.Objects[hashID];
							}
							else
							{
								HealMethods[i1] = new clAbility();
								ReadItem readObjValue = readObj.ReadObject("HealMethods[" + i1 + "]");
								HealMethods[i1].Deserialize(readObjValue, isStatic);
								if (hashID != 0)
									readObj.StringReader.Objects[hashID] = HealMethods[i1];
							}
						}
					}
				}
				readObj = sr.ReadObject("ImmuneMethods");
				if (readObj != null)
				{
					count = readObj.ReadInt32("Count");
					ImmuneMethods = new List<clAbility>(new clAbility[count]);

					for (int i1 = 0; i1 < count; i1++)
					{
						if (readObj.Exists("ImmuneMethods[" + i1 + "].ObjectID"))
						{
							staticID = readObj.ReadInt64("ImmuneMethods[" + i1 + "].ObjectID");
							if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
								ImmuneMethods[i1] = (clAbility)ClassCreator.StaticObjects[staticID];
						}
						else if (readObj.Exists("ImmuneMethods[" + i1 + "]") || readObj.Exists("ImmuneMethods[" + i1 + "].Hash"))
						{
							hashID = readObj.ReadInt32("ImmuneMethods[" + i1 + "].Hash");
							if ((hashID != 0) && readObj.StringReader.Exists(hashID))
							{
								ImmuneMethods[i1] = (clAbility)readObj.StringReader.Objects[hashID];
							}
							else
							{
								ImmuneMethods[i1] = new clAbility();
								ReadItem readObjValue = readObj.ReadObject("ImmuneMethods[" + i1 + "]");
								ImmuneMethods[i1].Deserialize(readObjValue, isStatic);
								if (hashID != 0)
									readObj.StringReader.Objects[hashID] = ImmuneMethods[i1];
							}
						}
					}
				}
				// Infectiousness is read like the other scalars, without an Exists check.
				Infectiousness = sr.ReadInt32("Infectiousness");
				if (sr.Exists("Evolve.ObjectID"))
				{
					staticID = sr.ReadInt64("Evolve.ObjectID");
					if ((staticID != 0) && ClassCreator.StaticObjects.ContainsKey(staticID))
						Evolve = (clConditionEvolve)ClassCreator.StaticObjects[staticID];
				}
				else if (sr.Exists("Evolve") || sr.Exists("Evolve.Hash"))
				{
					hashID = sr.ReadInt32("Evolve.Hash");
					if ((hashID != 0) && sr.StringReader.Exists(hashID))
					{
						Evolve = (clConditionEvolve)sr.StringReader.Objects[hashID];
					}
					else
					{
						Evolve = new clConditionEvolve();
						ReadItem readObjValue = sr.ReadObject("Evolve");
						Evolve.Deserialize(readObjValue, isStatic);
						if (hashID != 0)
							sr.StringReader.Objects[hashID] = Evolve;
					}
				}
			}
		}
	}
}
