namespace LogicEngine
{
using System.Collections.Generic;

public partial class clCharacter : BaseObject
                         , ISerializeBin
                         , ILoggable
{
 /// <summary>
 /// Writes this character as one tagged object: the class id, then every field in a fixed order. A
 /// linked object is written as a stored ObjectID when it has one; otherwise its hash code is
 /// written and its body is written only the first time that hash turns up in sw.ObjSet. Several
 /// characters written through one writer therefore share the body of each linked object.
 /// </summary>
 public override void Serialize (GStringWriter sw, string tag_name)
 {

  // An empty tag falls back to the class name. Deserialize applies the same rule, so both sides
  // agree when either is called with "".
  if (tag_name == "" ) tag_name ="clCharacter";
  // A writer made here is local to this call, and the text it collects is not returned to the
  // caller.
  if (sw == null ) sw = new GStringWriter();
  sw.WriteObject (tag_name);
  // Deserialize checks this exact constant before it fills any fields. If the value changes here,
  // it must change there in the same edit, or stored characters stop loading.
  sw.WriteField ("ClassID",8503402090408999174L );
  sw.WriteField ("ID",ID );

  // A null list writes nothing at all, not even an empty AbItems block. An empty list writes a
  // block with Count 0.
  if (this.AbItems != null)
  {
    sw.WriteObject ("AbItems" );
    sw.WriteField ("Count",this.AbItems .Count );
    for (int i = 0; i < this.AbItems .Count ; i ++)
    {
      // A null entry writes no field for its index, yet it is still counted in Count. For example,
      // three entries with index 1 null produce entries 0 and 2 under Count 3.
      if (this.AbItems [i ] != null)
      {
      // An ObjectID of 0 means the object has no stored id, so it falls through to the hash path.
      if (this.AbItems [i ].clAbilityItem_ObjectID != 0)
      sw.WriteField ("AbItems["+ i+"].ObjectID",this.AbItems [i ].clAbilityItem_ObjectID );
      else
      {
       // The hash field is written before the body, so a later reference by hash always points to
       // a body that appeared earlier in the stream.
       sw.WriteField ("AbItems["+ i+"].Hash",this.AbItems [i ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.AbItems [i ].GetHashCode() ))
       {
        // The body is written before its hash is added to ObjSet. Quest, whose group leads back to
        // this character, adds the hash first instead.
        this.AbItems [i ].Serialize (sw,"AbItems["+ i+"]" );
        // From here on, any other field holding an object with the same hash code gets only the
        // Hash field.
        sw.ObjSet.Add (this.AbItems [i ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("AbItems" );
  }

  if (this.Activity != null)
  {
  if (this.Activity.clTaskType_ObjectID != 0)
  sw.WriteField ("Activity.ObjectID",this.Activity.clTaskType_ObjectID );
  else
  {
   sw.WriteField ("Activity.Hash",this.Activity.GetHashCode() );
   if (!sw.ObjSet.Contains (this.Activity.GetHashCode() ))
   {
    this.Activity.Serialize (sw,"Activity" );
    sw.ObjSet.Add (this.Activity.GetHashCode() );
   }
  }
  }

  if (this.Books != null)
  {
    sw.WriteObject ("Books" );
    sw.WriteField ("Count",this.Books .Count );
    // A dictionary has no index, so i1 numbers the pairs in enumeration order to build the
    // Books[n] keys.
    int i1 = 0;
    foreach(System.Collections.Generic.KeyValuePair<long ,int > item in this.Books )
    {
     sw.WriteField ("Books["+ i1+"].Key",item.Key  );
     sw.WriteField ("Books["+ i1+"].Value",item.Value  );
     i1++;
    }
    sw.WriteEndObject ("Books" );
  }
  sw.WriteField ("ChatInterval",ChatInterval );

  if (this.Comments != null)
  {
    sw.WriteObject ("Comments" );
    sw.WriteField ("Count",this.Comments .Count );
    for (int i2 = 0; i2 < this.Comments .Count ; i2 ++)
    {
      if (this.Comments [i2 ] != null)
      {
      if (this.Comments [i2 ].clFlavourText_ObjectID != 0)
      sw.WriteField ("Comments["+ i2+"].ObjectID",this.Comments [i2 ].clFlavourText_ObjectID );
      else
      {
       sw.WriteField ("Comments["+ i2+"].Hash",this.Comments [i2 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Comments [i2 ].GetHashCode() ))
       {
        this.Comments [i2 ].Serialize (sw,"Comments["+ i2+"]" );
        sw.ObjSet.Add (this.Comments [i2 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Comments" );
  }

  if (this.Conditions != null)
  {
    sw.WriteObject ("Conditions" );
    sw.WriteField ("Count",this.Conditions .Count );
    for (int i3 = 0; i3 < this.Conditions .Count ; i3 ++)
    {
      if (this.Conditions [i3 ] != null)
      {
      if (this.Conditions [i3 ].clCondition_ObjectID != 0)
      sw.WriteField ("Conditions["+ i3+"].ObjectID",this.Conditions [i3 ].clCondition_ObjectID );
      else
      {
       sw.WriteField ("Conditions["+ i3+"].Hash",this.Conditions [i3 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Conditions [i3 ].GetHashCode() ))
       {
        this.Conditions [i3 ].Serialize (sw,"Conditions["+ i3+"]" );
        sw.ObjSet.Add (this.Conditions [i3 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Conditions" );
  }

  if (this.Crafts != null)
  {
    sw.WriteObject ("Crafts" );
    sw.WriteField ("Count",this.Crafts .Count );
    int i4 = 0;
    foreach(System.Collections.Generic.KeyValuePair<long ,clCraft > item in this.Crafts )
    {
     // Keys here are written as strings, whereas Books keys are written as numbers.
     sw.WriteField ("Crafts["+ i4+"].Key",item.Key .ToString() );
      // A null value still writes its Key field but no ObjectID or Hash field.
      if (item.Value != null)
      {
      if (item.Value.clCraft_ObjectID != 0)
      sw.WriteField ("Crafts["+ i4+"].ObjectID",item.Value.clCraft_ObjectID );
      else
      {
       sw.WriteField ("Crafts["+ i4+"].Hash",item.Value.GetHashCode() );
       if (!sw.ObjSet.Contains (item.Value.GetHashCode() ))
       {
        item.Value.Serialize (sw,"Crafts["+ i4+"]" );
        sw.ObjSet.Add (item.Value.GetHashCode() );
       }
      }
      }
     i4++;
    }
    sw.WriteEndObject ("Crafts" );
  }

  if (this.Dress != null)
  {
  if (this.Dress.clItem_ObjectID != 0)
  sw.WriteField ("Dress.ObjectID",this.Dress.clItem_ObjectID );
  else
  {
   sw.WriteField ("Dress.Hash",this.Dress.GetHashCode() );
   if (!sw.ObjSet.Contains (this.Dress.GetHashCode() ))
   {
    this.Dress.Serialize (sw,"Dress" );
    sw.ObjSet.Add (this.Dress.GetHashCode() );
   }
  }
  }
  sw.WriteField ("Energy",Energy );

  if (this.Equipment != null)
  {
    sw.WriteObject ("Equipment" );
    sw.WriteField ("Count",this.Equipment .Count );
    int i5 = 0;
    foreach(System.Collections.Generic.KeyValuePair<long ,clItem > item in this.Equipment )
    {
     sw.WriteField ("Equipment["+ i5+"].Key",item.Key .ToString() );
      if (item.Value != null)
      {
      if (item.Value.clItem_ObjectID != 0)
      sw.WriteField ("Equipment["+ i5+"].ObjectID",item.Value.clItem_ObjectID );
      else
      {
       sw.WriteField ("Equipment["+ i5+"].Hash",item.Value.GetHashCode() );
       if (!sw.ObjSet.Contains (item.Value.GetHashCode() ))
       {
        item.Value.Serialize (sw,"Equipment["+ i5+"]" );
        sw.ObjSet.Add (item.Value.GetHashCode() );
       }
      }
      }
     i5++;
    }
    sw.WriteEndObject ("Equipment" );
  }

  if (this.Face != null)
  {
  if (this.Face.clFace_ObjectID != 0)
  sw.WriteField ("Face.ObjectID",this.Face.clFace_ObjectID );
  else
  {
   sw.WriteField ("Face.Hash",this.Face.GetHashCode() );
   if (!sw.ObjSet.Contains (this.Face.GetHashCode() ))
   {
    this.Face.Serialize (sw,"Face" );
    sw.ObjSet.Add (this.Face.GetHashCode() );
   }
  }
  }

  if (this.Gender != null)
  {
  if (this.Gender.clGender_ObjectID != 0)
  sw.WriteField ("Gender.ObjectID",this.Gender.clGender_ObjectID );
  else
  {
   sw.WriteField ("Gender.Hash",this.Gender.GetHashCode() );
   if (!sw.ObjSet.Contains (this.Gender.GetHashCode() ))
   {
    this.Gender.Serialize (sw,"Gender" );
    sw.ObjSet.Add (this.Gender.GetHashCode() );
   }
  }
  }
  // The third argument is given only for HasRoom. It is presumably the default value, but
  // WriteField is not shown.
  sw.WriteField ("HasRoom",HasRoom ,false);
  // The None status is never written. Reading must treat a missing HealingStatus as None.
  if (this.HealingStatus != eHealingStatus.None) sw.WriteField ("HealingStatus",this.HealingStatus.ToString() );

  if (this.HealthHistory != null)
  {
    sw.WriteObject ("HealthHistory" );
    sw.WriteField ("Count",this.HealthHistory .Count );
    for (int i6 = 0; i6 < this.HealthHistory .Count ; i6 ++)
    {
      if (this.HealthHistory [i6 ] != null)
      {
      if (this.HealthHistory [i6 ].clHealthItem_ObjectID != 0)
      sw.WriteField ("HealthHistory["+ i6+"].ObjectID",this.HealthHistory [i6 ].clHealthItem_ObjectID );
      else
      {
       sw.WriteField ("HealthHistory["+ i6+"].Hash",this.HealthHistory [i6 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.HealthHistory [i6 ].GetHashCode() ))
       {
        this.HealthHistory [i6 ].Serialize (sw,"HealthHistory["+ i6+"]" );
        sw.ObjSet.Add (this.HealthHistory [i6 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("HealthHistory" );
  }

  if (this.History != null)
  {
    sw.WriteObject ("History" );
    sw.WriteField ("Count",this.History .Count );
    for (int i7 = 0; i7 < this.History .Count ; i7 ++)
    {
      if (this.History [i7 ] != null)
      {
      if (this.History [i7 ].clCharacterHistory_ObjectID != 0)
      sw.WriteField ("History["+ i7+"].ObjectID",this.History [i7 ].clCharacterHistory_ObjectID );
      else
      {
       sw.WriteField ("History["+ i7+"].Hash",this.History [i7 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.History [i7 ].GetHashCode() ))
       {
        this.History [i7 ].Serialize (sw,"History["+ i7+"]" );
        sw.ObjSet.Add (this.History [i7 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("History" );
  }

  if (this.HomeLocation != null)
  {
  if (this.HomeLocation.clLocation_ObjectID != 0)
  sw.WriteField ("HomeLocation.ObjectID",this.HomeLocation.clLocation_ObjectID );
  else
  {
   sw.WriteField ("HomeLocation.Hash",this.HomeLocation.GetHashCode() );
   if (!sw.ObjSet.Contains (this.HomeLocation.GetHashCode() ))
   {
    this.HomeLocation.Serialize (sw,"HomeLocation" );
    sw.ObjSet.Add (this.HomeLocation.GetHashCode() );
   }
  }
  }
  // Plain value fields are written unconditionally, between the linked-object blocks, in name
  // order.
  sw.WriteField ("HP",HP );
  sw.WriteField ("Hunger",Hunger );

  if (this.ItemEffects != null)
  {
    sw.WriteObject ("ItemEffects" );
    sw.WriteField ("Count",this.ItemEffects .Count );
    for (int i8 = 0; i8 < this.ItemEffects .Count ; i8 ++)
    {
      if (this.ItemEffects [i8 ] != null)
      {
      if (this.ItemEffects [i8 ].clItemEffect_ObjectID != 0)
      sw.WriteField ("ItemEffects["+ i8+"].ObjectID",this.ItemEffects [i8 ].clItemEffect_ObjectID );
      else
      {
       sw.WriteField ("ItemEffects["+ i8+"].Hash",this.ItemEffects [i8 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.ItemEffects [i8 ].GetHashCode() ))
       {
        this.ItemEffects [i8 ].Serialize (sw,"ItemEffects["+ i8+"]" );
        sw.ObjSet.Add (this.ItemEffects [i8 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("ItemEffects" );
  }

  if (this.Items != null)
  {
    sw.WriteObject ("Items" );
    sw.WriteField ("Count",this.Items .Count );
    for (int i9 = 0; i9 < this.Items .Count ; i9 ++)
    {
      if (this.Items [i9 ] != null)
      {
      if (this.Items [i9 ].clItem_ObjectID != 0)
      sw.WriteField ("Items["+ i9+"].ObjectID",this.Items [i9 ].clItem_ObjectID );
      else
      {
       sw.WriteField ("Items["+ i9+"].Hash",this.Items [i9 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Items [i9 ].GetHashCode() ))
       {
        this.Items [i9 ].Serialize (sw,"Items["+ i9+"]" );
        sw.ObjSet.Add (this.Items [i9 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Items" );
  }

  if (this.KnownSpells != null)
  {
    sw.WriteObject ("KnownSpells" );
    sw.WriteField ("Count",this.KnownSpells .Count );
    for (int i10 = 0; i10 < this.KnownSpells .Count ; i10 ++)
    {
      if (this.KnownSpells [i10 ] != null)
      {
      if (this.KnownSpells [i10 ].clSpell_ObjectID != 0)
      sw.WriteField ("KnownSpells["+ i10+"].ObjectID",this.KnownSpells [i10 ].clSpell_ObjectID );
      else
      {
       sw.WriteField ("KnownSpells["+ i10+"].Hash",this.KnownSpells [i10 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.KnownSpells [i10 ].GetHashCode() ))
       {
        this.KnownSpells [i10 ].Serialize (sw,"KnownSpells["+ i10+"]" );
        sw.ObjSet.Add (this.KnownSpells [i10 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("KnownSpells" );
  }
  sw.WriteField ("MaxEnergy",MaxEnergy );
  sw.WriteField ("Name",Name );
  sw.WriteField ("NickName",NickName );

  if (this.Origin != null)
  {
    sw.WriteObject ("Origin" );
    sw.WriteField ("Count",this.Origin .Count );
    for (int i11 = 0; i11 < this.Origin .Count ; i11 ++)
    {
      if (this.Origin [i11 ] != null)
      {
      if (this.Origin [i11 ].clOrigin_ObjectID != 0)
      sw.WriteField ("Origin["+ i11+"].ObjectID",this.Origin [i11 ].clOrigin_ObjectID );
      else
      {
       sw.WriteField ("Origin["+ i11+"].Hash",this.Origin [i11 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Origin [i11 ].GetHashCode() ))
       {
        this.Origin [i11 ].Serialize (sw,"Origin["+ i11+"]" );
        sw.ObjSet.Add (this.Origin [i11 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Origin" );
  }

  if (this.Perks != null)
  {
    sw.WriteObject ("Perks" );
    sw.WriteField ("Count",this.Perks .Count );
    for (int i12 = 0; i12 < this.Perks .Count ; i12 ++)
    {
      if (this.Perks [i12 ] != null)
      {
      if (this.Perks [i12 ].clPerk_ObjectID != 0)
      sw.WriteField ("Perks["+ i12+"].ObjectID",this.Perks [i12 ].clPerk_ObjectID );
      else
      {
       sw.WriteField ("Perks["+ i12+"].Hash",this.Perks [i12 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Perks [i12 ].GetHashCode() ))
       {
        this.Perks [i12 ].Serialize (sw,"Perks["+ i12+"]" );
        sw.ObjSet.Add (this.Perks [i12 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Perks" );
  }

  if (this.Quest != null)
  {
  if (this.Quest.clQuest_ObjectID != 0)
  sw.WriteField ("Quest.ObjectID",this.Quest.clQuest_ObjectID );
  else
  {
   sw.WriteField ("Quest.Hash",this.Quest.GetHashCode() );
   if (!sw.ObjSet.Contains (this.Quest.GetHashCode() ))
   {
    sw.ObjSet.Add (this.Quest.GetHashCode() );
    this.Quest.Serialize (sw,"Quest" );
   }
  }
  }

  if (this.Relations != null)
  {
    sw.WriteObject ("Relations" );
    sw.WriteField ("Count",this.Relations .Count );
    for (int i13 = 0; i13 < this.Relations .Count ; i13 ++)
    {
      if (this.Relations [i13 ] != null)
      {
      if (this.Relations [i13 ].clRelation_ObjectID != 0)
      sw.WriteField ("Relations["+ i13+"].ObjectID",this.Relations [i13 ].clRelation_ObjectID );
      else
      {
       sw.WriteField ("Relations["+ i13+"].Hash",this.Relations [i13 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Relations [i13 ].GetHashCode() ))
       {
        this.Relations [i13 ].Serialize (sw,"Relations["+ i13+"]" );
        sw.ObjSet.Add (this.Relations [i13 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Relations" );
  }

  if (this.Skills != null)
  {
    sw.WriteObject ("Skills" );
    sw.WriteField ("Count",this.Skills .Count );
    for (int i14 = 0; i14 < this.Skills .Count ; i14 ++)
    {
      if (this.Skills [i14 ] != null)
      {
      if (this.Skills [i14 ].clSkill_ObjectID != 0)
      sw.WriteField ("Skills["+ i14+"].ObjectID",this.Skills [i14 ].clSkill_ObjectID );
      else
      {
       sw.WriteField ("Skills["+ i14+"].Hash",this.Skills [i14 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Skills [i14 ].GetHashCode() ))
       {
        this.Skills [i14 ].Serialize (sw,"Skills["+ i14+"]" );
        sw.ObjSet.Add (this.Skills [i14 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Skills" );
  }
  sw.WriteField ("SleepTime",SleepTime );
  sw.WriteField ("SleepWish",SleepWish );

  if (this.Spells != null)
  {
    sw.WriteObject ("Spells" );
    sw.WriteField ("Count",this.Spells .Count );
    for (int i15 = 0; i15 < this.Spells .Count ; i15 ++)
    {
      if (this.Spells [i15 ] != null)
      {
      if (this.Spells [i15 ].clSpellData_ObjectID != 0)
      sw.WriteField ("Spells["+ i15+"].ObjectID",this.Spells [i15 ].clSpellData_ObjectID );
      else
      {
       sw.WriteField ("Spells["+ i15+"].Hash",this.Spells [i15 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Spells [i15 ].GetHashCode() ))
       {
        this.Spells [i15 ].Serialize (sw,"Spells["+ i15+"]" );
        sw.ObjSet.Add (this.Spells [i15 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Spells" );
  }
  sw.WriteField ("Stamina",Stamina );

  if (this.Stats != null)
  {
    sw.WriteObject ("Stats" );
    sw.WriteField ("Count",this.Stats .Count );
    for (int i16 = 0; i16 < this.Stats .Count ; i16 ++)
    {
      if (this.Stats [i16 ] != null)
      {
      if (this.Stats [i16 ].clStat_ObjectID != 0)
      sw.WriteField ("Stats["+ i16+"].ObjectID",this.Stats [i16 ].clStat_ObjectID );
      else
      {
       sw.WriteField ("Stats["+ i16+"].Hash",this.Stats [i16 ].GetHashCode() );
       if (!sw.ObjSet.Contains (this.Stats [i16 ].GetHashCode() ))
       {
        this.Stats [i16 ].Serialize (sw,"Stats["+ i16+"]" );
        sw.ObjSet.Add (this.Stats [i16 ].GetHashCode() );
       }
      }
      }
    }
    sw.WriteEndObject ("Stats" );
  }

  if (this.StatusLog != null)
  {
  if (this.StatusLog.clStatusLog_ObjectID != 0)
  sw.WriteField ("StatusLog.ObjectID",this.StatusLog.clStatusLog_ObjectID );
  else
  {
   sw.WriteField ("StatusLog.Hash",this.StatusLog.GetHashCode() );
   if (!sw.ObjSet.Contains (this.StatusLog.GetHashCode() ))
   {
    this.StatusLog.Serialize (sw,"StatusLog" );
    sw.ObjSet.Add (this.StatusLog.GetHashCode() );
   }
  }
  }

  if (this.TravelLocation != null)
  {
  if (this.TravelLocation.clLocation_ObjectID != 0)
  sw.WriteField ("TravelLocation.ObjectID",this.TravelLocation.clLocation_ObjectID );
  else
  {
   sw.WriteField ("TravelLocation.Hash",this.TravelLocation.GetHashCode() );
   if (!sw.ObjSet.Contains (this.TravelLocation.GetHashCode() ))
   {
    this.TravelLocation.Serialize (sw,"TravelLocation" );
    sw.ObjSet.Add (this.TravelLocation.GetHashCode() );
   }
  }
  }

  if (this.TrueName != null)
  {
  if (this.TrueName.clCharacterName_ObjectID != 0)
  sw.WriteField ("TrueName.ObjectID",this.TrueName.clCharacterName_ObjectID );
  else
  {
   sw.WriteField ("TrueName.Hash",this.TrueName.GetHashCode() );
   if (!sw.ObjSet.Contains (this.TrueName.GetHashCode() ))
   {
    this.TrueName.Serialize (sw,"TrueName" );
    sw.ObjSet.Add (this.TrueName.GetHashCode() );
   }
  }
  }

  if (this.EffectSystem != null)
  {
  if (this.EffectSystem.clEffectSystem_ObjectID != 0)
  sw.WriteField ("EffectSystem.ObjectID",this.EffectSystem.clEffectSystem_ObjectID );
  else
  {
   sw.WriteField ("EffectSystem.Hash",this.EffectSystem.GetHashCode() );
   if (!sw.ObjSet.Contains (this.EffectSystem.GetHashCode() ))
   {
    this.EffectSystem.Serialize (sw,"EffectSystem" );
    sw.ObjSet.Add (this.EffectSystem.GetHashCode() );
   }
  }
  }

  if (this.ConditionSystem != null)
  {
  if (this.ConditionSystem.clConditionSystem_ObjectID != 0)
  sw.WriteField ("ConditionSystem.ObjectID",this.ConditionSystem.clConditionSystem_ObjectID );
  else
  {
   sw.WriteField ("ConditionSystem.Hash",this.ConditionSystem.GetHashCode() );
   if (!sw.ObjSet.Contains (this.ConditionSystem.GetHashCode() ))
   {
    this.ConditionSystem.Serialize (sw,"ConditionSystem" );
    sw.ObjSet.Add (this.ConditionSystem.GetHashCode() );
   }
  }
  }
  // Closes the tag opened at the start. Every WriteObject above is paired with a WriteEndObject of
  // the same name.
  sw.WriteEndObject (tag_name);
 }


 /// <summary>
 /// Reads one character stored under tag_name in data. It returns null when there is no root
 /// object, or when the tag is missing or has no fields. It returns a blank clCharacter when the
 /// stored class id does not match.
 /// </summary>
 public static clCharacter Deserialize (string data, string tag_name, bool isStatic = false)
 {
  if (tag_name == "" ) tag_name ="clCharacter";

  using (GStringReader sr = new GStringReader(data))
  {
   if (sr.RootObject != null)
   {
    // readItem may be null when the tag is absent; the check below covers that.
    var readItem = sr.RootObject.ReadObject(tag_name);
    try
    {
     // A tag with no fields is treated as absent, not as an empty character.
     if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
     {
      // The object is created before the class id check, so a mismatch still returns a fresh,
      // unfilled object rather than null.
      clCharacter nobj = new clCharacter();

      long classID = readItem.ReadInt64("ClassID");
      // isStatic is passed through to the instance Deserialize unchanged.
      if(classID == 8503402090408999174L) nobj.Deserialize (readItem, isStatic);
      return nobj;
     }
    }
    catch (System.Exception exc)
    {
     // Rethrowing with "throw exc" resets the exception's stack trace to this line.
     throw exc;
    }
    finally
    {
     // Runs on every exit, including the early return and the rethrow, so the root object is freed
     // before the reader is disposed.
     sr.RootObject.Free ();
    }
   }
  }
  return null;
 }
}

}
