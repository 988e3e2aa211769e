//This file generated automatically!

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
	public partial class clCoordinatesList : ISerializeBin
	{
		#region Property EditorObjectName

		public string EditorObjectName { get; set; }

		#endregion

		#region Property Static_ObjectID

		/// <summary>
		/// A non-zero value marks this list as a static object. Deserialize sets it from
		/// StaticObjectID only when isStatic is true.
		/// </summary>
		public long clCoordinatesList_ObjectID;

		public long Static_ObjectID
		{
			get { return clCoordinatesList_ObjectID; }
		}

		#endregion

		#region Property HashID

		/// <summary>
		/// Zero means not yet assigned. The parameterless constructor sets it at once, but the copy
		/// constructor does not, so a copy draws its hash lazily in HashID.
		/// </summary>
		private int hashID = 0;
		/// <summary>
		/// Returns HashID, which the savers and serializers use as the object's identity when
		/// tracking shared elements.
		/// </summary>
		public override int GetHashCode() { return HashID; }
		public int HashID
		{
			get
			{
				if (hashID == 0)
					Interlocked.Exchange(ref hashID, ClassCreator.NewHash);
				return hashID;
			}
		}

		#endregion

		public clCoordinatesList PrototypeObject = null;
		/// <summary>
		/// Defaults to an empty list. Null is also a valid state, and every serializer here writes
		/// and reads it distinctly.
		/// </summary>
		public List<clCoordinates> Coords = new List<clCoordinates>();

		/// <summary>
		/// Invoked by the parameterless constructor for each new instance, including those made by
		/// DeserializeObject and Deserialize(string).
		/// </summary>
		public static Action<clCoordinatesList> OnObjectCreated;

		public clCoordinatesList()
		{
			hashID = ClassCreator.NewHash;
			if (OnObjectCreated != null)
				OnObjectCreated(this);
		}

		public virtual void GetFieldList(List<object> list, bool goInDeep = false)
		{
		}

		public virtual void GetAbilityFieldList(List<object> list, bool goInDeep = false)
		{
		}

		~clCoordinatesList()
		{
		}

		#region CopyFrom

		/// <summary>
		/// Assigns obj's list instance rather than copying it, so later changes through either
		/// object appear in both.
		/// </summary>
		public void CopyFrom(clCoordinatesList obj)
		{
			if(obj == null)
				return;

			Coords = obj.Coords;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Makes a deep copy. Elements whose Static_ObjectID is a key in ClassCreator.StaticObjects
		/// are shared; other elements are copied through their copy constructor, and nulls are
		/// kept. A null obj leaves Coords as the default empty list. This constructor does not call
		/// OnObjectCreated.
		/// </summary>
		public clCoordinatesList(clCoordinatesList obj)
		{
			if (obj == null)
				return;

			#region Copy List<clCoordinates>
			if (obj.Coords != null)
			{
				Coords = new List<clCoordinates>();
				for (int i2 = 0; i2 < obj.Coords.Count; i2++)
				{
					if (obj.Coords[i2] != null)
					{
						//Static Object
						if (ClassCreator.StaticObjects.ContainsKey(obj.Coords[i2].Static_ObjectID))
							Coords.Add(obj.Coords[i2]);
						else
						{
							Coords.Add(new clCoordinates(obj.Coords[i2]));
						}
					}
					else
						Coords.Add(null);
				}
			}
			else
				Coords = null;
			#endregion
		}

		#endregion

		/// <summary>
		/// Empties the list but keeps the same instance; a null list stays null.
		/// </summary>
		public void Clear()
		{
			if (Coords != null)
			{
				Coords.Clear();
			}
		}

		#region Clone

		public clCoordinatesList Clone()
		{
			return new clCoordinatesList(this);
		}

		#endregion

		#region Serialize String

		public string Serialize(string tag_name)
		{
			if (tag_name == "")
				tag_name = "clCoordinatesList";
			using (GStringWriter sw = new GStringWriter())
			{
				Serialize(sw, tag_name);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Writes ClassID, then Coords. A static element becomes an ObjectID field; others become a
		/// Hash field plus, on the first sighting, a nested object. Null elements write nothing, so
		/// on reading their index stays null. Example: [a, null, a] writes Count 3, Coords[0].Hash
		/// with a's data, and Coords[2].Hash alone.
		/// </summary>
		public void Serialize(GStringWriter sw, string tag_name)
		{
			if (tag_name == "")
				tag_name = "clCoordinatesList";
			if (sw == null)
				sw = new GStringWriter();

			sw.WriteObject(tag_name);
			sw.WriteField("ClassID", 7332668567901580854);

			if (Coords != null)
			{
				sw.WriteObject("Coords");
				sw.WriteField("Count", Coords.Count);
				for (int i1 = 0; i1 < Coords.Count; i1++)
				{
					if (Coords[i1] != null)
					{
						//Static Object
						if (Coords[i1].clCoordinates_ObjectID != 0)
							sw.WriteField("Coords[" + i1 + "].ObjectID", Coords[i1].clCoordinates_ObjectID);
						else
						{
							sw.WriteField("Coords[" + i1 + "].Hash", Coords[i1].GetHashCode());
							if (!sw.ObjSet.Contains(Coords[i1].GetHashCode()))
							{
								Coords[i1].Serialize(sw, "Coords[" + i1 + "]");
								sw.ObjSet.Add(Coords[i1].GetHashCode());
							}
						}
					}
				}
				sw.WriteEndObject("Coords");
			}

			sw.WriteEndObject(tag_name);
		}

		#endregion

		#region Deserialize Property

		/// <summary>
		/// Returns null when no matching object with fields is found. If the ClassID differs, an
		/// empty list is returned unfilled.
		/// </summary>
		public static clCoordinatesList Deserialize(string data, string tag_name, bool isStatic = false)
		{
			if (tag_name == "")
				tag_name = "clCoordinatesList";
			using (GStringReader sr = new GStringReader(data))
			{
				if (sr.RootObject != null)
				{
					ReadItem ri = sr.RootObject.ReadObject(tag_name);
					try
					{
						if (ri != null && ri.Fields != null && ri.Fields.Count > 0)
						{
							clCoordinatesList tempObj = new clCoordinatesList();
							Int64 classID = ri.ReadInt64("ClassID");
							if (classID == 7332668567901580854)
								tempObj.Deserialize(ri, isStatic);

							return tempObj;
						}
					}
					catch (Exception e)
					{
						throw e;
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
		/// Replaces Coords with a new empty list first, so a null reader or one without Coords
		/// yields an empty list, not null.
		/// </summary>
		public void Deserialize(ReadItem sr, bool isStatic = false)
		{
			Coords = new List<clCoordinates>();
			if (sr != null)
			{
				Int32 hashID = 0;
				Int64 staticID = 0;
				ReadItem riSC = null;

				// Both operands are evaluated because of the & operator. This list is added to
				// AllStaticObjects only when its ID is non-zero and not already a key there.
				if (sr.Exists("StaticObjectID") & isStatic)
				{
					clCoordinatesList_ObjectID = sr.ReadInt64("StaticObjectID");
					if (clCoordinatesList_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(clCoordinatesList_ObjectID))
						ClassCreator.AllStaticObjects[clCoordinatesList_ObjectID] = this;
				}

				#region Coords
				riSC = sr.ReadObject("Coords");
				if (riSC != null)//if managed to find subclass
				{
					Int32 count = riSC.ReadInt32("Count");
					// Pre-sizes the list with nulls. An index with no field, or with an unknown
					// static ID, stays null.
					Coords = new List<clCoordinates>(new clCoordinates[count]);
					for(int i1=0; i1<count; i1++)
					{
						if (riSC.Exists("Coords["+i1+"].ObjectID"))
						{
							staticID = riSC.ReadInt64("Coords["+i1+"].ObjectID");
							if (staticID != 0 && ClassCreator.StaticObjects.ContainsKey(staticID))
								Coords[i1] = (clCoordinates)ClassCreator.StaticObjects[staticID];
						}
						else if (riSC.Exists("Coords["+i1+"]") || riSC.Exists("Coords["+i1+"].Hash"))
						{
							hashID = riSC.ReadInt32("Coords["+i1+"].Hash");
							// Reuses an instance already read under this hash. Otherwise it
							// creates a new element, reads its nested block and registers the
							// element only after reading it.
							if (hashID != 0 && riSC.StringReader.Exists(hashID))
							{
								Coords[i1] = (clCoordinates)riSC.StringReader.Objects[hashID];
							}
							else
							{
								Coords[i1] = new clCoordinates();
								ReadItem riCF = riSC.ReadObject("Coords["+i1+"]");
								Coords[i1].Deserialize(riCF, isStatic);
								if (hashID != 0)
									riSC.StringReader.Objects[hashID] = Coords[i1];
							}
						}
					}
				}
				#endregion
			}
		}
		#endregion
	}
}
