/*
 * Writes a clScriptData into a FileStringSaver as a flat stream of FSItem records. Each object is
 * an 'O' opening record, then 'P' property records, then an 'E' closing record, and lists and
 * inlined referenced objects nest their own 'O'…'E' blocks inside it. A referenced object with a
 * nonzero object ID is written only as a StaticID. Any other referenced object is written out in
 * full the first time it is met and as a hash reference after that, using fs.ObjSet, which is
 * shared across the whole save. Load and LoadStr read a file back through a FileStringLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using LogicEngine;

namespace LogicEngine
{
public partial class clScriptData:ISerializeBin
{
	/// <summary>
	/// Writes this object as one 'O'…'E' block. objName and objID go into both the opening and
	/// closing records, so a reader can match the two. objHash is this object's own hash, and
	/// referencing records elsewhere point to it. key fills KeyValue and defaults to an empty
	/// string. This method does not add this object to fs.ObjSet; the caller does that before
	/// calling Save, as the nested calls below do for their children.
	/// </summary>
	public void Save(FileStringSaver fs,string objName,string objID,string objHash,string key = "")
	{
		{
			if((objID)!="")
			{
				fs.Write(new FSItem('O'){Name=objName,FieldType="Class",ClassID="01831EA9C855FBFE",FieldID=objID,KeyValue=key,Hash=objHash});
			}
			else
			{
				fs.Write(new FSItem('O'){Name=objName,KeyValue=key,Hash=objHash});
			}
			// Every single-object field below follows the same three cases. A nonzero object ID is
			// written as one 'P' record with a StaticID. An unseen object is written out in full
			// as its own nested block. An object already written in this save becomes a 'P' record
			// holding only its hash. For example, a Parent with BaseObject_ObjectID 42 produces
			// just StaticID "42" and is not recursed into.
			if(this.Parent!=null)
			{
				if(this.Parent.BaseObject_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Parent",ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="3EC31EA9E218175D",StaticID=this.Parent.BaseObject_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Parent.GetHashCode()))
					{
						// The hash is recorded before the recursive Save. If the Parent's graph
						// leads back to this same Parent, the inner call finds the hash and writes
						// a reference instead of recursing without end.
						fs.ObjSet.Add(this.Parent.GetHashCode());
						// GetHashCode is cast to uint so the written hash never has a minus sign;
						// for example, -1 becomes "4294967295". ObjSet keeps the signed int, but
						// every written Hash string uses this unsigned form, so inlined blocks and
						// later references match.
						this.Parent.Save(fs,"Parent","3EC31EA9E218175D",((uint)this.Parent.GetHashCode()).ToString());
					}
					else
					{
						// Only the hash is written here. A reader must resolve it against the Hash
						// of an 'O' record that appeared earlier in the same stream, so the order
						// of records matters.
						fs.Write(new FSItem('P'){Name="Parent",Hash=((uint)this.Parent.GetHashCode()).ToString(),ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="3EC31EA9E218175D"});
					}
				}
			}
			// Ability uses the same scheme, but its ID comes from clAbility_ObjectID. Each
			// referenced class is checked through its own ID property.
			if(this.Ability!=null)
			{
				if(this.Ability.clAbility_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Ability",ClassID="5B031EB0CA8C6532",FieldType="Class",FieldID="480323786FF78268",StaticID=this.Ability.clAbility_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Ability.GetHashCode()))
					{
						fs.ObjSet.Add(this.Ability.GetHashCode());
						this.Ability.Save(fs,"Ability","480323786FF78268",((uint)this.Ability.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Ability",Hash=((uint)this.Ability.GetHashCode()).ToString(),ClassID="5B031EB0CA8C6532",FieldType="Class",FieldID="480323786FF78268"});
					}
				}
			}
			if(this.AbilityItem!=null)
			{
				if(this.AbilityItem.clAbilityItem_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="AbilityItem",ClassID="3B59FE6DC544EA69",FieldType="Class",FieldID="67F07D7FE30E3967",StaticID=this.AbilityItem.clAbilityItem_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.AbilityItem.GetHashCode()))
					{
						fs.ObjSet.Add(this.AbilityItem.GetHashCode());
						this.AbilityItem.Save(fs,"AbilityItem","67F07D7FE30E3967",((uint)this.AbilityItem.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="AbilityItem",Hash=((uint)this.AbilityItem.GetHashCode()).ToString(),ClassID="3B59FE6DC544EA69",FieldType="Class",FieldID="67F07D7FE30E3967"});
					}
				}
			}
			// AbilityMod's ClassID and FieldID pair is what a reader uses to tell this block from
			// the other fields.
			if(this.AbilityMod!=null)
			{
				if(this.AbilityMod.clAbilityMod_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="AbilityMod",ClassID="63888B7DE80609E9",FieldType="Class",FieldID="72BA40182F0881DB",StaticID=this.AbilityMod.clAbilityMod_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.AbilityMod.GetHashCode()))
					{
						fs.ObjSet.Add(this.AbilityMod.GetHashCode());
						this.AbilityMod.Save(fs,"AbilityMod","72BA40182F0881DB",((uint)this.AbilityMod.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="AbilityMod",Hash=((uint)this.AbilityMod.GetHashCode()).ToString(),ClassID="63888B7DE80609E9",FieldType="Class",FieldID="72BA40182F0881DB"});
					}
				}
			}
			// A list is written as a nested block: an 'O' header, a Count record, one record per
			// element, and an 'E' record carrying the same FieldID. The header's ClassID names the
			// element class, because element records omit it.
			if(this.History!=null)
			{
				fs.Write(new FSItem('O'){Name="History",FieldID="63F1D40DCE048121",ListType="List",FieldType="Class",ClassID="2D8241F64EB42F67",Hash=((uint)this.History.GetHashCode()).ToString()});
				// Count includes null slots, so the number of element records always equals Count.
				// For example, [a, null, b] gives Count "3" and three records, the middle one with
				// Value "null".
				fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=this.History.Count.ToString()});
				for(int i=0;i<this.History.Count;i++)
				{
					if(this.History[i]!=null)
					{
						if(this.History[i].BaseObject_ObjectID!=0)
						{
							// Elements are named by index, as in "History[0]". The same three
							// cases apply to each element, checked against BaseObject_ObjectID.
							fs.Write(new FSItem('P'){Name="History["+i+"]",StaticID=this.History[i].BaseObject_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(this.History[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.History[i].GetHashCode());
								// Elements recurse with an empty objID, so their opening record
								// takes the short form without class or field IDs.
								this.History[i].Save(fs,"History["+i+"]", "",((uint)this.History[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P'){Name="History["+i+"]",Hash=((uint)this.History[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						// A null slot is still written, as the text "null", so that element
						// indexes keep their positions when read back.
						fs.Write(new FSItem('P'){Name="History["+i+"]",Value="null"});
					}
				}
				fs.Write(new FSItem('E'){Name="History",FieldID="63F1D40DCE048121"});
			}
			if(this.Quest!=null)
			{
				if(this.Quest.clQuest_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Quest",ClassID="38022CB4D9D41B38",FieldType="Class",FieldID="37C31EA9D09D98B6",StaticID=this.Quest.clQuest_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Quest.GetHashCode()))
					{
						fs.ObjSet.Add(this.Quest.GetHashCode());
						this.Quest.Save(fs,"Quest","37C31EA9D09D98B6",((uint)this.Quest.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Quest",Hash=((uint)this.Quest.GetHashCode()).ToString(),ClassID="38022CB4D9D41B38",FieldType="Class",FieldID="37C31EA9D09D98B6"});
					}
				}
			}
			if(this.Item!=null)
			{
				if(this.Item.clItem_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Item",ClassID="5A8232FE469AC6D7",FieldType="Class",FieldID="33033BB99E9C7B2D",StaticID=this.Item.clItem_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Item.GetHashCode()))
					{
						fs.ObjSet.Add(this.Item.GetHashCode());
						this.Item.Save(fs,"Item","33033BB99E9C7B2D",((uint)this.Item.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Item",Hash=((uint)this.Item.GetHashCode()).ToString(),ClassID="5A8232FE469AC6D7",FieldType="Class",FieldID="33033BB99E9C7B2D"});
					}
				}
			}
			// CharacterMain and CharacterSecond share one ClassID. Only their FieldIDs tell the
			// two apart, so those IDs must stay distinct.
			if(this.CharacterMain!=null)
			{
				if(this.CharacterMain.clCharacter_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="CharacterMain",ClassID="76022725F5247906",FieldType="Class",FieldID="5CC31EA9D6BE23C3",StaticID=this.CharacterMain.clCharacter_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.CharacterMain.GetHashCode()))
					{
						fs.ObjSet.Add(this.CharacterMain.GetHashCode());
						this.CharacterMain.Save(fs,"CharacterMain","5CC31EA9D6BE23C3",((uint)this.CharacterMain.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="CharacterMain",Hash=((uint)this.CharacterMain.GetHashCode()).ToString(),ClassID="76022725F5247906",FieldType="Class",FieldID="5CC31EA9D6BE23C3"});
					}
				}
			}
			if(this.CharacterSecond!=null)
			{
				if(this.CharacterSecond.clCharacter_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="CharacterSecond",ClassID="76022725F5247906",FieldType="Class",FieldID="17431EA9DB79DAD3",StaticID=this.CharacterSecond.clCharacter_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.CharacterSecond.GetHashCode()))
					{
						fs.ObjSet.Add(this.CharacterSecond.GetHashCode());
						this.CharacterSecond.Save(fs,"CharacterSecond","17431EA9DB79DAD3",((uint)this.CharacterSecond.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="CharacterSecond",Hash=((uint)this.CharacterSecond.GetHashCode()).ToString(),ClassID="76022725F5247906",FieldType="Class",FieldID="17431EA9DB79DAD3"});
					}
				}
			}
			if(this.Spell!=null)
			{
				if(this.Spell.clSpell_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Spell",ClassID="1B0304A806C0925D",FieldType="Class",FieldID="3AAEA595E5054A66",StaticID=this.Spell.clSpell_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Spell.GetHashCode()))
					{
						fs.ObjSet.Add(this.Spell.GetHashCode());
						this.Spell.Save(fs,"Spell","3AAEA595E5054A66",((uint)this.Spell.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Spell",Hash=((uint)this.Spell.GetHashCode()).ToString(),ClassID="1B0304A806C0925D",FieldType="Class",FieldID="3AAEA595E5054A66"});
					}
				}
			}
			if(this.SpellData!=null)
			{
				if(this.SpellData.clSpellData_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="SpellData",ClassID="2B01CA082701E106",FieldType="Class",FieldID="5A252D27DCAFE642",StaticID=this.SpellData.clSpellData_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.SpellData.GetHashCode()))
					{
						fs.ObjSet.Add(this.SpellData.GetHashCode());
						this.SpellData.Save(fs,"SpellData","5A252D27DCAFE642",((uint)this.SpellData.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="SpellData",Hash=((uint)this.SpellData.GetHashCode()).ToString(),ClassID="2B01CA082701E106",FieldType="Class",FieldID="5A252D27DCAFE642"});
					}
				}
			}
			// Object, Target and Caster all reference the class used by Parent and History, and
			// each is checked by BaseObject_ObjectID.
			if(this.Object!=null)
			{
				if(this.Object.BaseObject_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Object",ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="14C3243B4B64E290",StaticID=this.Object.BaseObject_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Object.GetHashCode()))
					{
						fs.ObjSet.Add(this.Object.GetHashCode());
						this.Object.Save(fs,"Object","14C3243B4B64E290",((uint)this.Object.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Object",Hash=((uint)this.Object.GetHashCode()).ToString(),ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="14C3243B4B64E290"});
					}
				}
			}
			if(this.Target!=null)
			{
				if(this.Target.BaseObject_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Target",ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="5B5B63ACC909B3D8",StaticID=this.Target.BaseObject_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Target.GetHashCode()))
					{
						fs.ObjSet.Add(this.Target.GetHashCode());
						this.Target.Save(fs,"Target","5B5B63ACC909B3D8",((uint)this.Target.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Target",Hash=((uint)this.Target.GetHashCode()).ToString(),ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="5B5B63ACC909B3D8"});
					}
				}
			}
			// Targets follows the same list layout as History. An element already written, for
			// example as Target above, becomes a hash-only record here instead of a second copy.
			if(this.Targets!=null)
			{
				fs.Write(new FSItem('O'){Name="Targets",FieldID="525B805CC804BDB2",ListType="List",FieldType="Class",ClassID="2D8241F64EB42F67",Hash=((uint)this.Targets.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=this.Targets.Count.ToString()});
				for(int i=0;i<this.Targets.Count;i++)
				{
					if(this.Targets[i]!=null)
					{
						if(this.Targets[i].BaseObject_ObjectID!=0)
						{
							fs.Write(new FSItem('P'){Name="Targets["+i+"]",StaticID=this.Targets[i].BaseObject_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(this.Targets[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Targets[i].GetHashCode());
								this.Targets[i].Save(fs,"Targets["+i+"]", "",((uint)this.Targets[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P'){Name="Targets["+i+"]",Hash=((uint)this.Targets[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Targets["+i+"]",Value="null"});
					}
				}
				fs.Write(new FSItem('E'){Name="Targets",FieldID="525B805CC804BDB2"});
			}
			if(this.Caster!=null)
			{
				if(this.Caster.BaseObject_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Caster",ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="3FB6A64D2808B286",StaticID=this.Caster.BaseObject_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Caster.GetHashCode()))
					{
						fs.ObjSet.Add(this.Caster.GetHashCode());
						this.Caster.Save(fs,"Caster","3FB6A64D2808B286",((uint)this.Caster.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Caster",Hash=((uint)this.Caster.GetHashCode()).ToString(),ClassID="2D8241F64EB42F67",FieldType="Class",FieldID="3FB6A64D2808B286"});
					}
				}
			}
			// The Inventory list holds items, so its header's ClassID is the Item class and each
			// element is checked by clItem_ObjectID rather than BaseObject_ObjectID.
			if(this.Inventory!=null)
			{
				fs.Write(new FSItem('O'){Name="Inventory",FieldID="63B8DCA976089546",ListType="List",FieldType="Class",ClassID="5A8232FE469AC6D7",Hash=((uint)this.Inventory.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=this.Inventory.Count.ToString()});
				for(int i=0;i<this.Inventory.Count;i++)
				{
					if(this.Inventory[i]!=null)
					{
						if(this.Inventory[i].clItem_ObjectID!=0)
						{
							fs.Write(new FSItem('P'){Name="Inventory["+i+"]",StaticID=this.Inventory[i].clItem_ObjectID.ToString()});
						}
						else
						{
							if(!fs.ObjSet.Contains(this.Inventory[i].GetHashCode()))
							{
								fs.ObjSet.Add(this.Inventory[i].GetHashCode());
								this.Inventory[i].Save(fs,"Inventory["+i+"]", "",((uint)this.Inventory[i].GetHashCode()).ToString());
							}
							else
							{
								fs.Write(new FSItem('P'){Name="Inventory["+i+"]",Hash=((uint)this.Inventory[i].GetHashCode()).ToString()});
							}
						}
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Inventory["+i+"]",Value="null"});
					}
				}
				fs.Write(new FSItem('E'){Name="Inventory",FieldID="63B8DCA976089546"});
			}
			if(this.Location!=null)
			{
				if(this.Location.clLocation_ObjectID!=0)
				{
					fs.Write(new FSItem('P'){Name="Location",ClassID="724232FE4F1345B8",FieldType="Class",FieldID="4F8BD5715B067736",StaticID=this.Location.clLocation_ObjectID.ToString()});
				}
				else
				{
					if(!fs.ObjSet.Contains(this.Location.GetHashCode()))
					{
						fs.ObjSet.Add(this.Location.GetHashCode());
						this.Location.Save(fs,"Location","4F8BD5715B067736",((uint)this.Location.GetHashCode()).ToString());
					}
					else
					{
						fs.Write(new FSItem('P'){Name="Location",Hash=((uint)this.Location.GetHashCode()).ToString(),ClassID="724232FE4F1345B8",FieldType="Class",FieldID="4F8BD5715B067736"});
					}
				}
			}
			if(this.ScriptCommands!=null)
			{
				// FieldType is "None" here. The elements are written as values, not objects, so
				// they are never recursed into or recorded in ObjSet.
				fs.Write(new FSItem('O'){Name="ScriptCommands",FieldID="0843243AA9EA2B52",ListType="List",FieldType="None",ClassID="27C3243A52BCA865",Hash=((uint)this.ScriptCommands.GetHashCode()).ToString()});
				fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=this.ScriptCommands.Count.ToString()});
				for (int i=0;i<this.ScriptCommands.Count;i++)
				{
					// Each command is stored as its ToString text, and a reader must parse that
					// text back. A null element here would throw rather than be written as "null".
					fs.Write(new FSItem('P'){Name="ScriptCommands["+i+"]",Value=this.ScriptCommands[i].ToString()});
				}
				fs.Write(new FSItem('E'){Name="ScriptCommands",FieldID="0843243AA9EA2B52"});
			}
			// Zero ints are skipped entirely, so an absent record must be read as 0. A value of 0
			// and a value never set produce the same output.
			if(this.Value!=0)
			{
				fs.Write(new FSItem('P'){Name="Value",FieldType="Int",FieldID="2243395F721C9CD7",Value=this.Value.ToString()});
			}
			if(this.Bonus!=0)
			{
				fs.Write(new FSItem('P'){Name="Bonus",FieldType="Int",FieldID="3243395F742E31AA",Value=this.Bonus.ToString()});
			}
			if(this.Percent!=0)
			{
				fs.Write(new FSItem('P'){Name="Percent",FieldType="Int",FieldID="5A649C5607070237",Value=this.Percent.ToString()});
			}
			if(this.DangerLevel!=0)
			{
				fs.Write(new FSItem('P'){Name="DangerLevel",FieldType="Int",FieldID="7762EA567B09AD2B",Value=this.DangerLevel.ToString()});
			}
			// Only true is written for a bool; false is left out, just as zero ints are.
			if(this.Flag)
			{
				fs.Write(new FSItem('P'){Name="Flag",FieldType="Bool",FieldID="4AB6A0CD2F078A97",Value=this.Flag.ToString()});
			}
			if(this.BlockActionFlag)
			{
				fs.Write(new FSItem('P'){Name="BlockActionFlag",FieldType="Bool",FieldID="4362EC893809B0C1",Value=this.BlockActionFlag.ToString()});
			}
			// The closing record repeats the name and objID from the opening record, which closes
			// this object's nesting level. Without it, every record that followed would be read as
			// part of this object.
			fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
		}
	}

	/// <summary>
	/// loads object from indexed binary file(*.bin)
	/// </summary>
	public  void Load(string fileName,ProgressCalc prg = null)
	{
		// A missing file is ignored without any error, and the object keeps its current state.
		if (File.Exists(fileName))
		{
			// The whole file is read into memory at once, and the loader works on the bytes.
			// LoadStr instead passes the file name to the loader.
			byte[] byteArray = File.ReadAllBytes(fileName);
			// prg may be null and is passed on unchanged. The using block disposes the loader once
			// reading ends, even if reading throws.
			using (FileStringLoader fs=new FileStringLoader(byteArray,prg))
			{
				Load(fs);
			}
		}
	}

	/// <summary>
	/// loads object from binary file (*.bin)
	/// </summary>
	public  void LoadStr(string fileName,ProgressCalc prg = null)
	{
		if (File.Exists(fileName))
		{
			// This matches Load except that the loader opens the file itself by name.
			using (FileStringLoader fs = new FileStringLoader(fileName,prg))
			{
				Load(fs);
			}
		}
	}

}
}
