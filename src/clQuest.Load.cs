using System;
using System.Collections.Generic;
using System.IO;
using LogicEngine;

namespace LogicEngine
{
public partial class clQuest : BaseObject, ISerializeBin, ILoggable
{public override void Load (FileStringLoader sr)
{while (!sr.EndFile)
	{FSItem f= sr.Read ();if (f.Mode=='E') return;
	// Each case matches one field's ID tag. An ID with no case here falls out of the switch, and
	// the next item is read as a new field, so unrecognised fields are passed over one item at a
	// time.
	switch (f.FieldID)
		{case "31826FA7165422C5":{//Field: ID
	// A scalar is taken only when the stored type matches the property. On any other type, items
	// are read and dropped until this field's own end marker or the end of the file, so the stream
	// stays in step for the next field.
	if (f.FieldType =="Long")
		{ID = f.AsLong ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="31826FA7165422C5")) && !sr.EndFile)f=sr.Read ();

	// Every case leaves the reader just past this field. The while loop then reads the next
	// field's opening item.
	break;}



// List fields open with a header item, then an item holding the element count, then one item per
// element, then an end marker that carries the same field ID.
case "1759FEC925AAF072":{//Field: AbItems

	// The header is copied so the list can be read through its own cursor. If the header does not
	// match, the skip branch below still has the original item.
	FSItem fsi= f;//the start of the array
	// Only a List of this exact class ID is read. Any other shape, such as an older stream without
	// a count item, is skipped as a whole and AbItems keeps its previous value.
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="3B59FE6DC544EA69")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmAbItems;int.TryParse(fsi.Value,out tmAbItems);//proceed to array field, read the list length
			// The list is filled with nulls up to the stated count, so elements can be placed by
			// index. If the count does not parse, TryParse leaves 0 and the list is empty. A
			// negative count makes the array allocation throw.
			AbItems = new List<clAbilityItem>(new clAbilityItem[tmAbItems]);//set the array to known length
			for (int itAbItems=0;itAbItems<tmAbItems;itAbItems++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="1759FEC925AAF072") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clAbilityItem tfAbItems=null;
				long ASM_clAbilityItemStatAbItems =0;
				// A StaticID that is empty, "0" or not a number leaves the key at 0, which means
				// no shared object is looked up.
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clAbilityItemStatAbItems);
			// Shared objects in the global registry come first. They are reused by reference and
			// are never loaded from this stream.
			if (ASM_clAbilityItemStatAbItems!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clAbilityItemStatAbItems)) tfAbItems=(clAbilityItem)ClassCreator.StaticObjects[ASM_clAbilityItemStatAbItems];
			else {uint ASM_clAbilityItemHashAbItems=0;
				// A Hash that does not parse as an unsigned 32-bit number leaves 0. A 0 hash is
				// neither looked up nor registered, so every such element becomes a separate new
				// object.
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clAbilityItemHashAbItems);
			// A hash already seen earlier in this stream returns that same instance. This is how
			// several fields share one object and how back-references resolve.
			if (ASM_clAbilityItemHashAbItems!=0 && sr.Exists (ASM_clAbilityItemHashAbItems))tfAbItems=(clAbilityItem)sr.Objects[ASM_clAbilityItemHashAbItems];
			else
				{if (fsi.Mode!='P')
					{tfAbItems= new clAbilityItem ();
						// The new object is registered before its Load call. Objects nested inside
						// it that refer back by this hash then get this instance instead of a
						// second copy, which also stops cycles from recursing without end.
						if (ASM_clAbilityItemHashAbItems!=0)sr.Objects[ASM_clAbilityItemHashAbItems] = tfAbItems;
						// Load consumes the element's own items up to its end marker, so the next
						// read is the next element.
						tfAbItems.Load (sr);
						}}}
						// Set by index so the stored order is kept. A null from the 'P' case takes
						// up a slot.
						AbItems[itAbItems]=tfAbItems;
					}	
			// After a full count, the field's closing marker has not yet been read. This loop
			// consumes it, along with any surplus items beyond the count. It is a no-op after an
			// early break, because the cursor already sits on that marker.
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="1759FEC925AAF072")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="1759FEC925AAF072")) && !sr.EndFile)f=sr.Read ();
	break;}
// Single class fields use the same lookup order as list elements: the global static registry, then
// this stream's hash table, then a fresh object unless the mode is 'P'.
case "2D422CB4DB5B63F7":{//Field: QuestType
	
			// A mismatched class ID skips the whole nested object. QuestType keeps its value from
			// before the load.
			if (f.FieldType =="Class" && f.ClassID =="064284D39DED6C24")
		{long ASM_clQuestTypeStatQuestType=0;uint ASM_clQuestTypeHashQuestType=0;
			clQuestType tfQuestType=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clQuestTypeStatQuestType);
		// A static hit returns the registry's instance. No items of that object are read here, so
		// the stream holds only the reference.
		if (ASM_clQuestTypeStatQuestType!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clQuestTypeStatQuestType)) tfQuestType=(clQuestType)ClassCreator.StaticObjects[ASM_clQuestTypeStatQuestType];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clQuestTypeHashQuestType);
			// Reuse by hash makes QuestType the same instance as any earlier field that used this
			// hash in this stream.
			if (ASM_clQuestTypeHashQuestType!=0 && sr.Exists (ASM_clQuestTypeHashQuestType))tfQuestType=(clQuestType)sr.Objects[ASM_clQuestTypeHashQuestType];
			else
			{
				// In mode 'P' with no match, tfQuestType stays null, and null is assigned to
				// QuestType below.
				if (f.Mode!='P')
				{
					tfQuestType= new clQuestType ();
					// The new object is registered before it loads, so references inside its own
					// data resolve back to it.
					if (ASM_clQuestTypeHashQuestType!=0)sr.Objects[ASM_clQuestTypeHashQuestType] = tfQuestType;
					tfQuestType.Load (sr);
				}
				}}
				// This assignment happens whenever the class ID matched, so a field that fails to
				// resolve clears any earlier value to null.
				QuestType=tfQuestType;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2D422CB4DB5B63F7")) && !sr.EndFile)f=sr.Read ();
	break;}
