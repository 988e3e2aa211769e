/*
 * Loads clOrigin objects from a binary buffer in two ways, and sizes a progress counter over the
 * same object graph. The version-safe path reads a field count and then field records, each
 * holding an ID string, a name string and an end position. Each record is dispatched through the
 * static ReadField table, first by ID, then by name, and is otherwise skipped. The fixed-layout
 * path, DeserializeBin, reads every field in one set order and resolves nested object references
 * through tags, static object IDs, or objects already read from the same reader. The byte-array
 * and file entry points skip a leading string before passing the reader on, and the Zip variants
 * decompress first. CalcMaxSize walks the same fields to add up a maximum on pc, recursing into
 * nested objects that have no object ID.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clOrigin
	{
		/// <summary>
		/// Table shared by every clOrigin instance. It maps a field's ID or name string to a
		/// delegate that reads that field's data from the reader into the given instance.
		/// </summary>
		private static Dictionary<string, DReadclOriginField> ReadField;
		/// <summary>
		/// Returns true when every field record was read. An exception stops reading at that point,
		/// is logged through Error.AddError, and makes the result false. Fields assigned before the
		/// failure keep their new values.
		/// </summary>
		public override bool DeserializeBinVersionSafe(GBufferReader br)
		{
			bool R = true;
			try
			{
				// Field count written ahead of the records. For example, F = 3 gives three
				// DeserializeFieldVersionSafe calls, and a count of 0 or less reads no fields at
				// all.
				int F = br.ReadInt32();
				for (int i = 0; i < F; i++)
				{
					DeserializeFieldVersionSafe(br);
				}
			}
			catch (Exception E)
			{
				R = false;
				Error.AddError(E.Message, "");
			}
			return R;
		}
		/// <summary>
		/// Each record carries its own identity and an end position. Because of this, fields can be
		/// matched independently of their order in the stream, and unknown ones can be jumped over.
		/// </summary>
		private void DeserializeFieldVersionSafe(GBufferReader br)
		{
			string HashID = br.ReadString();
			string HashName = br.ReadString();
			// nextPos is read before any field data, so it is available for the skip below even
			// though the field's length is never known here.
			int nextPos = br.ReadInt32();
			// On a match, the delegate alone consumes the field data and decides where the stream
			// ends up. nextPos is not applied on this path.
			if (ReadField.ContainsKey(HashID)) ReadField[HashID](br, this);
			else
			{
				// Logged whenever the ID lookup fails, even if the name lookup just after it
				// succeeds.
				Error.AddError("DeserializeBinVersionSafe: HashID clOrigin." + HashName + " not found. Try load by hashName...", "");
				if (ReadField.ContainsKey(HashName)) ReadField[HashName](br, this);
				else
				{
					Error.AddError("DeserializeBinVersionSafe: HashName clOrigin." + HashName + " not found. Goto next field.", "");
					// Treats nextPos as an absolute position in the buffer. For example, with
					// nextPos = 120, reading resumes at byte 120 whatever the unknown field's
					// length was, so the fields after it still load.
					br.Position = nextPos;
				}
			}
		}
		/// <summary>
		/// A missing file does nothing and raises no error. The boolean success result is dropped
		/// by the byte-array overload, so callers of this method get no sign of failure either.
		/// </summary>
		public override void DeserializeFromBinFileVersionSafeZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				// The whole file is read into memory and decompressed before parsing starts.
				DeserializeBinVersionSafe(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		public override void DeserializeFromBinFileVersionSafe(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				// Same as the Zip variant, except that the file bytes are parsed as they are,
				// without decompression.
				DeserializeBinVersionSafe(System.IO.File.ReadAllBytes(fileName));
			}
		}
		/// <summary>
		/// Expects a leading string ahead of the field count. Its value is read and discarded, not
		/// checked.
		/// </summary>
		public override void DeserializeBinVersionSafe(byte[] data)
		{
			// The reader is disposed when the using block ends, after all fields have been read or
			// the read has failed.
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Decompresses the whole input before parsing. The decompressed buffer then goes through
		/// the same header skip and field loop as the uncompressed overload.
		/// </summary>
		public override void DeserializeBinVersionSafeZip(byte[] data)
		{
			byte[] d = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(d))
			{
				br.ReadString();
				DeserializeBinVersionSafe(br);
			}
		}
		/// <summary>
		/// Factory over a raw buffer. It skips the leading string and then builds a new instance
		/// through the reader overload below.
		/// </summary>
		public static clOrigin DeserializeObjectVersionSafe(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObjectVersionSafe(br);
			}
		}
		/// <summary>
		/// The reader must already be positioned at the field count. The new instance is returned
		/// even when loading failed, with whatever fields were read before the failure.
		/// </summary>
		public static clOrigin DeserializeObjectVersionSafe(GBufferReader br)
		{
			clOrigin res = new clOrigin();
			res.DeserializeBinVersionSafe(br);
			return (res);
		}
		/// <summary>
		/// Counting rules: MaxValue is bumped once on entry and once on exit, and each non-zero or
		/// true scalar field adds 1. Each non-null list adds 2 at its start and 1 at its end, plus
		/// 1 for each null entry, each entry with an object ID and each entry already in ObjSet. A
		/// new entry without an ID adds nothing here, because its own CalcMaxSize supplies its
		/// count.
		/// </summary>
		public override void CalcMaxSize(ProgressCalc pc)
		{
			pc.MaxValue++;
			// Zero and false values count as absent and add nothing.
			if (ID != 0)
				pc.IncMax();
			// Example: AbItems holding one item with ObjectID 5 and one null entry adds 2 + 1 + 1
			// + 1 = 5.
			if (AbItems != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < AbItems.Count; i++)
				{
					if (AbItems[i] != null)
					{
						// An item with a non-zero object ID counts as a single unit and is not
						// descended into.
						if (AbItems[i].clAbilityItem_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							// ObjSet is keyed by GetHashCode, so an object already visited is
							// counted once instead of being walked again. This also ends recursion
							// when origins refer to each other through OriginNeeds or
							// OriginRestrict.
							if (!pc.ObjSet.Contains(AbItems[i].GetHashCode()))
							{
								pc.ObjSet.Add(AbItems[i].GetHashCode());
								AbItems[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (Name_TagID != 0)
				pc.IncMax();
			if (FemaleName_TagID != 0)
				pc.IncMax();
			if (Text_TagID != 0)
				pc.IncMax();
			if (FemaleText_TagID != 0)
				pc.IncMax();
			if (Time != 0)
				pc.IncMax();
			if (Possibility != 0)
				pc.IncMax();
			if (FemalePossChange != 0)
				pc.IncMax();
			if (OriginNeeds != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < OriginNeeds.Count; i++)
				{
					if (OriginNeeds[i] != null)
					{
						if (OriginNeeds[i].clOrigin_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(OriginNeeds[i].GetHashCode()))
							{
								pc.ObjSet.Add(OriginNeeds[i].GetHashCode());
								OriginNeeds[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (OriginRestrict != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < OriginRestrict.Count; i++)
				{
					if (OriginRestrict[i] != null)
					{
						if (OriginRestrict[i].clOrigin_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(OriginRestrict[i].GetHashCode()))
							{
								pc.ObjSet.Add(OriginRestrict[i].GetHashCode());
								OriginRestrict[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (Stats != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Stats.Count; i++)
				{
					if (Stats[i] != null)
					{
						if (Stats[i].clStat_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Stats[i].GetHashCode()))
							{
								pc.ObjSet.Add(Stats[i].GetHashCode());
								Stats[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (StatRolls != 0)
				pc.IncMax();
			if (StatChance != 0)
				pc.IncMax();
			if (Perks != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Perks.Count; i++)
				{
					if (Perks[i] != null)
					{
						if (Perks[i].clPerk_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Perks[i].GetHashCode()))
							{
								pc.ObjSet.Add(Perks[i].GetHashCode());
								Perks[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (PerkRolls != 0)
				pc.IncMax();
			if (PerkChance != 0)
				pc.IncMax();
			if (Skills != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Skills.Count; i++)
				{
					if (Skills[i] != null)
					{
						if (Skills[i].clSkill_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Skills[i].GetHashCode()))
							{
								pc.ObjSet.Add(Skills[i].GetHashCode());
								Skills[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (SkillRolls != 0)
				pc.IncMax();
			if (SkillChance != 0)
				pc.IncMax();
			if (Crafts != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Crafts.Count; i++)
				{
					if (Crafts[i] != null)
					{
						if (Crafts[i].clCraft_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Crafts[i].GetHashCode()))
							{
								pc.ObjSet.Add(Crafts[i].GetHashCode());
								Crafts[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (CraftRolls != 0)
				pc.IncMax();
			if (CraftChance != 0)
				pc.IncMax();
			if (AllowedLocations != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < AllowedLocations.Count; i++)
				{
					if (AllowedLocations[i] != null)
					{
						if (AllowedLocations[i].clLocationType_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(AllowedLocations[i].GetHashCode()))
							{
								pc.ObjSet.Add(AllowedLocations[i].GetHashCode());
								AllowedLocations[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			// A single reference differs from a list entry: when NeedSublocation is null it adds
			// nothing, whereas a null list entry adds 1.
			if (NeedSublocation != null)
			{
				if (NeedSublocation.clLocationType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					if (!pc.ObjSet.Contains(NeedSublocation.GetHashCode()))
					{
						pc.ObjSet.Add(NeedSublocation.GetHashCode());
						NeedSublocation.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			if (NeedBiome != null)
			{
				if (NeedBiome.clBiomeType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					if (!pc.ObjSet.Contains(NeedBiome.GetHashCode()))
					{
						pc.ObjSet.Add(NeedBiome.GetHashCode());
						NeedBiome.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			if (NewLocation != null)
			{
				if (NewLocation.clLocationType_ObjectID != 0)
				{
					pc.IncMax();
				}
				else
				{
					if (!pc.ObjSet.Contains(NewLocation.GetHashCode()))
					{
						pc.ObjSet.Add(NewLocation.GetHashCode());
						NewLocation.CalcMaxSize(pc);
					}
					else
						pc.IncMax();
				}
			}
			// TalentState, TalentRevealed and Proceed each add 1 only when set.
			if (TalentState != 0)
				pc.IncMax();
			if (TalentRevealed)
				pc.IncMax();
			if (Proceed)
				pc.IncMax();
			if (FaceParts != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < FaceParts.Count; i++)
				{
					if (FaceParts[i] != null)
					{
						if (FaceParts[i].clFacePartProbability_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(FaceParts[i].GetHashCode()))
							{
								pc.ObjSet.Add(FaceParts[i].GetHashCode());
								FaceParts[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			// Enum lists hold no nested objects, so a list of n groups adds n + 3. For example, 4
			// Groups add 7.
			if (Groups != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Groups.Count; i++)
				{
					pc.IncMax();
				}
				pc.IncMax();
			}
			if (RestrictedGroups != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < RestrictedGroups.Count; i++)
				{
					pc.IncMax();
				}
				pc.IncMax();
			}
			if (NeedGroups != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < NeedGroups.Count; i++)
				{
					pc.IncMax();
				}
				pc.IncMax();
			}
			if (ItemRolls != 0)
				pc.IncMax();
			if (ItemChance != 0)
				pc.IncMax();
			if (Items != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] != null)
					{
						if (Items[i].clLoot_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Items[i].GetHashCode()))
							{
								pc.ObjSet.Add(Items[i].GetHashCode());
								Items[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (MoodChange != 0)
				pc.IncMax();
			if (Conditions != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < Conditions.Count; i++)
				{
					if (Conditions[i] != null)
					{
						if (Conditions[i].clCondition_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(Conditions[i].GetHashCode()))
							{
								pc.ObjSet.Add(Conditions[i].GetHashCode());
								Conditions[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (ConditionRolls != 0)
				pc.IncMax();
			if (ConditionChance != 0)
				pc.IncMax();
			if (MinStats != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < MinStats.Count; i++)
				{
					if (MinStats[i] != null)
					{
						if (MinStats[i].clStat_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(MinStats[i].GetHashCode()))
							{
								pc.ObjSet.Add(MinStats[i].GetHashCode());
								MinStats[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			if (MaxStats != null)
			{
				pc.IncMax();
				pc.IncMax();
				for (int i = 0; i < MaxStats.Count; i++)
				{
					if (MaxStats[i] != null)
					{
						if (MaxStats[i].clStat_ObjectID != 0)
						{
							pc.IncMax();
						}
						else
						{
							if (!pc.ObjSet.Contains(MaxStats[i].GetHashCode()))
							{
								pc.ObjSet.Add(MaxStats[i].GetHashCode());
								MaxStats[i].CalcMaxSize(pc);
							}
							else
								pc.IncMax();
						}
					}
					else
						pc.IncMax();
				}
				pc.IncMax();
			}
			// Closes the count opened by the first MaxValue increment. Like that one, it bypasses
			// IncMax.
			pc.MaxValue++;
		}
		/// <summary>
		/// Reads fields in a fixed order with no field IDs or end positions, so the order and
		/// widths must match the writer exactly. One value read out of place shifts every read
		/// after it. No exception is caught here.
		/// </summary>
		public override void DeserializeBin(GBufferReader br)
		{
			int t = 0;
			int c = 0;
			ID = br.ReadInt64();
			// A list count of -1 means the list itself is null. Any other count builds a new list,
			// and a count of 0 gives an empty one.
			c = br.ReadInt32();
			if (c == -1)
				AbItems = null;
			else
			{
				AbItems = new List<clAbilityItem>();
				for (int i = 0; i < c; i++)
				{
					// Each object reference begins with an Int32 tag. -1 means null. -2 means an
					// Int64 static object ID follows. A tag already seen in this stream reuses the
					// instance registered under it. Any other tag is followed by a type name
					// string and the object's own data.
					t = br.ReadInt32();
					if (t == -1)
						AbItems.Add((clAbilityItem)null);
					else if (t == -2)
					{
						// A static ID of 0, or one missing from StaticObjects, adds a null entry,
						// so the list still gets one entry per count.
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[ID]);
						else
							AbItems.Add((clAbilityItem)null);
					}
					else if (br.ContainReadObject(t))
					{
						// A repeated tag reuses the instance already registered in this reader, so
						// shared objects stay shared after loading.
						AbItems.Add((clAbilityItem)br.GetReadObject(t));
					}
					else
					{
						// Create builds an instance from the type name string. The as cast yields
						// null when the result is not a clAbilityItem. In that case null is added
						// and DeserializeBin is not called for it.
						clAbilityItem O = ClassCreator.Create(br.ReadString()) as clAbilityItem;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						AbItems.Add(O);
					}
				}
			}
			// The four tag IDs are stored as Int64 values, in the order name, female name, text,
			// female text.
			Name_TagID = br.ReadInt64();
			FemaleName_TagID = br.ReadInt64();
			Text_TagID = br.ReadInt64();
			FemaleText_TagID = br.ReadInt64();
			// Time is stored as an Int32 and cast to eOriginTime without a range check.
			Time = (eOriginTime)br.ReadInt32();
			Possibility = br.ReadInt32();
			FemalePossChange = br.ReadInt32();
			// Gender is a single reference, so it uses the same tag scheme as a list entry but has
			// no count before it.
			t = br.ReadInt32();
			if (t == -1)
				Gender = null;
			else if (t == -2)
			{
				long oID = br.ReadInt64();
				if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
					Gender = (clGender)ClassCreator.StaticObjects[oID];
				else
					Gender = null;
			}
			else if (br.ContainReadObject(t))
			{
				Gender = (clGender)br.GetReadObject(t);
			}
			else
			{
				// As with list entries, a type name that does not yield a clGender leaves Gender
				// null, and no data is read for it.
				Gender = ClassCreator.Create(br.ReadString()) as clGender;
				if (Gender != null)
				{
					br.AddToReadObject(t, Gender);
					Gender.DeserializeBin(br);
				}
			}
			c = br.ReadInt32();
			if (c == -1)
				OriginNeeds = null;
			else
			{
				OriginNeeds = new List<clOrigin>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						OriginNeeds.Add((clOrigin)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							OriginNeeds.Add((clOrigin)ClassCreator.StaticObjects[ID]);
						else
							OriginNeeds.Add((clOrigin)null);
					}
					else if (br.ContainReadObject(t))
					{
						OriginNeeds.Add((clOrigin)br.GetReadObject(t));
					}
					else
					{
						clOrigin O = ClassCreator.Create(br.ReadString()) as clOrigin;
						if (O != null)
						{
							// Registering before DeserializeBin matters most here,
							// because a nested origin may point back to an origin that is still
							// loading.
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						OriginNeeds.Add(O);
					}
				}
			}
			// OriginRestrict follows directly after OriginNeeds and handles back-references to
			// origins still loading in the same way.
			c = br.ReadInt32();
			if (c == -1)
				OriginRestrict = null;
			else
			{
				OriginRestrict = new List<clOrigin>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						OriginRestrict.Add((clOrigin)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							OriginRestrict.Add((clOrigin)ClassCreator.StaticObjects[ID]);
						else
							OriginRestrict.Add((clOrigin)null);
					}
					else if (br.ContainReadObject(t))
					{
						OriginRestrict.Add((clOrigin)br.GetReadObject(t));
					}
					else
					{
						clOrigin O = ClassCreator.Create(br.ReadString()) as clOrigin;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						OriginRestrict.Add(O);
					}
				}
			}
			// Stats is read in full before its StatRolls and StatChance pair. The same
			// list-then-pair order repeats for perks, skills and crafts.
			c = br.ReadInt32();
			if (c == -1)
				Stats = null;
			else
			{
				Stats = new List<clStat>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Stats.Add((clStat)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Stats.Add((clStat)ClassCreator.StaticObjects[ID]);
						else
							Stats.Add((clStat)null);
					}
					else if (br.ContainReadObject(t))
					{
						Stats.Add((clStat)br.GetReadObject(t));
					}
					else
					{
						clStat O = ClassCreator.Create(br.ReadString()) as clStat;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Stats.Add(O);
					}
				}
			}
			// Each rolls value and chance value is a bare Int32 with no presence marker.
			StatRolls = br.ReadInt32();
			StatChance = br.ReadInt32();
			c = br.ReadInt32();
			if (c == -1)
				Perks = null;
			else
			{
				Perks = new List<clPerk>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Perks.Add((clPerk)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Perks.Add((clPerk)ClassCreator.StaticObjects[ID]);
						else
							Perks.Add((clPerk)null);
					}
					else if (br.ContainReadObject(t))
					{
						Perks.Add((clPerk)br.GetReadObject(t));
					}
					else
					{
						clPerk O = ClassCreator.Create(br.ReadString()) as clPerk;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Perks.Add(O);
					}
				}
			}
			PerkRolls = br.ReadInt32();
			PerkChance = br.ReadInt32();
			c = br.ReadInt32();
			if (c == -1)
				Skills = null;
			else
			{
				Skills = new List<clSkill>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Skills.Add((clSkill)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Skills.Add((clSkill)ClassCreator.StaticObjects[ID]);
						else
							Skills.Add((clSkill)null);
					}
					else if (br.ContainReadObject(t))
					{
						Skills.Add((clSkill)br.GetReadObject(t));
					}
					else
					{
						clSkill O = ClassCreator.Create(br.ReadString()) as clSkill;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Skills.Add(O);
					}
				}
			}
			SkillRolls = br.ReadInt32();
			SkillChance = br.ReadInt32();
			c = br.ReadInt32();
			if (c == -1)
				Crafts = null;
			else
			{
				Crafts = new List<clCraft>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Crafts.Add((clCraft)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Crafts.Add((clCraft)ClassCreator.StaticObjects[ID]);
						else
							Crafts.Add((clCraft)null);
					}
					else if (br.ContainReadObject(t))
					{
						Crafts.Add((clCraft)br.GetReadObject(t));
					}
					else
					{
						clCraft O = ClassCreator.Create(br.ReadString()) as clCraft;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Crafts.Add(O);
					}
				}
			}
			CraftRolls = br.ReadInt32();
			CraftChance = br.ReadInt32();
			// AllowedLocations is a list of location types, while NeedSublocation and NewLocation
			// below are single location-type references using the same tag scheme.
			c = br.ReadInt32();
			if (c == -1)
				AllowedLocations = null;
			else
			{
				AllowedLocations = new List<clLocationType>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						AllowedLocations.Add((clLocationType)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							AllowedLocations.Add((clLocationType)ClassCreator.StaticObjects[ID]);
						else
							AllowedLocations.Add((clLocationType)null);
					}
					else if (br.ContainReadObject(t))
					{
						AllowedLocations.Add((clLocationType)br.GetReadObject(t));
					}
					else
					{
						clLocationType O = ClassCreator.Create(br.ReadString()) as clLocationType;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						AllowedLocations.Add(O);
					}
				}
			}
			t = br.ReadInt32();
			if (t == -1)
				NeedSublocation = null;
			else if (t == -2)
			{
				long oID = br.ReadInt64();
				if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
					NeedSublocation = (clLocationType)ClassCreator.StaticObjects[oID];
				else
					NeedSublocation = null;
			}
			else if (br.ContainReadObject(t))
			{
				NeedSublocation = (clLocationType)br.GetReadObject(t);
			}
			else
			{
				NeedSublocation = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (NeedSublocation != null)
				{
					br.AddToReadObject(t, NeedSublocation);
					NeedSublocation.DeserializeBin(br);
				}
			}
			t = br.ReadInt32();
			if (t == -1)
				NeedBiome = null;
			else if (t == -2)
			{
				long oID = br.ReadInt64();
				if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
					NeedBiome = (clBiomeType)ClassCreator.StaticObjects[oID];
				else
					NeedBiome = null;
			}
			else if (br.ContainReadObject(t))
			{
				NeedBiome = (clBiomeType)br.GetReadObject(t);
			}
			else
			{
				NeedBiome = ClassCreator.Create(br.ReadString()) as clBiomeType;
				if (NeedBiome != null)
				{
					br.AddToReadObject(t, NeedBiome);
					NeedBiome.DeserializeBin(br);
				}
			}
			t = br.ReadInt32();
			if (t == -1)
				NewLocation = null;
			else if (t == -2)
			{
				long oID = br.ReadInt64();
				if ((oID != 0) && (ClassCreator.StaticObjects.ContainsKey(oID)))
					NewLocation = (clLocationType)ClassCreator.StaticObjects[oID];
				else
					NewLocation = null;
			}
			else if (br.ContainReadObject(t))
			{
				NewLocation = (clLocationType)br.GetReadObject(t);
			}
			else
			{
				NewLocation = ClassCreator.Create(br.ReadString()) as clLocationType;
				if (NewLocation != null)
				{
					br.AddToReadObject(t, NewLocation);
					NewLocation.DeserializeBin(br);
				}
			}
			// TalentState is an Int32 cast to eVisibility, and the two flags that follow are read
			// with ReadBool.
			TalentState = (eVisibility)br.ReadInt32();
			TalentRevealed = br.ReadBool();
			Proceed = br.ReadBool();
			c = br.ReadInt32();
			if (c == -1)
				FaceParts = null;
			else
			{
				FaceParts = new List<clFacePartProbability>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						FaceParts.Add((clFacePartProbability)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							FaceParts.Add((clFacePartProbability)ClassCreator.StaticObjects[ID]);
						else
							FaceParts.Add((clFacePartProbability)null);
					}
					else if (br.ContainReadObject(t))
					{
						FaceParts.Add((clFacePartProbability)br.GetReadObject(t));
					}
					else
					{
						clFacePartProbability O = ClassCreator.Create(br.ReadString()) as clFacePartProbability;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						FaceParts.Add(O);
					}
				}
			}
			// Group lists store raw Int32 enum values with no tags, so each element is exactly one
			// Int32 after the count.
			c = br.ReadInt32();
			if (c == -1)
				Groups = null;
			else
			{
				Groups = new List<eOriginGroup>();
				for (int i = 0; i < c; i++)
				{
					Groups.Add((eOriginGroup)br.ReadInt32());
				}
			}
			c = br.ReadInt32();
			if (c == -1)
				RestrictedGroups = null;
			else
			{
				RestrictedGroups = new List<eOriginGroup>();
				for (int i = 0; i < c; i++)
				{
					RestrictedGroups.Add((eOriginGroup)br.ReadInt32());
				}
			}
			c = br.ReadInt32();
			if (c == -1)
				NeedGroups = null;
			else
			{
				NeedGroups = new List<eOriginGroup>();
				for (int i = 0; i < c; i++)
				{
					NeedGroups.Add((eOriginGroup)br.ReadInt32());
				}
			}
			// ItemRolls and ItemChance come before the Items list, unlike the stat, perk, skill
			// and craft pairs, which follow their lists.
			ItemRolls = br.ReadInt32();
			ItemChance = br.ReadInt32();
			c = br.ReadInt32();
			if (c == -1)
				Items = null;
			else
			{
				Items = new List<clLoot>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Items.Add((clLoot)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Items.Add((clLoot)ClassCreator.StaticObjects[ID]);
						else
							Items.Add((clLoot)null);
					}
					else if (br.ContainReadObject(t))
					{
						Items.Add((clLoot)br.GetReadObject(t));
					}
					else
					{
						clLoot O = ClassCreator.Create(br.ReadString()) as clLoot;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Items.Add(O);
					}
				}
			}
			// MoodChange sits between Items and Conditions, so the reader must keep it in that
			// exact position.
			MoodChange = br.ReadInt32();
			c = br.ReadInt32();
			if (c == -1)
				Conditions = null;
			else
			{
				Conditions = new List<clCondition>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						Conditions.Add((clCondition)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							Conditions.Add((clCondition)ClassCreator.StaticObjects[ID]);
						else
							Conditions.Add((clCondition)null);
					}
					else if (br.ContainReadObject(t))
					{
						Conditions.Add((clCondition)br.GetReadObject(t));
					}
					else
					{
						clCondition O = ClassCreator.Create(br.ReadString()) as clCondition;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						Conditions.Add(O);
					}
				}
			}
			ConditionRolls = br.ReadInt32();
			ConditionChance = br.ReadInt32();
			// MinStats and MaxStats are both clStat lists. A stat written once and referenced
			// again by tag resolves to the same instance in either list.
			c = br.ReadInt32();
			if (c == -1)
				MinStats = null;
			else
			{
				MinStats = new List<clStat>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						MinStats.Add((clStat)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							MinStats.Add((clStat)ClassCreator.StaticObjects[ID]);
						else
							MinStats.Add((clStat)null);
					}
					else if (br.ContainReadObject(t))
					{
						MinStats.Add((clStat)br.GetReadObject(t));
					}
					else
					{
						clStat O = ClassCreator.Create(br.ReadString()) as clStat;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						MinStats.Add(O);
					}
				}
			}
			c = br.ReadInt32();
			if (c == -1)
				MaxStats = null;
			else
			{
				MaxStats = new List<clStat>();
				for (int i = 0; i < c; i++)
				{
					t = br.ReadInt32();
					if (t == -1)
						MaxStats.Add((clStat)null);
					else if (t == -2)
					{
						long ID = br.ReadInt64();
						if ((ID != 0) && (ClassCreator.StaticObjects.ContainsKey(ID)))
							MaxStats.Add((clStat)ClassCreator.StaticObjects[ID]);
						else
							MaxStats.Add((clStat)null);
					}
					else if (br.ContainReadObject(t))
					{
						MaxStats.Add((clStat)br.GetReadObject(t));
					}
					else
					{
						clStat O = ClassCreator.Create(br.ReadString()) as clStat;
						if (O != null)
						{
							br.AddToReadObject(t, O);
							O.DeserializeBin(br);
						}
						MaxStats.Add(O);
					}
				}
			}
		}
		/// <summary>
		/// Same leading-string skip as the version-safe factory, but the rest of the buffer is
		/// parsed with the fixed layout.
		/// </summary>
		public static clOrigin DeserializeObject(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data))
			{
				br.ReadString();
				return DeserializeObject(br);
			}
		}
		/// <summary>
		/// Unlike the version-safe path, exceptions from DeserializeBin reach the caller, and
		/// nothing is logged here.
		/// </summary>
		public static clOrigin DeserializeObject(GBufferReader br)
		{
			clOrigin res = new clOrigin();
			res.DeserializeBin(br);
			return (res);
		}

	}
}
