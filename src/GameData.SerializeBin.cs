using System;

namespace LogicEngine
{
	public static partial class GameData
	{
		#region SerializeBin
		/// <summary>Invokes OnBeforeSerialize, serializes collections, then invokes OnAfterSerialize.</summary>
		public static void SerializeBin( GBufferWriter bw )
		{
			// The hook runs before anything is written, so handlers can still change the
			// collections and templates whose counts and contents follow. Moving it after the
			// first write would let a count disagree with the entries actually written.
			if ( OnBeforeSerialize != null )
				OnBeforeSerialize();
			//collections
			
			int i;
			// One variable is reused by every region. It only holds the current entry's HashID
			// between the write and the saved-object check.
			int objHashId;
			
			#region StatParameters
			// Every list uses the same layout, and the regions' order is the stream order. A
			// reader must take the lists in exactly this sequence, so inserting, removing or
			// reordering a region shifts everything after it. A missing list becomes the single
			// value -1 with no count after it.
			if ( StatParameters == null ) bw.Write( -1 );
			else
			{
				// The count is the number of slots, including null and library entries, not the
				// number of bodies written. An empty list writes 0 and nothing else.
				bw.Write( StatParameters.Count );
				// The slots are written in index order, nulls included, so a reader that fills
				// them in order gets back the same positions.
				for ( i = 0; i < StatParameters.Count; i++ )
				{
					// Each slot starts with a marker value: -1 for a null slot, -2 for a library
					// reference, or otherwise the entry's HashID. No slot is skipped, so the
					// reader can step through exactly Count slots.
					if ( StatParameters[i] == null )
					{
						// A null slot is one marker with nothing after it. A list [null, null,
						// null] is written as 3, -1, -1, -1.
						bw.Write( -1 );
						continue;
					}
					else if ( StatParameters[i].Static_ObjectID != 0 )
					{
						// A nonzero Static_ObjectID is checked before HashID. Such an entry is
						// written as -2 followed by its id and never enters the saved-object set,
						// so a later occurrence is again written as -2 plus the id.
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + StatParameters[i].Static_ObjectID
						// A library entry's body never enters the stream, so a reader must resolve
						// this id against a library it already holds. A zero Static_ObjectID means
						// the entry is not from the library.
						bw.Write( StatParameters[i].Static_ObjectID );
						continue;
					}
					
					// Example: a list [null, library entry with id 7, object with hash 42, the
					// same object again] is written as 4, -1, -2, 7, 42, body, 42. The second
					// occurrence carries only its hash.
					objHashId = StatParameters[i].HashID;
					// The layout needs HashID to differ from -1 and -2, which already mark null
					// and library slots. HashID must also be unique among the objects written,
					// because a second object with the same HashID is written as the hash alone
					// and its body is lost.
					bw.Write( objHashId );
					// The saved-object set belongs to the writer, not to this list. An object
					// already written in full by any earlier region, or by a nested write, is
					// emitted here as its hash alone. Reordering regions therefore moves where its
					// body appears.
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					// The object is marked before its body is written. Any nested write during
					// SerializeBin that checks the same set therefore finds it already saved and
					// writes only the hash, rather than writing this object again.
					bw.AddToSaveObject( objHashId );
					
					// The body follows its hash directly, so the reader takes the body only when
					// it meets a hash it has not yet seen.
					StatParameters[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestTypes
			if ( QuestTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestTypes.Count );
				// Every list region from here to GameEnds repeats the StatParameters slot layout
				// exactly. Changing the marker values or the order of the checks in one region
				// alone would leave that list out of step with the reader.
				for ( i = 0; i < QuestTypes.Count; i++ )
				{
					if ( QuestTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestTypes[i].HashID;
					bw.Write( objHashId );
					// This method never clears the writer's saved-object set. An object recorded
					// by an earlier use of the same writer is written here as its hash alone, so
					// the stream stands on its own only when the set starts empty.
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestDanger
			if ( QuestDanger == null ) bw.Write( -1 );
			else
			{
				// Example: if QuestDanger is null and QuestSuccess is empty, these two regions
				// write -1 and then 0, with no entries after either.
				bw.Write( QuestDanger.Count );
				for ( i = 0; i < QuestDanger.Count; i++ )
				{
					if ( QuestDanger[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestDanger[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestDanger[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestDanger[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestDanger[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestSuccess
			if ( QuestSuccess == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestSuccess.Count );
				for ( i = 0; i < QuestSuccess.Count; i++ )
				{
					if ( QuestSuccess[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestSuccess[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestSuccess[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestSuccess[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestSuccess[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestCaution
			if ( QuestCaution == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestCaution.Count );
				for ( i = 0; i < QuestCaution.Count; i++ )
				{
					if ( QuestCaution[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestCaution[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestCaution[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestCaution[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestCaution[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestPathfinding
			if ( QuestPathfinding == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestPathfinding.Count );
				for ( i = 0; i < QuestPathfinding.Count; i++ )
				{
					if ( QuestPathfinding[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestPathfinding[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestPathfinding[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestPathfinding[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestPathfinding[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestStates
			if ( QuestStates == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestStates.Count );
				for ( i = 0; i < QuestStates.Count; i++ )
				{
					if ( QuestStates[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestStates[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestStates[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestStates[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestStates[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region FlavourTexts
			if ( FlavourTexts == null ) bw.Write( -1 );
			else
			{
				bw.Write( FlavourTexts.Count );
				for ( i = 0; i < FlavourTexts.Count; i++ )
				{
					if ( FlavourTexts[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( FlavourTexts[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( FlavourTexts[i].Static_ObjectID );
						continue;
					}
					
					objHashId = FlavourTexts[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					FlavourTexts[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestEvents
			if ( QuestEvents == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestEvents.Count );
				for ( i = 0; i < QuestEvents.Count; i++ )
				{
					if ( QuestEvents[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestEvents[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestEvents[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestEvents[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestEvents[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region QuestDecisions
			if ( QuestDecisions == null ) bw.Write( -1 );
			else
			{
				bw.Write( QuestDecisions.Count );
				for ( i = 0; i < QuestDecisions.Count; i++ )
				{
					if ( QuestDecisions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( QuestDecisions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( QuestDecisions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = QuestDecisions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					QuestDecisions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogObjectTypes
			if ( LogObjectTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogObjectTypes.Count );
				for ( i = 0; i < LogObjectTypes.Count; i++ )
				{
					if ( LogObjectTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogObjectTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogObjectTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogObjectTypes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogObjectTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogEventTypes
			if ( LogEventTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogEventTypes.Count );
				for ( i = 0; i < LogEventTypes.Count; i++ )
				{
					if ( LogEventTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogEventTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogEventTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogEventTypes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogEventTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogTexts
			if ( LogTexts == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogTexts.Count );
				for ( i = 0; i < LogTexts.Count; i++ )
				{
					if ( LogTexts[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogTexts[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogTexts[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogTexts[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogTexts[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogBlockTypes
			if ( LogBlockTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogBlockTypes.Count );
				for ( i = 0; i < LogBlockTypes.Count; i++ )
				{
					if ( LogBlockTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogBlockTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogBlockTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogBlockTypes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogBlockTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogActions
			if ( LogActions == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogActions.Count );
				for ( i = 0; i < LogActions.Count; i++ )
				{
					if ( LogActions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogActions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogActions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogActions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogActions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LogIcons
			if ( LogIcons == null ) bw.Write( -1 );
			else
			{
				bw.Write( LogIcons.Count );
				for ( i = 0; i < LogIcons.Count; i++ )
				{
					if ( LogIcons[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LogIcons[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LogIcons[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LogIcons[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LogIcons[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region StartStats
			// A single template has no count. It is just one slot with the same markers as a list
			// entry: -1 for null, -2 plus the id for a library reference, or the hash followed by
			// the body on first sight.
			if ( StartStats == null ) bw.Write( -1 );
			else if ( StartStats.Static_ObjectID != 0 )
			{
				// As with list entries, the library id is tested before the hash, and a library
				// template is never added to the saved-object set.
				bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
				// Example: a library template with id 3 is written as -2, 3, with no body.
				bw.Write( StartStats.Static_ObjectID );
			}
			else
			{
				// Example: a template with hash 9 is written as 9 followed by its body. It is
				// written as 9 alone if some earlier region already wrote it.
				objHashId = StartStats.HashID;
				bw.Write( objHashId );
				// The hash is written whether or not the body follows. If this template was
				// already written earlier, for example through a nested reference in the lists
				// above, the hash alone stands for it here.
				if ( !bw.ContainSavedObject( objHashId ) )
				{
					// The template is marked before its body is written, which keeps any reference
					// back to it inside its own data down to a hash.
					bw.AddToSaveObject( objHashId );
					
					StartStats.SerializeBin( bw );
				}
			}
			#endregion
			
			#region CharacterPrototype
			// Same single-slot layout as StartStats. Its position between StartStats and Stats is
			// part of the stream order.
			if ( CharacterPrototype == null ) bw.Write( -1 );
			else if ( CharacterPrototype.Static_ObjectID != 0 )
			{
				bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
				bw.Write( CharacterPrototype.Static_ObjectID );
			}
			else
			{
				// If CharacterPrototype is the same non-library object as StartStats, it shares
				// that HashID and is written here as the hash alone.
				objHashId = CharacterPrototype.HashID;
				bw.Write( objHashId );
				if ( !bw.ContainSavedObject( objHashId ) )
				{
					bw.AddToSaveObject( objHashId );
					
					CharacterPrototype.SerializeBin( bw );
				}
			}
			#endregion
			
			#region Stats
			// The lists resume here, after the two single templates. From this point on they keep
			// the same per-slot layout as the lists above.
			if ( Stats == null ) bw.Write( -1 );
			else
			{
				bw.Write( Stats.Count );
				for ( i = 0; i < Stats.Count; i++ )
				{
					if ( Stats[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Stats[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Stats[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Stats[i].HashID;
					bw.Write( objHashId );
					// Objects written in full inside StartStats or CharacterPrototype are already
					// in the saved-object set, so the same objects met in this or later lists
					// appear only as their hashes.
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Stats[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Skills
			if ( Skills == null ) bw.Write( -1 );
			else
			{
				bw.Write( Skills.Count );
				for ( i = 0; i < Skills.Count; i++ )
				{
					if ( Skills[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Skills[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Skills[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Skills[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Skills[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region SkillChecks
			if ( SkillChecks == null ) bw.Write( -1 );
			else
			{
				bw.Write( SkillChecks.Count );
				for ( i = 0; i < SkillChecks.Count; i++ )
				{
					if ( SkillChecks[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( SkillChecks[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( SkillChecks[i].Static_ObjectID );
						continue;
					}
					
					objHashId = SkillChecks[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					SkillChecks[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Perks
			if ( Perks == null ) bw.Write( -1 );
			else
			{
				bw.Write( Perks.Count );
				for ( i = 0; i < Perks.Count; i++ )
				{
					if ( Perks[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Perks[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Perks[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Perks[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Perks[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Origins
			if ( Origins == null ) bw.Write( -1 );
			else
			{
				// Origins_Obj reaches slots 0 to 11 by index. Because every slot keeps its
				// position, nulls included, those aliases point at the same origins after a reader
				// restores the list.
				bw.Write( Origins.Count );
				for ( i = 0; i < Origins.Count; i++ )
				{
					if ( Origins[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Origins[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Origins[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Origins[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					// An origin placed through Origins_Obj in two slots, or already written by an
					// earlier region, gets its body once, at its first appearance in the stream.
					Origins[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Crafts
			if ( Crafts == null ) bw.Write( -1 );
			else
			{
				bw.Write( Crafts.Count );
				for ( i = 0; i < Crafts.Count; i++ )
				{
					if ( Crafts[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Crafts[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Crafts[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Crafts[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Crafts[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ConditionGroups
			if ( ConditionGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( ConditionGroups.Count );
				for ( i = 0; i < ConditionGroups.Count; i++ )
				{
					if ( ConditionGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ConditionGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ConditionGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ConditionGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ConditionGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Conditions
			if ( Conditions == null ) bw.Write( -1 );
			else
			{
				bw.Write( Conditions.Count );
				for ( i = 0; i < Conditions.Count; i++ )
				{
					if ( Conditions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Conditions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Conditions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Conditions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Conditions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region CharacterNames
			if ( CharacterNames == null ) bw.Write( -1 );
			else
			{
				bw.Write( CharacterNames.Count );
				for ( i = 0; i < CharacterNames.Count; i++ )
				{
					if ( CharacterNames[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( CharacterNames[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( CharacterNames[i].Static_ObjectID );
						continue;
					}
					
					objHashId = CharacterNames[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					CharacterNames[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region CharacterEvents
			if ( CharacterEvents == null ) bw.Write( -1 );
			else
			{
				bw.Write( CharacterEvents.Count );
				for ( i = 0; i < CharacterEvents.Count; i++ )
				{
					if ( CharacterEvents[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( CharacterEvents[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( CharacterEvents[i].Static_ObjectID );
						continue;
					}
					
					objHashId = CharacterEvents[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					CharacterEvents[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region MoodConditions
			if ( MoodConditions == null ) bw.Write( -1 );
			else
			{
				bw.Write( MoodConditions.Count );
				for ( i = 0; i < MoodConditions.Count; i++ )
				{
					if ( MoodConditions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( MoodConditions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( MoodConditions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = MoodConditions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					MoodConditions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region FaceGroups
			if ( FaceGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( FaceGroups.Count );
				for ( i = 0; i < FaceGroups.Count; i++ )
				{
					if ( FaceGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( FaceGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( FaceGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = FaceGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					FaceGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region FaceParts
			if ( FaceParts == null ) bw.Write( -1 );
			else
			{
				bw.Write( FaceParts.Count );
				for ( i = 0; i < FaceParts.Count; i++ )
				{
					if ( FaceParts[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( FaceParts[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( FaceParts[i].Static_ObjectID );
						continue;
					}
					
					objHashId = FaceParts[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					FaceParts[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region FaceSubgroups
			if ( FaceSubgroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( FaceSubgroups.Count );
				for ( i = 0; i < FaceSubgroups.Count; i++ )
				{
					if ( FaceSubgroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( FaceSubgroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( FaceSubgroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = FaceSubgroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					FaceSubgroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region RelationConditions
			if ( RelationConditions == null ) bw.Write( -1 );
			else
			{
				bw.Write( RelationConditions.Count );
				for ( i = 0; i < RelationConditions.Count; i++ )
				{
					if ( RelationConditions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( RelationConditions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( RelationConditions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = RelationConditions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					RelationConditions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Reactions
			if ( Reactions == null ) bw.Write( -1 );
			else
			{
				bw.Write( Reactions.Count );
				for ( i = 0; i < Reactions.Count; i++ )
				{
					if ( Reactions[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Reactions[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Reactions[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Reactions[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Reactions[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region StatChecks
			if ( StatChecks == null ) bw.Write( -1 );
			else
			{
				bw.Write( StatChecks.Count );
				for ( i = 0; i < StatChecks.Count; i++ )
				{
					if ( StatChecks[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( StatChecks[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( StatChecks[i].Static_ObjectID );
						continue;
					}
					
					objHashId = StatChecks[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					StatChecks[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region BodyParts
			if ( BodyParts == null ) bw.Write( -1 );
			else
			{
				bw.Write( BodyParts.Count );
				for ( i = 0; i < BodyParts.Count; i++ )
				{
					if ( BodyParts[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( BodyParts[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( BodyParts[i].Static_ObjectID );
						continue;
					}
					
					objHashId = BodyParts[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					BodyParts[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ConditionEvolve
			if ( ConditionEvolve == null ) bw.Write( -1 );
			else
			{
				bw.Write( ConditionEvolve.Count );
				for ( i = 0; i < ConditionEvolve.Count; i++ )
				{
					if ( ConditionEvolve[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ConditionEvolve[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ConditionEvolve[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ConditionEvolve[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ConditionEvolve[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region BodyDamage
			if ( BodyDamage == null ) bw.Write( -1 );
			else
			{
				bw.Write( BodyDamage.Count );
				for ( i = 0; i < BodyDamage.Count; i++ )
				{
					if ( BodyDamage[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( BodyDamage[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( BodyDamage[i].Static_ObjectID );
						continue;
					}
					
					objHashId = BodyDamage[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					BodyDamage[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region SkillGroups
			if ( SkillGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( SkillGroups.Count );
				for ( i = 0; i < SkillGroups.Count; i++ )
				{
					if ( SkillGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( SkillGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( SkillGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = SkillGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					SkillGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ItemGroups
			if ( ItemGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( ItemGroups.Count );
				for ( i = 0; i < ItemGroups.Count; i++ )
				{
					if ( ItemGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ItemGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ItemGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ItemGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ItemGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Items
			if ( Items == null ) bw.Write( -1 );
			else
			{
				// The count is written before any entry, so the list must not change while the
				// loop runs, or the reader's slot count will not match the stream.
				bw.Write( Items.Count );
				for ( i = 0; i < Items.Count; i++ )
				{
					if ( Items[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Items[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						// A list that holds only nulls and library entries writes no bodies and
						// adds nothing to the saved-object set.
						bw.Write( Items[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Items[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Items[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ItemLegal
			if ( ItemLegal == null ) bw.Write( -1 );
			else
			{
				bw.Write( ItemLegal.Count );
				for ( i = 0; i < ItemLegal.Count; i++ )
				{
					if ( ItemLegal[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ItemLegal[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ItemLegal[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ItemLegal[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ItemLegal[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region IngredientProperty
			if ( IngredientProperty == null ) bw.Write( -1 );
			else
			{
				bw.Write( IngredientProperty.Count );
				for ( i = 0; i < IngredientProperty.Count; i++ )
				{
					if ( IngredientProperty[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( IngredientProperty[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( IngredientProperty[i].Static_ObjectID );
						continue;
					}
					
					objHashId = IngredientProperty[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					IngredientProperty[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Recipe
			if ( Recipe == null ) bw.Write( -1 );
			else
			{
				bw.Write( Recipe.Count );
				for ( i = 0; i < Recipe.Count; i++ )
				{
					if ( Recipe[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Recipe[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Recipe[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Recipe[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Recipe[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ItemState
			if ( ItemState == null ) bw.Write( -1 );
			else
			{
				bw.Write( ItemState.Count );
				for ( i = 0; i < ItemState.Count; i++ )
				{
					if ( ItemState[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ItemState[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ItemState[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ItemState[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ItemState[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Books
			if ( Books == null ) bw.Write( -1 );
			else
			{
				bw.Write( Books.Count );
				for ( i = 0; i < Books.Count; i++ )
				{
					if ( Books[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Books[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Books[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Books[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Books[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region StartingEquipment
			if ( StartingEquipment == null ) bw.Write( -1 );
			else
			{
				bw.Write( StartingEquipment.Count );
				for ( i = 0; i < StartingEquipment.Count; i++ )
				{
					if ( StartingEquipment[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( StartingEquipment[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( StartingEquipment[i].Static_ObjectID );
						continue;
					}
					
					objHashId = StartingEquipment[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					StartingEquipment[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region EquipmentSlots
			if ( EquipmentSlots == null ) bw.Write( -1 );
			else
			{
				bw.Write( EquipmentSlots.Count );
				for ( i = 0; i < EquipmentSlots.Count; i++ )
				{
					if ( EquipmentSlots[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( EquipmentSlots[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( EquipmentSlots[i].Static_ObjectID );
						continue;
					}
					
					objHashId = EquipmentSlots[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					EquipmentSlots[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Loot
			if ( Loot == null ) bw.Write( -1 );
			else
			{
				bw.Write( Loot.Count );
				for ( i = 0; i < Loot.Count; i++ )
				{
					if ( Loot[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Loot[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Loot[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Loot[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Loot[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Biomes
			if ( Biomes == null ) bw.Write( -1 );
			else
			{
				bw.Write( Biomes.Count );
				for ( i = 0; i < Biomes.Count; i++ )
				{
					if ( Biomes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Biomes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Biomes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Biomes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Biomes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LocationTypes
			if ( LocationTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( LocationTypes.Count );
				for ( i = 0; i < LocationTypes.Count; i++ )
				{
					if ( LocationTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LocationTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LocationTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LocationTypes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LocationTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Reputation
			if ( Reputation == null ) bw.Write( -1 );
			else
			{
				bw.Write( Reputation.Count );
				for ( i = 0; i < Reputation.Count; i++ )
				{
					if ( Reputation[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Reputation[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Reputation[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Reputation[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Reputation[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Creatures
			if ( Creatures == null ) bw.Write( -1 );
			else
			{
				bw.Write( Creatures.Count );
				for ( i = 0; i < Creatures.Count; i++ )
				{
					if ( Creatures[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Creatures[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Creatures[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Creatures[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Creatures[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region MapNames
			if ( MapNames == null ) bw.Write( -1 );
			else
			{
				bw.Write( MapNames.Count );
				for ( i = 0; i < MapNames.Count; i++ )
				{
					if ( MapNames[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( MapNames[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( MapNames[i].Static_ObjectID );
						continue;
					}
					
					objHashId = MapNames[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					MapNames[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region LocationGroups
			if ( LocationGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( LocationGroups.Count );
				for ( i = 0; i < LocationGroups.Count; i++ )
				{
					if ( LocationGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( LocationGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( LocationGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = LocationGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					LocationGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region CreatureGroups
			if ( CreatureGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( CreatureGroups.Count );
				for ( i = 0; i < CreatureGroups.Count; i++ )
				{
					if ( CreatureGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( CreatureGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( CreatureGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = CreatureGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					CreatureGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region EnemyGroups
			if ( EnemyGroups == null ) bw.Write( -1 );
			else
			{
				bw.Write( EnemyGroups.Count );
				for ( i = 0; i < EnemyGroups.Count; i++ )
				{
					if ( EnemyGroups[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( EnemyGroups[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( EnemyGroups[i].Static_ObjectID );
						continue;
					}
					
					objHashId = EnemyGroups[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					EnemyGroups[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region MapEvents
			if ( MapEvents == null ) bw.Write( -1 );
			else
			{
				bw.Write( MapEvents.Count );
				for ( i = 0; i < MapEvents.Count; i++ )
				{
					if ( MapEvents[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( MapEvents[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( MapEvents[i].Static_ObjectID );
						continue;
					}
					
					objHashId = MapEvents[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					MapEvents[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Rooms
			if ( Rooms == null ) bw.Write( -1 );
			else
			{
				bw.Write( Rooms.Count );
				for ( i = 0; i < Rooms.Count; i++ )
				{
					if ( Rooms[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Rooms[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Rooms[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Rooms[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Rooms[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Tasks
			if ( Tasks == null ) bw.Write( -1 );
			else
			{
				bw.Write( Tasks.Count );
				for ( i = 0; i < Tasks.Count; i++ )
				{
					if ( Tasks[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Tasks[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Tasks[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Tasks[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Tasks[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Activities
			if ( Activities == null ) bw.Write( -1 );
			else
			{
				bw.Write( Activities.Count );
				for ( i = 0; i < Activities.Count; i++ )
				{
					if ( Activities[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Activities[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Activities[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Activities[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Activities[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Abilities
			if ( Abilities == null ) bw.Write( -1 );
			else
			{
				bw.Write( Abilities.Count );
				for ( i = 0; i < Abilities.Count; i++ )
				{
					if ( Abilities[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Abilities[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Abilities[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Abilities[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Abilities[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Events
			if ( Events == null ) bw.Write( -1 );
			else
			{
				bw.Write( Events.Count );
				for ( i = 0; i < Events.Count; i++ )
				{
					if ( Events[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Events[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Events[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Events[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Events[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Parameters
			if ( Parameters == null ) bw.Write( -1 );
			else
			{
				bw.Write( Parameters.Count );
				for ( i = 0; i < Parameters.Count; i++ )
				{
					if ( Parameters[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Parameters[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Parameters[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Parameters[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Parameters[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Spells
			if ( Spells == null ) bw.Write( -1 );
			else
			{
				bw.Write( Spells.Count );
				for ( i = 0; i < Spells.Count; i++ )
				{
					if ( Spells[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Spells[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Spells[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Spells[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Spells[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Knowledge
			if ( Knowledge == null ) bw.Write( -1 );
			else
			{
				bw.Write( Knowledge.Count );
				for ( i = 0; i < Knowledge.Count; i++ )
				{
					if ( Knowledge[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Knowledge[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Knowledge[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Knowledge[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Knowledge[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region Colors
			if ( Colors == null ) bw.Write( -1 );
			else
			{
				bw.Write( Colors.Count );
				for ( i = 0; i < Colors.Count; i++ )
				{
					if ( Colors[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( Colors[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( Colors[i].Static_ObjectID );
						continue;
					}
					
					objHashId = Colors[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					Colors[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region ColorTypes
			if ( ColorTypes == null ) bw.Write( -1 );
			else
			{
				bw.Write( ColorTypes.Count );
				for ( i = 0; i < ColorTypes.Count; i++ )
				{
					if ( ColorTypes[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( ColorTypes[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( ColorTypes[i].Static_ObjectID );
						continue;
					}
					
					objHashId = ColorTypes[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					ColorTypes[i].SerializeBin( bw );
				}
			}
			#endregion
			
			#region GameEnds
			if ( GameEnds == null ) bw.Write( -1 );
			else
			{
				bw.Write( GameEnds.Count );
				for ( i = 0; i < GameEnds.Count; i++ )
				{
					if ( GameEnds[i] == null )
					{
						bw.Write( -1 );
						continue;
					}
					else if ( GameEnds[i].Static_ObjectID != 0 )
					{
						bw.Write( -2 );//references to primary library ( not a part of transmitted data ) are serialized as -2 + Quests[i].Static_ObjectID
						bw.Write( GameEnds[i].Static_ObjectID );
						continue;
					}
					
					objHashId = GameEnds[i].HashID;
					bw.Write( objHashId );
					if ( bw.ContainSavedObject( objHashId ) ) continue; //this object already defined, just reference it
					bw.AddToSaveObject( objHashId );
					
					// This is the last region. Anything the reader finds after it does not come
					// from this method. A new region appended after this one keeps the layout of
					// every earlier region intact.
					GameEnds[i].SerializeBin( bw );
				}
			}
			#endregion
			// OnAfterSerialize runs only after every region has finished. Nothing here catches
			// exceptions, so one thrown by the writer or by an entry's SerializeBin means this
			// hook is skipped.
			if ( OnAfterSerialize != null )
				OnAfterSerialize();
		}
		#endregion
	}
}