// Same resolution rules as QuestType. An unresolved 'P' reference sets State to null.
case "0C02AC298F6D162E":{//Field: State
	
			if (f.FieldType =="Class" && f.ClassID =="4E02AC29599B51BC")
		{long ASM_clQuestStateStatState=0;uint ASM_clQuestStateHashState=0;
			clQuestState tfState=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clQuestStateStatState);
		if (ASM_clQuestStateStatState!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clQuestStateStatState)) tfState=(clQuestState)ClassCreator.StaticObjects[ASM_clQuestStateStatState];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clQuestStateHashState);
			if (ASM_clQuestStateHashState!=0 && sr.Exists (ASM_clQuestStateHashState))tfState=(clQuestState)sr.Objects[ASM_clQuestStateHashState];
			else
			{
				if (f.Mode!='P')
				{
					tfState= new clQuestState ();
					// Registered before Load so nested back-references reuse this State.
					if (ASM_clQuestStateHashState!=0)sr.Objects[ASM_clQuestStateHashState] = tfState;
					tfState.Load (sr);
				}
				}}
				State=tfState;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="0C02AC298F6D162E")) && !sr.EndFile)f=sr.Read ();
	break;}
// Location uses the same class ID as the elements of LocationList and DiscoveredLocations, so one
// hash can make all three refer to a single object.
case "60C232FF14D6394B":{//Field: Location
	
			if (f.FieldType =="Class" && f.ClassID =="724232FE4F1345B8")
		{long ASM_clLocationStatLocation=0;uint ASM_clLocationHashLocation=0;
			clLocation tfLocation=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clLocationStatLocation);
		if (ASM_clLocationStatLocation!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clLocationStatLocation)) tfLocation=(clLocation)ClassCreator.StaticObjects[ASM_clLocationStatLocation];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clLocationHashLocation);
			if (ASM_clLocationHashLocation!=0 && sr.Exists (ASM_clLocationHashLocation))tfLocation=(clLocation)sr.Objects[ASM_clLocationHashLocation];
			else
			{
				if (f.Mode!='P')
				{
					tfLocation= new clLocation ();
					// Registering first lets later LocationList or DiscoveredLocations entries
					// with the same hash return this instance.
					if (ASM_clLocationHashLocation!=0)sr.Objects[ASM_clLocationHashLocation] = tfLocation;
					tfLocation.Load (sr);
				}
				}}
				Location=tfLocation;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="60C232FF14D6394B")) && !sr.EndFile)f=sr.Read ();
	break;}
// Goal is declared as the BaseObject base type. A new Goal is always a plain BaseObject, while a
// static or hash hit can return any object stored under that key, cast to BaseObject.
case "49422CB917892062":{//Field: Goal
	
			if (f.FieldType =="Class" && f.ClassID =="2D8241F64EB42F67")
		{long ASM_BaseObjectStatGoal=0;uint ASM_BaseObjectHashGoal=0;
			BaseObject tfGoal=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_BaseObjectStatGoal);
		if (ASM_BaseObjectStatGoal!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_BaseObjectStatGoal)) tfGoal=(BaseObject)ClassCreator.StaticObjects[ASM_BaseObjectStatGoal];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_BaseObjectHashGoal);
			if (ASM_BaseObjectHashGoal!=0 && sr.Exists (ASM_BaseObjectHashGoal))tfGoal=(BaseObject)sr.Objects[ASM_BaseObjectHashGoal];
			else
			{
				if (f.Mode!='P')
				{
					// A fresh Goal is built as BaseObject, so only what BaseObject.Load reads is
					// restored for it.
					tfGoal= new BaseObject ();
					if (ASM_BaseObjectHashGoal!=0)sr.Objects[ASM_BaseObjectHashGoal] = tfGoal;
					tfGoal.Load (sr);
				}
				}}
				Goal=tfGoal;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="49422CB917892062")) && !sr.EndFile)f=sr.Read ();
	break;}
// Int scalars need FieldType "Int". The same value stored under another type name is dropped, not
// converted.
case "36430EF915F0B8BD":{//Field: GoalValue
	if (f.FieldType =="Int")
		{GoalValue = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="36430EF915F0B8BD")) && !sr.EndFile)f=sr.Read ();

	break;}



case "67AD40EC2E045D6C":{//Field: Priority
	if (f.FieldType =="Int")
		{Priority = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="67AD40EC2E045D6C")) && !sr.EndFile)f=sr.Read ();

	break;}



// Bool scalars need FieldType "Bool". Any other stored type is dropped and the property keeps its
// old value.
case "7F7DF7246E035E23":{//Field: Permanent
	if (f.FieldType =="Bool")
		{Permanent = f.AsBool ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="7F7DF7246E035E23")) && !sr.EndFile)f=sr.Read ();

	break;}



// Group1, Group2 and StartGroup share one character class ID. Characters with the same hash become
// the same instance in every list that holds them.
case "19822CB8FA66EEAC":{//Field: Group1

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="76022725F5247906")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmGroup1;int.TryParse(fsi.Value,out tmGroup1);//proceed to array field, read the list length
			// The list is pre-sized with nulls. If the stream ends early, the trailing entries
			// stay null.
			Group1 = new List<clCharacter>(new clCharacter[tmGroup1]);//set the array to known length
			for (int itGroup1=0;itGroup1<tmGroup1;itGroup1++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="19822CB8FA66EEAC") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clCharacter tfGroup1=null;
				long ASM_clCharacterStatGroup1 =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clCharacterStatGroup1);
			// A character from the static registry is placed by reference and is not reloaded from
			// this stream.
			if (ASM_clCharacterStatGroup1!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clCharacterStatGroup1)) tfGroup1=(clCharacter)ClassCreator.StaticObjects[ASM_clCharacterStatGroup1];
			else {uint ASM_clCharacterHashGroup1=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clCharacterHashGroup1);
			if (ASM_clCharacterHashGroup1!=0 && sr.Exists (ASM_clCharacterHashGroup1))tfGroup1=(clCharacter)sr.Objects[ASM_clCharacterHashGroup1];
			else
				{if (fsi.Mode!='P')
					{tfGroup1= new clCharacter ();
						// Registering before Load means the same character appearing later in
						// Group2 or StartGroup gets this instance.
						if (ASM_clCharacterHashGroup1!=0)sr.Objects[ASM_clCharacterHashGroup1] = tfGroup1;
						tfGroup1.Load (sr);
						}}}
						Group1[itGroup1]=tfGroup1;
					}	
			// Consumes Group1's closing marker after a full count, so the next outer read starts
			// at a new field.
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="19822CB8FA66EEAC")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="19822CB8FA66EEAC")) && !sr.EndFile)f=sr.Read ();
	break;}
