/*
 * Writes a clCharacter to a GBufferWriter as a tagged binary record, and reads one back from a
 * byte array or a file, with or without compression. The writer emits the class name, then every
 * field in a fixed order. Each field gets two hash values and a patched end offset, so the record
 * stays laid out field by field. Object references are written as a null marker, a static id, or a
 * HashID, followed by the full object body only the first time that id is met on this writer. The
 * reading methods strip the leading name string and hand the rest to the reader-based
 * DeserializeBin overload.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	public partial class clCharacter : BaseObject, ISerializeBin, ILoggable
	{
		/// <summary>
		/// Every field block below follows the same steps: write two hashes, reserve an int at
		/// VersionPos, write the value, then jump back and overwrite the reserved int with the
		/// position where the value ended. The order of blocks is the order of fields in the
		/// output, so a new field has to be added as a block of its own with the same steps.
		/// </summary>
		public override void SerializeBinVersionSafe(GBufferWriter bw)
		{
			// The leading class name is the string that DeserializeBin(byte[]) reads and discards
			// before it parses the rest.
			bw.Write("clCharacter");
			bw.Write(41);
			// Field header for ID: a hash from a fixed pair of numbers, followed by a hash of the
			// field name and its type name.
			bw.Write(Utils.GetHash(3567536618255688389, 8));
			bw.Write(Utils.GetHash("ID", "long"));
			// Remembers where the placeholder goes, so the real value can be written over it once
			// the field's length is known.
			int VersionPos = bw.Position;
			// The placeholder only takes up space for now, and the bytes written here are replaced
			// in the step after the value.
			bw.Write((int)VersionPos);
			bw.Write(ID);
			// ThisDataSize holds the absolute position just past the field, not a length. For
			// example, if VersionPos is 100 and the value ends at 112, 112 is stored at 100.
			int ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// AbItems block: a count of -1 stands for a null list, otherwise the count is followed
			// by one reference per element.
			bw.Write(Utils.GetHash(1682656075673432178, 4276729068579514985));
			bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			// The element count comes right after the placeholder, so an empty list is written as
			// a count of 0 with nothing after it.
			if (AbItems == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)AbItems.Count);
				// Each element is encoded on its own: -1 for a null entry, -2 followed by
				// Static_ObjectID for an object with a static id, or its HashID otherwise.
				for (int di = 0; di < AbItems.Count; di++)
				{if (AbItems[di] == null) bw.Write((int)(-1));
				else
				{
					// A nonzero Static_ObjectID wins over HashID, and such objects never have
					// their bodies written here.
					if (AbItems[di].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(AbItems[di].Static_ObjectID);
					}
					else
					{
						// HashID is written as the reference even when the body follows, so a
						// repeat reference to the same object costs only this int.
						int objidi = AbItems[di].HashID;
						bw.Write((int)objidi);
						// The body is written only the first time this HashID is seen on this
						// writer, so two list slots holding the same object write one body between
						// them.
						if (!bw.ContainSavedObject(objidi))
						{
							// The id is registered before the recursive call, so it is already
							// recorded while the nested object writes its own fields.
							bw.AddToSaveObject(objidi);
							AbItems[di].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			// After the loop, the end position covers every nested body written inside the loop,
			// not just the reference ints.
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Activity is a single reference, encoded the same way as a list element but with no
			// count.
			bw.Write(Utils.GetHash(678427406629043903, 1099703687131755458));
			bw.Write(Utils.GetHash("Activity", "clTaskType"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			// A null Activity writes -1 and nothing else between the placeholder and the end
			// position.
			if (Activity == null) bw.Write((int)(-1));
			else
			{
				if (Activity.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Activity.Static_ObjectID);
				}
				else
				{
					int objidif = Activity.HashID;
					bw.Write((int)objidif);
					if (!bw.ContainSavedObject(objidif))
					{
						bw.AddToSaveObject(objidif);
						Activity.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Books is a dictionary of long keys and int values written inline: a count, or -1 for
			// null, then key and value pairs with no object references.
			bw.Write(Utils.GetHash(7045808239381163951, 1));
			bw.Write(Utils.GetHash("Books", "Dictionary<long,int>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Books == null) bw.Write((int)(-1));
			else
			{
				bw.Write((int)Books.Count);
				// Entries are written in the dictionary's enumeration order, and each key is
				// written as a long, followed by its value written as an int.
				foreach(KeyValuePair<long, int> it in Books)
				{
					bw.Write((long)it.Key);
					bw.Write((int)it.Value);
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// ChatInterval is a plain int value, so its block is just the header, the placeholder
			// and one int.
			bw.Write(Utils.GetHash(3272497523339692473, 1));
			bw.Write(Utils.GetHash("ChatInterval", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)ChatInterval);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Comments follows the same list layout as AbItems, with -1 for a null list and a
			// reference per element.
			bw.Write(Utils.GetHash(7373381316106712071, 7584899272888242565));
			bw.Write(Utils.GetHash("Comments", "List<clFlavourText>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Comments == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Comments.Count);
				for (int gk = 0; gk < Comments.Count; gk++)
				{if (Comments[gk] == null) bw.Write((int)(-1));
				else
				{
					if (Comments[gk].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Comments[gk].Static_ObjectID);
					}
					else
					{
						int objidgk = Comments[gk].HashID;
						bw.Write((int)objidgk);
						if (!bw.ContainSavedObject(objidgk))
						{
							bw.AddToSaveObject(objidgk);
							Comments[gk].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Conditions uses clList but is indexed and counted like the List fields, so it gets
			// the same list layout.
			bw.Write(Utils.GetHash(4071944743000791335, 7836954027538511610));
			bw.Write(Utils.GetHash("Conditions", "clList<clCondition>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Conditions == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Conditions.Count);
				for (int i3 = 0; i3 < Conditions.Count; i3++)
				{if (Conditions[i3] == null) bw.Write((int)(-1));
				else
				{
					if (Conditions[i3].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Conditions[i3].Static_ObjectID);
					}
					else
					{
						int objidi3 = Conditions[i3].HashID;
						bw.Write((int)objidi3);
						if (!bw.ContainSavedObject(objidi3))
						{
							bw.AddToSaveObject(objidi3);
							Conditions[i3].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Crafts writes a count, then for each entry a long key followed by a reference to the
			// clCraft value.
			bw.Write(Utils.GetHash(1856234348186203165, 2901069460867486357));
			bw.Write(Utils.GetHash("Crafts", "Dictionary<long,clCraft>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Crafts == null) bw.Write((int)(-1));
			else
			{
				bw.Write((int)Crafts.Count);
				foreach(KeyValuePair<long, clCraft> it in Crafts)
				{
					// The key is always written, even when the value is null, so every entry takes
					// up at least a key and one int marker.
					bw.Write((long)it.Key);
					{
						// The value reference uses the same -1, -2 and HashID cases as list
						// elements, so a shared clCraft writes its body only once.
						if (it.Value == null) bw.Write((int)(-1));
						else
						{
							if (it.Value.Static_ObjectID != 0)
							{
								bw.Write((int)(-2));
								bw.Write(it.Value.Static_ObjectID);
							}
							else
							{
								int objidit = it.Value.HashID;
								bw.Write((int)objidit);
								if (!bw.ContainSavedObject(objidit))
								{
									bw.AddToSaveObject(objidit);
									it.Value.SerializeBinVersionSafe(bw);
								}
							}
						}
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Dress is a single clItem reference. Its body is skipped if the same item was already
			// written earlier on this writer.
			bw.Write(Utils.GetHash(6290491737513605201, 6521831278073530071));
			bw.Write(Utils.GetHash("Dress", "clItem"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Dress == null) bw.Write((int)(-1));
			else
			{
				if (Dress.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Dress.Static_ObjectID);
				}
				else
				{
					int objidDress = Dress.HashID;
					bw.Write((int)objidDress);
					if (!bw.ContainSavedObject(objidDress))
					{
						bw.AddToSaveObject(objidDress);
						Dress.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Energy is a plain int stored inline.
			bw.Write(Utils.GetHash(1225737268976710511, 1));
			bw.Write(Utils.GetHash("Energy", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)Energy);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Equipment maps long keys to clItem references. An item already written through
			// Dress, with the same HashID, is written here only as its id.
			bw.Write(Utils.GetHash(1345772540668222020, 6521831278073530071));
			bw.Write(Utils.GetHash("Equipment", "Dictionary<long,clItem>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Equipment == null) bw.Write((int)(-1));
			else
			{
				bw.Write((int)Equipment.Count);
				foreach(KeyValuePair<long, clItem> it in Equipment)
				{
					bw.Write((long)it.Key);
					{
						if (it.Value == null) bw.Write((int)(-1));
						else
						{
							if (it.Value.Static_ObjectID != 0)
							{
								bw.Write((int)(-2));
								bw.Write(it.Value.Static_ObjectID);
							}
							else
							{
								int objidit = it.Value.HashID;
								bw.Write((int)objidit);
								if (!bw.ContainSavedObject(objidit))
								{
									bw.AddToSaveObject(objidit);
									it.Value.SerializeBinVersionSafe(bw);
								}
							}
						}
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Face is a single reference, with -1 if null, -2 and the static id, or HashID with a
			// body on first sight.
			bw.Write(Utils.GetHash(361178198359265723, 415221420086872726));
			bw.Write(Utils.GetHash("Face", "clFace"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Face == null) bw.Write((int)(-1));
			else
			{
				if (Face.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Face.Static_ObjectID);
				}
				else
				{
					int objidFace = Face.HashID;
					bw.Write((int)objidFace);
					if (!bw.ContainSavedObject(objidFace))
					{
						bw.AddToSaveObject(objidFace);
						Face.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Gender uses the same single-reference encoding. A shared static object is written
			// only as its Static_ObjectID.
			bw.Write(Utils.GetHash(7062285804110812120, 8179155949651958877));
			bw.Write(Utils.GetHash("Gender", "clGender"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Gender == null) bw.Write((int)(-1));
			else
			{
				if (Gender.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Gender.Static_ObjectID);
				}
				else
				{
					int objidGender = Gender.HashID;
					bw.Write((int)objidGender);
					if (!bw.ContainSavedObject(objidGender))
					{
						bw.AddToSaveObject(objidGender);
						Gender.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// HasRoom is written as a bool value, with the usual header and placeholder around it.
			bw.Write(Utils.GetHash(7092192426982680903, 3));
			bw.Write(Utils.GetHash("HasRoom", "bool"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((bool)HasRoom);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// HealingStatus is written as its int value, so changing the enum's numeric values
			// would change what this block holds.
			bw.Write(Utils.GetHash(9134329279516281667, 4594699500450514322));
			bw.Write(Utils.GetHash("HealingStatus", "eHealingStatus"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)HealingStatus);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// HealthHistory is a clList of references, written with a count and per-element
			// markers.
			bw.Write(Utils.GetHash(2574129284239379113, 2577112674588864881));
			bw.Write(Utils.GetHash("HealthHistory", "clList<clHealthItem>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (HealthHistory == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)HealthHistory.Count);
				for (int kl = 0; kl < HealthHistory.Count; kl++)
				{if (HealthHistory[kl] == null) bw.Write((int)(-1));
				else
				{
					if (HealthHistory[kl].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(HealthHistory[kl].Static_ObjectID);
					}
					else
					{
						int objidkl = HealthHistory[kl].HashID;
						bw.Write((int)objidkl);
						if (!bw.ContainSavedObject(objidkl))
						{
							bw.AddToSaveObject(objidkl);
							HealthHistory[kl].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// History is written as a count and per-element references, like the other object
			// lists.
			bw.Write(Utils.GetHash(7981221282233987821, 7837106093226151476));
			bw.Write(Utils.GetHash("History", "List<clCharacterHistory>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (History == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)History.Count);
				for (int pr = 0; pr < History.Count; pr++)
				{if (History[pr] == null) bw.Write((int)(-1));
				else
				{
					if (History[pr].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(History[pr].Static_ObjectID);
					}
					else
					{
						int objidpr = History[pr].HashID;
						bw.Write((int)objidpr);
						if (!bw.ContainSavedObject(objidpr))
						{
							bw.AddToSaveObject(objidpr);
							History[pr].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// HomeLocation is a single clLocation reference. If TravelLocation, written later,
			// points to the same object with a zero static id, that later block holds only the
			// HashID.
			bw.Write(Utils.GetHash(4810686314660590120, 8233199136616433080));
			bw.Write(Utils.GetHash("HomeLocation", "clLocation"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (HomeLocation == null) bw.Write((int)(-1));
			else
			{
				if (HomeLocation.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(HomeLocation.Static_ObjectID);
				}
				else
				{
					int objidHomeLocation = HomeLocation.HashID;
					bw.Write((int)objidHomeLocation);
					if (!bw.ContainSavedObject(objidHomeLocation))
					{
						bw.AddToSaveObject(objidHomeLocation);
						HomeLocation.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// HP is a plain int.
			bw.Write(Utils.GetHash(7332577690620188183, 1));
			bw.Write(Utils.GetHash("HP", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)HP);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Hunger is a plain int.
			bw.Write(Utils.GetHash(1513968493092149184, 1));
			bw.Write(Utils.GetHash("Hunger", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)Hunger);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// ItemEffects is a list of references, and each effect body is written at most once
			// per writer.
			bw.Write(Utils.GetHash(3147211006523017943, 8047126345563571323));
			bw.Write(Utils.GetHash("ItemEffects", "List<clItemEffect>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (ItemEffects == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)ItemEffects.Count);
				for (int mnt = 0; mnt < ItemEffects.Count; mnt++)
				{if (ItemEffects[mnt] == null) bw.Write((int)(-1));
				else
				{
					if (ItemEffects[mnt].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(ItemEffects[mnt].Static_ObjectID);
					}
					else
					{
						int objidmnt = ItemEffects[mnt].HashID;
						bw.Write((int)objidmnt);
						if (!bw.ContainSavedObject(objidmnt))
						{
							bw.AddToSaveObject(objidmnt);
							ItemEffects[mnt].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Items is a list of clItem references, so an item already written through Dress or
			// Equipment appears here only as its HashID.
			bw.Write(Utils.GetHash(6936162445814919258, 6521831278073530071));
			bw.Write(Utils.GetHash("Items", "List<clItem>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Items == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Items.Count);
				for (int mor = 0; mor < Items.Count; mor++)
				{if (Items[mor] == null) bw.Write((int)(-1));
				else
				{
					if (Items[mor].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Items[mor].Static_ObjectID);
					}
					else
					{
						int objidmor = Items[mor].HashID;
						bw.Write((int)objidmor);
						if (!bw.ContainSavedObject(objidmor))
						{
							bw.AddToSaveObject(objidmor);
							Items[mor].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// KnownSpells uses the shared list layout, with -1 for null and per-element markers.
			bw.Write(Utils.GetHash(9186739950358585150, 1946404583668486749));
			bw.Write(Utils.GetHash("KnownSpells", "List<clSpell>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (KnownSpells == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)KnownSpells.Count);
				for (int obt = 0; obt < KnownSpells.Count; obt++)
				{if (KnownSpells[obt] == null) bw.Write((int)(-1));
				else
				{
					if (KnownSpells[obt].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(KnownSpells[obt].Static_ObjectID);
					}
					else
					{
						int objidobt = KnownSpells[obt].HashID;
						bw.Write((int)objidobt);
						if (!bw.ContainSavedObject(objidobt))
						{
							bw.AddToSaveObject(objidobt);
							KnownSpells[obt].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// MaxEnergy is a plain int, written separately from Energy.
			bw.Write(Utils.GetHash(3729738663183262961, 1));
			bw.Write(Utils.GetHash("MaxEnergy", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)MaxEnergy);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Name is written through the writer's string overload, straight after the
			// placeholder.
			bw.Write(Utils.GetHash(5098680772154634880, 4));
			bw.Write(Utils.GetHash("Name", "string"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((string)Name);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// NickName is written through the same string overload as Name.
			bw.Write(Utils.GetHash(6269616675357825327, 4));
			bw.Write(Utils.GetHash("NickName", "string"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((string)NickName);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Origin is a list of clOrigin references, in the same list layout.
			bw.Write(Utils.GetHash(7890980805316515317, 4792503388979565018));
			bw.Write(Utils.GetHash("Origin", "List<clOrigin>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Origin == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Origin.Count);
				for (int odo = 0; odo < Origin.Count; odo++)
				{if (Origin[odo] == null) bw.Write((int)(-1));
				else
				{
					if (Origin[odo].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Origin[odo].Static_ObjectID);
					}
					else
					{
						int objidodo = Origin[odo].HashID;
						bw.Write((int)objidodo);
						if (!bw.ContainSavedObject(objidodo))
						{
							bw.AddToSaveObject(objidodo);
							Origin[odo].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Perks is a list of references. Elements with a static id write only -2 and that id.
			bw.Write(Utils.GetHash(2990996977795206016, 1567859494417527449));
			bw.Write(Utils.GetHash("Perks", "List<clPerk>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Perks == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Perks.Count);
				for (int phb = 0; phb < Perks.Count; phb++)
				{if (Perks[phb] == null) bw.Write((int)(-1));
				else
				{
					if (Perks[phb].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Perks[phb].Static_ObjectID);
					}
					else
					{
						int objidphb = Perks[phb].HashID;
						bw.Write((int)objidphb);
						if (!bw.ContainSavedObject(objidphb))
						{
							bw.AddToSaveObject(objidphb);
							Perks[phb].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Quest is a single reference, with its body written inline on first sight.
			bw.Write(Utils.GetHash(5145998563213541642, 4035837371337677624));
			bw.Write(Utils.GetHash("Quest", "clQuest"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Quest == null) bw.Write((int)(-1));
			else
			{
				if (Quest.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(Quest.Static_ObjectID);
				}
				else
				{
					int objidQuest = Quest.HashID;
					bw.Write((int)objidQuest);
					if (!bw.ContainSavedObject(objidQuest))
					{
						bw.AddToSaveObject(objidQuest);
						Quest.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Relations is a list of references, in the shared list layout.
			bw.Write(Utils.GetHash(6918252553719990565, 2108408150379155659));
			bw.Write(Utils.GetHash("Relations", "List<clRelation>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Relations == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Relations.Count);
				for (int qba = 0; qba < Relations.Count; qba++)
				{if (Relations[qba] == null) bw.Write((int)(-1));
				else
				{
					if (Relations[qba].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Relations[qba].Static_ObjectID);
					}
					else
					{
						int objidqba = Relations[qba].HashID;
						bw.Write((int)objidqba);
						if (!bw.ContainSavedObject(objidqba))
						{
							bw.AddToSaveObject(objidqba);
							Relations[qba].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Skills is a list of references, in the shared list layout.
			bw.Write(Utils.GetHash(3225249036151414520, 7926941340155524280));
			bw.Write(Utils.GetHash("Skills", "List<clSkill>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Skills == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Skills.Count);
				for (int qbf = 0; qbf < Skills.Count; qbf++)
				{if (Skills[qbf] == null) bw.Write((int)(-1));
				else
				{
					if (Skills[qbf].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Skills[qbf].Static_ObjectID);
					}
					else
					{
						int objidqbf = Skills[qbf].HashID;
						bw.Write((int)objidqbf);
						if (!bw.ContainSavedObject(objidqbf))
						{
							bw.AddToSaveObject(objidqbf);
							Skills[qbf].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// SleepTime is a plain int.
			bw.Write(Utils.GetHash(4281598970956717904, 1));
			bw.Write(Utils.GetHash("SleepTime", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)SleepTime);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// SleepWish is a plain int.
			bw.Write(Utils.GetHash(6019205517288012562, 1));
			bw.Write(Utils.GetHash("SleepWish", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)SleepWish);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Spells holds clSpellData references and is written apart from KnownSpells, which
			// holds clSpell.
			bw.Write(Utils.GetHash(5406663047952983045, 3098980154970595590));
			bw.Write(Utils.GetHash("Spells", "List<clSpellData>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Spells == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Spells.Count);
				for (int qbj = 0; qbj < Spells.Count; qbj++)
				{if (Spells[qbj] == null) bw.Write((int)(-1));
				else
				{
					if (Spells[qbj].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Spells[qbj].Static_ObjectID);
					}
					else
					{
						int objidqbj = Spells[qbj].HashID;
						bw.Write((int)objidqbj);
						if (!bw.ContainSavedObject(objidqbj))
						{
							bw.AddToSaveObject(objidqbj);
							Spells[qbj].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Stamina is a plain int.
			bw.Write(Utils.GetHash(3225336351180040182, 1));
			bw.Write(Utils.GetHash("Stamina", "int"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			bw.Write((int)Stamina);
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// Stats is a list of references, in the shared list layout.
			bw.Write(Utils.GetHash(7872963851711086498, 8503402085071805518));
			bw.Write(Utils.GetHash("Stats", "List<clStat>"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (Stats == null) bw.Write((int)(-1)); else
			{
				bw.Write((int)Stats.Count);
				for (int qam = 0; qam < Stats.Count; qam++)
				{if (Stats[qam] == null) bw.Write((int)(-1));
				else
				{
					if (Stats[qam].Static_ObjectID != 0)
					{
						bw.Write((int)(-2));
						bw.Write(Stats[qam].Static_ObjectID);
					}
					else
					{
						int objidqam = Stats[qam].HashID;
						bw.Write((int)objidqam);
						if (!bw.ContainSavedObject(objidqam))
						{
							bw.AddToSaveObject(objidqam);
							Stats[qam].SerializeBinVersionSafe(bw);
						}
					}
				}}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// StatusLog is a single reference, and a nested body may take up much of this field's
			// span.
			bw.Write(Utils.GetHash(6073298990844438132, 1462000206148459075));
			bw.Write(Utils.GetHash("StatusLog", "clStatusLog"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (StatusLog == null) bw.Write((int)(-1));
			else
			{
				if (StatusLog.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(StatusLog.Static_ObjectID);
				}
				else
				{
					int objidStatusLog = StatusLog.HashID;
					bw.Write((int)objidStatusLog);
					if (!bw.ContainSavedObject(objidStatusLog))
					{
						bw.AddToSaveObject(objidStatusLog);
						StatusLog.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// TravelLocation shares its type hash with HomeLocation and differs only in the
			// field-name hash.
			bw.Write(Utils.GetHash(3693793607224166754, 8233199136616433080));
			bw.Write(Utils.GetHash("TravelLocation", "clLocation"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (TravelLocation == null) bw.Write((int)(-1));
			else
			{
				if (TravelLocation.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(TravelLocation.Static_ObjectID);
				}
				else
				{
					int objidTravelLocation = TravelLocation.HashID;
					bw.Write((int)objidTravelLocation);
					if (!bw.ContainSavedObject(objidTravelLocation))
					{
						bw.AddToSaveObject(objidTravelLocation);
						TravelLocation.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// TrueName is a clCharacterName reference, written separately from the Name and
			// NickName strings.
			bw.Write(Utils.GetHash(1784067054668097498, 8197170348905776678));
			bw.Write(Utils.GetHash("TrueName", "clCharacterName"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (TrueName == null) bw.Write((int)(-1));
			else
			{
				if (TrueName.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(TrueName.Static_ObjectID);
				}
				else
				{
					int objidTrueName = TrueName.HashID;
					bw.Write((int)objidTrueName);
					if (!bw.ContainSavedObject(objidTrueName))
					{
						bw.AddToSaveObject(objidTrueName);
						TrueName.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// EffectSystem is a single reference. Its whole body is written here unless it has a
			// static id or was already written.
			bw.Write(Utils.GetHash(4432686355243964478, 3352071365427119079));
			bw.Write(Utils.GetHash("EffectSystem", "clEffectSystem"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (EffectSystem == null) bw.Write((int)(-1));
			else
			{
				if (EffectSystem.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(EffectSystem.Static_ObjectID);
				}
				else
				{
					int objidEffectSystem = EffectSystem.HashID;
					bw.Write((int)objidEffectSystem);
					if (!bw.ContainSavedObject(objidEffectSystem))
					{
						bw.AddToSaveObject(objidEffectSystem);
						EffectSystem.SerializeBinVersionSafe(bw);
					}
				}
			}
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
			// ConditionSystem is the last field block.
			bw.Write(Utils.GetHash(7387400914246609669, 4937439828927029637));
			bw.Write(Utils.GetHash("ConditionSystem", "clConditionSystem"));
			VersionPos = bw.Position;
			bw.Write((int)VersionPos);
			if (ConditionSystem == null) bw.Write((int)(-1));
			else
			{
				if (ConditionSystem.Static_ObjectID != 0)
				{
					bw.Write((int)(-2));
					bw.Write(ConditionSystem.Static_ObjectID);
				}
				else
				{
					int objidConditionSystem = ConditionSystem.HashID;
					bw.Write((int)objidConditionSystem);
					if (!bw.ContainSavedObject(objidConditionSystem))
					{
						bw.AddToSaveObject(objidConditionSystem);
						ConditionSystem.SerializeBinVersionSafe(bw);
					}
				}
			}
			// The final patch leaves the writer positioned just past ConditionSystem, where a
			// caller can continue writing.
			ThisDataSize = bw.Position;
			bw.Position = VersionPos;
			bw.Write((int)ThisDataSize);
			bw.Position = ThisDataSize;
		}

		/// <summary>
		/// A missing file is silently ignored, and the object keeps its current field values.
		/// </summary>
		public override void DeserializeFromBinFile(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(System.IO.File.ReadAllBytes(fileName));
			}
		}
		
		/// <summary>
		/// Same as DeserializeFromBinFile, but the file bytes go through Utils.DecompressData
		/// before parsing.
		/// </summary>
		public override void DeserializeFromBinFileZip(string fileName)
		{
			if (System.IO.File.Exists(fileName))
			{
				DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
			}
		}
		
		/// <summary>
		/// Reads from offset 0 of the given bytes and disposes the reader once parsing returns.
		/// </summary>
		public override void DeserializeBin(byte[] data)
		{
			using (GBufferReader br = new GBufferReader(data, 0))
			{
				// Skips the class-name string written first by SerializeBinVersionSafe, so the
				// overload starts at the data that follows it.
				br.ReadString();
				DeserializeBin(br);
			}
		}
		
		/// <summary>
		/// For compressed buffers, the data is decompressed in full first, then parsed exactly as
		/// in DeserializeBin(byte[]).
		/// </summary>
		public override void DeserializeBinZip(byte[] data)
		{
			byte[] uncompressed = Utils.DecompressData(data);
			using (GBufferReader br = new GBufferReader(uncompressed, 0))
			{
				br.ReadString();
				DeserializeBin(br);
			}
		}
	}

}
