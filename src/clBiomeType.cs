/*
 * Holds the data of one biome type: tagged name and text, a set of integer tuning values, a Unique
 * flag, an image reference and two lists of ability items, with persistence supplied by the other
 * partial files. Name and Text are looked up in TagValues by their tag IDs on every read, and an
 * optional per-instance hook can rewrite the result. Both instance constructors run the
 * parameterless one, so the static OnObjectCreated callback fires for new objects, clones and
 * objects built by the deserializers alike. Copying comes in two strengths: CopyFrom shares list
 * instances with the source, while the copy constructor and Clone rebuild the lists and give the
 * copy a fresh ID.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
public partial class clBiomeType : BaseObject, ISerializeBin
{
	public override string ToString()
	{
		// Returns the fixed placeholder only when Name is null; an empty string is returned as it
		// is.
		return this.Name != null ? this.Name : "*No biome name*";
	}

	public override string EditorObjectName { get; set; }

	/// <summary>
	/// Optional hook: when set, Name returns hook(this, raw tag value) instead of the raw value, so
	/// callers can post-process the text per instance.
	/// </summary>
	public DOnGetTagValue<clBiomeType> OnGetTag_Name = null;
	public long Name_TagID = 1910235175974762247;
	/// <summary>
	/// Resolved on every read and not cached, so a change to TagValues or to Name_TagID shows up at
	/// once; there is no setter, so change the tag ID instead.
	/// </summary>
	public string Name { get { if (OnGetTag_Name == null) return TagValues.GetValue(Name_TagID); else return OnGetTag_Name(this, TagValues.GetValue(Name_TagID)); } }
	
	
	public DOnGetTagValue<clBiomeType> OnGetTag_Text = null;
	public long Text_TagID = 5441057286445844779;
	/// <summary>
	/// Same lookup-then-hook scheme as Name, keyed by Text_TagID.
	/// </summary>
	public string Text { get { if (OnGetTag_Text == null) return TagValues.GetValue(Text_TagID); else return OnGetTag_Text(this, TagValues.GetValue(Text_TagID)); } }
	
	
	/// <summary>
	/// Raised from the parameterless constructor, so it also fires for copies, which chain to it,
	/// before any field has been copied; handlers see the object with default field values.
	/// </summary>
	public static System.Action<clBiomeType> OnObjectCreated;
	/// <summary>
	/// Nonzero marks this instance as a shared static object. Deserialize sets it from
	/// StaticObjectID when isStatic is true, and the copy constructor does not copy it, so a clone
	/// starts non-static.
	/// </summary>
	public long clBiomeType_ObjectID;
	public override long Static_ObjectID {get { return clBiomeType_ObjectID; } } 

	public int Priority = 0;
	
	public int EmpireGen = 0;
	
	public int WildGen = 0;
	
	public int DistortedGen = 0;
	
	public int MoveCost = 0;
	
	public int GatherRadius = 0;
	
	public int ScoutingBonus = 0;
	
	public int HideLevel = 0;
	
	public bool Unique = false;
	
	/// <summary>
	/// Starts as an empty list, not null, and the save code keeps the two apart: a null list writes
	/// nothing or -1, while an empty one writes a header with Count 0.
	/// </summary>
	public List<clAbilityItem> PredictableEvents = new List<clAbilityItem>();
	
	public string Image;

	public clBiomeType()
	{
		if (OnObjectCreated != null) OnObjectCreated(this);
	}

	public override void GetFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetFieldList(list, false);
	}

	public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
	{
		base.GetAbilityFieldList(list, goInDeep);
	}


	~clBiomeType()
	{
	}

	/// <summary>
	/// Shallow copy: both lists are assigned by reference, so afterwards the two objects share the
	/// same list instances and edits made through one are seen by the other. The ID is copied too,
	/// so both carry the same ID. A null argument leaves this object unchanged.
	/// </summary>
	public void CopyFrom(clBiomeType obj)
	{
		if (obj == null) return;
		
		ID = obj.ID;
		
		AbItems = obj.AbItems;
		
		Priority = obj.Priority;
		
		EmpireGen = obj.EmpireGen;
		
		WildGen = obj.WildGen;
		
		DistortedGen = obj.DistortedGen;
		
		MoveCost = obj.MoveCost;
		
		GatherRadius = obj.GatherRadius;
		
		ScoutingBonus = obj.ScoutingBonus;
		
		HideLevel = obj.HideLevel;
		
		Unique = obj.Unique;
		
		Image = obj.Image;
		
		PredictableEvents = obj.PredictableEvents;
		
	}

	/// <summary>
	/// Deeper copy used by Clone. The parameterless constructor runs first, then the copy gets a
	/// new ID from Uin.NewUIN instead of the source's. A null source returns straight after that
	/// constructor, with no field copied and no new ID assigned.
	/// </summary>
	public clBiomeType(clBiomeType obj) : this()
	{
		if (obj == null) return;
		
		ID = Uin.NewUIN;
		
		
		if (obj.AbItems != null)
		{
			AbItems = new System.Collections.Generic.List<clAbilityItem>();
			for(int i=0; i<obj.AbItems.Count; i++)
			{
				if (obj.AbItems[i] != null)
				{
					// Elements whose Static_ObjectID is a key in ClassCreator.StaticObjects are
					// shared by reference; every other element is copied with the clAbilityItem
					// copy constructor, and null slots are kept so indices line up. Example:
					// [static S, plain P, null] becomes [S, copy of P, null].
					if (ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID))
						AbItems.Add(obj.AbItems[i]);
					else
						AbItems.Add(new clAbilityItem(obj.AbItems[i]));
				}
				else
					AbItems.Add(null);
			}
		}
		else
			AbItems = null;
		
		Name_TagID = obj.Name_TagID;
		
		Text_TagID = obj.Text_TagID;
		
		Priority = obj.Priority;
		
		EmpireGen = obj.EmpireGen;
		
		WildGen = obj.WildGen;
		
		DistortedGen = obj.DistortedGen;
		
		MoveCost = obj.MoveCost;
		
		GatherRadius = obj.GatherRadius;
		
		ScoutingBonus = obj.ScoutingBonus;
		
		HideLevel = obj.HideLevel;
		
		Unique = obj.Unique;
		
		Image = obj.Image;
		
		// Same element rule as AbItems; a null source list stays null rather than becoming empty.
		if (obj.PredictableEvents != null)
		{
			PredictableEvents = new System.Collections.Generic.List<clAbilityItem>();
			for(int i=0; i<obj.PredictableEvents.Count; i++)
			{
				if (obj.PredictableEvents[i] != null)
				{
					if (ClassCreator.StaticObjects.ContainsKey(obj.PredictableEvents[i].Static_ObjectID))
						PredictableEvents.Add(obj.PredictableEvents[i]);
					else
						PredictableEvents.Add(new clAbilityItem(obj.PredictableEvents[i]));
				}
				else
					PredictableEvents.Add(null);
			}
		}
		else
			PredictableEvents = null;
		
	}

	/// <summary>
	/// Resets the numbers and Unique to their declared defaults and empties PredictableEvents in
	/// place, keeping the same list instance, so an object sharing that list through CopyFrom sees
	/// it emptied too. The base then clears its own state.
	/// </summary>
	public override void Clear()
	{
		Priority = 0;
		EmpireGen = 0;
		WildGen = 0;
		DistortedGen = 0;
		MoveCost = 0;
		GatherRadius = 0;
		ScoutingBonus = 0;
		HideLevel = 0;
		Unique = false;
		if (PredictableEvents != null) { PredictableEvents.Clear();  }
		base.Clear();
	}

	/// <summary>
	/// Goes through the copy constructor, so the clone has a fresh ID and its own copies of the
	/// non-static list elements.
	/// </summary>
	public clBiomeType Clone()
	{
		return new clBiomeType(this);
	}
}
}