// Same format and rules as Group1. Shared characters resolve to the instances loaded there if
// Group1 came earlier in the stream.
case "6942EDFDCBCA82AA":{//Field: Group2

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="76022725F5247906")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmGroup2;int.TryParse(fsi.Value,out tmGroup2);//proceed to array field, read the list length
			Group2 = new List<clCharacter>(new clCharacter[tmGroup2]);//set the array to known length
			for (int itGroup2=0;itGroup2<tmGroup2;itGroup2++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="6942EDFDCBCA82AA") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clCharacter tfGroup2=null;
				long ASM_clCharacterStatGroup2 =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clCharacterStatGroup2);
			if (ASM_clCharacterStatGroup2!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clCharacterStatGroup2)) tfGroup2=(clCharacter)ClassCreator.StaticObjects[ASM_clCharacterStatGroup2];
			else {uint ASM_clCharacterHashGroup2=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clCharacterHashGroup2);
			if (ASM_clCharacterHashGroup2!=0 && sr.Exists (ASM_clCharacterHashGroup2))tfGroup2=(clCharacter)sr.Objects[ASM_clCharacterHashGroup2];
			else
				{if (fsi.Mode!='P')
					{tfGroup2= new clCharacter ();
						if (ASM_clCharacterHashGroup2!=0)sr.Objects[ASM_clCharacterHashGroup2] = tfGroup2;
						tfGroup2.Load (sr);
						}}}
						Group2[itGroup2]=tfGroup2;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="6942EDFDCBCA82AA")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="6942EDFDCBCA82AA")) && !sr.EndFile)f=sr.Read ();
	break;}
// Same format and rules as Group1.
case "66C383F55B04794C":{//Field: StartGroup

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="76022725F5247906")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmStartGroup;int.TryParse(fsi.Value,out tmStartGroup);//proceed to array field, read the list length
			StartGroup = new List<clCharacter>(new clCharacter[tmStartGroup]);//set the array to known length
			for (int itStartGroup=0;itStartGroup<tmStartGroup;itStartGroup++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="66C383F55B04794C") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clCharacter tfStartGroup=null;
				long ASM_clCharacterStatStartGroup =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clCharacterStatStartGroup);
			if (ASM_clCharacterStatStartGroup!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clCharacterStatStartGroup)) tfStartGroup=(clCharacter)ClassCreator.StaticObjects[ASM_clCharacterStatStartGroup];
			else {uint ASM_clCharacterHashStartGroup=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clCharacterHashStartGroup);
			if (ASM_clCharacterHashStartGroup!=0 && sr.Exists (ASM_clCharacterHashStartGroup))tfStartGroup=(clCharacter)sr.Objects[ASM_clCharacterHashStartGroup];
			else
				{if (fsi.Mode!='P')
					{tfStartGroup= new clCharacter ();
						if (ASM_clCharacterHashStartGroup!=0)sr.Objects[ASM_clCharacterHashStartGroup] = tfStartGroup;
						tfStartGroup.Load (sr);
						}}}
						StartGroup[itStartGroup]=tfStartGroup;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="66C383F55B04794C")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="66C383F55B04794C")) && !sr.EndFile)f=sr.Read ();
	break;}



// Stored as a plain Int apart from the Group1 list. Nothing here checks it against Group1's
// length.
case "1042EDFDDADAC30D":{//Field: Group1Count
	if (f.FieldType =="Int")
		{Group1Count = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="1042EDFDDADAC30D")) && !sr.EndFile)f=sr.Read ();

	break;}
// Stored apart from Group2's list. It is not checked against that list's length.
case "5F42EDFDDE807694":{//Field: Group2Count
	if (f.FieldType =="Int")
		{Group2Count = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5F42EDFDDE807694")) && !sr.EndFile)f=sr.Read ();

	break;}
// Stored as a Bool. Any other type leaves the old value.
case "5042EDFDF1F1AB2F":{//Field: Group1First
	if (f.FieldType =="Bool")
		{Group1First = f.AsBool ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5042EDFDF1F1AB2F")) && !sr.EndFile)f=sr.Read ();

	break;}



// Items is built as clList, not List, from a null-filled array of the stated length. Elements are
// then set by index.
case "2F8284BB2BEE39AE":{//Field: Items

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="5A8232FE469AC6D7")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmItems;int.TryParse(fsi.Value,out tmItems);//proceed to array field, read the list length
			// A count of 0 or an unparseable count gives an empty clList. A negative count throws.
			Items = new clList<clItem>(new clItem[tmItems]);//set the array to known length
			for (int itItems=0;itItems<tmItems;itItems++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="2F8284BB2BEE39AE") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clItem tfItems=null;
				long ASM_clItemStatItems =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clItemStatItems);
			if (ASM_clItemStatItems!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clItemStatItems)) tfItems=(clItem)ClassCreator.StaticObjects[ASM_clItemStatItems];
			else {uint ASM_clItemHashItems=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clItemHashItems);
			if (ASM_clItemHashItems!=0 && sr.Exists (ASM_clItemHashItems))tfItems=(clItem)sr.Objects[ASM_clItemHashItems];
			else
				{if (fsi.Mode!='P')
					{tfItems= new clItem ();
						// Registered first so nested objects that point back to this item reuse
						// it.
						if (ASM_clItemHashItems!=0)sr.Objects[ASM_clItemHashItems] = tfItems;
						tfItems.Load (sr);
						}}}
						Items[itItems]=tfItems;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="2F8284BB2BEE39AE")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2F8284BB2BEE39AE")) && !sr.EndFile)f=sr.Read ();
	break;}
