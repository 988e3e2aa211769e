/*
 * Wires text lookups into the shared GameData tables at startup. For a fixed set of Knowledge and
 * GameEnds entries, InitValues stores a numeric tag ID on the entry and installs a delegate.
 * Whenever that delegate is invoked, it asks TagValues whether the ID has a value and returns that
 * value or an empty string. Each assignment sits behind a null check on its slot, so empty slots
 * are skipped rather than created. The delegates read the slot and its ID when called, not when
 * set up, so later edits to either are seen. After every assignment here, control passes in fixed
 * order to InitValues0 through InitValues16.
 */
namespace LogicEngine
{
	public static partial class GameData
	{

		/// <summary>
		/// Must run after Knowledge and GameEnds have been filled, because each block only adds to
		/// an object already in its slot and never allocates one. An entry placed into a table
		/// after this call gets no tag ID or delegate from here. The indexes are constants, so
		/// Knowledge needs at least 253 slots (the highest index used is 252) and GameEnds at least
		/// 3. With a shorter table the indexer throws at the first out-of-range block, and nothing
		/// after it runs, including the InitValuesN calls.
		/// </summary>
		public static void InitValues()
		{ 
			// Knowledge[0] through Knowledge[3] get nothing from this method; wiring starts at
			// index 4. A null slot is skipped without any message and is left without a delegate,
			// so what consumers do with an unset OnGetTag_Name is decided outside this method. The
			// check guards only against null, not against the index lying past the end of the
			// table, which would throw instead.
			if (Knowledge[4] != null) 
			{
				// The ID is written before the delegate is built, but that order does not matter
				// at runtime. The delegate does not copy the number; it reads
				// Knowledge[4].Name_TagID each time it runs. Code that later writes a different
				// Name_TagID on this entry therefore redirects the lookup without replacing the
				// delegate. The literal here is only the starting key.
				Knowledge[4].Name_TagID = 3287105339178475056;
				// The lambda captures no local variables; it refers to the static Knowledge table
				// and indexes slot 4 again on every call. Its two parameters exist to fit the
				// delegate's signature, and the body never reads them, so any arguments give the
				// same result. If slot 4 is later filled with another object, this delegate, still
				// stored on the old object, reports using the new object's ID, not its own.
				Knowledge[4].OnGetTag_Name = (a, b) =>
				{
					// The lookup is two separate calls: HasValue decides, and only on success does
					// GetValue run with the same key. Worked case: when the name is requested and
					// TagValues holds a value under the ID set above, GetValue's result for that
					// ID is returned unchanged. When TagValues holds nothing under that ID,
					// GetValue is never reached. Nothing is cached, so a value added to TagValues
					// after startup is seen on the next call.
					if (TagValues.HasValue(Knowledge[4].Name_TagID)) return TagValues.GetValue(Knowledge[4].Name_TagID);
					// The fallback is an empty string, not null, so callers can concatenate or
					// measure the result without a null check. The return value alone does not say
					// whether the ID was found. A caller that needs to know must ask
					// TagValues.HasValue itself with the entry's Name_TagID.
					return "";
				};
			}

			// Knowledge[4] through Knowledge[8] receive a name lookup only; this method never
			// assigns their Description1_TagID or OnGetTag_Description1. Each block names its slot
			// index in five places: the null test, the ID assignment, the delegate assignment, and
			// both TagValues calls. Copying a block for another entry means changing all five. A
			// lambda left pointing at the old index would return the other entry's text.
			if (Knowledge[5] != null) 
			{
				Knowledge[5].Name_TagID = 3863566233937240295;
				Knowledge[5].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[5].Name_TagID)) return TagValues.GetValue(Knowledge[5].Name_TagID);
					return "";
				};
			}

			// If slot 6 is set to null after this method runs, the delegate already stored on the
			// old entry throws a NullReferenceException when invoked. It dereferences Knowledge[6]
			// to read Name_TagID, and nothing inside the lambda tests for null. The null check
			// around the block protects only this setup step, not later calls.
			if (Knowledge[6] != null) 
			{
				Knowledge[6].Name_TagID = 3863566359330153326;
				Knowledge[6].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[6].Name_TagID)) return TagValues.GetValue(Knowledge[6].Name_TagID);
					return "";
				};
			}

			// Name_TagID must be of a type that holds integer literals far beyond the 32-bit
			// range, as every ID here is, and TagValues.HasValue and GetValue must accept that
			// type. Narrowing the field would make these assignments fail to compile rather than
			// truncate silently, because C# rejects a constant that does not fit its target type.
			if (Knowledge[7] != null) 
			{
				Knowledge[7].Name_TagID = 2524268897667169858;
				Knowledge[7].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[7].Name_TagID)) return TagValues.GetValue(Knowledge[7].Name_TagID);
					return "";
				};
			}

			// Knowledge[8] closes the first name-only run. Any exception thrown while setting up a
			// block, such as from the indexer, propagates straight out of InitValues, since the
			// method has no try or catch. Entries before the failing block stay wired. Entries
			// after it, and all the InitValuesN calls at the end, are left undone, so partial
			// setup is possible.
			if (Knowledge[8] != null) 
			{
				Knowledge[8].Name_TagID = 7185388633855110119;
				Knowledge[8].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[8].Name_TagID)) return TagValues.GetValue(Knowledge[8].Name_TagID);
					return "";
				};
			}

			// Knowledge[9] is the first entry to get two lookups: a name block here and a
			// description block right after it, each with its own ID field and delegate. In this
			// method, every entry that receives a description also receives a name, and the name
			// block comes first. The reverse does not hold: many entries get a name only.
			if (Knowledge[9] != null) 
			{
				Knowledge[9].Name_TagID = 2852274598140773799;
				Knowledge[9].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[9].Name_TagID)) return TagValues.GetValue(Knowledge[9].Name_TagID);
					return "";
				};
			}

			// The null test on Knowledge[9] is repeated for the second block. Nothing between the
			// two blocks writes slot 9 itself, only fields of the object in it. Both tests
			// therefore give the same answer within one run, and the entry ends up with both
			// lookups or with neither.
			if (Knowledge[9] != null) 
			{
				// Description1_TagID is a separate key from Name_TagID, and the description
				// delegate reads only this field. Worked case: TagValues has a value for the name
				// ID but none for the description ID. OnGetTag_Name on Knowledge[9] then returns
				// the stored name text, and OnGetTag_Description1 returns an empty string.
				// Changing one ID never affects the other lookup.
				Knowledge[9].Description1_TagID = 1987583470356727209;
				Knowledge[9].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[9].Description1_TagID)) return TagValues.GetValue(Knowledge[9].Description1_TagID);
					return "";
				};
			}

			// Knowledge[10] and Knowledge[11] follow the same paired layout as slot 9. The
			// delegates share no state with each other apart from the Knowledge table and
			// TagValues. Any entry's lookups can therefore be invoked in any order and any number
			// of times, and each call gives the same answer as long as those two stay the same.
			if (Knowledge[10] != null) 
			{
				Knowledge[10].Name_TagID = 5446708199829214885;
				Knowledge[10].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[10].Name_TagID)) return TagValues.GetValue(Knowledge[10].Name_TagID);
					return "";
				};
			}

			if (Knowledge[10] != null) 
			{
				Knowledge[10].Description1_TagID = 1411482930114926247;
				Knowledge[10].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[10].Description1_TagID)) return TagValues.GetValue(Knowledge[10].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[11] != null) 
			{
				Knowledge[11].Name_TagID = 1123252639795451706;
				Knowledge[11].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[11].Name_TagID)) return TagValues.GetValue(Knowledge[11].Name_TagID);
					return "";
				};
			}

			if (Knowledge[11] != null) 
			{
				Knowledge[11].Description1_TagID = 7464320916005525308;
				Knowledge[11].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[11].Description1_TagID)) return TagValues.GetValue(Knowledge[11].Description1_TagID);
					return "";
				};
			}

			// Knowledge[12] through Knowledge[17] go back to name-only wiring. For these entries,
			// any description text has to come from some other assignment of
			// OnGetTag_Description1. This method leaves that delegate as it found it, whether null
			// or set earlier by other code.
			if (Knowledge[12] != null) 
			{
				Knowledge[12].Name_TagID = 856150407477953610;
				Knowledge[12].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[12].Name_TagID)) return TagValues.GetValue(Knowledge[12].Name_TagID);
					return "";
				};
			}

			if (Knowledge[13] != null) 
			{
				Knowledge[13].Name_TagID = 279702415824372577;
				Knowledge[13].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[13].Name_TagID)) return TagValues.GetValue(Knowledge[13].Name_TagID);
					return "";
				};
			}

			if (Knowledge[14] != null) 
			{
				Knowledge[14].Name_TagID = 3738537074211953728;
				Knowledge[14].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[14].Name_TagID)) return TagValues.GetValue(Knowledge[14].Name_TagID);
					return "";
				};
			}

			if (Knowledge[15] != null) 
			{
				Knowledge[15].Name_TagID = 3450308862606330808;
				Knowledge[15].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[15].Name_TagID)) return TagValues.GetValue(Knowledge[15].Name_TagID);
					return "";
				};
			}

			if (Knowledge[16] != null) 
			{
				Knowledge[16].Name_TagID = 3738540743388922682;
				Knowledge[16].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[16].Name_TagID)) return TagValues.GetValue(Knowledge[16].Name_TagID);
					return "";
				};
			}

			if (Knowledge[17] != null) 
			{
				Knowledge[17].Name_TagID = 4315002129988555510;
				Knowledge[17].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[17].Name_TagID)) return TagValues.GetValue(Knowledge[17].Name_TagID);
					return "";
				};
			}

			// No block tests or assigns Knowledge[18], Knowledge[19] or Knowledge[20], so those
			// objects keep whatever tag fields and delegates they already had. From Knowledge[21],
			// each index in turn gets both a name and a description lookup, through Knowledge[36].
			if (Knowledge[21] != null) 
			{
				Knowledge[21].Name_TagID = 7289134158809469388;
				Knowledge[21].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[21].Name_TagID)) return TagValues.GetValue(Knowledge[21].Name_TagID);
					return "";
				};
			}

			// Like every description block in this method, this one keys its lookup on
			// Description1_TagID. No other numbered description field is assigned here; only the
			// one with the suffix 1 is wired for any entry.
			if (Knowledge[21] != null) 
			{
				Knowledge[21].Description1_TagID = 5847982277128163790;
				Knowledge[21].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[21].Description1_TagID)) return TagValues.GetValue(Knowledge[21].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[22] != null) 
			{
				Knowledge[22].Name_TagID = 4695060843690267113;
				Knowledge[22].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[22].Name_TagID)) return TagValues.GetValue(Knowledge[22].Name_TagID);
					return "";
				};
			}

			if (Knowledge[22] != null) 
			{
				Knowledge[22].Description1_TagID = 1524526706960962027;
				Knowledge[22].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[22].Description1_TagID)) return TagValues.GetValue(Knowledge[22].Description1_TagID);
					return "";
				};
			}

			// Entries in a paired run are independent. A null Knowledge[23] would skip both of its
			// blocks while Knowledge[22] and Knowledge[24] are wired normally. A sparse table thus
			// produces a partial set of lookups without raising an error, and no block reads
			// another entry's state.
			if (Knowledge[23] != null) 
			{
				Knowledge[23].Name_TagID = 7865629600959762950;
				Knowledge[23].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[23].Name_TagID)) return TagValues.GetValue(Knowledge[23].Name_TagID);
					return "";
				};
			}

			if (Knowledge[23] != null) 
			{
				Knowledge[23].Description1_TagID = 3974519519757537800;
				Knowledge[23].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[23].Description1_TagID)) return TagValues.GetValue(Knowledge[23].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[24] != null) 
			{
				Knowledge[24].Name_TagID = 2821598066623189539;
				Knowledge[24].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[24].Name_TagID)) return TagValues.GetValue(Knowledge[24].Name_TagID);
					return "";
				};
			}

			if (Knowledge[24] != null) 
			{
				Knowledge[24].Description1_TagID = 1956906937866064421;
				Knowledge[24].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[24].Description1_TagID)) return TagValues.GetValue(Knowledge[24].Description1_TagID);
					return "";
				};
			}

			// Worked trace for Knowledge[25] with both IDs present in TagValues: the name delegate
			// calls HasValue on the name ID, gets true, and returns GetValue of that ID. The
			// description delegate does the same with its own ID. With neither ID present, both
			// delegates return an empty string, and GetValue is not called at all.
			if (Knowledge[25] != null) 
			{
				Knowledge[25].Name_TagID = 8874436010570748480;
				Knowledge[25].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[25].Name_TagID)) return TagValues.GetValue(Knowledge[25].Name_TagID);
					return "";
				};
			}

			if (Knowledge[25] != null) 
			{
				Knowledge[25].Description1_TagID = 6280362626245530178;
				Knowledge[25].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[25].Description1_TagID)) return TagValues.GetValue(Knowledge[25].Description1_TagID);
					return "";
				};
			}

			// The lookup depends on the ID number alone, not on which entry asks. If two entries
			// were ever given the same ID, both would return the same TagValues text. Giving an
			// entry a new text therefore means giving it a key that no other entry uses.
			if (Knowledge[26] != null) 
			{
				Knowledge[26].Name_TagID = 6280362663407063645;
				Knowledge[26].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[26].Name_TagID)) return TagValues.GetValue(Knowledge[26].Name_TagID);
					return "";
				};
			}

			if (Knowledge[26] != null) 
			{
				Knowledge[26].Description1_TagID = 7865629732040151647;
				Knowledge[26].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[26].Description1_TagID)) return TagValues.GetValue(Knowledge[26].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[27] != null) 
			{
				// The name ID here lies near the top of the signed 64-bit range. The field's type
				// must be wide enough for it and also for the negative IDs given to Knowledge[105]
				// and Knowledge[106]. In this method the IDs are only stored and passed along,
				// never added to or combined, so their size has no effect on the lookup.
				Knowledge[27].Name_TagID = 9162666543253885591;
				Knowledge[27].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[27].Name_TagID)) return TagValues.GetValue(Knowledge[27].Name_TagID);
					return "";
				};
			}

			if (Knowledge[27] != null) 
			{
				Knowledge[27].Description1_TagID = 5992132406054818457;
				Knowledge[27].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[27].Description1_TagID)) return TagValues.GetValue(Knowledge[27].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[28] != null) 
			{
				Knowledge[28].Name_TagID = 6856823569154904756;
				Knowledge[28].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[28].Name_TagID)) return TagValues.GetValue(Knowledge[28].Name_TagID);
					return "";
				};
			}

			if (Knowledge[28] != null) 
			{
				Knowledge[28].Description1_TagID = 1524561611673637558;
				Knowledge[28].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[28].Description1_TagID)) return TagValues.GetValue(Knowledge[28].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[29] != null) 
			{
				Knowledge[29].Name_TagID = 3253943950121177809;
				Knowledge[29].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[29].Name_TagID)) return TagValues.GetValue(Knowledge[29].Name_TagID);
					return "";
				};
			}

			if (Knowledge[29] != null) 
			{
				Knowledge[29].Description1_TagID = 6424478089434174163;
				Knowledge[29].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[29].Description1_TagID)) return TagValues.GetValue(Knowledge[29].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[30] != null) 
			{
				Knowledge[30].Name_TagID = 5559787001345020654;
				Knowledge[30].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[30].Name_TagID)) return TagValues.GetValue(Knowledge[30].Name_TagID);
					return "";
				};
			}

			if (Knowledge[30] != null) 
			{
				Knowledge[30].Description1_TagID = 2677483241874723568;
				Knowledge[30].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[30].Description1_TagID)) return TagValues.GetValue(Knowledge[30].Description1_TagID);
					return "";
				};
			}

			// The description ID for Knowledge[31] has one digit fewer than most of its
			// neighbours. IDs here vary in size and, later, in sign, and the lookup does not
			// depend on either. A shorter literal is as valid a key as a longer one.
			if (Knowledge[31] != null) 
			{
				Knowledge[31].Name_TagID = 1236331407656162059;
				Knowledge[31].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[31].Name_TagID)) return TagValues.GetValue(Knowledge[31].Name_TagID);
					return "";
				};
			}

			if (Knowledge[31] != null) 
			{
				Knowledge[31].Description1_TagID = 659870657735103245;
				Knowledge[31].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[31].Description1_TagID)) return TagValues.GetValue(Knowledge[31].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[32] != null) 
			{
				Knowledge[32].Name_TagID = 5271556723658789672;
				Knowledge[32].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[32].Name_TagID)) return TagValues.GetValue(Knowledge[32].Name_TagID);
					return "";
				};
			}

			if (Knowledge[32] != null) 
			{
				Knowledge[32].Description1_TagID = 8297975673436312362;
				Knowledge[32].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[32].Description1_TagID)) return TagValues.GetValue(Knowledge[32].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[33] != null) 
			{
				Knowledge[33].Name_TagID = 2677483381578601285;
				Knowledge[33].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[33].Name_TagID)) return TagValues.GetValue(Knowledge[33].Name_TagID);
					return "";
				};
			}

			if (Knowledge[33] != null) 
			{
				Knowledge[33].Description1_TagID = 6856823836600505159;
				Knowledge[33].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[33].Description1_TagID)) return TagValues.GetValue(Knowledge[33].Description1_TagID);
					return "";
				};
			}

			// Each call to an installed delegate makes two calls on TagValues, every time. Code
			// that asks for the same entry's name many times, for example once per frame or per
			// row, repeats the lookup on each call. A caller that wants to avoid that must keep
			// the returned string itself, because nothing here caches it.
			if (Knowledge[34] != null) 
			{
				Knowledge[34].Name_TagID = 1092216364870996834;
				Knowledge[34].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[34].Name_TagID)) return TagValues.GetValue(Knowledge[34].Name_TagID);
					return "";
				};
			}

			if (Knowledge[34] != null) 
			{
				Knowledge[34].Description1_TagID = 5127441632588796772;
				Knowledge[34].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[34].Description1_TagID)) return TagValues.GetValue(Knowledge[34].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[35] != null) 
			{
				Knowledge[35].Name_TagID = 2965713850038555519;
				Knowledge[35].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[35].Name_TagID)) return TagValues.GetValue(Knowledge[35].Name_TagID);
					return "";
				};
			}

			if (Knowledge[35] != null) 
			{
				Knowledge[35].Description1_TagID = 7145054304238375809;
				Knowledge[35].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[35].Description1_TagID)) return TagValues.GetValue(Knowledge[35].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[36] != null) 
			{
				Knowledge[36].Name_TagID = 4406865771901293468;
				Knowledge[36].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[36].Name_TagID)) return TagValues.GetValue(Knowledge[36].Name_TagID);
					return "";
				};
			}

			if (Knowledge[36] != null) 
			{
				Knowledge[36].Description1_TagID = 8009745474351338398;
				Knowledge[36].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[36].Description1_TagID)) return TagValues.GetValue(Knowledge[36].Description1_TagID);
					return "";
				};
			}

			// Knowledge[37] breaks the paired run with a name block only, and Knowledge[38]
			// resumes pairing. A description for slot 37 would need a second block of its own,
			// with a null check, Description1_TagID and OnGetTag_Description1, shaped like the
			// ones that follow for slot 38.
			if (Knowledge[37] != null) 
			{
				Knowledge[37].Name_TagID = 512741338970712764;
				Knowledge[37].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[37].Name_TagID)) return TagValues.GetValue(Knowledge[37].Name_TagID);
					return "";
				};
			}

			// From Knowledge[38] through Knowledge[89], each index in sequence is wired with both
			// a name and a description. This is the longest unbroken paired stretch in the method.
			// The blocks keep the same order throughout: the name for an index first, then its
			// description, then the next index.
			if (Knowledge[38] != null) 
			{
				Knowledge[38].Name_TagID = 3225473186285435709;
				Knowledge[38].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[38].Name_TagID)) return TagValues.GetValue(Knowledge[38].Name_TagID);
					return "";
				};
			}

			if (Knowledge[38] != null) 
			{
				Knowledge[38].Description1_TagID = 6720266497124940608;
				Knowledge[38].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[38].Description1_TagID)) return TagValues.GetValue(Knowledge[38].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[39] != null) 
			{
				Knowledge[39].Name_TagID = 1514105327880775572;
				Knowledge[39].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[39].Name_TagID)) return TagValues.GetValue(Knowledge[39].Name_TagID);
					return "";
				};
			}

			if (Knowledge[39] != null) 
			{
				Knowledge[39].Description1_TagID = 2703055629506586524;
				Knowledge[39].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[39].Description1_TagID)) return TagValues.GetValue(Knowledge[39].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[40] != null) 
			{
				Knowledge[40].Name_TagID = 7188598921171710249;
				Knowledge[40].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[40].Name_TagID)) return TagValues.GetValue(Knowledge[40].Name_TagID);
					return "";
				};
			}

			if (Knowledge[40] != null) 
			{
				Knowledge[40].Description1_TagID = 7224627718190674221;
				Knowledge[40].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[40].Description1_TagID)) return TagValues.GetValue(Knowledge[40].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[41] != null) 
			{
				Knowledge[41].Name_TagID = 5711460180554652331;
				Knowledge[41].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[41].Name_TagID)) return TagValues.GetValue(Knowledge[41].Name_TagID);
					return "";
				};
			}

			if (Knowledge[41] != null) 
			{
				Knowledge[41].Description1_TagID = 5171028225270192814;
				Knowledge[41].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[41].Description1_TagID)) return TagValues.GetValue(Knowledge[41].Description1_TagID);
					return "";
				};
			}

			// Calling InitValues again on the same tables writes these IDs back to the same
			// literals and installs delegates that behave the same way, so a second call changes
			// nothing for these entries. If other code has changed an ID in between, however, the
			// second call overwrites that change with the literal.
			if (Knowledge[42] != null) 
			{
				Knowledge[42].Name_TagID = 1694249312935560313;
				Knowledge[42].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[42].Name_TagID)) return TagValues.GetValue(Knowledge[42].Name_TagID);
					return "";
				};
			}

			if (Knowledge[42] != null) 
			{
				Knowledge[42].Description1_TagID = 1153817357651100803;
				Knowledge[42].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[42].Description1_TagID)) return TagValues.GetValue(Knowledge[42].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[43] != null) 
			{
				Knowledge[43].Name_TagID = 451255815802054621;
				Knowledge[43].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[43].Name_TagID)) return TagValues.GetValue(Knowledge[43].Name_TagID);
					return "";
				};
			}

			if (Knowledge[43] != null) 
			{
				Knowledge[43].Description1_TagID = 6828352888158676959;
				Knowledge[43].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[43].Description1_TagID)) return TagValues.GetValue(Knowledge[43].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[44] != null) 
			{
				Knowledge[44].Name_TagID = 1676234914419496725;
				Knowledge[44].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[44].Name_TagID)) return TagValues.GetValue(Knowledge[44].Name_TagID);
					return "";
				};
			}

			if (Knowledge[44] != null) 
			{
				Knowledge[44].Description1_TagID = 2865185216045307672;
				Knowledge[44].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[44].Description1_TagID)) return TagValues.GetValue(Knowledge[44].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[45] != null) 
			{
				Knowledge[45].Name_TagID = 3351573975824326127;
				Knowledge[45].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[45].Name_TagID)) return TagValues.GetValue(Knowledge[45].Name_TagID);
					return "";
				};
			}

			if (Knowledge[45] != null) 
			{
				Knowledge[45].Description1_TagID = 2811142020539866610;
				Knowledge[45].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[45].Description1_TagID)) return TagValues.GetValue(Knowledge[45].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[46] != null) 
			{
				Knowledge[46].Name_TagID = 8611778340503618944;
				Knowledge[46].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[46].Name_TagID)) return TagValues.GetValue(Knowledge[46].Name_TagID);
					return "";
				};
			}

			if (Knowledge[46] != null) 
			{
				Knowledge[46].Description1_TagID = 6918424880612312452;
				Knowledge[46].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[46].Description1_TagID)) return TagValues.GetValue(Knowledge[46].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[47] != null) 
			{
				Knowledge[47].Name_TagID = 7422828038959186450;
				Knowledge[47].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[47].Name_TagID)) return TagValues.GetValue(Knowledge[47].Name_TagID);
					return "";
				};
			}

			if (Knowledge[47] != null) 
			{
				Knowledge[47].Description1_TagID = 4576553074461032983;
				Knowledge[47].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[47].Description1_TagID)) return TagValues.GetValue(Knowledge[47].Description1_TagID);
					return "";
				};
			}

			// HasValue and GetValue are two separate calls on shared state. If TagValues can
			// change between them, the returned value is whatever GetValue gives at that moment;
			// the earlier HasValue answer is not checked again.
			if (Knowledge[48] != null) 
			{
				Knowledge[48].Name_TagID = 4666539896304056899;
				Knowledge[48].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[48].Name_TagID)) return TagValues.GetValue(Knowledge[48].Name_TagID);
					return "";
				};
			}

			if (Knowledge[48] != null) 
			{
				Knowledge[48].Description1_TagID = 6431950950233291336;
				Knowledge[48].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[48].Description1_TagID)) return TagValues.GetValue(Knowledge[48].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[49] != null) 
			{
				Knowledge[49].Name_TagID = 1640206117419808816;
				Knowledge[49].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[49].Name_TagID)) return TagValues.GetValue(Knowledge[49].Name_TagID);
					return "";
				};
			}

			if (Knowledge[49] != null) 
			{
				Knowledge[49].Description1_TagID = 4558538675955890227;
				Knowledge[49].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[49].Description1_TagID)) return TagValues.GetValue(Knowledge[49].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[50] != null) 
			{
				Knowledge[50].Name_TagID = 8287912653981275057;
				Knowledge[50].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[50].Name_TagID)) return TagValues.GetValue(Knowledge[50].Name_TagID);
					return "";
				};
			}

			if (Knowledge[50] != null) 
			{
				Knowledge[50].Description1_TagID = 4252687387790201779;
				Knowledge[50].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[50].Description1_TagID)) return TagValues.GetValue(Knowledge[50].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[51] != null) 
			{
				Knowledge[51].Name_TagID = 7909216798735364361;
				Knowledge[51].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[51].Name_TagID)) return TagValues.GetValue(Knowledge[51].Name_TagID);
					return "";
				};
			}

			if (Knowledge[51] != null) 
			{
				Knowledge[51].Description1_TagID = 2180638072720093452;
				Knowledge[51].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[51].Description1_TagID)) return TagValues.GetValue(Knowledge[51].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[52] != null) 
			{
				Knowledge[52].Name_TagID = 433241417296615913;
				Knowledge[52].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[52].Name_TagID)) return TagValues.GetValue(Knowledge[52].Name_TagID);
					return "";
				};
			}

			if (Knowledge[52] != null) 
			{
				Knowledge[52].Description1_TagID = 4504495480439544301;
				Knowledge[52].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[52].Description1_TagID)) return TagValues.GetValue(Knowledge[52].Description1_TagID);
					return "";
				};
			}

			// Knowledge[53]'s name ID shares many leading digits with Knowledge[42]'s name ID, but
			// the two numbers differ. The lookup passes the whole value, so literals that look
			// almost the same still act as separate keys. When editing, compare them in full
			// rather than by their first digits.
			if (Knowledge[53] != null) 
			{
				Knowledge[53].Name_TagID = 1694249312924668861;
				Knowledge[53].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[53].Name_TagID)) return TagValues.GetValue(Knowledge[53].Name_TagID);
					return "";
				};
			}

			if (Knowledge[53] != null) 
			{
				Knowledge[53].Description1_TagID = 577356605336785856;
				Knowledge[53].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[53].Description1_TagID)) return TagValues.GetValue(Knowledge[53].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[54] != null) 
			{
				Knowledge[54].Name_TagID = 1712263711429663582;
				Knowledge[54].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[54].Name_TagID)) return TagValues.GetValue(Knowledge[54].Name_TagID);
					return "";
				};
			}

			if (Knowledge[54] != null) 
			{
				Knowledge[54].Description1_TagID = 1171831756145204065;
				Knowledge[54].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[54].Description1_TagID)) return TagValues.GetValue(Knowledge[54].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[55] != null) 
			{
				Knowledge[55].Name_TagID = 2901214013027371431;
				Knowledge[55].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[55].Name_TagID)) return TagValues.GetValue(Knowledge[55].Name_TagID);
					return "";
				};
			}

			if (Knowledge[55] != null) 
			{
				Knowledge[55].Description1_TagID = 54939048529217999;
				Knowledge[55].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[55].Description1_TagID)) return TagValues.GetValue(Knowledge[55].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[56] != null) 
			{
				Knowledge[56].Name_TagID = 2838901410110952493;
				Knowledge[56].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[56].Name_TagID)) return TagValues.GetValue(Knowledge[56].Name_TagID);
					return "";
				};
			}

			if (Knowledge[56] != null) 
			{
				Knowledge[56].Description1_TagID = 1037461558625883183;
				Knowledge[56].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[56].Description1_TagID)) return TagValues.GetValue(Knowledge[56].Description1_TagID);
					return "";
				};
			}

			// Each delegate passes on GetValue's result unchanged, with no trimming or formatting.
			// Apart from the empty-string fallback, it adds no default of its own. Any layout or
			// formatting must already be in the stored value or be applied by the caller that
			// invokes OnGetTag_Name or OnGetTag_Description1.
			if (Knowledge[57] != null) 
			{
				Knowledge[57].Name_TagID = 6918424880645705254;
				Knowledge[57].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[57].Name_TagID)) return TagValues.GetValue(Knowledge[57].Name_TagID);
					return "";
				};
			}

			if (Knowledge[57] != null) 
			{
				Knowledge[57].Description1_TagID = 8107375182271516201;
				Knowledge[57].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[57].Description1_TagID)) return TagValues.GetValue(Knowledge[57].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[58] != null) 
			{
				Knowledge[58].Name_TagID = 8629792739051068144;
				Knowledge[58].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[58].Name_TagID)) return TagValues.GetValue(Knowledge[58].Name_TagID);
					return "";
				};
			}

			if (Knowledge[58] != null) 
			{
				Knowledge[58].Description1_TagID = 5783517774552914675;
				Knowledge[58].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[58].Description1_TagID)) return TagValues.GetValue(Knowledge[58].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[59] != null) 
			{
				Knowledge[59].Name_TagID = 4072149916159613192;
				Knowledge[59].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[59].Name_TagID)) return TagValues.GetValue(Knowledge[59].Name_TagID);
					return "";
				};
			}

			if (Knowledge[59] != null) 
			{
				Knowledge[59].Description1_TagID = 6414021722392271150;
				Knowledge[59].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[59].Description1_TagID)) return TagValues.GetValue(Knowledge[59].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[60] != null) 
			{
				Knowledge[60].Name_TagID = 1388004538224298294;
				Knowledge[60].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[60].Name_TagID)) return TagValues.GetValue(Knowledge[60].Name_TagID);
					return "";
				};
			}

			if (Knowledge[60] != null) 
			{
				Knowledge[60].Description1_TagID = 8341562362884344121;
				Knowledge[60].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[60].Description1_TagID)) return TagValues.GetValue(Knowledge[60].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[61] != null) 
			{
				Knowledge[61].Name_TagID = 7022073021041766195;
				Knowledge[61].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[61].Name_TagID)) return TagValues.GetValue(Knowledge[61].Name_TagID);
					return "";
				};
			}

			if (Knowledge[61] != null) 
			{
				Knowledge[61].Description1_TagID = 4572114825681596213;
				Knowledge[61].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[61].Description1_TagID)) return TagValues.GetValue(Knowledge[61].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[62] != null) 
			{
				Knowledge[62].Name_TagID = 7063628714197959133;
				Knowledge[62].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[62].Name_TagID)) return TagValues.GetValue(Knowledge[62].Name_TagID);
					return "";
				};
			}

			if (Knowledge[62] != null) 
			{
				Knowledge[62].Description1_TagID = 1371078787969892831;
				Knowledge[62].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[62].Description1_TagID)) return TagValues.GetValue(Knowledge[62].Description1_TagID);
					return "";
				};
			}

			// Because each delegate asks TagValues on every call, replacing or adding values in
			// TagValues after startup changes what these entries return without running InitValues
			// again. Only a change of an entry's tag ID field, or of the object in its slot,
			// changes which key is asked for.
			if (Knowledge[63] != null) 
			{
				Knowledge[63].Name_TagID = 2757053497072428064;
				Knowledge[63].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[63].Name_TagID)) return TagValues.GetValue(Knowledge[63].Name_TagID);
					return "";
				};
			}

			if (Knowledge[63] != null) 
			{
				Knowledge[63].Description1_TagID = 3946003798698239013;
				Knowledge[63].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[63].Description1_TagID)) return TagValues.GetValue(Knowledge[63].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[64] != null) 
			{
				Knowledge[64].Name_TagID = 4864738120844350756;
				Knowledge[64].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[64].Name_TagID)) return TagValues.GetValue(Knowledge[64].Name_TagID);
					return "";
				};
			}

			if (Knowledge[64] != null) 
			{
				Knowledge[64].Description1_TagID = 3171384660953044264;
				Knowledge[64].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[64].Description1_TagID)) return TagValues.GetValue(Knowledge[64].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[65] != null) 
			{
				Knowledge[65].Name_TagID = 2451941796377574157;
				Knowledge[65].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[65].Name_TagID)) return TagValues.GetValue(Knowledge[65].Name_TagID);
					return "";
				};
			}

			if (Knowledge[65] != null) 
			{
				Knowledge[65].Description1_TagID = 722559538209012495;
				Knowledge[65].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[65].Description1_TagID)) return TagValues.GetValue(Knowledge[65].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[66] != null) 
			{
				Knowledge[66].Name_TagID = 1010790191134456766;
				Knowledge[66].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[66].Name_TagID)) return TagValues.GetValue(Knowledge[66].Name_TagID);
					return "";
				};
			}

			if (Knowledge[66] != null) 
			{
				Knowledge[66].Description1_TagID = 8504779968411384768;
				Knowledge[66].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[66].Description1_TagID)) return TagValues.GetValue(Knowledge[66].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[67] != null) 
			{
				Knowledge[67].Name_TagID = 5403250005509884682;
				Knowledge[67].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[67].Name_TagID)) return TagValues.GetValue(Knowledge[67].Name_TagID);
					return "";
				};
			}

			if (Knowledge[67] != null) 
			{
				Knowledge[67].Description1_TagID = 215103234376420108;
				Knowledge[67].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[67].Description1_TagID)) return TagValues.GetValue(Knowledge[67].Description1_TagID);
					return "";
				};
			}

			// In every block the slot index is the same number in the null test, in both
			// assignments and in both TagValues calls. Each entry's delegates therefore read only
			// that entry's own ID fields. This holds for the Name, Description1, Title and Text
			// blocks alike.
			if (Knowledge[68] != null) 
			{
				Knowledge[68].Name_TagID = 2739043325952868796;
				Knowledge[68].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[68].Name_TagID)) return TagValues.GetValue(Knowledge[68].Name_TagID);
					return "";
				};
			}

			if (Knowledge[68] != null) 
			{
				Knowledge[68].Description1_TagID = 6810297389095797183;
				Knowledge[68].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[68].Description1_TagID)) return TagValues.GetValue(Knowledge[68].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[69] != null) 
			{
				Knowledge[69].Name_TagID = 5187076763650049675;
				Knowledge[69].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[69].Name_TagID)) return TagValues.GetValue(Knowledge[69].Name_TagID);
					return "";
				};
			}

			if (Knowledge[69] != null) 
			{
				Knowledge[69].Description1_TagID = 7709092556286150285;
				Knowledge[69].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[69].Description1_TagID)) return TagValues.GetValue(Knowledge[69].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[70] != null) 
			{
				Knowledge[70].Name_TagID = 6561820989704093987;
				Knowledge[70].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[70].Name_TagID)) return TagValues.GetValue(Knowledge[70].Name_TagID);
					return "";
				};
			}

			if (Knowledge[70] != null) 
			{
				Knowledge[70].Description1_TagID = 9155894375690256677;
				Knowledge[70].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[70].Description1_TagID)) return TagValues.GetValue(Knowledge[70].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[71] != null) 
			{
				Knowledge[71].Name_TagID = 5333018343377882238;
				Knowledge[71].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[71].Name_TagID)) return TagValues.GetValue(Knowledge[71].Name_TagID);
					return "";
				};
			}

			if (Knowledge[71] != null) 
			{
				Knowledge[71].Description1_TagID = 3639664883486575781;
				Knowledge[71].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[71].Description1_TagID)) return TagValues.GetValue(Knowledge[71].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[72] != null) 
			{
				Knowledge[72].Name_TagID = 3009160935081702687;
				Knowledge[72].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[72].Name_TagID)) return TagValues.GetValue(Knowledge[72].Name_TagID);
					return "";
				};
			}

			if (Knowledge[72] != null) 
			{
				Knowledge[72].Description1_TagID = 2468728979797243170;
				Knowledge[72].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[72].Description1_TagID)) return TagValues.GetValue(Knowledge[72].Description1_TagID);
					return "";
				};
			}

			// The blocks do not read each other's results. Reordering them would give the same
			// final state, provided no exception interrupts the run part way. Their order matters
			// only for which entries are already wired when a failure stops the method.
			if (Knowledge[73] != null) 
			{
				Knowledge[73].Name_TagID = 8503548989374819121;
				Knowledge[73].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[73].Name_TagID)) return TagValues.GetValue(Knowledge[73].Name_TagID);
					return "";
				};
			}

			if (Knowledge[73] != null) 
			{
				Knowledge[73].Description1_TagID = 5080813272573242164;
				Knowledge[73].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[73].Description1_TagID)) return TagValues.GetValue(Knowledge[73].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[74] != null) 
			{
				Knowledge[74].Name_TagID = 3927891768893662050;
				Knowledge[74].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[74].Name_TagID)) return TagValues.GetValue(Knowledge[74].Name_TagID);
					return "";
				};
			}

			if (Knowledge[74] != null) 
			{
				Knowledge[74].Description1_TagID = 8575606584340013924;
				Knowledge[74].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[74].Description1_TagID)) return TagValues.GetValue(Knowledge[74].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[75] != null) 
			{
				Knowledge[75].Name_TagID = 7404674171551864583;
				Knowledge[75].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[75].Name_TagID)) return TagValues.GetValue(Knowledge[75].Name_TagID);
					return "";
				};
			}

			if (Knowledge[75] != null) 
			{
				Knowledge[75].Description1_TagID = 5711320711660558091;
				Knowledge[75].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[75].Description1_TagID)) return TagValues.GetValue(Knowledge[75].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[76] != null) 
			{
				Knowledge[76].Name_TagID = 3891862970982056254;
				Knowledge[76].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[76].Name_TagID)) return TagValues.GetValue(Knowledge[76].Name_TagID);
					return "";
				};
			}

			if (Knowledge[76] != null) 
			{
				Knowledge[76].Description1_TagID = 2774970263394173248;
				Knowledge[76].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[76].Description1_TagID)) return TagValues.GetValue(Knowledge[76].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[77] != null) 
			{
				Knowledge[77].Name_TagID = 5152870867572342919;
				Knowledge[77].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[77].Name_TagID)) return TagValues.GetValue(Knowledge[77].Name_TagID);
					return "";
				};
			}

			if (Knowledge[77] != null) 
			{
				Knowledge[77].Description1_TagID = 5765360416894730378;
				Knowledge[77].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[77].Description1_TagID)) return TagValues.GetValue(Knowledge[77].Description1_TagID);
					return "";
				};
			}

			// Knowledge[78] follows the paired shape of its neighbours. Its name and description
			// are looked up under two different IDs, and each delegate reads its own field, so the
			// two texts are found and can be changed separately.
			if (Knowledge[78] != null) 
			{
				Knowledge[78].Name_TagID = 6882253124530441191;
				Knowledge[78].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[78].Name_TagID)) return TagValues.GetValue(Knowledge[78].Name_TagID);
					return "";
				};
			}

			if (Knowledge[78] != null) 
			{
				Knowledge[78].Description1_TagID = 2883056655425440746;
				Knowledge[78].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[78].Description1_TagID)) return TagValues.GetValue(Knowledge[78].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[79] != null) 
			{
				Knowledge[79].Name_TagID = 2198509512112489689;
				Knowledge[79].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[79].Name_TagID)) return TagValues.GetValue(Knowledge[79].Name_TagID);
					return "";
				};
			}

			if (Knowledge[79] != null) 
			{
				Knowledge[79].Description1_TagID = 5693302822951994588;
				Knowledge[79].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[79].Description1_TagID)) return TagValues.GetValue(Knowledge[79].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[80] != null) 
			{
				Knowledge[80].Name_TagID = 5711317221196237350;
				Knowledge[80].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[80].Name_TagID)) return TagValues.GetValue(Knowledge[80].Name_TagID);
					return "";
				};
			}

			if (Knowledge[80] != null) 
			{
				Knowledge[80].Description1_TagID = 7476728275125471785;
				Knowledge[80].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[80].Description1_TagID)) return TagValues.GetValue(Knowledge[80].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[81] != null) 
			{
				Knowledge[81].Name_TagID = 6702109139102951562;
				Knowledge[81].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[81].Name_TagID)) return TagValues.GetValue(Knowledge[81].Name_TagID);
					return "";
				};
			}

			if (Knowledge[81] != null) 
			{
				Knowledge[81].Description1_TagID = 6738137936121915533;
				Knowledge[81].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[81].Description1_TagID)) return TagValues.GetValue(Knowledge[81].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[82] != null) 
			{
				Knowledge[82].Name_TagID = 8896670974506909736;
				Knowledge[82].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[82].Name_TagID)) return TagValues.GetValue(Knowledge[82].Name_TagID);
					return "";
				};
			}

			if (Knowledge[82] != null) 
			{
				Knowledge[82].Description1_TagID = 2123257135763767338;
				Knowledge[82].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[82].Description1_TagID)) return TagValues.GetValue(Knowledge[82].Description1_TagID);
					return "";
				};
			}

			// Knowledge[83] and Knowledge[84] continue the paired stretch that ends at
			// Knowledge[89]. Like every block, these assign fields on an existing object only; the
			// slot itself is never written, so identity checks on the Knowledge table are
			// unaffected by this method.
			if (Knowledge[83] != null) 
			{
				Knowledge[83].Name_TagID = 2216481734444040894;
				Knowledge[83].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[83].Name_TagID)) return TagValues.GetValue(Knowledge[83].Name_TagID);
					return "";
				};
			}

			if (Knowledge[83] != null) 
			{
				Knowledge[83].Description1_TagID = 1099589026856157888;
				Knowledge[83].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[83].Description1_TagID)) return TagValues.GetValue(Knowledge[83].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[84] != null) 
			{
				Knowledge[84].Name_TagID = 6503950755560710752;
				Knowledge[84].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[84].Name_TagID)) return TagValues.GetValue(Knowledge[84].Name_TagID);
					return "";
				};
			}

			if (Knowledge[84] != null) 
			{
				Knowledge[84].Description1_TagID = 6539979552579674722;
				Knowledge[84].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[84].Description1_TagID)) return TagValues.GetValue(Knowledge[84].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[85] != null) 
			{
				Knowledge[85].Name_TagID = 4342222978940534498;
				Knowledge[85].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[85].Name_TagID)) return TagValues.GetValue(Knowledge[85].Name_TagID);
					return "";
				};
			}

			if (Knowledge[85] != null) 
			{
				Knowledge[85].Description1_TagID = 6684094785173192421;
				Knowledge[85].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[85].Description1_TagID)) return TagValues.GetValue(Knowledge[85].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[86] != null) 
			{
				Knowledge[86].Name_TagID = 7819001847126231844;
				Knowledge[86].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[86].Name_TagID)) return TagValues.GetValue(Knowledge[86].Name_TagID);
					return "";
				};
			}

			if (Knowledge[86] != null) 
			{
				Knowledge[86].Description1_TagID = 6125648387234925350;
				Knowledge[86].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[86].Description1_TagID)) return TagValues.GetValue(Knowledge[86].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[87] != null) 
			{
				Knowledge[87].Name_TagID = 3967729208121354606;
				Knowledge[87].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[87].Name_TagID)) return TagValues.GetValue(Knowledge[87].Name_TagID);
					return "";
				};
			}

			if (Knowledge[87] != null) 
			{
				Knowledge[87].Description1_TagID = 3967729208322681200;
				Knowledge[87].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[87].Description1_TagID)) return TagValues.GetValue(Knowledge[87].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[88] != null) 
			{
				Knowledge[88].Name_TagID = 685300037102386682;
				Knowledge[88].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[88].Name_TagID)) return TagValues.GetValue(Knowledge[88].Name_TagID);
					return "";
				};
			}

			if (Knowledge[88] != null) 
			{
				Knowledge[88].Description1_TagID = 3027171843335044604;
				Knowledge[88].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[88].Description1_TagID)) return TagValues.GetValue(Knowledge[88].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[89] != null) 
			{
				Knowledge[89].Name_TagID = 5513158837675028847;
				Knowledge[89].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[89].Name_TagID)) return TagValues.GetValue(Knowledge[89].Name_TagID);
					return "";
				};
			}

			if (Knowledge[89] != null) 
			{
				Knowledge[89].Description1_TagID = 8431491396211110258;
				Knowledge[89].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[89].Description1_TagID)) return TagValues.GetValue(Knowledge[89].Description1_TagID);
					return "";
				};
			}

			// Knowledge[89] was the last of the long paired stretch. From Knowledge[90] through
			// Knowledge[106], each entry gets a name lookup only, so OnGetTag_Description1 on
			// these entries is whatever other code has set, or still unset.
			if (Knowledge[90] != null) 
			{
				Knowledge[90].Name_TagID = 1279939500036171630;
				Knowledge[90].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[90].Name_TagID)) return TagValues.GetValue(Knowledge[90].Name_TagID);
					return "";
				};
			}

			if (Knowledge[91] != null) 
			{
				Knowledge[91].Name_TagID = 7530935782839892780;
				Knowledge[91].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[91].Name_TagID)) return TagValues.GetValue(Knowledge[91].Name_TagID);
					return "";
				};
			}

			if (Knowledge[92] != null) 
			{
				Knowledge[92].Name_TagID = 3982099276496414503;
				Knowledge[92].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[92].Name_TagID)) return TagValues.GetValue(Knowledge[92].Name_TagID);
					return "";
				};
			}

			if (Knowledge[93] != null) 
			{
				Knowledge[93].Name_TagID = 433262770138308023;
				Knowledge[93].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[93].Name_TagID)) return TagValues.GetValue(Knowledge[93].Name_TagID);
					return "";
				};
			}

			if (Knowledge[94] != null) 
			{
				Knowledge[94].Name_TagID = 343190777627948323;
				Knowledge[94].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[94].Name_TagID)) return TagValues.GetValue(Knowledge[94].Name_TagID);
					return "";
				};
			}

			if (Knowledge[95] != null) 
			{
				Knowledge[95].Name_TagID = 7170647812742647737;
				Knowledge[95].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[95].Name_TagID)) return TagValues.GetValue(Knowledge[95].Name_TagID);
					return "";
				};
			}

			if (Knowledge[96] != null) 
			{
				Knowledge[96].Name_TagID = 5351193563338943812;
				Knowledge[96].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[96].Name_TagID)) return TagValues.GetValue(Knowledge[96].Name_TagID);
					return "";
				};
			}

			if (Knowledge[97] != null) 
			{
				Knowledge[97].Name_TagID = 6990503827717226173;
				Knowledge[97].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[97].Name_TagID)) return TagValues.GetValue(Knowledge[97].Name_TagID);
					return "";
				};
			}

			if (Knowledge[98] != null) 
			{
				Knowledge[98].Name_TagID = 5171049578267776545;
				Knowledge[98].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[98].Name_TagID)) return TagValues.GetValue(Knowledge[98].Name_TagID);
					return "";
				};
			}

			if (Knowledge[99] != null) 
			{
				Knowledge[99].Name_TagID = 469291567307935512;
				Knowledge[99].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[99].Name_TagID)) return TagValues.GetValue(Knowledge[99].Name_TagID);
					return "";
				};
			}

			if (Knowledge[100] != null) 
			{
				Knowledge[100].Name_TagID = 8449670107016274796;
				Knowledge[100].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[100].Name_TagID)) return TagValues.GetValue(Knowledge[100].Name_TagID);
					return "";
				};
			}

			if (Knowledge[101] != null) 
			{
				Knowledge[101].Name_TagID = 865608334540109486;
				Knowledge[101].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[101].Name_TagID)) return TagValues.GetValue(Knowledge[101].Name_TagID);
					return "";
				};
			}

			if (Knowledge[102] != null) 
			{
				Knowledge[102].Name_TagID = 5387222360437204786;
				Knowledge[102].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[102].Name_TagID)) return TagValues.GetValue(Knowledge[102].Name_TagID);
					return "";
				};
			}

			if (Knowledge[103] != null) 
			{
				Knowledge[103].Name_TagID = 685464349499840811;
				Knowledge[103].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[103].Name_TagID)) return TagValues.GetValue(Knowledge[103].Name_TagID);
					return "";
				};
			}

			if (Knowledge[104] != null) 
			{
				Knowledge[104].Name_TagID = 4630617623092664414;
				Knowledge[104].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[104].Name_TagID)) return TagValues.GetValue(Knowledge[104].Name_TagID);
					return "";
				};
			}

			if (Knowledge[105] != null) 
			{
				// This entry and Knowledge[106] carry negative IDs, the only negative literals in
				// the method. The lookup treats them like any other key and passes them unchanged
				// to HasValue and GetValue, so any meaning of the sign is up to TagValues. The
				// assignment compiles only because the field's type is signed.
				Knowledge[105].Name_TagID = -3357982401335682964;
				Knowledge[105].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[105].Name_TagID)) return TagValues.GetValue(Knowledge[105].Name_TagID);
					return "";
				};
			}

			if (Knowledge[106] != null) 
			{
				Knowledge[106].Name_TagID = -1052139127827425145;
				Knowledge[106].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[106].Name_TagID)) return TagValues.GetValue(Knowledge[106].Name_TagID);
					return "";
				};
			}

			// Pairing resumes at Knowledge[107], and each index through Knowledge[123] gets both a
			// name and a description lookup, in the same name-then-description order as the
			// earlier paired runs.
			if (Knowledge[107] != null) 
			{
				Knowledge[107].Name_TagID = 3852641303397613845;
				Knowledge[107].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[107].Name_TagID)) return TagValues.GetValue(Knowledge[107].Name_TagID);
					return "";
				};
			}

			if (Knowledge[107] != null) 
			{
				Knowledge[107].Description1_TagID = 9040788073390227735;
				Knowledge[107].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[107].Description1_TagID)) return TagValues.GetValue(Knowledge[107].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[108] != null) 
			{
				Knowledge[108].Name_TagID = 6302601108061897389;
				Knowledge[108].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[108].Name_TagID)) return TagValues.GetValue(Knowledge[108].Name_TagID);
					return "";
				};
			}

			if (Knowledge[108] != null) 
			{
				Knowledge[108].Description1_TagID = 826223961749799599;
				Knowledge[108].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[108].Description1_TagID)) return TagValues.GetValue(Knowledge[108].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[109] != null) 
			{
				Knowledge[109].Name_TagID = 6014370308906238519;
				Knowledge[109].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[109].Name_TagID)) return TagValues.GetValue(Knowledge[109].Name_TagID);
					return "";
				};
			}

			if (Knowledge[109] != null) 
			{
				Knowledge[109].Description1_TagID = 3564412112338108985;
				Knowledge[109].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[109].Description1_TagID)) return TagValues.GetValue(Knowledge[109].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[110] != null) 
			{
				Knowledge[110].Name_TagID = 4284992066632762151;
				Knowledge[110].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[110].Name_TagID)) return TagValues.GetValue(Knowledge[110].Name_TagID);
					return "";
				};
			}

			if (Knowledge[110] != null) 
			{
				Knowledge[110].Description1_TagID = 970342737616519977;
				Knowledge[110].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[110].Description1_TagID)) return TagValues.GetValue(Knowledge[110].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[111] != null) 
			{
				Knowledge[111].Name_TagID = 970343943277593619;
				Knowledge[111].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[111].Name_TagID)) return TagValues.GetValue(Knowledge[111].Name_TagID);
					return "";
				};
			}

			if (Knowledge[111] != null) 
			{
				Knowledge[111].Description1_TagID = 9184909662561190933;
				Knowledge[111].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[111].Description1_TagID)) return TagValues.GetValue(Knowledge[111].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[112] != null) 
			{
				Knowledge[112].Name_TagID = 6446721642952606800;
				Knowledge[112].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[112].Name_TagID)) return TagValues.GetValue(Knowledge[112].Name_TagID);
					return "";
				};
			}

			if (Knowledge[112] != null) 
			{
				Knowledge[112].Description1_TagID = 7599643145445524562;
				Knowledge[112].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[112].Description1_TagID)) return TagValues.GetValue(Knowledge[112].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[113] != null) 
			{
				Knowledge[113].Name_TagID = 249769655688971462;
				Knowledge[113].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[113].Name_TagID)) return TagValues.GetValue(Knowledge[113].Name_TagID);
					return "";
				};
			}

			if (Knowledge[113] != null) 
			{
				Knowledge[113].Description1_TagID = 538000031001822408;
				Knowledge[113].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[113].Description1_TagID)) return TagValues.GetValue(Knowledge[113].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[114] != null) 
			{
				Knowledge[114].Name_TagID = 8608451542300968370;
				Knowledge[114].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[114].Name_TagID)) return TagValues.GetValue(Knowledge[114].Name_TagID);
					return "";
				};
			}

			if (Knowledge[114] != null) 
			{
				Knowledge[114].Description1_TagID = 7167299660334450100;
				Knowledge[114].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[114].Description1_TagID)) return TagValues.GetValue(Knowledge[114].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[115] != null) 
			{
				Knowledge[115].Name_TagID = 3276189865468970536;
				Knowledge[115].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[115].Name_TagID)) return TagValues.GetValue(Knowledge[115].Name_TagID);
					return "";
				};
			}

			if (Knowledge[115] != null) 
			{
				Knowledge[115].Description1_TagID = 7887875883594368554;
				Knowledge[115].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[115].Description1_TagID)) return TagValues.GetValue(Knowledge[115].Description1_TagID);
					return "";
				};
			}

			// Knowledge[116] sits in the paired run of Knowledge[107] through Knowledge[123]. If
			// this slot is null at setup, both blocks are skipped, and a later assignment of an
			// object into slot 116 gives that object no lookups unless InitValues runs again.
			if (Knowledge[116] != null) 
			{
				Knowledge[116].Name_TagID = 7455530776378164894;
				Knowledge[116].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[116].Name_TagID)) return TagValues.GetValue(Knowledge[116].Name_TagID);
					return "";
				};
			}

			if (Knowledge[116] != null) 
			{
				Knowledge[116].Description1_TagID = 5582033333002651296;
				Knowledge[116].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[116].Description1_TagID)) return TagValues.GetValue(Knowledge[116].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[117] != null) 
			{
				Knowledge[117].Name_TagID = 1281584610190537677;
				Knowledge[117].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[117].Name_TagID)) return TagValues.GetValue(Knowledge[117].Name_TagID);
					return "";
				};
			}

			if (Knowledge[117] != null) 
			{
				Knowledge[117].Description1_TagID = 7334422510450226127;
				Knowledge[117].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[117].Description1_TagID)) return TagValues.GetValue(Knowledge[117].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[118] != null) 
			{
				Knowledge[118].Name_TagID = 5982737327733341175;
				Knowledge[118].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[118].Name_TagID)) return TagValues.GetValue(Knowledge[118].Name_TagID);
					return "";
				};
			}

			if (Knowledge[118] != null) 
			{
				Knowledge[118].Description1_TagID = 4829815821717208057;
				Knowledge[118].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[118].Description1_TagID)) return TagValues.GetValue(Knowledge[118].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[119] != null) 
			{
				Knowledge[119].Name_TagID = 3604839395951412253;
				Knowledge[119].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[119].Name_TagID)) return TagValues.GetValue(Knowledge[119].Name_TagID);
					return "";
				};
			}

			if (Knowledge[119] != null) 
			{
				Knowledge[119].Description1_TagID = 794593226475734047;
				Knowledge[119].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[119].Description1_TagID)) return TagValues.GetValue(Knowledge[119].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[120] != null) 
			{
				Knowledge[120].Name_TagID = 7351836045266422921;
				Knowledge[120].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[120].Name_TagID)) return TagValues.GetValue(Knowledge[120].Name_TagID);
					return "";
				};
			}

			if (Knowledge[120] != null) 
			{
				Knowledge[120].Description1_TagID = 4541589876629605515;
				Knowledge[120].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[120].Description1_TagID)) return TagValues.GetValue(Knowledge[120].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[121] != null) 
			{
				Knowledge[121].Name_TagID = 3099277930841636336;
				Knowledge[121].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[121].Name_TagID)) return TagValues.GetValue(Knowledge[121].Name_TagID);
					return "";
				};
			}

			if (Knowledge[121] != null) 
			{
				Knowledge[121].Description1_TagID = 3387508307697991154;
				Knowledge[121].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[121].Description1_TagID)) return TagValues.GetValue(Knowledge[121].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[122] != null) 
			{
				Knowledge[122].Name_TagID = 6158496768368789722;
				Knowledge[122].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[122].Name_TagID)) return TagValues.GetValue(Knowledge[122].Name_TagID);
					return "";
				};
			}

			if (Knowledge[122] != null) 
			{
				Knowledge[122].Description1_TagID = 5726151203671460060;
				Knowledge[122].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[122].Description1_TagID)) return TagValues.GetValue(Knowledge[122].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[123] != null) 
			{
				Knowledge[123].Name_TagID = 970353395007441168;
				Knowledge[123].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[123].Name_TagID)) return TagValues.GetValue(Knowledge[123].Name_TagID);
					return "";
				};
			}

			if (Knowledge[123] != null) 
			{
				Knowledge[123].Description1_TagID = 2411505275178797330;
				Knowledge[123].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[123].Description1_TagID)) return TagValues.GetValue(Knowledge[123].Description1_TagID);
					return "";
				};
			}

			// Knowledge[124] and Knowledge[125] take a name lookup only, Knowledge[126] has both,
			// and Knowledge[127] through Knowledge[137] have a name only again. Short mixed runs
			// like this are where a block is easiest to misplace. Check that every description
			// block sits directly after the name block with the same index.
			if (Knowledge[124] != null) 
			{
				Knowledge[124].Name_TagID = 1546815872142887292;
				Knowledge[124].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[124].Name_TagID)) return TagValues.GetValue(Knowledge[124].Name_TagID);
					return "";
				};
			}

			if (Knowledge[125] != null) 
			{
				Knowledge[125].Name_TagID = 5582036222458677493;
				Knowledge[125].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[125].Name_TagID)) return TagValues.GetValue(Knowledge[125].Name_TagID);
					return "";
				};
			}

			if (Knowledge[126] != null) 
			{
				Knowledge[126].Name_TagID = 2555622481486629271;
				Knowledge[126].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[126].Name_TagID)) return TagValues.GetValue(Knowledge[126].Name_TagID);
					return "";
				};
			}

			// The description block for Knowledge[126] is the only one between Knowledge[108] and
			// Knowledge[137] outside the run that ends at Knowledge[123]. Its delegate reads
			// Knowledge[126].Description1_TagID and no other slot.
			if (Knowledge[126] != null) 
			{
				Knowledge[126].Description1_TagID = 9040805945520900505;
				Knowledge[126].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[126].Description1_TagID)) return TagValues.GetValue(Knowledge[126].Description1_TagID);
					return "";
				};
			}

			// Knowledge[127] through Knowledge[137] receive a name lookup only. Each of these
			// delegates reads Name_TagID on its own slot, so moving an object from one slot to
			// another changes which delegates see it, not which delegates it carries.
			if (Knowledge[127] != null) 
			{
				Knowledge[127].Name_TagID = 568698030023669744;
				Knowledge[127].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[127].Name_TagID)) return TagValues.GetValue(Knowledge[127].Name_TagID);
					return "";
				};
			}

			if (Knowledge[128] != null) 
			{
				Knowledge[128].Name_TagID = 280469412359084595;
				Knowledge[128].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[128].Name_TagID)) return TagValues.GetValue(Knowledge[128].Name_TagID);
					return "";
				};
			}

			if (Knowledge[129] != null) 
			{
				Knowledge[129].Name_TagID = 2874545734727194704;
				Knowledge[129].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[129].Name_TagID)) return TagValues.GetValue(Knowledge[129].Name_TagID);
					return "";
				};
			}

			if (Knowledge[130] != null) 
			{
				Knowledge[130].Name_TagID = 2298085601553409855;
				Knowledge[130].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[130].Name_TagID)) return TagValues.GetValue(Knowledge[130].Name_TagID);
					return "";
				};
			}

			if (Knowledge[131] != null) 
			{
				Knowledge[131].Name_TagID = 4605017631668890106;
				Knowledge[131].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[131].Name_TagID)) return TagValues.GetValue(Knowledge[131].Name_TagID);
					return "";
				};
			}

			if (Knowledge[132] != null) 
			{
				Knowledge[132].Name_TagID = 6046172819720071006;
				Knowledge[132].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[132].Name_TagID)) return TagValues.GetValue(Knowledge[132].Name_TagID);
					return "";
				};
			}

			if (Knowledge[133] != null) 
			{
				Knowledge[133].Name_TagID = 858026971702604025;
				Knowledge[133].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[133].Name_TagID)) return TagValues.GetValue(Knowledge[133].Name_TagID);
					return "";
				};
			}

			if (Knowledge[134] != null) 
			{
				Knowledge[134].Name_TagID = 1434495763849603761;
				Knowledge[134].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[134].Name_TagID)) return TagValues.GetValue(Knowledge[134].Name_TagID);
					return "";
				};
			}

			if (Knowledge[135] != null) 
			{
				Knowledge[135].Name_TagID = 332726601656564091;
				Knowledge[135].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[135].Name_TagID)) return TagValues.GetValue(Knowledge[135].Name_TagID);
					return "";
				};
			}

			if (Knowledge[136] != null) 
			{
				Knowledge[136].Name_TagID = 8475234781428186024;
				Knowledge[136].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[136].Name_TagID)) return TagValues.GetValue(Knowledge[136].Name_TagID);
					return "";
				};
			}

			if (Knowledge[137] != null) 
			{
				Knowledge[137].Name_TagID = 4007664002280717782;
				Knowledge[137].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[137].Name_TagID)) return TagValues.GetValue(Knowledge[137].Name_TagID);
					return "";
				};
			}

			// Knowledge[138] through Knowledge[154] are paired again, each index with a name block
			// followed by a description block, in increasing index order.
			if (Knowledge[138] != null) 
			{
				Knowledge[138].Name_TagID = 1477944894638474042;
				Knowledge[138].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[138].Name_TagID)) return TagValues.GetValue(Knowledge[138].Name_TagID);
					return "";
				};
			}

			if (Knowledge[138] != null) 
			{
				Knowledge[138].Description1_TagID = 3819816700871131966;
				Knowledge[138].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[138].Description1_TagID)) return TagValues.GetValue(Knowledge[138].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[139] != null) 
			{
				Knowledge[139].Name_TagID = 8323507889369223236;
				Knowledge[139].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[139].Name_TagID)) return TagValues.GetValue(Knowledge[139].Name_TagID);
					return "";
				};
			}

			if (Knowledge[139] != null) 
			{
				Knowledge[139].Description1_TagID = 289086154140258376;
				Knowledge[139].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[139].Description1_TagID)) return TagValues.GetValue(Knowledge[139].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[140] != null) 
			{
				Knowledge[140].Name_TagID = 6468024842684277256;
				Knowledge[140].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[140].Name_TagID)) return TagValues.GetValue(Knowledge[140].Name_TagID);
					return "";
				};
			}

			if (Knowledge[140] != null) 
			{
				Knowledge[140].Description1_TagID = 5927592887399817740;
				Knowledge[140].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[140].Description1_TagID)) return TagValues.GetValue(Knowledge[140].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[141] != null) 
			{
				Knowledge[141].Name_TagID = 6017664882248290861;
				Knowledge[141].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[141].Name_TagID)) return TagValues.GetValue(Knowledge[141].Name_TagID);
					return "";
				};
			}

			if (Knowledge[141] != null) 
			{
				Knowledge[141].Description1_TagID = 3747850670053560882;
				Knowledge[141].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[141].Description1_TagID)) return TagValues.GetValue(Knowledge[141].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[142] != null) 
			{
				Knowledge[142].Name_TagID = 7098528792715518493;
				Knowledge[142].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[142].Name_TagID)) return TagValues.GetValue(Knowledge[142].Name_TagID);
					return "";
				};
			}

			if (Knowledge[142] != null) 
			{
				Knowledge[142].Description1_TagID = 6558096837431058978;
				Knowledge[142].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[142].Description1_TagID)) return TagValues.GetValue(Knowledge[142].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[143] != null) 
			{
				Knowledge[143].Name_TagID = 7909176725800229587;
				Knowledge[143].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[143].Name_TagID)) return TagValues.GetValue(Knowledge[143].Name_TagID);
					return "";
				};
			}

			if (Knowledge[143] != null) 
			{
				Knowledge[143].Description1_TagID = 2757058752088382167;
				Knowledge[143].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[143].Description1_TagID)) return TagValues.GetValue(Knowledge[143].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[144] != null) 
			{
				Knowledge[144].Name_TagID = 8251492606901015270;
				Knowledge[144].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[144].Name_TagID)) return TagValues.GetValue(Knowledge[144].Name_TagID);
					return "";
				};
			}

			if (Knowledge[144] != null) 
			{
				Knowledge[144].Description1_TagID = 793531623975473898;
				Knowledge[144].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[144].Description1_TagID)) return TagValues.GetValue(Knowledge[144].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[145] != null) 
			{
				Knowledge[145].Name_TagID = 5369146476369527024;
				Knowledge[145].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[145].Name_TagID)) return TagValues.GetValue(Knowledge[145].Name_TagID);
					return "";
				};
			}

			if (Knowledge[145] != null) 
			{
				Knowledge[145].Description1_TagID = 2522871511871373556;
				Knowledge[145].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[145].Description1_TagID)) return TagValues.GetValue(Knowledge[145].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[146] != null) 
			{
				Knowledge[146].Name_TagID = 2955216109115022031;
				Knowledge[146].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[146].Name_TagID)) return TagValues.GetValue(Knowledge[146].Name_TagID);
					return "";
				};
			}

			if (Knowledge[146] != null) 
			{
				Knowledge[146].Description1_TagID = 2991244906133986003;
				Knowledge[146].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[146].Description1_TagID)) return TagValues.GetValue(Knowledge[146].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[147] != null) 
			{
				Knowledge[147].Name_TagID = 6450004207816515054;
				Knowledge[147].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[147].Name_TagID)) return TagValues.GetValue(Knowledge[147].Name_TagID);
					return "";
				};
			}

			if (Knowledge[147] != null) 
			{
				Knowledge[147].Description1_TagID = 1874346986408091122;
				Knowledge[147].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[147].Description1_TagID)) return TagValues.GetValue(Knowledge[147].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[148] != null) 
			{
				Knowledge[148].Name_TagID = 8251444058732145793;
				Knowledge[148].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[148].Name_TagID)) return TagValues.GetValue(Knowledge[148].Name_TagID);
					return "";
				};
			}

			if (Knowledge[148] != null) 
			{
				Knowledge[148].Description1_TagID = 7134551351144262789;
				Knowledge[148].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[148].Description1_TagID)) return TagValues.GetValue(Knowledge[148].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[149] != null) 
			{
				Knowledge[149].Name_TagID = 6990436163016856435;
				Knowledge[149].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[149].Name_TagID)) return TagValues.GetValue(Knowledge[149].Name_TagID);
					return "";
				};
			}

			if (Knowledge[149] != null) 
			{
				Knowledge[149].Description1_TagID = 7026464960035820408;
				Knowledge[149].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[149].Description1_TagID)) return TagValues.GetValue(Knowledge[149].Description1_TagID);
					return "";
				};
			}

			// The name and description IDs for Knowledge[150] differ greatly in size, and they are
			// separate keys. A TagValues value under one does not make the other lookup succeed,
			// so each must be present for both texts to come back non-empty.
			if (Knowledge[150] != null) 
			{
				Knowledge[150].Name_TagID = 559368659712483746;
				Knowledge[150].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[150].Name_TagID)) return TagValues.GetValue(Knowledge[150].Name_TagID);
					return "";
				};
			}

			if (Knowledge[150] != null) 
			{
				Knowledge[150].Description1_TagID = 2901240465945141671;
				Knowledge[150].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[150].Description1_TagID)) return TagValues.GetValue(Knowledge[150].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[151] != null) 
			{
				Knowledge[151].Name_TagID = 7642667414387429382;
				Knowledge[151].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[151].Name_TagID)) return TagValues.GetValue(Knowledge[151].Name_TagID);
					return "";
				};
			}

			if (Knowledge[151] != null) 
			{
				Knowledge[151].Description1_TagID = 7714725010069524488;
				Knowledge[151].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[151].Description1_TagID)) return TagValues.GetValue(Knowledge[151].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[152] != null) 
			{
				Knowledge[152].Name_TagID = 4832421284422094907;
				Knowledge[152].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[152].Name_TagID)) return TagValues.GetValue(Knowledge[152].Name_TagID);
					return "";
				};
			}

			if (Knowledge[152] != null) 
			{
				Knowledge[152].Description1_TagID = 3607442185525661757;
				Knowledge[152].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[152].Description1_TagID)) return TagValues.GetValue(Knowledge[152].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[153] != null) 
			{
				Knowledge[153].Name_TagID = 436908083172872304;
				Knowledge[153].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[153].Name_TagID)) return TagValues.GetValue(Knowledge[153].Name_TagID);
					return "";
				};
			}

			if (Knowledge[153] != null) 
			{
				Knowledge[153].Description1_TagID = 4472133350236360818;
				Knowledge[153].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[153].Description1_TagID)) return TagValues.GetValue(Knowledge[153].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[154] != null) 
			{
				Knowledge[154].Name_TagID = 4474722592477223872;
				Knowledge[154].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[154].Name_TagID)) return TagValues.GetValue(Knowledge[154].Name_TagID);
					return "";
				};
			}

			if (Knowledge[154] != null) 
			{
				Knowledge[154].Description1_TagID = 2240937175774731202;
				Knowledge[154].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[154].Description1_TagID)) return TagValues.GetValue(Knowledge[154].Description1_TagID);
					return "";
				};
			}

			// From Knowledge[155] to Knowledge[194], most entries get a name only. Descriptions
			// are wired for exactly Knowledge[159], [162], [165], [168], [174], [183], [186] and
			// [189]. Knowledge[155] through [158] here have a name lookup alone.
			if (Knowledge[155] != null) 
			{
				Knowledge[155].Name_TagID = 1131795877657398775;
				Knowledge[155].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[155].Name_TagID)) return TagValues.GetValue(Knowledge[155].Name_TagID);
					return "";
				};
			}

			if (Knowledge[156] != null) 
			{
				Knowledge[156].Name_TagID = 4180198801166738349;
				Knowledge[156].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[156].Name_TagID)) return TagValues.GetValue(Knowledge[156].Name_TagID);
					return "";
				};
			}

			if (Knowledge[157] != null) 
			{
				Knowledge[157].Name_TagID = 5757957687884138627;
				Knowledge[157].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[157].Name_TagID)) return TagValues.GetValue(Knowledge[157].Name_TagID);
					return "";
				};
			}

			if (Knowledge[158] != null) 
			{
				Knowledge[158].Name_TagID = 2010962919815137566;
				Knowledge[158].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[158].Name_TagID)) return TagValues.GetValue(Knowledge[158].Name_TagID);
					return "";
				};
			}

			if (Knowledge[159] != null) 
			{
				Knowledge[159].Name_TagID = 4861468387890645966;
				Knowledge[159].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[159].Name_TagID)) return TagValues.GetValue(Knowledge[159].Name_TagID);
					return "";
				};
			}

			// Knowledge[159] gets a description between two name-only groups; Knowledge[160] and
			// Knowledge[161] that follow have a name only.
			if (Knowledge[159] != null) 
			{
				Knowledge[159].Description1_TagID = 1835049436435401680;
				Knowledge[159].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[159].Description1_TagID)) return TagValues.GetValue(Knowledge[159].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[160] != null) 
			{
				Knowledge[160].Name_TagID = 7487339250418992152;
				Knowledge[160].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[160].Name_TagID)) return TagValues.GetValue(Knowledge[160].Name_TagID);
					return "";
				};
			}

			if (Knowledge[161] != null) 
			{
				Knowledge[161].Name_TagID = 1722731799107355827;
				Knowledge[161].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[161].Name_TagID)) return TagValues.GetValue(Knowledge[161].Name_TagID);
					return "";
				};
			}

			if (Knowledge[162] != null) 
			{
				Knowledge[162].Name_TagID = 2699739939234597686;
				Knowledge[162].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[162].Name_TagID)) return TagValues.GetValue(Knowledge[162].Name_TagID);
					return "";
				};
			}

			// Knowledge[162] gets a description; Knowledge[163] and Knowledge[164] after it have a
			// name only.
			if (Knowledge[162] != null) 
			{
				Knowledge[162].Description1_TagID = 5293813323291380536;
				Knowledge[162].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[162].Description1_TagID)) return TagValues.GetValue(Knowledge[162].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[163] != null) 
			{
				Knowledge[163].Name_TagID = 2875654459496614394;
				Knowledge[163].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[163].Name_TagID)) return TagValues.GetValue(Knowledge[163].Name_TagID);
					return "";
				};
			}

			if (Knowledge[164] != null) 
			{
				Knowledge[164].Name_TagID = 2299194020608363157;
				Knowledge[164].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[164].Name_TagID)) return TagValues.GetValue(Knowledge[164].Name_TagID);
					return "";
				};
			}

			if (Knowledge[165] != null) 
			{
				Knowledge[165].Name_TagID = 682126327473719814;
				Knowledge[165].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[165].Name_TagID)) return TagValues.GetValue(Knowledge[165].Name_TagID);
					return "";
				};
			}

			// Knowledge[165] gets a description; Knowledge[166] and Knowledge[167] that follow
			// have a name lookup only.
			if (Knowledge[165] != null) 
			{
				Knowledge[165].Description1_TagID = 2987969336955849224;
				Knowledge[165].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[165].Description1_TagID)) return TagValues.GetValue(Knowledge[165].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[166] != null) 
			{
				Knowledge[166].Name_TagID = 5757959734134067054;
				Knowledge[166].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[166].Name_TagID)) return TagValues.GetValue(Knowledge[166].Name_TagID);
					return "";
				};
			}

			if (Knowledge[167] != null) 
			{
				Knowledge[167].Name_TagID = 858043423592042505;
				Knowledge[167].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[167].Name_TagID)) return TagValues.GetValue(Knowledge[167].Name_TagID);
					return "";
				};
			}

			if (Knowledge[168] != null) 
			{
				Knowledge[168].Name_TagID = 5002247933471707569;
				Knowledge[168].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[168].Name_TagID)) return TagValues.GetValue(Knowledge[168].Name_TagID);
					return "";
				};
			}

			// Knowledge[168] gets a description; Knowledge[169] through Knowledge[173] that follow
			// have names only.
			if (Knowledge[168] != null) 
			{
				Knowledge[168].Description1_TagID = 2984635302775312819;
				Knowledge[168].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[168].Description1_TagID)) return TagValues.GetValue(Knowledge[168].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[169] != null) 
			{
				Knowledge[169].Name_TagID = 9202246212169059529;
				Knowledge[169].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[169].Name_TagID)) return TagValues.GetValue(Knowledge[169].Name_TagID);
					return "";
				};
			}

			if (Knowledge[170] != null) 
			{
				Knowledge[170].Name_TagID = 1708256550336154976;
				Knowledge[170].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[170].Name_TagID)) return TagValues.GetValue(Knowledge[170].Name_TagID);
					return "";
				};
			}

			if (Knowledge[171] != null) 
			{
				Knowledge[171].Name_TagID = 1434500898801823120;
				Knowledge[171].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[171].Name_TagID)) return TagValues.GetValue(Knowledge[171].Name_TagID);
					return "";
				};
			}

			if (Knowledge[172] != null) 
			{
				Knowledge[172].Name_TagID = 2010961812434955777;
				Knowledge[172].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[172].Name_TagID)) return TagValues.GetValue(Knowledge[172].Name_TagID);
					return "";
				};
			}

			if (Knowledge[173] != null) 
			{
				Knowledge[173].Name_TagID = 8928490974394429196;
				Knowledge[173].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[173].Name_TagID)) return TagValues.GetValue(Knowledge[173].Name_TagID);
					return "";
				};
			}

			if (Knowledge[174] != null) 
			{
				Knowledge[174].Name_TagID = 1027670326521330510;
				Knowledge[174].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[174].Name_TagID)) return TagValues.GetValue(Knowledge[174].Name_TagID);
					return "";
				};
			}

			// Knowledge[174] gets a description, and Knowledge[175] through Knowledge[182] that
			// follow have names only. Each of these delegates still re-reads its slot on every
			// call, whichever group it belongs to.
			if (Knowledge[174] != null) 
			{
				Knowledge[174].Description1_TagID = 2793081380450564948;
				Knowledge[174].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[174].Description1_TagID)) return TagValues.GetValue(Knowledge[174].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[175] != null) 
			{
				Knowledge[175].Name_TagID = 3163885293599214449;
				Knowledge[175].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[175].Name_TagID)) return TagValues.GetValue(Knowledge[175].Name_TagID);
					return "";
				};
			}

			if (Knowledge[176] != null) 
			{
				Knowledge[176].Name_TagID = 5469728517192174651;
				Knowledge[176].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[176].Name_TagID)) return TagValues.GetValue(Knowledge[176].Name_TagID);
					return "";
				};
			}

			if (Knowledge[177] != null) 
			{
				Knowledge[177].Name_TagID = 5658042005063268965;
				Knowledge[177].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[177].Name_TagID)) return TagValues.GetValue(Knowledge[177].Name_TagID);
					return "";
				};
			}

			if (Knowledge[178] != null) 
			{
				Knowledge[178].Name_TagID = 6090387496024734252;
				Knowledge[178].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[178].Name_TagID)) return TagValues.GetValue(Knowledge[178].Name_TagID);
					return "";
				};
			}

			if (Knowledge[179] != null) 
			{
				Knowledge[179].Name_TagID = 8396230479401515507;
				Knowledge[179].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[179].Name_TagID)) return TagValues.GetValue(Knowledge[179].Name_TagID);
					return "";
				};
			}

			if (Knowledge[180] != null) 
			{
				Knowledge[180].Name_TagID = 1694874439629997435;
				Knowledge[180].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[180].Name_TagID)) return TagValues.GetValue(Knowledge[180].Name_TagID);
					return "";
				};
			}

			if (Knowledge[181] != null) 
			{
				Knowledge[181].Name_TagID = 6810963644676375988;
				Knowledge[181].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[181].Name_TagID)) return TagValues.GetValue(Knowledge[181].Name_TagID);
					return "";
				};
			}

			if (Knowledge[182] != null) 
			{
				Knowledge[182].Name_TagID = 3208084021565785583;
				Knowledge[182].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[182].Name_TagID)) return TagValues.GetValue(Knowledge[182].Name_TagID);
					return "";
				};
			}

			if (Knowledge[183] != null) 
			{
				Knowledge[183].Name_TagID = 1402705323990666492;
				Knowledge[183].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[183].Name_TagID)) return TagValues.GetValue(Knowledge[183].Name_TagID);
					return "";
				};
			}

			// Knowledge[183] gets a description; Knowledge[184] and Knowledge[185] have a name
			// only, and Knowledge[186] is paired again.
			if (Knowledge[183] != null) 
			{
				Knowledge[183].Description1_TagID = 105668633270897918;
				Knowledge[183].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[183].Description1_TagID)) return TagValues.GetValue(Knowledge[183].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[184] != null) 
			{
				Knowledge[184].Name_TagID = 2587424895848697111;
				Knowledge[184].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[184].Name_TagID)) return TagValues.GetValue(Knowledge[184].Name_TagID);
					return "";
				};
			}

			if (Knowledge[185] != null) 
			{
				Knowledge[185].Name_TagID = 6334419843199028658;
				Knowledge[185].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[185].Name_TagID)) return TagValues.GetValue(Knowledge[185].Name_TagID);
					return "";
				};
			}

			if (Knowledge[186] != null) 
			{
				Knowledge[186].Name_TagID = 3420320318227698139;
				Knowledge[186].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[186].Name_TagID)) return TagValues.GetValue(Knowledge[186].Name_TagID);
					return "";
				};
			}

			if (Knowledge[186] != null) 
			{
				Knowledge[186].Description1_TagID = 6734969645482332637;
				Knowledge[186].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[186].Description1_TagID)) return TagValues.GetValue(Knowledge[186].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[187] != null) 
			{
				Knowledge[187].Name_TagID = 5757957380559095432;
				Knowledge[187].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[187].Name_TagID)) return TagValues.GetValue(Knowledge[187].Name_TagID);
					return "";
				};
			}

			if (Knowledge[188] != null) 
			{
				Knowledge[188].Name_TagID = 8928491592903313187;
				Knowledge[188].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[188].Name_TagID)) return TagValues.GetValue(Knowledge[188].Name_TagID);
					return "";
				};
			}

			if (Knowledge[189] != null) 
			{
				Knowledge[189].Name_TagID = 9040813302497891083;
				Knowledge[189].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[189].Name_TagID)) return TagValues.GetValue(Knowledge[189].Name_TagID);
					return "";
				};
			}

			// Knowledge[189] is the last entry with a description before the name-only group of
			// Knowledge[190] through Knowledge[194].
			if (Knowledge[189] != null) 
			{
				Knowledge[189].Description1_TagID = 6014394353928327949;
				Knowledge[189].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[189].Description1_TagID)) return TagValues.GetValue(Knowledge[189].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[190] != null) 
			{
				Knowledge[190].Name_TagID = 3163886609117499816;
				Knowledge[190].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[190].Name_TagID)) return TagValues.GetValue(Knowledge[190].Name_TagID);
					return "";
				};
			}

			if (Knowledge[191] != null) 
			{
				Knowledge[191].Name_TagID = 7487342317109531203;
				Knowledge[191].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[191].Name_TagID)) return TagValues.GetValue(Knowledge[191].Name_TagID);
					return "";
				};
			}

			if (Knowledge[192] != null) 
			{
				Knowledge[192].Name_TagID = 2875656419209663245;
				Knowledge[192].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[192].Name_TagID)) return TagValues.GetValue(Knowledge[192].Name_TagID);
					return "";
				};
			}

			if (Knowledge[193] != null) 
			{
				Knowledge[193].Name_TagID = 569813466182865832;
				Knowledge[193].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[193].Name_TagID)) return TagValues.GetValue(Knowledge[193].Name_TagID);
					return "";
				};
			}

			if (Knowledge[194] != null) 
			{
				Knowledge[194].Name_TagID = 6334421085535098017;
				Knowledge[194].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[194].Name_TagID)) return TagValues.GetValue(Knowledge[194].Name_TagID);
					return "";
				};
			}

			// Knowledge[195] through Knowledge[218] form the second-longest paired stretch: each
			// index gets a name block and then a description block.
			if (Knowledge[195] != null) 
			{
				Knowledge[195].Name_TagID = 1954694005568367257;
				Knowledge[195].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[195].Name_TagID)) return TagValues.GetValue(Knowledge[195].Name_TagID);
					return "";
				};
			}

			if (Knowledge[195] != null) 
			{
				Knowledge[195].Description1_TagID = 6566380023556795035;
				Knowledge[195].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[195].Description1_TagID)) return TagValues.GetValue(Knowledge[195].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[196] != null) 
			{
				Knowledge[196].Name_TagID = 8035236162133982636;
				Knowledge[196].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[196].Name_TagID)) return TagValues.GetValue(Knowledge[196].Name_TagID);
					return "";
				};
			}

			if (Knowledge[196] != null) 
			{
				Knowledge[196].Description1_TagID = 4612500445332405680;
				Knowledge[196].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[196].Description1_TagID)) return TagValues.GetValue(Knowledge[196].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[197] != null) 
			{
				Knowledge[197].Name_TagID = 8584011235536399822;
				Knowledge[197].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[197].Name_TagID)) return TagValues.GetValue(Knowledge[197].Name_TagID);
					return "";
				};
			}

			if (Knowledge[197] != null) 
			{
				Knowledge[197].Description1_TagID = 6854628981591436752;
				Knowledge[197].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[197].Description1_TagID)) return TagValues.GetValue(Knowledge[197].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[198] != null) 
			{
				Knowledge[198].Name_TagID = 847581650892080162;
				Knowledge[198].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[198].Name_TagID)) return TagValues.GetValue(Knowledge[198].Name_TagID);
					return "";
				};
			}

			if (Knowledge[198] != null) 
			{
				Knowledge[198].Description1_TagID = 307149695607620645;
				Knowledge[198].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[198].Description1_TagID)) return TagValues.GetValue(Knowledge[198].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[199] != null) 
			{
				Knowledge[199].Name_TagID = 1281574892642604176;
				Knowledge[199].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[199].Name_TagID)) return TagValues.GetValue(Knowledge[199].Name_TagID);
					return "";
				};
			}

			if (Knowledge[199] != null) 
			{
				Knowledge[199].Description1_TagID = 4019763466905949330;
				Knowledge[199].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[199].Description1_TagID)) return TagValues.GetValue(Knowledge[199].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[200] != null) 
			{
				Knowledge[200].Name_TagID = 7440854074280161123;
				Knowledge[200].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[200].Name_TagID)) return TagValues.GetValue(Knowledge[200].Name_TagID);
					return "";
				};
			}

			if (Knowledge[200] != null) 
			{
				Knowledge[200].Description1_TagID = 4018118357478584167;
				Knowledge[200].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[200].Description1_TagID)) return TagValues.GetValue(Knowledge[200].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[201] != null) 
			{
				Knowledge[201].Name_TagID = 6710513935568793067;
				Knowledge[201].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[201].Name_TagID)) return TagValues.GetValue(Knowledge[201].Name_TagID);
					return "";
				};
			}

			if (Knowledge[201] != null) 
			{
				Knowledge[201].Description1_TagID = 6278168369053953517;
				Knowledge[201].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[201].Description1_TagID)) return TagValues.GetValue(Knowledge[201].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[202] != null) 
			{
				Knowledge[202].Name_TagID = 5622436970153368710;
				Knowledge[202].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[202].Name_TagID)) return TagValues.GetValue(Knowledge[202].Name_TagID);
					return "";
				};
			}

			if (Knowledge[202] != null) 
			{
				Knowledge[202].Description1_TagID = 2451902833474395272;
				Knowledge[202].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[202].Description1_TagID)) return TagValues.GetValue(Knowledge[202].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[203] != null) 
			{
				Knowledge[203].Name_TagID = 1369999208066483516;
				Knowledge[203].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[203].Name_TagID)) return TagValues.GetValue(Knowledge[203].Name_TagID);
					return "";
				};
			}

			if (Knowledge[203] != null) 
			{
				Knowledge[203].Description1_TagID = 6017714023512835393;
				Knowledge[203].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[203].Description1_TagID)) return TagValues.GetValue(Knowledge[203].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[204] != null) 
			{
				Knowledge[204].Name_TagID = 7458777784923654622;
				Knowledge[204].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[204].Name_TagID)) return TagValues.GetValue(Knowledge[204].Name_TagID);
					return "";
				};
			}

			if (Knowledge[204] != null) 
			{
				Knowledge[204].Description1_TagID = 6918345829639195106;
				Knowledge[204].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[204].Description1_TagID)) return TagValues.GetValue(Knowledge[204].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[205] != null) 
			{
				Knowledge[205].Name_TagID = 4774720526440289429;
				Knowledge[205].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[205].Name_TagID)) return TagValues.GetValue(Knowledge[205].Name_TagID);
					return "";
				};
			}

			if (Knowledge[205] != null) 
			{
				Knowledge[205].Description1_TagID = 6540131580369523864;
				Knowledge[205].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[205].Description1_TagID)) return TagValues.GetValue(Knowledge[205].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[206] != null) 
			{
				Knowledge[206].Name_TagID = 4116440064175435156;
				Knowledge[206].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[206].Name_TagID)) return TagValues.GetValue(Knowledge[206].Name_TagID);
					return "";
				};
			}

			if (Knowledge[206] != null) 
			{
				Knowledge[206].Description1_TagID = 9160471644200889750;
				Knowledge[206].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[206].Description1_TagID)) return TagValues.GetValue(Knowledge[206].Description1_TagID);
					return "";
				};
			}

			// Knowledge[207], like every entry in this stretch, gets a name lookup and a
			// description lookup that differ only in which ID field they read. A change to the
			// lookup rule, such as a different fallback than the empty string, would need the same
			// edit in every block, since no shared helper is used.
			if (Knowledge[207] != null) 
			{
				Knowledge[207].Name_TagID = 1712272782225056661;
				Knowledge[207].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[207].Name_TagID)) return TagValues.GetValue(Knowledge[207].Name_TagID);
					return "";
				};
			}

			if (Knowledge[207] != null) 
			{
				Knowledge[207].Description1_TagID = 2901223083850867608;
				Knowledge[207].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[207].Description1_TagID)) return TagValues.GetValue(Knowledge[207].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[208] != null) 
			{
				Knowledge[208].Name_TagID = 5314958277831262387;
				Knowledge[208].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[208].Name_TagID)) return TagValues.GetValue(Knowledge[208].Name_TagID);
					return "";
				};
			}

			if (Knowledge[208] != null) 
			{
				Knowledge[208].Description1_TagID = 4198065570243379381;
				Knowledge[208].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[208].Description1_TagID)) return TagValues.GetValue(Knowledge[208].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[209] != null) 
			{
				Knowledge[209].Name_TagID = 8431645323431506481;
				Knowledge[209].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[209].Name_TagID)) return TagValues.GetValue(Knowledge[209].Name_TagID);
					return "";
				};
			}

			if (Knowledge[209] != null) 
			{
				Knowledge[209].Description1_TagID = 8467674120450470456;
				Knowledge[209].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[209].Description1_TagID)) return TagValues.GetValue(Knowledge[209].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[210] != null) 
			{
				Knowledge[210].Name_TagID = 7512911661618738298;
				Knowledge[210].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[210].Name_TagID)) return TagValues.GetValue(Knowledge[210].Name_TagID);
					return "";
				};
			}

			if (Knowledge[210] != null) 
			{
				Knowledge[210].Description1_TagID = 1207872183300043901;
				Knowledge[210].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[210].Description1_TagID)) return TagValues.GetValue(Knowledge[210].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[211] != null) 
			{
				Knowledge[211].Name_TagID = 1658232146202768989;
				Knowledge[211].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[211].Name_TagID)) return TagValues.GetValue(Knowledge[211].Name_TagID);
					return "";
				};
			}

			if (Knowledge[211] != null) 
			{
				Knowledge[211].Description1_TagID = 541339438614885985;
				Knowledge[211].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[211].Description1_TagID)) return TagValues.GetValue(Knowledge[211].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[212] != null) 
			{
				Knowledge[212].Name_TagID = 3874003165713048883;
				Knowledge[212].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[212].Name_TagID)) return TagValues.GetValue(Knowledge[212].Name_TagID);
					return "";
				};
			}

			if (Knowledge[212] != null) 
			{
				Knowledge[212].Description1_TagID = 2180649705821742390;
				Knowledge[212].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[212].Description1_TagID)) return TagValues.GetValue(Knowledge[212].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[213] != null) 
			{
				Knowledge[213].Name_TagID = 7478501480593687436;
				Knowledge[213].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[213].Name_TagID)) return TagValues.GetValue(Knowledge[213].Name_TagID);
					return "";
				};
			}

			if (Knowledge[213] != null) 
			{
				Knowledge[213].Description1_TagID = 8199077423187559310;
				Knowledge[213].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[213].Description1_TagID)) return TagValues.GetValue(Knowledge[213].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[214] != null) 
			{
				Knowledge[214].Name_TagID = 6558040184804713650;
				Knowledge[214].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[214].Name_TagID)) return TagValues.GetValue(Knowledge[214].Name_TagID);
					return "";
				};
			}

			if (Knowledge[214] != null) 
			{
				Knowledge[214].Description1_TagID = 7422731312941081780;
				Knowledge[214].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[214].Description1_TagID)) return TagValues.GetValue(Knowledge[214].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[215] != null) 
			{
				Knowledge[215].Name_TagID = 3170141340864887133;
				Knowledge[215].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[215].Name_TagID)) return TagValues.GetValue(Knowledge[215].Name_TagID);
					return "";
				};
			}

			if (Knowledge[215] != null) 
			{
				Knowledge[215].Description1_TagID = 8358288108022151519;
				Knowledge[215].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[215].Description1_TagID)) return TagValues.GetValue(Knowledge[215].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[216] != null) 
			{
				Knowledge[216].Name_TagID = 6972477146272341243;
				Knowledge[216].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[216].Name_TagID)) return TagValues.GetValue(Knowledge[216].Name_TagID);
					return "";
				};
			}

			if (Knowledge[216] != null) 
			{
				Knowledge[216].Description1_TagID = 667437667953646846;
				Knowledge[216].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[216].Description1_TagID)) return TagValues.GetValue(Knowledge[216].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[217] != null) 
			{
				Knowledge[217].Name_TagID = 2342776729667801827;
				Knowledge[217].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[217].Name_TagID)) return TagValues.GetValue(Knowledge[217].Name_TagID);
					return "";
				};
			}

			if (Knowledge[217] != null) 
			{
				Knowledge[217].Description1_TagID = 72962517473071846;
				Knowledge[217].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[217].Description1_TagID)) return TagValues.GetValue(Knowledge[217].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[218] != null) 
			{
				Knowledge[218].Name_TagID = 3549743995042955436;
				Knowledge[218].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[218].Name_TagID)) return TagValues.GetValue(Knowledge[218].Name_TagID);
					return "";
				};
			}

			if (Knowledge[218] != null) 
			{
				Knowledge[218].Description1_TagID = 3585772792061919407;
				Knowledge[218].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[218].Description1_TagID)) return TagValues.GetValue(Knowledge[218].Description1_TagID);
					return "";
				};
			}

			// Knowledge[219] through Knowledge[226] take a name lookup only, after the paired
			// stretch ends at Knowledge[218].
			if (Knowledge[219] != null) 
			{
				Knowledge[219].Name_TagID = 2850318238221692968;
				Knowledge[219].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[219].Name_TagID)) return TagValues.GetValue(Knowledge[219].Name_TagID);
					return "";
				};
			}

			if (Knowledge[220] != null) 
			{
				Knowledge[220].Name_TagID = 4554848163548920928;
				Knowledge[220].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[220].Name_TagID)) return TagValues.GetValue(Knowledge[220].Name_TagID);
					return "";
				};
			}

			if (Knowledge[221] != null) 
			{
				Knowledge[221].Name_TagID = 1120974706867418311;
				Knowledge[221].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[221].Name_TagID)) return TagValues.GetValue(Knowledge[221].Name_TagID);
					return "";
				};
			}

			if (Knowledge[222] != null) 
			{
				Knowledge[222].Name_TagID = 7941554317334041829;
				Knowledge[222].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[222].Name_TagID)) return TagValues.GetValue(Knowledge[222].Name_TagID);
					return "";
				};
			}

			if (Knowledge[223] != null) 
			{
				Knowledge[223].Name_TagID = 8445955492934997032;
				Knowledge[223].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[223].Name_TagID)) return TagValues.GetValue(Knowledge[223].Name_TagID);
					return "";
				};
			}

			if (Knowledge[224] != null) 
			{
				Knowledge[224].Name_TagID = 9119368395790863409;
				Knowledge[224].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[224].Name_TagID)) return TagValues.GetValue(Knowledge[224].Name_TagID);
					return "";
				};
			}

			if (Knowledge[225] != null) 
			{
				Knowledge[225].Name_TagID = 6887792878761239779;
				Knowledge[225].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[225].Name_TagID)) return TagValues.GetValue(Knowledge[225].Name_TagID);
					return "";
				};
			}

			if (Knowledge[226] != null) 
			{
				Knowledge[226].Name_TagID = 3212858003242354852;
				Knowledge[226].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[226].Name_TagID)) return TagValues.GetValue(Knowledge[226].Name_TagID);
					return "";
				};
			}

			// Knowledge[227] and Knowledge[228] are paired; Knowledge[229] through Knowledge[232]
			// after them have names only.
			if (Knowledge[227] != null) 
			{
				Knowledge[227].Name_TagID = 5994290941845789050;
				Knowledge[227].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[227].Name_TagID)) return TagValues.GetValue(Knowledge[227].Name_TagID);
					return "";
				};
			}

			if (Knowledge[227] != null) 
			{
				Knowledge[227].Description1_TagID = 2535526429803633020;
				Knowledge[227].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[227].Description1_TagID)) return TagValues.GetValue(Knowledge[227].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[228] != null) 
			{
				Knowledge[228].Name_TagID = 517913834893040023;
				Knowledge[228].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[228].Name_TagID)) return TagValues.GetValue(Knowledge[228].Name_TagID);
					return "";
				};
			}

			if (Knowledge[228] != null) 
			{
				Knowledge[228].Description1_TagID = 4120793535464036761;
				Knowledge[228].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[228].Description1_TagID)) return TagValues.GetValue(Knowledge[228].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[229] != null) 
			{
				Knowledge[229].Name_TagID = 7293021057085821939;
				Knowledge[229].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[229].Name_TagID)) return TagValues.GetValue(Knowledge[229].Name_TagID);
					return "";
				};
			}

			if (Knowledge[230] != null) 
			{
				Knowledge[230].Name_TagID = 303452465832968203;
				Knowledge[230].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[230].Name_TagID)) return TagValues.GetValue(Knowledge[230].Name_TagID);
					return "";
				};
			}

			if (Knowledge[231] != null) 
			{
				Knowledge[231].Name_TagID = 2038071829666824914;
				Knowledge[231].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[231].Name_TagID)) return TagValues.GetValue(Knowledge[231].Name_TagID);
					return "";
				};
			}

			if (Knowledge[232] != null) 
			{
				Knowledge[232].Name_TagID = 7869500794170688058;
				Knowledge[232].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[232].Name_TagID)) return TagValues.GetValue(Knowledge[232].Name_TagID);
					return "";
				};
			}

			// Knowledge[233] and Knowledge[234] are the last entries to receive a description in
			// this method.
			if (Knowledge[233] != null) 
			{
				Knowledge[233].Name_TagID = 7147212610399590865;
				Knowledge[233].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[233].Name_TagID)) return TagValues.GetValue(Knowledge[233].Name_TagID);
					return "";
				};
			}

			if (Knowledge[233] != null) 
			{
				Knowledge[233].Description1_TagID = 3976678471069817299;
				Knowledge[233].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[233].Description1_TagID)) return TagValues.GetValue(Knowledge[233].Description1_TagID);
					return "";
				};
			}

			if (Knowledge[234] != null) 
			{
				Knowledge[234].Name_TagID = 5561945490931538356;
				Knowledge[234].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[234].Name_TagID)) return TagValues.GetValue(Knowledge[234].Name_TagID);
					return "";
				};
			}

			if (Knowledge[234] != null) 
			{
				Knowledge[234].Description1_TagID = 4553139174618651062;
				Knowledge[234].OnGetTag_Description1 = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[234].Description1_TagID)) return TagValues.GetValue(Knowledge[234].Description1_TagID);
					return "";
				};
			}

			// Knowledge[235] through Knowledge[252] receive a name lookup only. This final group
			// sets the largest constant index used, so the Knowledge table must hold at least 253
			// slots for the method to reach the GameEnds blocks.
			if (Knowledge[235] != null) 
			{
				Knowledge[235].Name_TagID = 7869473652038257676;
				Knowledge[235].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[235].Name_TagID)) return TagValues.GetValue(Knowledge[235].Name_TagID);
					return "";
				};
			}

			if (Knowledge[236] != null) 
			{
				Knowledge[236].Name_TagID = 2249009038395483875;
				Knowledge[236].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[236].Name_TagID)) return TagValues.GetValue(Knowledge[236].Name_TagID);
					return "";
				};
			}

			if (Knowledge[237] != null) 
			{
				Knowledge[237].Name_TagID = 2681330702586829516;
				Knowledge[237].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[237].Name_TagID)) return TagValues.GetValue(Knowledge[237].Name_TagID);
					return "";
				};
			}

			if (Knowledge[238] != null) 
			{
				Knowledge[238].Name_TagID = 3035461426121729128;
				Knowledge[238].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[238].Name_TagID)) return TagValues.GetValue(Knowledge[238].Name_TagID);
					return "";
				};
			}

			if (Knowledge[239] != null) 
			{
				Knowledge[239].Name_TagID = 1528404322990572383;
				Knowledge[239].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[239].Name_TagID)) return TagValues.GetValue(Knowledge[239].Name_TagID);
					return "";
				};
			}

			if (Knowledge[240] != null) 
			{
				Knowledge[240].Name_TagID = 7935377951212430521;
				Knowledge[240].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[240].Name_TagID)) return TagValues.GetValue(Knowledge[240].Name_TagID);
					return "";
				};
			}

			if (Knowledge[241] != null) 
			{
				Knowledge[241].Name_TagID = 6068059135057770744;
				Knowledge[241].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[241].Name_TagID)) return TagValues.GetValue(Knowledge[241].Name_TagID);
					return "";
				};
			}

			if (Knowledge[242] != null) 
			{
				Knowledge[242].Name_TagID = 303445499982269307;
				Knowledge[242].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[242].Name_TagID)) return TagValues.GetValue(Knowledge[242].Name_TagID);
					return "";
				};
			}

			if (Knowledge[243] != null) 
			{
				Knowledge[243].Name_TagID = 3906323783733897975;
				Knowledge[243].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[243].Name_TagID)) return TagValues.GetValue(Knowledge[243].Name_TagID);
					return "";
				};
			}

			if (Knowledge[244] != null) 
			{
				Knowledge[244].Name_TagID = 4188382334100038540;
				Knowledge[244].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[244].Name_TagID)) return TagValues.GetValue(Knowledge[244].Name_TagID);
					return "";
				};
			}

			if (Knowledge[245] != null) 
			{
				Knowledge[245].Name_TagID = 4554842982978824586;
				Knowledge[245].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[245].Name_TagID)) return TagValues.GetValue(Knowledge[245].Name_TagID);
					return "";
				};
			}

			if (Knowledge[246] != null) 
			{
				Knowledge[246].Name_TagID = 1096079550047335574;
				Knowledge[246].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[246].Name_TagID)) return TagValues.GetValue(Knowledge[246].Name_TagID);
					return "";
				};
			}

			if (Knowledge[247] != null) 
			{
				Knowledge[247].Name_TagID = 4836900730523542439;
				Knowledge[247].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[247].Name_TagID)) return TagValues.GetValue(Knowledge[247].Name_TagID);
					return "";
				};
			}

			if (Knowledge[248] != null) 
			{
				Knowledge[248].Name_TagID = 2104965745384763364;
				Knowledge[248].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[248].Name_TagID)) return TagValues.GetValue(Knowledge[248].Name_TagID);
					return "";
				};
			}

			if (Knowledge[249] != null) 
			{
				Knowledge[249].Name_TagID = 7797430258790246266;
				Knowledge[249].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[249].Name_TagID)) return TagValues.GetValue(Knowledge[249].Name_TagID);
					return "";
				};
			}

			if (Knowledge[250] != null) 
			{
				Knowledge[250].Name_TagID = 3329854761587501871;
				Knowledge[250].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[250].Name_TagID)) return TagValues.GetValue(Knowledge[250].Name_TagID);
					return "";
				};
			}

			if (Knowledge[251] != null) 
			{
				Knowledge[251].Name_TagID = 7437156244629273906;
				Knowledge[251].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[251].Name_TagID)) return TagValues.GetValue(Knowledge[251].Name_TagID);
					return "";
				};
			}

			// Knowledge[252] is the last Knowledge block. If the table has exactly 253 slots this
			// access is in range, and one slot fewer would throw here, before the GameEnds wiring
			// and the InitValuesN calls.
			if (Knowledge[252] != null) 
			{
				Knowledge[252].Name_TagID = 6205994457025274548;
				Knowledge[252].OnGetTag_Name = (a, b) =>
				{
					if (TagValues.HasValue(Knowledge[252].Name_TagID)) return TagValues.GetValue(Knowledge[252].Name_TagID);
					return "";
				};
			}

			// GameEnds entries use Title_TagID and Text_TagID fields with OnGetTag_Title and
			// OnGetTag_Text delegates, built the same way as the Knowledge lookups. GameEnds[0]
			// gets only a text lookup; its title is not assigned in this method.
			if (GameEnds[0] != null) 
			{
				GameEnds[0].Text_TagID = 4142320794360066073;
				// Like the Knowledge delegates, this one re-reads GameEnds[0] on every call,
				// ignores its two parameters, and returns an empty string when TagValues has
				// nothing under the entry's current Text_TagID.
				GameEnds[0].OnGetTag_Text = (a, b) =>
				{
					if (TagValues.HasValue(GameEnds[0].Text_TagID)) return TagValues.GetValue(GameEnds[0].Text_TagID);
					return "";
				};
			}

			// GameEnds[1] gets a title lookup first and then a text lookup, each behind its own
			// null test on the same slot. Both tests see the same slot contents within one run.
			if (GameEnds[1] != null) 
			{
				GameEnds[1].Title_TagID = 2036118240287439563;
				GameEnds[1].OnGetTag_Title = (a, b) =>
				{
					if (TagValues.HasValue(GameEnds[1].Title_TagID)) return TagValues.GetValue(GameEnds[1].Title_TagID);
					return "";
				};
			}

			// The text lookup for GameEnds[1] reads Text_TagID, separate from Title_TagID. Worked
			// case: with only the title ID present in TagValues, OnGetTag_Title returns the stored
			// text and OnGetTag_Text returns an empty string.
			if (GameEnds[1] != null) 
			{
				GameEnds[1].Text_TagID = 395326040543048028;
				GameEnds[1].OnGetTag_Text = (a, b) =>
				{
					if (TagValues.HasValue(GameEnds[1].Text_TagID)) return TagValues.GetValue(GameEnds[1].Text_TagID);
					return "";
				};
			}

			// GameEnds[2] is wired like GameEnds[1], with a title block followed by a text block.
			// As the highest GameEnds index used, it requires the GameEnds table to hold at least
			// 3 slots.
			if (GameEnds[2] != null) 
			{
				GameEnds[2].Title_TagID = 5711055535366126285;
				GameEnds[2].OnGetTag_Title = (a, b) =>
				{
					if (TagValues.HasValue(GameEnds[2].Title_TagID)) return TagValues.GetValue(GameEnds[2].Title_TagID);
					return "";
				};
			}

			if (GameEnds[2] != null) 
			{
				GameEnds[2].Text_TagID = 375176871958449102;
				GameEnds[2].OnGetTag_Text = (a, b) =>
				{
					if (TagValues.HasValue(GameEnds[2].Text_TagID)) return TagValues.GetValue(GameEnds[2].Text_TagID);
					return "";
				};
			}

			// These calls start only after every block above has finished, so the InitValuesN
			// methods find the tag IDs and delegates from this method already in place. Where any
			// of them assigns the same field or delegate on the same entry, being a later plain
			// assignment, it replaces what was set here. The calls run one after another in
			// ascending order.
			InitValues0();
			InitValues1();
			InitValues2();
			InitValues3();
			InitValues4();
			InitValues5();
			InitValues6();
			InitValues7();
			InitValues8();
			InitValues9();
			InitValues10();
			InitValues11();
			InitValues12();
			InitValues13();
			InitValues14();
			InitValues15();
			// InitValues returns only after InitValues16 returns. An exception from any
			// InitValuesN call leaves the later ones in the sequence unrun and propagates to
			// whoever called InitValues.
			InitValues16();
		}
	}
}
