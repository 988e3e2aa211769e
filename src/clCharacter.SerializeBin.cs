/*
 * Writes a clCharacter into a GBufferWriter as a binary stream: a string tag, the ID, then each
 * field in a fixed order that reading must follow exactly. Every object reference uses one
 * encoding: -1 for null, -2 followed by the long Static_ObjectID when that ID is nonzero, or else
 * the object's HashID, with the object's own SerializeBin body written inline only the first time
 * that hash is recorded in the writer. The writer's saved-object set is the state shared across
 * all these nested calls, so an object reached twice is written in full once. Lists and
 * dictionaries write their count first, or -1 in place of the count when the collection itself is
 * null. The version-safe helpers at the end give each call a fresh writer and turn the result into
 * bytes, compressed bytes or a file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace LogicEngine
{
	public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
	{
		/// <summary>
		/// Field order here is the format: inserting, removing or reordering any write shifts every
		/// later value, so a reader for this layout must change in step. Example for Items = [null,
		/// item with Static_ObjectID 42, unsaved item with HashID 7]: writes 3, -1, -2, 42L, 7,
		/// then that item's full body; if the same HashID-7 item appears again later, for example
		/// in Equipment, only 7 is written.
		/// </summary>
		public override void SerializeBin(GBufferWriter bw)
		{
			// The tag comes before the ID and every field, so the stream for this object starts
			// with it.
			bw.Write("clCharacter");
			bw.Write(ID);
			// A null list writes -1 where the count would go, while an empty list writes 0 and no
			// elements, so null and empty stay distinct.
			if (AbItems == null) bw.Write(-1);
			else
			{
				bw.Write(AbItems.Count);
				for (int i = 0; i < AbItems.Count; i++)
				{
					// Each element takes one of three forms: -1 for null, -2 plus a long ID for
					// objects with a static ID, or the HashID, possibly followed by the object's
					// body.
					if (AbItems[i] == null) bw.Write(-1);
					else if (AbItems[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(AbItems[i].Static_ObjectID);
					}
					else
					{
						int hashID = AbItems[i].HashID;
						bw.Write(hashID);
						// The body is written only if this hash is not yet recorded in this
						// writer, so shared objects are stored once per stream and later
						// references are just the hash.
						if (!bw.ContainSavedObject(hashID))
						{
							// The hash is recorded before the recursive call, so if the child's
							// graph leads back to the same child, the inner visit finds it
							// recorded and writes only the hash instead of recursing again.
							bw.AddToSaveObject(hashID);
							AbItems[i].SerializeBin(bw);
						}
					}
				}
			}
			// Single references use the same three-way encoding as list elements, but with no
			// count in front.
			if (Activity == null) bw.Write(-1);
			else if (Activity.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Activity.Static_ObjectID);
			}
			else
			{
				int hashID = Activity.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Activity.SerializeBin(bw);
				}
			}
			// Dictionary entries are written as key then value in the dictionary's enumeration
			// order; here both are plain values, with no reference encoding.
			if (Books == null) bw.Write(-1);
			else
			{
				bw.Write(Books.Count);
				foreach (KeyValuePair<long, int> pair in Books)
				{
					bw.Write(pair.Key);
					bw.Write(pair.Value);
				}
			}
			// Plain values are written directly through the Write overload that matches their
			// declared type, so changing a field's type changes its width in the stream.
			bw.Write(ChatInterval);
			if (Comments == null) bw.Write(-1);
			else
			{
				bw.Write(Comments.Count);
				for (int i = 0; i < Comments.Count; i++)
				{
					if (Comments[i] == null) bw.Write(-1);
					else if (Comments[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Comments[i].Static_ObjectID);
					}
					else
					{
						int hashID = Comments[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Comments[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Conditions == null) bw.Write(-1);
			else
			{
				bw.Write(Conditions.Count);
				for (int i = 0; i < Conditions.Count; i++)
				{
					if (Conditions[i] == null) bw.Write(-1);
					else if (Conditions[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Conditions[i].Static_ObjectID);
					}
					else
					{
						int hashID = Conditions[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Conditions[i].SerializeBin(bw);
						}
					}
				}
			}
			// Each entry writes its long key, then the value in the reference encoding, so a null
			// value still takes a slot after its key.
			if (Crafts == null) bw.Write(-1);
			else
			{
				bw.Write(Crafts.Count);
				foreach (KeyValuePair<long, clCraft> pair in Crafts)
				{
					bw.Write(pair.Key);
					if (pair.Value == null) bw.Write(-1);
					else if (pair.Value.Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(pair.Value.Static_ObjectID);
					}
					else
					{
						int hashID = pair.Value.HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							pair.Value.SerializeBin(bw);
						}
					}
				}
			}
			if (Dress == null) bw.Write(-1);
			else if (Dress.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Dress.Static_ObjectID);
			}
			else
			{
				int hashID = Dress.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Dress.SerializeBin(bw);
				}
			}
			bw.Write(Energy);
			// Same key-then-reference layout as Crafts, using clItem values.
			if (Equipment == null) bw.Write(-1);
			else
			{
				bw.Write(Equipment.Count);
				foreach (KeyValuePair<long, clItem> pair in Equipment)
				{
					bw.Write(pair.Key);
					if (pair.Value == null) bw.Write(-1);
					else if (pair.Value.Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(pair.Value.Static_ObjectID);
					}
					else
					{
						int hashID = pair.Value.HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							pair.Value.SerializeBin(bw);
						}
					}
				}
			}
			// Face and Gender follow the same single-reference encoding as Dress.
			if (Face == null) bw.Write(-1);
			else if (Face.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Face.Static_ObjectID);
			}
			else
			{
				int hashID = Face.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Face.SerializeBin(bw);
				}
			}
			if (Gender == null) bw.Write(-1);
			else if (Gender.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Gender.Static_ObjectID);
			}
			else
			{
				int hashID = Gender.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Gender.SerializeBin(bw);
				}
			}
			// HasRoom is written with its own type's overload, and HealingStatus follows it as an
			// int.
			bw.Write(HasRoom);
			// The enum is stored as its int value, so renumbering HealingStatus members changes
			// what earlier streams mean when read back.
			bw.Write((int)HealingStatus);
			if (HealthHistory == null) bw.Write(-1);
			else
			{
				bw.Write(HealthHistory.Count);
				for (int i = 0; i < HealthHistory.Count; i++)
				{
					if (HealthHistory[i] == null) bw.Write(-1);
					else if (HealthHistory[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(HealthHistory[i].Static_ObjectID);
					}
					else
					{
						int hashID = HealthHistory[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							HealthHistory[i].SerializeBin(bw);
						}
					}
				}
			}
			if (History == null) bw.Write(-1);
			else
			{
				bw.Write(History.Count);
				for (int i = 0; i < History.Count; i++)
				{
					if (History[i] == null) bw.Write(-1);
					else if (History[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(History[i].Static_ObjectID);
					}
					else
					{
						int hashID = History[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							History[i].SerializeBin(bw);
						}
					}
				}
			}
			if (HomeLocation == null) bw.Write(-1);
			else if (HomeLocation.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(HomeLocation.Static_ObjectID);
			}
			else
			{
				int hashID = HomeLocation.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					HomeLocation.SerializeBin(bw);
				}
			}
			// HP and Hunger sit between HomeLocation and ItemEffects; their position is part of
			// the format.
			bw.Write(HP);
			bw.Write(Hunger);
			if (ItemEffects == null) bw.Write(-1);
			else
			{
				bw.Write(ItemEffects.Count);
				for (int i = 0; i < ItemEffects.Count; i++)
				{
					if (ItemEffects[i] == null) bw.Write(-1);
					else if (ItemEffects[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(ItemEffects[i].Static_ObjectID);
					}
					else
					{
						int hashID = ItemEffects[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							ItemEffects[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Items == null) bw.Write(-1);
			else
			{
				bw.Write(Items.Count);
				for (int i = 0; i < Items.Count; i++)
				{
					if (Items[i] == null) bw.Write(-1);
					else if (Items[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Items[i].Static_ObjectID);
					}
					else
					{
						int hashID = Items[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Items[i].SerializeBin(bw);
						}
					}
				}
			}
			if (KnownSpells == null) bw.Write(-1);
			else
			{
				bw.Write(KnownSpells.Count);
				for (int i = 0; i < KnownSpells.Count; i++)
				{
					if (KnownSpells[i] == null) bw.Write(-1);
					else if (KnownSpells[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(KnownSpells[i].Static_ObjectID);
					}
					else
					{
						int hashID = KnownSpells[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							KnownSpells[i].SerializeBin(bw);
						}
					}
				}
			}
			bw.Write(MaxEnergy);
			// Name and NickName go through the writer's string overload, in the same way as the
			// leading tag.
			bw.Write(Name);
			bw.Write(NickName);
			if (Origin == null) bw.Write(-1);
			else
			{
				bw.Write(Origin.Count);
				for (int i = 0; i < Origin.Count; i++)
				{
					if (Origin[i] == null) bw.Write(-1);
					else if (Origin[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Origin[i].Static_ObjectID);
					}
					else
					{
						int hashID = Origin[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Origin[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Perks == null) bw.Write(-1);
			else
			{
				bw.Write(Perks.Count);
				for (int i = 0; i < Perks.Count; i++)
				{
					if (Perks[i] == null) bw.Write(-1);
					else if (Perks[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Perks[i].Static_ObjectID);
					}
					else
					{
						int hashID = Perks[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Perks[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Quest == null) bw.Write(-1);
			else if (Quest.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(Quest.Static_ObjectID);
			}
			else
			{
				int hashID = Quest.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					Quest.SerializeBin(bw);
				}
			}
			if (Relations == null) bw.Write(-1);
			else
			{
				bw.Write(Relations.Count);
				for (int i = 0; i < Relations.Count; i++)
				{
					if (Relations[i] == null) bw.Write(-1);
					else if (Relations[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Relations[i].Static_ObjectID);
					}
					else
					{
						int hashID = Relations[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Relations[i].SerializeBin(bw);
						}
					}
				}
			}
			if (Skills == null) bw.Write(-1);
			else
			{
				bw.Write(Skills.Count);
				for (int i = 0; i < Skills.Count; i++)
				{
					if (Skills[i] == null) bw.Write(-1);
					else if (Skills[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Skills[i].Static_ObjectID);
					}
					else
					{
						int hashID = Skills[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Skills[i].SerializeBin(bw);
						}
					}
				}
			}
			// SleepTime and SleepWish come between Skills and Spells; the writer records no field
			// names, only order.
			bw.Write(SleepTime);
			bw.Write(SleepWish);
			if (Spells == null) bw.Write(-1);
			else
			{
				bw.Write(Spells.Count);
				for (int i = 0; i < Spells.Count; i++)
				{
					if (Spells[i] == null) bw.Write(-1);
					else if (Spells[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Spells[i].Static_ObjectID);
					}
					else
					{
						int hashID = Spells[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Spells[i].SerializeBin(bw);
						}
					}
				}
			}
			// Stamina is the only plain value between Spells and Stats.
			bw.Write(Stamina);
			if (Stats == null) bw.Write(-1);
			else
			{
				bw.Write(Stats.Count);
				for (int i = 0; i < Stats.Count; i++)
				{
					if (Stats[i] == null) bw.Write(-1);
					else if (Stats[i].Static_ObjectID != 0L)
					{
						bw.Write(-2);
						bw.Write(Stats[i].Static_ObjectID);
					}
					else
					{
						int hashID = Stats[i].HashID;
						bw.Write(hashID);
						if (!bw.ContainSavedObject(hashID))
						{
							bw.AddToSaveObject(hashID);
							Stats[i].SerializeBin(bw);
						}
					}
				}
			}
			// The remaining fields are all single references, each using the -1 / -2 plus ID /
			// HashID encoding.
			if (StatusLog == null) bw.Write(-1);
			else if (StatusLog.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(StatusLog.Static_ObjectID);
			}
			else
			{
				int hashID = StatusLog.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					StatusLog.SerializeBin(bw);
				}
			}
			if (TravelLocation == null) bw.Write(-1);
			else if (TravelLocation.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(TravelLocation.Static_ObjectID);
			}
			else
			{
				int hashID = TravelLocation.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TravelLocation.SerializeBin(bw);
				}
			}
			if (TrueName == null) bw.Write(-1);
			else if (TrueName.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(TrueName.Static_ObjectID);
			}
			else
			{
				int hashID = TrueName.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					TrueName.SerializeBin(bw);
				}
			}
			// EffectSystem and ConditionSystem are the last two references, so ConditionSystem
			// ends this object's part of the stream.
			if (EffectSystem == null) bw.Write(-1);
			else if (EffectSystem.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(EffectSystem.Static_ObjectID);
			}
			else
			{
				int hashID = EffectSystem.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					EffectSystem.SerializeBin(bw);
				}
			}
			if (ConditionSystem == null) bw.Write(-1);
			else if (ConditionSystem.Static_ObjectID != 0L)
			{
				bw.Write(-2);
				bw.Write(ConditionSystem.Static_ObjectID);
			}
			else
			{
				int hashID = ConditionSystem.HashID;
				bw.Write(hashID);
				if (!bw.ContainSavedObject(hashID))
				{
					bw.AddToSaveObject(hashID);
					ConditionSystem.SerializeBin(bw);
				}
			}
		}
		/// <summary>
		/// Writes the full byte array in a single call, replacing any existing file at that path.
		/// </summary>
		public override void SerializeToBinFileVersionSafe(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, SerializeBinVersionSafe());
		}
		/// <summary>
		/// Same as the uncompressed file variant, but passes the bytes through Utils.CompressData
		/// before writing, so reading the file needs the matching decompression first.
		/// </summary>
		public override void SerializeToBinFileVersionSafeZip(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
		}
		/// <summary>
		/// Each call builds a new GBufferWriter, so its saved-object set starts empty and the
		/// result holds the full body of every non-static object it reaches, not bare hashes from
		/// an earlier call.
		/// </summary>
		public override byte[] SerializeBinVersionSafe()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				// Delegates to the SerializeBinVersionSafe(GBufferWriter) overload, not to
				// SerializeBin above, so the layout of these bytes is whatever that overload
				// writes.
				SerializeBinVersionSafe(bw);
				// ToArray runs inside the using block, so the bytes are copied out before the
				// writer is disposed.
				return bw.ToArray();
			}
		}
		/// <summary>
		/// Returns the compressed bytes in memory instead of writing a file; as in the other
		/// variants, each call starts from an empty writer.
		/// </summary>
		public override byte[] SerializeBinVersionSafeZip()
		{
			using (GBufferWriter bw = new GBufferWriter())
			{
				SerializeBinVersionSafe(bw);
				return Utils.CompressData(bw.ToArray());
			}
		}
	}
}