// StartItems holds clItemsNeeded entries under their own class ID, separate from Items.
case "4D79E5B77F6EA2DE":{//Field: StartItems

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="09030E28D26AD589")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmStartItems;int.TryParse(fsi.Value,out tmStartItems);//proceed to array field, read the list length
			StartItems = new List<clItemsNeeded>(new clItemsNeeded[tmStartItems]);//set the array to known length
			for (int itStartItems=0;itStartItems<tmStartItems;itStartItems++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="4D79E5B77F6EA2DE") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clItemsNeeded tfStartItems=null;
				long ASM_clItemsNeededStatStartItems =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clItemsNeededStatStartItems);
			if (ASM_clItemsNeededStatStartItems!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clItemsNeededStatStartItems)) tfStartItems=(clItemsNeeded)ClassCreator.StaticObjects[ASM_clItemsNeededStatStartItems];
			else {uint ASM_clItemsNeededHashStartItems=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clItemsNeededHashStartItems);
			if (ASM_clItemsNeededHashStartItems!=0 && sr.Exists (ASM_clItemsNeededHashStartItems))tfStartItems=(clItemsNeeded)sr.Objects[ASM_clItemsNeededHashStartItems];
			else
				{if (fsi.Mode!='P')
					{tfStartItems= new clItemsNeeded ();
						// Registered before Load so back-references inside the entry resolve to
						// it.
						if (ASM_clItemsNeededHashStartItems!=0)sr.Objects[ASM_clItemsNeededHashStartItems] = tfStartItems;
						tfStartItems.Load (sr);
						}}}
						StartItems[itStartItems]=tfStartItems;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="4D79E5B77F6EA2DE")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="4D79E5B77F6EA2DE")) && !sr.EndFile)f=sr.Read ();
	break;}
// stCoordinate is built straight from the reader and reads its own items. No static or hash lookup
// applies to it.
case "2F02E92649B1FB34":{//Field: CurrentPosition
	
			// A coordinate is accepted only with this class ID. Anything else is skipped up to the
			// field's end marker.
			if (f.FieldType =="Class" && f.ClassID =="3D02E32230DBA39E")
				{CurrentPosition = new stCoordinate (sr);}
			else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2F02E92649B1FB34")) && !sr.EndFile)f=sr.Read ();
	break;}
// Path must be tagged "Array1", not "List". A stream that stores it as a List is skipped entirely,
// and Path keeps its old array.
case "0482E9263B60A266":{//Field: Path

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Array1" && fsi.FieldType =="Class" && fsi.ClassID =="3D02E32230DBA39E")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmPath;int.TryParse(fsi.Value,out tmPath);//proceed to array field, read the list length
			// A fixed array of default coordinates. If the loop breaks early, the remaining
			// entries stay at the struct default.
			Path = new stCoordinate[tmPath];//set the array to known length
			for (int itPath=0;itPath<tmPath;itPath++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="0482E9263B60A266") break;//end of the array, on previews version it would read for the closing bracket in a loop
				// The coordinate constructor reads the rest of the element from the reader. The
				// item already read for this element is used only for the end-marker check.
				Path[itPath]=new stCoordinate(sr);}	
			// Closes the Path field after a full count.
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="0482E9263B60A266")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="0482E9263B60A266")) && !sr.EndFile)f=sr.Read ();
	break;}



// A dictionary header carries FieldType "Int" for the value type and no class ID. Each entry is
// one item with its key and value.
case "557DFC38D5041561":{//Field: CharProgress

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Dict" && fsi.FieldType =="Int")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmCharProgress;int.TryParse(fsi.Value,out tmCharProgress);//proceed to array field, read the list length
			// The count is used only as the initial capacity. A negative count throws, and an
			// unparseable count gives 0, which is still valid.
			CharProgress = new Dictionary<long,int>(tmCharProgress);//set the array to known length
			for (int itCharProgress=0;itCharProgress<tmCharProgress;itCharProgress++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="557DFC38D5041561") break;//end of the array, on previews version it would read for the closing bracket in a loop

// The indexer overwrites, so a repeated key keeps its last value and the dictionary ends up with
// fewer entries than the count.
CharProgress[fsi.KeyAsLong ()]=fsi.AsInt ();
}	
			// Closes the dictionary field after all entries are read.
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="557DFC38D5041561")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="557DFC38D5041561")) && !sr.EndFile)f=sr.Read ();
	break;}



case "6DC30F1AEF8ED3B1":{//Field: Progress
	if (f.FieldType =="Int")
		{Progress = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="6DC30F1AEF8ED3B1")) && !sr.EndFile)f=sr.Read ();

	break;}
case "5D030F1B4FE7718D":{//Field: WorkCount
	if (f.FieldType =="Int")
		{WorkCount = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5D030F1B4FE7718D")) && !sr.EndFile)f=sr.Read ();

	break;}
case "2E02E964F79E63BA":{//Field: MoveForward
	if (f.FieldType =="Bool")
		{MoveForward = f.AsBool ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2E02E964F79E63BA")) && !sr.EndFile)f=sr.Read ();

	break;}
case "51C283EFC93A400F":{//Field: TravelTime
	if (f.FieldType =="Int")
		{TravelTime = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="51C283EFC93A400F")) && !sr.EndFile)f=sr.Read ();

	break;}
case "220284BAFF94FCBC":{//Field: WorkTime
	if (f.FieldType =="Int")
		{WorkTime = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="220284BAFF94FCBC")) && !sr.EndFile)f=sr.Read ();

	break;}
case "610283EFDD8450AE":{//Field: StartTime
	if (f.FieldType =="Int")
		{StartTime = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="610283EFDD8450AE")) && !sr.EndFile)f=sr.Read ();

	break;}
case "52C1021D1C046F41":{//Field: EndTime
	if (f.FieldType =="Int")
		{EndTime = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="52C1021D1C046F41")) && !sr.EndFile)f=sr.Read ();

	break;}


// Aggro and Pathfinding share the clQuestRules class ID. The same hash in both makes them one
// object.
case "2BC284A722146604":{//Field: Aggro
	
			if (f.FieldType =="Class" && f.ClassID =="1E4284A70AFD03DC")
		{long ASM_clQuestRulesStatAggro=0;uint ASM_clQuestRulesHashAggro=0;
			clQuestRules tfAggro=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clQuestRulesStatAggro);
		if (ASM_clQuestRulesStatAggro!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clQuestRulesStatAggro)) tfAggro=(clQuestRules)ClassCreator.StaticObjects[ASM_clQuestRulesStatAggro];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clQuestRulesHashAggro);
			if (ASM_clQuestRulesHashAggro!=0 && sr.Exists (ASM_clQuestRulesHashAggro))tfAggro=(clQuestRules)sr.Objects[ASM_clQuestRulesHashAggro];
			else
			{
				if (f.Mode!='P')
				{
					tfAggro= new clQuestRules ();
					// Registered before Load so that Pathfinding, or nested data with this hash,
					// reuses this instance.
					if (ASM_clQuestRulesHashAggro!=0)sr.Objects[ASM_clQuestRulesHashAggro] = tfAggro;
					tfAggro.Load (sr);
				}
				}}
				Aggro=tfAggro;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2BC284A722146604")) && !sr.EndFile)f=sr.Read ();
	break;}
// Same rules as Aggro. If Aggro already registered this hash, Pathfinding is that same object and
// is not loaded again.
case "28C284BB0C660CBE":{//Field: Pathfinding
	
			if (f.FieldType =="Class" && f.ClassID =="1E4284A70AFD03DC")
		{long ASM_clQuestRulesStatPathfinding=0;uint ASM_clQuestRulesHashPathfinding=0;
			clQuestRules tfPathfinding=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clQuestRulesStatPathfinding);
		if (ASM_clQuestRulesStatPathfinding!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clQuestRulesStatPathfinding)) tfPathfinding=(clQuestRules)ClassCreator.StaticObjects[ASM_clQuestRulesStatPathfinding];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clQuestRulesHashPathfinding);
			if (ASM_clQuestRulesHashPathfinding!=0 && sr.Exists (ASM_clQuestRulesHashPathfinding))tfPathfinding=(clQuestRules)sr.Objects[ASM_clQuestRulesHashPathfinding];
			else
			{
				if (f.Mode!='P')
				{
					tfPathfinding= new clQuestRules ();
					if (ASM_clQuestRulesHashPathfinding!=0)sr.Objects[ASM_clQuestRulesHashPathfinding] = tfPathfinding;
					tfPathfinding.Load (sr);
				}
				}}
				Pathfinding=tfPathfinding;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="28C284BB0C660CBE")) && !sr.EndFile)f=sr.Read ();
	break;}
case "5C0284BAE6651C3E":{//Field: DangerPredict
	if (f.FieldType =="Int")
		{DangerPredict = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5C0284BAE6651C3E")) && !sr.EndFile)f=sr.Read ();

	break;}
case "644284BAF0CE474B":{//Field: SuccessPredict
	if (f.FieldType =="Int")
		{SuccessPredict = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="644284BAF0CE474B")) && !sr.EndFile)f=sr.Read ();

	break;}
// The game log resolves like the other objects. A matching hash earlier in the stream shares the
// log instead of loading a copy.
case "5B735E5BE906A674":{//Field: GameLog
	
			if (f.FieldType =="Class" && f.ClassID =="3773499FE70450CD")
		{long ASM_clGameLogStatGameLog=0;uint ASM_clGameLogHashGameLog=0;
			clGameLog tfGameLog=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clGameLogStatGameLog);
		if (ASM_clGameLogStatGameLog!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clGameLogStatGameLog)) tfGameLog=(clGameLog)ClassCreator.StaticObjects[ASM_clGameLogStatGameLog];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clGameLogHashGameLog);
			if (ASM_clGameLogHashGameLog!=0 && sr.Exists (ASM_clGameLogHashGameLog))tfGameLog=(clGameLog)sr.Objects[ASM_clGameLogHashGameLog];
			else
			{
				if (f.Mode!='P')
				{
					tfGameLog= new clGameLog ();
					if (ASM_clGameLogHashGameLog!=0)sr.Objects[ASM_clGameLogHashGameLog] = tfGameLog;
					tfGameLog.Load (sr);
				}
				}}
				GameLog=tfGameLog;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5B735E5BE906A674")) && !sr.EndFile)f=sr.Read ();
	break;}
// Same rules as the other single class fields. A 'P' reference with no match leaves QuestReport
// null.
case "431447CB7508F929":{//Field: QuestReport
	
			if (f.FieldType =="Class" && f.ClassID =="7F1447B60C08F542")
		{long ASM_clQuestReportStatQuestReport=0;uint ASM_clQuestReportHashQuestReport=0;
			clQuestReport tfQuestReport=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clQuestReportStatQuestReport);
		if (ASM_clQuestReportStatQuestReport!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clQuestReportStatQuestReport)) tfQuestReport=(clQuestReport)ClassCreator.StaticObjects[ASM_clQuestReportStatQuestReport];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clQuestReportHashQuestReport);
			if (ASM_clQuestReportHashQuestReport!=0 && sr.Exists (ASM_clQuestReportHashQuestReport))tfQuestReport=(clQuestReport)sr.Objects[ASM_clQuestReportHashQuestReport];
			else
			{
				if (f.Mode!='P')
				{
					tfQuestReport= new clQuestReport ();
					if (ASM_clQuestReportHashQuestReport!=0)sr.Objects[ASM_clQuestReportHashQuestReport] = tfQuestReport;
					tfQuestReport.Load (sr);
				}
				}}
				QuestReport=tfQuestReport;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="431447CB7508F929")) && !sr.EndFile)f=sr.Read ();
	break;}
// FogReport keys are coordinates parsed from the key's text. Equal coordinates overwrite, so the
// last value wins.
case "2783331C9C55234D":{//Field: FogReport

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Dict" && fsi.FieldType =="Int")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmFogReport;int.TryParse(fsi.Value,out tmFogReport);//proceed to array field, read the list length
			// Capacity comes from the count. A negative count throws.
			FogReport = new Dictionary<stCoordinate,int>(tmFogReport);//set the array to known length
			for (int itFogReport=0;itFogReport<tmFogReport;itFogReport++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="2783331C9C55234D") break;//end of the array, on previews version it would read for the closing bracket in a loop
// The key is rebuilt through stCoordinate's string constructor. The key format must match what
// that constructor expects.
stCoordinate tkFogReport= new stCoordinate(fsi.KeyAsString ());
FogReport[tkFogReport]=fsi.AsInt ();
}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="2783331C9C55234D")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2783331C9C55234D")) && !sr.EndFile)f=sr.Read ();
	break;}



case "54C321067BA3EEBE":{//Field: SuccessProbability
	if (f.FieldType =="Int")
		{SuccessProbability = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="54C321067BA3EEBE")) && !sr.EndFile)f=sr.Read ();

	break;}
case "42C3210685FC58AB":{//Field: GainBonus
	if (f.FieldType =="Int")
		{GainBonus = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="42C3210685FC58AB")) && !sr.EndFile)f=sr.Read ();

	break;}



// Spell data follows the list rules. Shared or static spells are placed by reference.
case "57085492355BEA0F":{//Field: Spells

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="2B01CA082701E106")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmSpells;int.TryParse(fsi.Value,out tmSpells);//proceed to array field, read the list length
			Spells = new List<clSpellData>(new clSpellData[tmSpells]);//set the array to known length
			for (int itSpells=0;itSpells<tmSpells;itSpells++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="57085492355BEA0F") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clSpellData tfSpells=null;
				long ASM_clSpellDataStatSpells =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clSpellDataStatSpells);
			if (ASM_clSpellDataStatSpells!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clSpellDataStatSpells)) tfSpells=(clSpellData)ClassCreator.StaticObjects[ASM_clSpellDataStatSpells];
			else {uint ASM_clSpellDataHashSpells=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clSpellDataHashSpells);
			if (ASM_clSpellDataHashSpells!=0 && sr.Exists (ASM_clSpellDataHashSpells))tfSpells=(clSpellData)sr.Objects[ASM_clSpellDataHashSpells];
			else
				{if (fsi.Mode!='P')
					{tfSpells= new clSpellData ();
						// Registered before Load so recursive references reuse this spell
						// instance.
						if (ASM_clSpellDataHashSpells!=0)sr.Objects[ASM_clSpellDataHashSpells] = tfSpells;
						tfSpells.Load (sr);
						}}}
						Spells[itSpells]=tfSpells;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="57085492355BEA0F")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="57085492355BEA0F")) && !sr.EndFile)f=sr.Read ();
	break;}



// Item effects follow the list rules. Null entries come from 'P' references or an early end
// marker.
case "17F2FAE18F0A5BB2":{//Field: ItemEffects

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="6FAD22C69A01047B")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmItemEffects;int.TryParse(fsi.Value,out tmItemEffects);//proceed to array field, read the list length
			ItemEffects = new List<clItemEffect>(new clItemEffect[tmItemEffects]);//set the array to known length
			for (int itItemEffects=0;itItemEffects<tmItemEffects;itItemEffects++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="17F2FAE18F0A5BB2") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clItemEffect tfItemEffects=null;
				long ASM_clItemEffectStatItemEffects =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clItemEffectStatItemEffects);
			if (ASM_clItemEffectStatItemEffects!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clItemEffectStatItemEffects)) tfItemEffects=(clItemEffect)ClassCreator.StaticObjects[ASM_clItemEffectStatItemEffects];
			else {uint ASM_clItemEffectHashItemEffects=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clItemEffectHashItemEffects);
			if (ASM_clItemEffectHashItemEffects!=0 && sr.Exists (ASM_clItemEffectHashItemEffects))tfItemEffects=(clItemEffect)sr.Objects[ASM_clItemEffectHashItemEffects];
			else
				{if (fsi.Mode!='P')
					{tfItemEffects= new clItemEffect ();
						if (ASM_clItemEffectHashItemEffects!=0)sr.Objects[ASM_clItemEffectHashItemEffects] = tfItemEffects;
						tfItemEffects.Load (sr);
						}}}
						ItemEffects[itItemEffects]=tfItemEffects;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="17F2FAE18F0A5BB2")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="17F2FAE18F0A5BB2")) && !sr.EndFile)f=sr.Read ();
	break;}



// LocationList shares the location class ID with Location and DiscoveredLocations, so entries can
// be the same objects.
case "430EEB97F003BA5E":{//Field: LocationList

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="724232FE4F1345B8")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmLocationList;int.TryParse(fsi.Value,out tmLocationList);//proceed to array field, read the list length
			LocationList = new List<clLocation>(new clLocation[tmLocationList]);//set the array to known length
			for (int itLocationList=0;itLocationList<tmLocationList;itLocationList++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="430EEB97F003BA5E") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clLocation tfLocationList=null;
				long ASM_clLocationStatLocationList =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clLocationStatLocationList);
			if (ASM_clLocationStatLocationList!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clLocationStatLocationList)) tfLocationList=(clLocation)ClassCreator.StaticObjects[ASM_clLocationStatLocationList];
			else {uint ASM_clLocationHashLocationList=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clLocationHashLocationList);
			if (ASM_clLocationHashLocationList!=0 && sr.Exists (ASM_clLocationHashLocationList))tfLocationList=(clLocation)sr.Objects[ASM_clLocationHashLocationList];
			else
				{if (fsi.Mode!='P')
					{tfLocationList= new clLocation ();
						// Registered before Load so a later DiscoveredLocations entry with this
						// hash reuses it.
						if (ASM_clLocationHashLocationList!=0)sr.Objects[ASM_clLocationHashLocationList] = tfLocationList;
						tfLocationList.Load (sr);
						}}}
						LocationList[itLocationList]=tfLocationList;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="430EEB97F003BA5E")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="430EEB97F003BA5E")) && !sr.EndFile)f=sr.Read ();
	break;}
case "76F2E3136204DD3D":{//Field: MageTime
	if (f.FieldType =="Int")
		{MageTime = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="76F2E3136204DD3D")) && !sr.EndFile)f=sr.Read ();

	break;}
case "0FF2E3358504DE7A":{//Field: MageTimeUsed
	if (f.FieldType =="Int")
		{MageTimeUsed = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="0FF2E3358504DE7A")) && !sr.EndFile)f=sr.Read ();

	break;}
case "2E38B964AB059A54":{//Field: Footwalk
	if (f.FieldType =="Int")
		{Footwalk = f.AsInt ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="2E38B964AB059A54")) && !sr.EndFile)f=sr.Read ();

	break;}



// Time skips follow the list rules. A count mismatch leaves nulls at the end.
case "63F9BD757A07A6F8":{//Field: TimeSkip

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="4FF9BC592F048F82")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmTimeSkip;int.TryParse(fsi.Value,out tmTimeSkip);//proceed to array field, read the list length
			TimeSkip = new List<clTimeSkip>(new clTimeSkip[tmTimeSkip]);//set the array to known length
			for (int itTimeSkip=0;itTimeSkip<tmTimeSkip;itTimeSkip++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="63F9BD757A07A6F8") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clTimeSkip tfTimeSkip=null;
				long ASM_clTimeSkipStatTimeSkip =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clTimeSkipStatTimeSkip);
			if (ASM_clTimeSkipStatTimeSkip!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clTimeSkipStatTimeSkip)) tfTimeSkip=(clTimeSkip)ClassCreator.StaticObjects[ASM_clTimeSkipStatTimeSkip];
			else {uint ASM_clTimeSkipHashTimeSkip=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clTimeSkipHashTimeSkip);
			if (ASM_clTimeSkipHashTimeSkip!=0 && sr.Exists (ASM_clTimeSkipHashTimeSkip))tfTimeSkip=(clTimeSkip)sr.Objects[ASM_clTimeSkipHashTimeSkip];
			else
				{if (fsi.Mode!='P')
					{tfTimeSkip= new clTimeSkip ();
						if (ASM_clTimeSkipHashTimeSkip!=0)sr.Objects[ASM_clTimeSkipHashTimeSkip] = tfTimeSkip;
						tfTimeSkip.Load (sr);
						}}}
						TimeSkip[itTimeSkip]=tfTimeSkip;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="63F9BD757A07A6F8")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="63F9BD757A07A6F8")) && !sr.EndFile)f=sr.Read ();
	break;}
// CurrentBattle resolves like the other single class fields. A static key returns a shared battle.
case "130EAED472067E1A":{//Field: CurrentBattle
	
			if (f.FieldType =="Class" && f.ClassID =="0E579CD5F5050AE2")
		{long ASM_clBattleStatCurrentBattle=0;uint ASM_clBattleHashCurrentBattle=0;
			clBattle tfCurrentBattle=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clBattleStatCurrentBattle);
		if (ASM_clBattleStatCurrentBattle!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clBattleStatCurrentBattle)) tfCurrentBattle=(clBattle)ClassCreator.StaticObjects[ASM_clBattleStatCurrentBattle];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clBattleHashCurrentBattle);
			if (ASM_clBattleHashCurrentBattle!=0 && sr.Exists (ASM_clBattleHashCurrentBattle))tfCurrentBattle=(clBattle)sr.Objects[ASM_clBattleHashCurrentBattle];
			else
			{
				if (f.Mode!='P')
				{
					tfCurrentBattle= new clBattle ();
					// Registered before Load so objects inside the battle that point back to it
					// get this instance.
					if (ASM_clBattleHashCurrentBattle!=0)sr.Objects[ASM_clBattleHashCurrentBattle] = tfCurrentBattle;
					tfCurrentBattle.Load (sr);
				}
				}}
				CurrentBattle=tfCurrentBattle;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="130EAED472067E1A")) && !sr.EndFile)f=sr.Read ();
	break;}
// Knowledge entries follow the list rules.
case "5717EBB0DD073007":{//Field: Knowledge

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="484229801F4C5319")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmKnowledge;int.TryParse(fsi.Value,out tmKnowledge);//proceed to array field, read the list length
			Knowledge = new List<clKnowledgeType>(new clKnowledgeType[tmKnowledge]);//set the array to known length
			for (int itKnowledge=0;itKnowledge<tmKnowledge;itKnowledge++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="5717EBB0DD073007") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clKnowledgeType tfKnowledge=null;
				long ASM_clKnowledgeTypeStatKnowledge =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clKnowledgeTypeStatKnowledge);
			if (ASM_clKnowledgeTypeStatKnowledge!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clKnowledgeTypeStatKnowledge)) tfKnowledge=(clKnowledgeType)ClassCreator.StaticObjects[ASM_clKnowledgeTypeStatKnowledge];
			else {uint ASM_clKnowledgeTypeHashKnowledge=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clKnowledgeTypeHashKnowledge);
			if (ASM_clKnowledgeTypeHashKnowledge!=0 && sr.Exists (ASM_clKnowledgeTypeHashKnowledge))tfKnowledge=(clKnowledgeType)sr.Objects[ASM_clKnowledgeTypeHashKnowledge];
			else
				{if (fsi.Mode!='P')
					{tfKnowledge= new clKnowledgeType ();
						if (ASM_clKnowledgeTypeHashKnowledge!=0)sr.Objects[ASM_clKnowledgeTypeHashKnowledge] = tfKnowledge;
						tfKnowledge.Load (sr);
						}}}
						Knowledge[itKnowledge]=tfKnowledge;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="5717EBB0DD073007")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5717EBB0DD073007")) && !sr.EndFile)f=sr.Read ();
	break;}



// Same class ID as LocationList. Entries already loaded there are reused by hash.
case "5E379E688806616E":{//Field: DiscoveredLocations

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="List" && fsi.FieldType =="Class" && fsi.ClassID =="724232FE4F1345B8")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmDiscoveredLocations;int.TryParse(fsi.Value,out tmDiscoveredLocations);//proceed to array field, read the list length
			DiscoveredLocations = new List<clLocation>(new clLocation[tmDiscoveredLocations]);//set the array to known length
			for (int itDiscoveredLocations=0;itDiscoveredLocations<tmDiscoveredLocations;itDiscoveredLocations++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="5E379E688806616E") break;//end of the array, on previews version it would read for the closing bracket in a loop
				clLocation tfDiscoveredLocations=null;
				long ASM_clLocationStatDiscoveredLocations =0;
				if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clLocationStatDiscoveredLocations);
			if (ASM_clLocationStatDiscoveredLocations!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clLocationStatDiscoveredLocations)) tfDiscoveredLocations=(clLocation)ClassCreator.StaticObjects[ASM_clLocationStatDiscoveredLocations];
			else {uint ASM_clLocationHashDiscoveredLocations=0;
				if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clLocationHashDiscoveredLocations);
			if (ASM_clLocationHashDiscoveredLocations!=0 && sr.Exists (ASM_clLocationHashDiscoveredLocations))tfDiscoveredLocations=(clLocation)sr.Objects[ASM_clLocationHashDiscoveredLocations];
			else
				{if (fsi.Mode!='P')
					{tfDiscoveredLocations= new clLocation ();
						if (ASM_clLocationHashDiscoveredLocations!=0)sr.Objects[ASM_clLocationHashDiscoveredLocations] = tfDiscoveredLocations;
						tfDiscoveredLocations.Load (sr);
						}}}
						DiscoveredLocations[itDiscoveredLocations]=tfDiscoveredLocations;
					}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="5E379E688806616E")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="5E379E688806616E")) && !sr.EndFile)f=sr.Read ();
	break;}
// A dictionary of class values. Each entry item holds the key and also opens the value object, so
// the object's lookup fields are read from the same item.
case "4B4736A1CB08E776":{//Field: DangerKnowledge

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Dict" && fsi.FieldType =="Class" && fsi.ClassID =="1BEDC8EAAD09D5E5")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmDangerKnowledge;int.TryParse(fsi.Value,out tmDangerKnowledge);//proceed to array field, read the list length
			DangerKnowledge = new Dictionary<long,clEventList>(tmDangerKnowledge);//set the array to known length
			for (int itDangerKnowledge=0;itDangerKnowledge<tmDangerKnowledge;itDangerKnowledge++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="4B4736A1CB08E776") break;//end of the array, on previews version it would read for the closing bracket in a loop

		// A null value is stored under its key when a 'P' reference does not resolve.
		clEventList tfDangerKnowledge=null;
		long ASM_clEventListStatDangerKnowledge =0;
		if (!string.IsNullOrEmpty (fsi.StaticID)&& fsi.StaticID !="0")long.TryParse (fsi.StaticID, out ASM_clEventListStatDangerKnowledge);
	if (ASM_clEventListStatDangerKnowledge!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clEventListStatDangerKnowledge)) tfDangerKnowledge=(clEventList)ClassCreator.StaticObjects[ASM_clEventListStatDangerKnowledge];
	else {uint ASM_clEventListHashDangerKnowledge=0;
		if (!string.IsNullOrEmpty (fsi.Hash)&& fsi.Hash !="0")uint.TryParse (fsi.Hash,out ASM_clEventListHashDangerKnowledge);
	if (ASM_clEventListHashDangerKnowledge!=0 && sr.Exists (ASM_clEventListHashDangerKnowledge))tfDangerKnowledge=(clEventList)sr.Objects[ASM_clEventListHashDangerKnowledge];
	else
		{if (fsi.Mode!='P')
			{tfDangerKnowledge= new clEventList ();
				if (ASM_clEventListHashDangerKnowledge!=0)sr.Objects[ASM_clEventListHashDangerKnowledge] = tfDangerKnowledge;
				// The value loads right after its entry item, before the next entry is read.
				tfDangerKnowledge.Load (sr);
				}}}
				// The key comes from the entry item after the value's Load has finished. A
				// repeated key overwrites the earlier value.
				DangerKnowledge[fsi.KeyAsLong ()]=tfDangerKnowledge;
				}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="4B4736A1CB08E776")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="4B4736A1CB08E776")) && !sr.EndFile)f=sr.Read ();
	break;}
// The values are stLocationList structs read straight from the reader after the entry item, with
// no shared lookup.
case "4345E3309C04E7C4":{//Field: PathLocations

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Dict" && fsi.FieldType =="Class" && fsi.ClassID =="1743AA7B0B0B0CBB")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmPathLocations;int.TryParse(fsi.Value,out tmPathLocations);//proceed to array field, read the list length
			PathLocations = new Dictionary<int,stLocationList>(tmPathLocations);//set the array to known length
			for (int itPathLocations=0;itPathLocations<tmPathLocations;itPathLocations++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="4345E3309C04E7C4") break;//end of the array, on previews version it would read for the closing bracket in a loop
// Keys are ints. A duplicate key replaces the earlier list.
PathLocations[fsi.KeyAsInt ()]= new stLocationList(sr);
}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="4345E3309C04E7C4")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="4345E3309C04E7C4")) && !sr.EndFile)f=sr.Read ();
	break;}
// The same long-to-int dictionary format as CharProgress. Duplicates keep the last value.
case "334776AE9B05C893":{//Field: HappenedEvents

	FSItem fsi= f;//the start of the array
	if (fsi.ListType =="Dict" && fsi.FieldType =="Int")//Utilizing new serialization format, to pass the whole array's length
		{fsi=sr.Read ();int tmHappenedEvents;int.TryParse(fsi.Value,out tmHappenedEvents);//proceed to array field, read the list length
			HappenedEvents = new Dictionary<long,int>(tmHappenedEvents);//set the array to known length
			for (int itHappenedEvents=0;itHappenedEvents<tmHappenedEvents;itHappenedEvents++)//array iterator based of known array length
				{fsi=sr.Read ();if (fsi.Mode =='E' && fsi.FieldID =="334776AE9B05C893") break;//end of the array, on previews version it would read for the closing bracket in a loop

HappenedEvents[fsi.KeyAsLong ()]=fsi.AsInt ();
}	
			while ((fsi.Mode!='E' || (fsi.Mode =='E' && fsi.FieldID !="334776AE9B05C893")) && !sr.EndFile)fsi=sr.Read ();}
					else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="334776AE9B05C893")) && !sr.EndFile)f=sr.Read ();
	break;}



// Stored as a Bool. Any other type leaves the old value.
case "575347A0160AAC9E":{//Field: Fake
	if (f.FieldType =="Bool")
		{Fake = f.AsBool ();}
	else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="575347A0160AAC9E")) && !sr.EndFile)f=sr.Read ();

	break;}


// The effect system resolves like the other objects. A static hit shares the registry's instance
// with every quest that refers to it.
case "3784141E1A09AF93":{//Field: EffectSystem
	
			if (f.FieldType =="Class" && f.ClassID =="2E84F325960AC3E7")
		{long ASM_clEffectSystemStatEffectSystem=0;uint ASM_clEffectSystemHashEffectSystem=0;
			clEffectSystem tfEffectSystem=null;
		if (!string.IsNullOrEmpty (f.StaticID)&& f.StaticID !="0")long.TryParse (f.StaticID, out ASM_clEffectSystemStatEffectSystem);
		if (ASM_clEffectSystemStatEffectSystem!=0 && ClassCreator.StaticObjects.ContainsKey (ASM_clEffectSystemStatEffectSystem)) tfEffectSystem=(clEffectSystem)ClassCreator.StaticObjects[ASM_clEffectSystemStatEffectSystem];
			else {
			if (!string.IsNullOrEmpty (f.Hash)&& f.Hash !="0")uint.TryParse (f.Hash,out ASM_clEffectSystemHashEffectSystem);
			if (ASM_clEffectSystemHashEffectSystem!=0 && sr.Exists (ASM_clEffectSystemHashEffectSystem))tfEffectSystem=(clEffectSystem)sr.Objects[ASM_clEffectSystemHashEffectSystem];
			else
			{
				if (f.Mode!='P')
				{
					tfEffectSystem= new clEffectSystem ();
					// Registered before Load so effects inside it that point back to the system
					// resolve to this instance.
					if (ASM_clEffectSystemHashEffectSystem!=0)sr.Objects[ASM_clEffectSystemHashEffectSystem] = tfEffectSystem;
					tfEffectSystem.Load (sr);
				}
				}}
				EffectSystem=tfEffectSystem;
			}
				
		else while ((f.Mode!='E' || (f.Mode =='E' && f.FieldID !="3784141E1A09AF93")) && !sr.EndFile)f=sr.Read ();
	break;}
		

}
}		}
}
}
