/*
 * Reads integer tuning values from a FileStringLoader stream into the static fields of CONST. Load
 * takes FSItem records one at a time and stops at the first top-level item whose Mode is 'E', or
 * when the loader reports EndFile. Each other item is dispatched by its exact FieldID string. A
 * recognised ID of type "Int" has its value stored with AsInt into the one field that case owns. A
 * recognised ID of any other type has its whole block read and dropped up to the 'E' item with the
 * same ID. Unrecognised items are ignored, and fields the stream does not mention keep their
 * earlier values.
 */
namespace LogicEngine
{
    public static partial class CONST
    {
        /// <summary>
        /// Reads from wherever sr currently stands, and treats the first item it reads as a field
        /// rather than as a block header. Nothing is reset first, so calling Load twice merges the
        /// two streams: the second call overwrites only the fields it mentions. For example, a
        /// stream holding a SPIRE_START_ENERGY item of type Int with value 50, followed by an 'E'
        /// item, sets that one field to 50 and returns after two reads.
        /// </summary>
        public static void Load(FileStringLoader sr)
        {
            // EndFile is checked here between top-level items. If the stream runs out without an
            // 'E' item, Load leaves the loop and returns normally, and the fields read so far are
            // already assigned.
            while (!sr.EndFile)
            {
                // Each pass takes exactly one top-level item. Items read inside a skip loop
                // further down are consumed without ever passing through this line or the switch.
                FSItem qq = sr.Read();
                // This test runs before the switch, so any top-level item with Mode 'E' ends the
                // whole load whatever its FieldID, even an ID that a case below would otherwise
                // match. Any items after it are left unread in sr for the caller.
                if (qq.Mode == 'E')
                    return;
                // FieldID is matched by exact, case-sensitive string comparison. There is no
                // default branch, so an item with an unknown ID assigns nothing and the loop moves
                // on. Only that one item is discarded: any items that follow it are read
                // afterwards as top-level items in their own right.
                switch (qq.FieldID)
                {
                    /* Int */
                    case "6D2FF22CAC010716":
                        {
                            // The type is compared with the exact string "Int" using ordinal,
                            // case-sensitive equality, so "int" or "Int32" take the skip path. A
                            // recognised ID with the wrong type never reaches AsInt, and
                            // SPIRE_START_ENERGY keeps the value it had before Load.
                            if (qq.FieldType != "Int")
                            {
                                // The do-while reads before it tests, so the header item just
                                // matched is never itself taken as the closing marker. It consumes
                                // every item up to and including the first one with Mode 'E' and
                                // this same FieldID. For a header followed by two child items and
                                // its end marker, that is three reads. An 'E' item with a
                                // different ID does not stop it, but reaching the end of the
                                // stream does.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6D2FF22CAC010716") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6D2FF22CAC010716")
                                    break;
                                // AsInt is called only after the type check, and its result is
                                // stored with no range check. If the same ID appears twice at top
                                // level, the later value wins: an Int 40 followed by an Int 60
                                // leaves 60.
                                SPIRE_START_ENERGY = qq.AsInt();
                            }
                            // This break leaves the switch, not the while loop, so control returns
                            // to the EndFile test and the next Read. After a skip, qq holds the
                            // block's end marker and is simply replaced by that next read.
                            break;
                        }
                    /* Int */
                    case "2265C602DD048215":
                        {
                            // BUILD_COST_PER_LEVEL is written only from a top-level item whose
                            // FieldID matches this case exactly and whose type is exactly "Int".
                            // Every other case follows the same rule for its own single field.
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2265C602DD048215") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2265C602DD048215")
                                    break;
                                // Items read inside another field's skip loop never reach this
                                // assignment, even when their ID matches this case. The skip loop
                                // discards them without sending them through the switch.
                                BUILD_COST_PER_LEVEL = qq.AsInt();
                            }
                            // Like every break here, this ends only the case. The next item is
                            // tested against the top-level 'E' rule before any case can claim it.
                            break;
                        }
                    /* Int */
                    case "2365C647C204827E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // If the block opened by a non-Int BUILD_COST_PER_ROOM item has no
                                // matching end item, this loop reads to the end of the stream. The
                                // outer while then exits without any further assignment.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2365C647C204827E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2365C647C204827E")
                                    break;
                                BUILD_COST_PER_ROOM = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4365C682670482DE":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4365C682670482DE") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4365C682670482DE")
                                    break;
                                // Fields are assigned one by one in stream order rather than all
                                // at once at the end. If a later Read or AsInt throws,
                                // ROOMS_UPKEEP_INCREMENT and earlier fields already hold new
                                // values while later ones keep their old ones.
                                ROOMS_UPKEEP_INCREMENT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3FB1F617BF0650B1":
                        {
                            // Load applies no bounds of its own to CALL_MIN_ENERGY. A zero or
                            // negative value from the stream is stored exactly as AsInt returns
                            // it.
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3FB1F617BF0650B1") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3FB1F617BF0650B1")
                                    break;
                                CALL_MIN_ENERGY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4BB1F627740650B5":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4BB1F627740650B5") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4BB1F627740650B5")
                                    break;
                                // CALL_PER_APPRENTICE is written once for each matching top-level
                                // item. Three such items in one stream cause three assignments,
                                // and only the last one remains.
                                CALL_PER_APPRENTICE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "53B1F63F070650B9":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The exit condition needs both Mode 'E' and this case's own ID. A
                                // non-Int CALL_REJECT_PENALTY block that contains an end item for
                                // some other ID keeps reading past it.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "53B1F63F070650B9") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "53B1F63F070650B9")
                                    break;
                                CALL_REJECT_PENALTY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "57B1F64E140650BD":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "57B1F64E140650BD") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "57B1F64E140650BD")
                                    break;
                                CALL_MAX_CHANCE = qq.AsInt();
                            }
                            // Breaking here returns to the top of the while loop. The item read
                            // after CALL_MAX_CHANCE is handled either as a new top-level field or
                            // as the terminating 'E' item.
                            break;
                        }
                    /* Int */
                    case "5FB1F66C1A0650C1":
                        {
                            // The type is checked before any value is read. A CALL_PERCENT_ENERGY
                            // item typed as anything but "Int" leaves the field untouched; no
                            // default or zero is written.
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5FB1F66C1A0650C1") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5FB1F66C1A0650C1")
                                    break;
                                CALL_PERCENT_ENERGY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "17B1F7C46907086C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "17B1F7C46907086C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "17B1F7C46907086C")
                                    break;
                                // CALL_TODAY_PERCENT is taken as a plain integer from AsInt.
                                // Nothing here divides or scales it, so a stream value of 25 ends
                                // up as exactly 25.
                                CALL_TODAY_PERCENT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2C49FFE247056CBD":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // When MAX_LOG_ENTRIES arrives with a non-Int type, each following
                                // item is read and dropped in turn. The item that finally stops
                                // the loop is discarded too, and then the switch exits.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2C49FFE247056CBD") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2C49FFE247056CBD")
                                    break;
                                MAX_LOG_ENTRIES = qq.AsInt();
                            }
                            // Both branches end at this one break, so a skipped MAX_LOG_ENTRIES
                            // block and a read value lead to the same next step.
                            break;
                        }
                    /* Int */
                    case "449769BD7E0575A4":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "449769BD7E0575A4") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "449769BD7E0575A4")
                                    break;
                                // START_BOOKS is overwritten whatever value it held from an
                                // earlier Load call. Nothing here compares the old and new values.
                                START_BOOKS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5D97753991057B57":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The item that stops a skipped MAX_BOOKS_IN_SKILL block must
                                // match the ID exactly. An end marker with the ID in a different
                                // letter case would not stop the loop.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5D97753991057B57") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5D97753991057B57")
                                    break;
                                MAX_BOOKS_IN_SKILL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "778BEBA73C06E371":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "778BEBA73C06E371") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "778BEBA73C06E371")
                                    break;
                                TEACH_BASE_EXP = qq.AsInt();
                            }
                            // After TEACH_BASE_EXP is stored the loop continues rather than
                            // returning. A stream can therefore list any number of constants, in
                            // any order, before its closing 'E' item.
                            break;
                        }
                    /* Int */
                    case "668BEBB0CA06E373":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int TEACH_LEVEL_DIFF_MULTIPLIER is the only way this case
                                // consumes more than one item. The Int path uses only the item
                                // already read at the top of the loop.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "668BEBB0CA06E373") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "668BEBB0CA06E373")
                                    break;
                                TEACH_LEVEL_DIFF_MULTIPLIER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "43FC36B0FF07759A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "43FC36B0FF07759A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "43FC36B0FF07759A")
                                    break;
                                // DAMAGE_RANDOMNESS is stored as given. Load checks it against
                                // neither zero nor any upper limit, so the stream alone decides
                                // its value.
                                DAMAGE_RANDOMNESS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1FFC308E5D0634FD":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Reading up to the matching end item keeps the reader aligned.
                                // Without it, the children of a non-Int CRITICAL_HIT block would
                                // be read by the outer loop as top-level items.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1FFC308E5D0634FD") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1FFC308E5D0634FD")
                                    break;
                                CRITICAL_HIT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "03C4DA8FE106105E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "03C4DA8FE106105E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "03C4DA8FE106105E")
                                    break;
                                // TREATMENT_INTERVAL takes the integer unchanged; an item holding
                                // 6 sets the field to 6. This method converts it to no other unit.
                                TREATMENT_INTERVAL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1FEC4B379A07AD93":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // If the stream ends while a non-Int SKILL_HEAL block is being
                                // skipped, the loop stops on EndFile and the case breaks. Load
                                // then returns without error and without touching SKILL_HEAL.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1FEC4B379A07AD93") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1FEC4B379A07AD93")
                                    break;
                                SKILL_HEAL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "09C7C6B3F503B29D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "09C7C6B3F503B29D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "09C7C6B3F503B29D")
                                    break;
                                BOOK_LITERACY_EXP = qq.AsInt();
                            }
                            // BOOK_LITERACY_EXP is set independently of BOOK_EXP and the other
                            // BOOK_ fields below. Load never reads one constant to derive another,
                            // so each depends only on its own item.
                            break;
                        }
                    /* Int */
                    case "4DC7C5F6CC023384":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4DC7C5F6CC023384") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4DC7C5F6CC023384")
                                    break;
                                // BOOK_LITERACY_DIVIDER is stored with no check for zero. A stream
                                // value of 0 is stored as 0, the same as any other integer.
                                BOOK_LITERACY_DIVIDER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1B98022D2105B60F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Blocks are skipped by ID, not by depth. If a non-Int BOOK_EXP
                                // block contains another item with the same ID and Mode 'E', the
                                // loop stops at the first such item.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1B98022D2105B60F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1B98022D2105B60F")
                                    break;
                                BOOK_EXP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4B98027A5E05B611":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4B98027A5E05B611") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4B98027A5E05B611")
                                    break;
                                // BOOK_LITERACY_MULTIPLIER is an int written from AsInt. A stream
                                // value of 3 becomes 3; it is not turned into a fraction or a
                                // percentage here.
                                BOOK_LITERACY_MULTIPLIER = qq.AsInt();
                            }
                            // Control leaves the switch here whichever branch ran, so the success
                            // path and the skip path return to the same EndFile test.
                            break;
                        }
                    /* Int */
                    case "4F4768254404F776":
                        {
                            // RESEARCH_WORK makes the same two-way choice as every case. Type
                            // "Int" reads one value; any other type reads and drops a whole block
                            // that ends at its own 'E' item.
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4F4768254404F776") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4F4768254404F776")
                                    break;
                                RESEARCH_WORK = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3B4768346004F7A2":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3B4768346004F7A2") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3B4768346004F7A2")
                                    break;
                                // RESEARCH_WORK_PER_LEVEL is not combined with RESEARCH_WORK here.
                                // Both are stored as separate raw integers, so 100 and 20 stay 100
                                // and 20.
                                RESEARCH_WORK_PER_LEVEL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4F476757FA04F70D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // For a non-Int RESEARCH_EXPERIMENT_WORK item with no children,
                                // the very next item is its end marker, so the do-while makes one
                                // read and stops.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4F476757FA04F70D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4F476757FA04F70D")
                                    break;
                                RESEARCH_EXPERIMENT_WORK = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6AC3A6042204844D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6AC3A6042204844D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6AC3A6042204844D")
                                    break;
                                RESEARCH_ENERGY_PER_LEVEL = qq.AsInt();
                            }
                            // RESEARCH_ENERGY_PER_LEVEL is written straight to the static field.
                            // From this point on every reader of CONST sees the new value, not
                            // only after Load finishes.
                            break;
                        }
                    /* Int */
                    case "3FC3A5F282048449":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The skip depends only on FieldType. Any type string other than
                                // exactly "Int", such as "Text", sends RESEARCH_ENERGY_COST down
                                // this branch without reading a value.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3FC3A5F282048449") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3FC3A5F282048449")
                                    break;
                                RESEARCH_ENERGY_COST = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0C8BF89374075C1E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0C8BF89374075C1E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0C8BF89374075C1E")
                                    break;
                                // RESEARCH_BASE_EXP takes whatever AsInt yields. How text that is
                                // not a number is handled is decided inside FSItem, not in this
                                // method.
                                RESEARCH_BASE_EXP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3E8BF89CFD075C22":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3E8BF89CFD075C22") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3E8BF89CFD075C22")
                                    break;
                                // RESEARCH_LEVEL_MULTIPLIER is stored raw. Load multiplies it by
                                // nothing, so a value of 2 is kept as 2.
                                RESEARCH_LEVEL_MULTIPLIER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1E8BFACA3307D4CF":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // qq is reused inside the skip, so after a skipped
                                // EXPERIMENTING_BASE_EXP block it refers to the end item. Nothing
                                // reads it before the next top-level Read replaces it.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1E8BFACA3307D4CF") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1E8BFACA3307D4CF")
                                    break;
                                EXPERIMENTING_BASE_EXP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "558BFAD25907D4D3":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "558BFAD25907D4D3") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "558BFAD25907D4D3")
                                    break;
                                // EXPERIMENTING_LEVEL_MULTIPLIER, like the RESEARCH_ fields above,
                                // is written from a single item. The order in which these items
                                // appear in the stream does not matter.
                                EXPERIMENTING_LEVEL_MULTIPLIER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "168BFB8CD7084D80":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // An item inside a skipped EXPERIMENTING_OPEN_KNOWLEDGE block that
                                // carries a valid Int for some other constant is still dropped.
                                // Only the outer loop sends items to the switch.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "168BFB8CD7084D80") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "168BFB8CD7084D80")
                                    break;
                                EXPERIMENTING_OPEN_KNOWLEDGE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3F0D96D47404F35B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3F0D96D47404F35B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3F0D96D47404F35B")
                                    break;
                                // LEADER_RELATIONSHIP_COEFF is an int, so a coefficient in the
                                // stream must already be a whole number. Load does no rounding of
                                // its own.
                                LEADER_RELATIONSHIP_COEFF = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "070304F79D0E1C17":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "070304F79D0E1C17") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "070304F79D0E1C17")
                                    break;
                                DECISION_CHARISMA_COEFF = qq.AsInt();
                            }
                            // The break after DECISION_CHARISMA_COEFF returns control to the
                            // EndFile check, so reading stops cleanly if this was the last item in
                            // the stream.
                            break;
                        }
                    /* Int */
                    case "4705937860057A3E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4705937860057A3E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4705937860057A3E")
                                    break;
                                // DEFAULT_RISK_CHANCE is stored without clamping. A value of 150
                                // or -5 is kept exactly, since Load enforces no percentage range.
                                DEFAULT_RISK_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "634B2DA7FE06F287":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A type mismatch on DECISION_WILLPOWER_COEFF is not reported. The
                                // block is skipped silently and the field keeps its earlier value.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "634B2DA7FE06F287") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "634B2DA7FE06F287")
                                    break;
                                DECISION_WILLPOWER_COEFF = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "03E8677BF406D97D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "03E8677BF406D97D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "03E8677BF406D97D")
                                    break;
                                // RISKINESS_MULTIPLIER is overwritten each time its ID appears at
                                // top level with type Int, so duplicates in a stream resolve to
                                // the last one read.
                                RISKINESS_MULTIPLIER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "00C30F1DA38B0CA8":
                        {
                            // CRAFT_MAX_UNSKILL_CHANCE needs both this exact ID and the exact type
                            // string. An Int item with the right value but a different ID falls
                            // through the switch and is ignored.
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "00C30F1DA38B0CA8") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "00C30F1DA38B0CA8")
                                    break;
                                CRAFT_MAX_UNSKILL_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1DC30F1D505725CA":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1DC30F1D505725CA") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1DC30F1D505725CA")
                                    break;
                                // CRAFT_SKILL_BONUS is assigned on its own. Load does not add it
                                // to CRAFT_MIN_CHANCE or to any other craft field.
                                CRAFT_SKILL_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "03830F1D47319A4F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "03830F1D47319A4F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "03830F1D47319A4F")
                                    break;
                                // CRAFT_MIN_CHANCE and CRAFT_MAX_UNSKILL_CHANCE are read
                                // independently, so a stream can set this one above the other.
                                // Nothing here compares them.
                                CRAFT_MIN_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2E832378A5725FAE":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // In a skipped TRAVEL_SPEED block, every item up to the closing
                                // one is read and thrown away. The block's length changes how many
                                // Read calls this case makes, not the result.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2E832378A5725FAE") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2E832378A5725FAE")
                                    break;
                                TRAVEL_SPEED = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0E0346008178C8C7":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0E0346008178C8C7") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0E0346008178C8C7")
                                    break;
                                // BASIC_EXAM_SUCCESS receives the raw integer, so 30 from the
                                // stream becomes 30.
                                BASIC_EXAM_SUCCESS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5702EDF275BFA97C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5702EDF275BFA97C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5702EDF275BFA97C")
                                    break;
                                // MIN_SKILL_TO_TEACH and MAX_SKILL are loaded in separate cases
                                // with no cross-check. Their relative order is whatever the stream
                                // provides.
                                MIN_SKILL_TO_TEACH = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "63C7C59E7F02334E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // When MAX_BOOK_SKILL_OVER has a non-Int type, reading continues
                                // past items that look like top-level fields. The skip loop tracks
                                // no depth, only the matching end item.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "63C7C59E7F02334E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "63C7C59E7F02334E")
                                    break;
                                MAX_BOOK_SKILL_OVER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5AFC1B5C45086C68":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5AFC1B5C45086C68") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5AFC1B5C45086C68")
                                    break;
                                // EVENT_SKIP_CHANCE is stored as a whole number. A stream value of
                                // 10 stays 10, with no conversion between percent and fraction.
                                EVENT_SKIP_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "130EF1725505B71A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "130EF1725505B71A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "130EF1725505B71A")
                                    break;
                                // This is the only assignment to ESCAPE_CHANCE in Load, so a
                                // stream without its ID leaves the field unchanged.
                                ESCAPE_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0748C087AA04E347":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int GATHER_RADIUS item starts a skip that ends only on its
                                // own end item or at end of file. An end marker for the enclosing
                                // block inside it is consumed too, so Load will not stop there.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0748C087AA04E347") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0748C087AA04E347")
                                    break;
                                GATHER_RADIUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "03D38A076B0113D8":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "03D38A076B0113D8") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "03D38A076B0113D8")
                                    break;
                                // MAX_BOOK_KNOWLEDGE_DELTA is stored separately from
                                // MAX_BOOK_KNOWLEDGE below. A delta larger than that maximum is
                                // accepted as read.
                                MAX_BOOK_KNOWLEDGE_DELTA = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "27B117AE280779DA":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "27B117AE280779DA") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "27B117AE280779DA")
                                    break;
                                // MAX_BOOK_KNOWLEDGE is overwritten directly. The result is the
                                // same whether its item comes before or after the delta item.
                                MAX_BOOK_KNOWLEDGE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6EC33199A26DD04B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Any non-Int SPIRE_SCOUTING_BONUS_PER_FLOOR item is treated as
                                // the start of a block, even one with no children. Its matching
                                // end item must still appear, or the rest of the stream is
                                // consumed.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6EC33199A26DD04B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6EC33199A26DD04B")
                                    break;
                                SPIRE_SCOUTING_BONUS_PER_FLOOR = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3D4331997A840B0F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3D4331997A840B0F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3D4331997A840B0F")
                                    break;
                                // SPIRE_SCOUTING_RADIUS, EXPLORE_RADIUS and SCOUTING_RADIUS are
                                // three separate fields, each set only by its own ID. None falls
                                // back to another when missing.
                                SPIRE_SCOUTING_RADIUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "62C33199607C894E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "62C33199607C894E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "62C33199607C894E")
                                    break;
                                // EXPLORE_RADIUS takes the integer from AsInt unchanged; a stream
                                // value of 0 is stored as 0.
                                EXPLORE_RADIUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5A4331995ACF6E19":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A SCOUTING_RADIUS item of non-Int type is discarded along with
                                // its block. The outer loop then resumes with the item after the
                                // block's end marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5A4331995ACF6E19") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5A4331995ACF6E19")
                                    break;
                                SCOUTING_RADIUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "07033970B1779FED":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "07033970B1779FED") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "07033970B1779FED")
                                    break;
                                // EXPLORATION_BASE is stored alone. The other EXPLORATION_ fields
                                // below are not derived from it and can arrive in any order.
                                EXPLORATION_BASE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "27833970B5977498":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "27833970B5977498") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "27833970B5977498")
                                    break;
                                // EXPLORATION_PER_HUMAN is kept as read, for example 5. Load does
                                // not multiply it by any count.
                                EXPLORATION_PER_HUMAN = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "68033970B88CA4F8":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // If a non-Int EXPLORATION_NEED block holds another item with Mode
                                // 'E' and a different ID, that item is read and ignored, and the
                                // skip keeps going.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "68033970B88CA4F8") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "68033970B88CA4F8")
                                    break;
                                EXPLORATION_NEED = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "17033970F309502A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "17033970F309502A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "17033970F309502A")
                                    break;
                                // EXPLORATION_LOCATION_BONUS is written without a sign check, so a
                                // negative bonus from the stream stays negative.
                                EXPLORATION_LOCATION_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0692D9FBA006797E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0692D9FBA006797E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0692D9FBA006797E")
                                    break;
                                // MAX_LOCATION_EVENTS is taken as an int count. A stream value of
                                // 0 or below is stored as it is.
                                MAX_LOCATION_EVENTS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "7E8BFD9AA7093F6C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // For FUNDAMENTAL_BASE_EXP, as for every case, reading to the
                                // block's end marker keeps the next top-level Read on a field
                                // boundary after a block of the wrong type.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "7E8BFD9AA7093F6C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "7E8BFD9AA7093F6C")
                                    break;
                                FUNDAMENTAL_BASE_EXP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2F8BFDA37E093F6E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2F8BFDA37E093F6E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2F8BFDA37E093F6E")
                                    break;
                                // FUNDAMENTAL_LEVEL_DIVIDER is stored without a zero check, as
                                // BOOK_LITERACY_DIVIDER is. Whatever AsInt returns goes into the
                                // field.
                                FUNDAMENTAL_LEVEL_DIVIDER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "23827E83A961A89F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "23827E83A961A89F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "23827E83A961A89F")
                                    break;
                                // MAX_STAT is compared with neither MIN_STAT_SUM nor MAX_STAT_SUM
                                // below. Each is loaded from its own item and kept independently.
                                MAX_STAT = qq.AsInt();
                            }
                            // Leaving the switch here instead of returning is what lets fields
                            // that come after MAX_STAT in the stream still be read.
                            break;
                        }
                    /* Int */
                    case "6FC15C038E04726D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A mistyped STAT_SUCCESS_CHANCE_BASIC leaves the field with its
                                // earlier value. STAT_SUCCESS_CHANCE_PER_LEVEL, in the next case,
                                // can still be updated.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6FC15C038E04726D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6FC15C038E04726D")
                                    break;
                                STAT_SUCCESS_CHANCE_BASIC = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "71C15C53F6047333":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "71C15C53F6047333") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "71C15C53F6047333")
                                    break;
                                // STAT_SUCCESS_CHANCE_PER_LEVEL is stored as a raw step value, for
                                // example 5. Load does not apply it to the basic chance.
                                STAT_SUCCESS_CHANCE_PER_LEVEL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4BAE73A8110583A1":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // MIN_STAT_SUM follows the usual rule. Only the exact type "Int"
                                // is read; any other type makes the whole block up to its own end
                                // item be skipped.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4BAE73A8110583A1") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4BAE73A8110583A1")
                                    break;
                                MIN_STAT_SUM = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3BAE73BC8F0583A5":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3BAE73BC8F0583A5") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3BAE73BC8F0583A5")
                                    break;
                                // MAX_STAT_SUM is not compared with MIN_STAT_SUM. A stream giving
                                // 30 for this field and 40 for the minimum leaves the minimum
                                // above the maximum.
                                MAX_STAT_SUM = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4643281C97058B0C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Skipping a wrong-typed ENERGY_LIMIT does not stop
                                // START_MAX_ENERGY or RANDOM_MAX_ENERGY from loading, because each
                                // case is independent.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4643281C97058B0C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4643281C97058B0C")
                                    break;
                                ENERGY_LIMIT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "597CA5B01803A388":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "597CA5B01803A388") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "597CA5B01803A388")
                                    break;
                                // START_MAX_ENERGY is not capped by ENERGY_LIMIT here. Both are
                                // kept exactly as read.
                                START_MAX_ENERGY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "317CA5C40503A38A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "317CA5C40503A38A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "317CA5C40503A38A")
                                    break;
                                // RANDOM_MAX_ENERGY is stored as a plain integer. Load makes no
                                // random draw; it only assigns the configured number.
                                RANDOM_MAX_ENERGY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1F7CA5D2B003A38C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int MAX_ENERGY_PER_WILLPOWER consumes items up to its own
                                // end marker. All of its nested items are gone from the stream
                                // before the next top-level read.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1F7CA5D2B003A38C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1F7CA5D2B003A38C")
                                    break;
                                MAX_ENERGY_PER_WILLPOWER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "7530314177010F28":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "7530314177010F28") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "7530314177010F28")
                                    break;
                                // ENERGY_FOR_SLEEP is set independently of
                                // ENERGY_FOR_SLEEP_HOUR_BONUS below. A stream may contain either
                                // one, both or neither.
                                ENERGY_FOR_SLEEP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0930316974010F2A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0930316974010F2A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0930316974010F2A")
                                    break;
                                // ENERGY_FOR_SLEEP_HOUR_BONUS takes the AsInt result unchanged, so
                                // a value of 2 is stored as 2. No per-hour arithmetic happens
                                // here.
                                ENERGY_FOR_SLEEP_HOUR_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "13F1F8362C091557":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The skip for ENERGY_LACK_DAMAGE never looks at the type or value
                                // of the items it reads. It checks only Mode and FieldID.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "13F1F8362C091557") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "13F1F8362C091557")
                                    break;
                                ENERGY_LACK_DAMAGE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0E3879D9A2066841":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0E3879D9A2066841") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0E3879D9A2066841")
                                    break;
                                // ENERGY_FOR_PRACTICE is written once for each top-level Int item,
                                // and the outer loop continues afterwards rather than returning.
                                ENERGY_FOR_PRACTICE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "118324FEB3469FCA":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // MIN_MOOD can be negative. Load stores whatever sign the stream
                                // gives and does not compare it with MAX_MOOD.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "118324FEB3469FCA") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "118324FEB3469FCA")
                                    break;
                                MIN_MOOD = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "31C324FEB1008E21":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "31C324FEB1008E21") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "31C324FEB1008E21")
                                    break;
                                // MAX_MOOD is loaded independently. A stream that sets MIN_MOOD to
                                // 50 and MAX_MOOD to 10 leaves exactly those values.
                                MAX_MOOD = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "23749536B4C0A218":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A wrong-typed MOOD_CHAT_INTERVAL_DROP item is absorbed with its
                                // block and raises no error. A typing mistake in the data shows up
                                // only as an unchanged field.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "23749536B4C0A218") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "23749536B4C0A218")
                                    break;
                                MOOD_CHAT_INTERVAL_DROP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2B709E2F9A31A20B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2B709E2F9A31A20B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2B709E2F9A31A20B")
                                    break;
                                // DEEP_SLEEP_WISH is stored from AsInt. Nothing in Load links it
                                // to SLEEPY_CONDITION or to the sleep energy fields.
                                DEEP_SLEEP_WISH = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1B709D4B1C79A209":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The do-while calls Read once before it tests EndFile. If a
                                // non-Int SLEEPY_CONDITION header is the last item in the stream,
                                // one more Read call follows it.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1B709D4B1C79A209") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1B709D4B1C79A209")
                                    break;
                                SLEEPY_CONDITION = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "064305720D3CF656":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "064305720D3CF656") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "064305720D3CF656")
                                    break;
                                // HUNGER_FOR_WORK is one of several HUNGER_ fields, each filled by
                                // its own case. None is computed from another here.
                                HUNGER_FOR_WORK = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0943057207E8C0F2":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // If HUNGER_FOR_HOUR has a non-Int type, its whole block is
                                // skipped. HUNGER_FOR_DAY, loaded by a separate case, is not
                                // affected.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0943057207E8C0F2") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0943057207E8C0F2")
                                    break;
                                HUNGER_FOR_HOUR = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4E8304C9AD32AEBF":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4E8304C9AD32AEBF") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4E8304C9AD32AEBF")
                                    break;
                                // MAX_FOOD is stored as read. Load does not check that HUNGRY,
                                // STARVING or WILL_EAT fall within it.
                                MAX_FOOD = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "620304C95CE31F19":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // MAX_STARVING uses the same skip rule. The loop ends only on an
                                // item with both Mode 'E' and this exact ID, or when the stream is
                                // exhausted.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "620304C95CE31F19") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "620304C95CE31F19")
                                    break;
                                MAX_STARVING = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3D8304C9A8197789":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3D8304C9A8197789") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3D8304C9A8197789")
                                    break;
                                // WILL_EAT is assigned directly from the item. Two WILL_EAT items
                                // in one stream leave the second value.
                                WILL_EAT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3B0304C95C31C97A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // STARVING and HUNGRY have separate IDs and cases. Skipping a
                                // mistyped STARVING block does not consume a HUNGRY item that
                                // comes after the block's end marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3B0304C95C31C97A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3B0304C95C31C97A")
                                    break;
                                STARVING = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "340304C95B2A45DF":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "340304C95B2A45DF") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "340304C95B2A45DF")
                                    break;
                                // HUNGRY is not compared with STARVING or MAX_STARVING. Their
                                // order comes only from the data.
                                HUNGRY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "534387740A06736E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // HUNGER_FOR_DAY is not derived from HUNGER_FOR_HOUR and
                                // HOURS_IN_DAY. It is loaded from its own item alone, or skipped
                                // on a type mismatch.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "534387740A06736E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "534387740A06736E")
                                    break;
                                HUNGER_FOR_DAY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0DC27E83B586AB34":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0DC27E83B586AB34") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0DC27E83B586AB34")
                                    break;
                                // MAX_SKILL is written raw. Nothing in Load limits other skill
                                // fields, such as MIN_SKILL_TO_TEACH, to it.
                                MAX_SKILL = qq.AsInt();
                            }
                            // The break keeps the loop going. An 'E' item that follows MAX_SKILL
                            // is what ends Load, not the end of this case.
                            break;
                        }
                    /* Int */
                    case "28434602941E7962":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // EXP_FOR_EXAM follows the shared pattern. Its skip loop, like all
                                // the others, reads at least one item even when the block holds
                                // nothing but its end marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "28434602941E7962") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "28434602941E7962")
                                    break;
                                EXP_FOR_EXAM = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6682B0AD47EEAE9F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6682B0AD47EEAE9F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6682B0AD47EEAE9F")
                                    break;
                                // EXP_FOR_LEVEL and EXP_ADD_PER_LEVEL are stored as two plain
                                // numbers, for example 100 and 10. Load builds no per-level table
                                // from them.
                                EXP_FOR_LEVEL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0BB6771460FDF2FC":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int EXP_ADD_PER_LEVEL item causes no assignment at all.
                                // The field keeps its earlier value and is not reset to zero.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0BB6771460FDF2FC") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0BB6771460FDF2FC")
                                    break;
                                EXP_ADD_PER_LEVEL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6142AA760BCDC245":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6142AA760BCDC245") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6142AA760BCDC245")
                                    break;
                                // EXP_GAIN_MULT_PR is an int taken straight from AsInt, so a
                                // stream value of 150 is stored as 150.
                                EXP_GAIN_MULT_PR = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "7482AA75FE6FD90D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // EXP_GAIN_MULT_TH is matched only by its exact ID. The similarly
                                // named PR field has a different ID and its own case.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "7482AA75FE6FD90D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "7482AA75FE6FD90D")
                                    break;
                                EXP_GAIN_MULT_TH = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4002AA75CAE7F3B0":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4002AA75CAE7F3B0") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4002AA75CAE7F3B0")
                                    break;
                                // EXP_GAIN_LIMIT_PR is not compared with EXP_GAIN_MULT_PR. Each
                                // field depends only on its own item.
                                EXP_GAIN_LIMIT_PR = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1202AA6629C8CE4E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // When EXP_GAIN_LIMIT_TH is skipped, the case still ends with a
                                // break. Control returns to the loop exactly as after a successful
                                // read.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1202AA6629C8CE4E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1202AA6629C8CE4E")
                                    break;
                                EXP_GAIN_LIMIT_TH = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3BB6824EC523F56E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3BB6824EC523F56E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3BB6824EC523F56E")
                                    break;
                                // SKILL_SUCCESS_CHANCE_BASIC is kept raw. The MIN and per-level
                                // SKILL_SUCCES_ fields below are loaded separately and are not
                                // applied to it here.
                                SKILL_SUCCESS_CHANCE_BASIC = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1FB682C80E53F5FE":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // SKILL_SUCCES_CHANCE_MIN is matched by ID, not by name, so how
                                // the field is spelled has no bearing on which stream item fills
                                // it.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1FB682C80E53F5FE") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1FB682C80E53F5FE")
                                    break;
                                SKILL_SUCCES_CHANCE_MIN = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "73B68273873FF58A":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "73B68273873FF58A") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "73B68273873FF58A")
                                    break;
                                // SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL is stored as given, for
                                // example 3, and is not multiplied by any level.
                                SKILL_SUCCES_CHANCE_PER_PRACTICE_LVL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5BB682950B5EF5A6":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int SKILL_SUCCES_CHANCE_PER_THEORY_LVL item is skipped
                                // with its block. A PER_PRACTICE_LVL value already read by the
                                // previous case stays in place.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5BB682950B5EF5A6") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5BB682950B5EF5A6")
                                    break;
                                SKILL_SUCCES_CHANCE_PER_THEORY_LVL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "07B682ACD78EF5D2":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "07B682ACD78EF5D2") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "07B682ACD78EF5D2")
                                    break;
                                // SKILL_SUCCES_CHANCE_CRAFT_PENALTY is stored with whatever sign
                                // it has. Load does not subtract it from anything.
                                SKILL_SUCCES_CHANCE_CRAFT_PENALTY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3749D5488605576C":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // INTEREST_PROGRESS_LIMIT skips like the other cases. A
                                // wrong-typed block with ten children costs eleven reads inside
                                // this loop: ten children plus the end marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3749D5488605576C") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3749D5488605576C")
                                    break;
                                INTEREST_PROGRESS_LIMIT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "7F405D23F707D179":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "7F405D23F707D179") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "7F405D23F707D179")
                                    break;
                                // THEORY_LEVEL_CAP is written directly. Other fields are not
                                // clamped to it during loading.
                                THEORY_LEVEL_CAP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5E8BFBEDF3084D84":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The exit condition for SKILL_CHECK_EXP_BASE is tested after
                                // every read, so the matching end item is the last item this loop
                                // consumes.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5E8BFBEDF3084D84") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5E8BFBEDF3084D84")
                                    break;
                                SKILL_CHECK_EXP_BASE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "648BFC011A084D88":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "648BFC011A084D88") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "648BFC011A084D88")
                                    break;
                                // SKILL_CHECK_LEVEL_MULTIPLIER is stored raw and is not combined
                                // with SKILL_CHECK_EXP_BASE in this method.
                                SKILL_CHECK_LEVEL_MULTIPLIER = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "7E8BFC843E08C6BD":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A mistyped SKILL_FAIL_PENALTY does not stop loading. Load
                                // carries on with the next top-level item after the skipped block.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "7E8BFC843E08C6BD") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "7E8BFC843E08C6BD")
                                    break;
                                SKILL_FAIL_PENALTY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0543284F0C058B0E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0543284F0C058B0E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0543284F0C058B0E")
                                    break;
                                // STAMINA_LIMIT is not compared with BASIC_STAMINA or with the
                                // stamina bonuses that follow.
                                STAMINA_LIMIT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "4E02B27D1CF765FB":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // BASIC_STAMINA uses the common two-branch handling: read one Int
                                // value, or discard a whole block of another type up to its own
                                // end marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "4E02B27D1CF765FB") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "4E02B27D1CF765FB")
                                    break;
                                BASIC_STAMINA = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3CC2B27D28D9A99B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3CC2B27D28D9A99B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3CC2B27D28D9A99B")
                                    break;
                                // STAMINA_HEALTH_BONUS is stored raw, for example 2, and is not
                                // multiplied by any health value here.
                                STAMINA_HEALTH_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2AC2B30C7148D88F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Items inside a skipped STAMINA_WILLPOWER_BONUS block never reach
                                // the top-level Mode 'E' test. An inner 'E' item with another ID
                                // neither ends Load nor stops this skip.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2AC2B30C7148D88F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2AC2B30C7148D88F")
                                    break;
                                STAMINA_WILLPOWER_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "29736765FC03A81B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "29736765FC03A81B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "29736765FC03A81B")
                                    break;
                                // TIRED_STAMINA_PERCENT is stored as a whole number. Load does not
                                // check it against EXHAUSTED_STAMINA_PERCENT or limit it to the
                                // range 0 to 100.
                                TIRED_STAMINA_PERCENT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "516B4CF5DA28A0B6":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A non-Int STAMINA_FOR_SLEEP_HOUR_BONUS header and its block are
                                // consumed here. STAMINA_FOR_SLEEP, in the next case, is read only
                                // if its item lies outside that block.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "516B4CF5DA28A0B6") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "516B4CF5DA28A0B6")
                                    break;
                                STAMINA_FOR_SLEEP_HOUR_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "056B4CD8B0C0A0B4":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "056B4CD8B0C0A0B4") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "056B4CD8B0C0A0B4")
                                    break;
                                // STAMINA_FOR_SLEEP is assigned from its own item and is not added
                                // to STAMINA_FOR_SLEEP_HOUR_BONUS in Load.
                                STAMINA_FOR_SLEEP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3F6B4CBFA1BAA0B2":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // For STAMINA_FOR_REST, as elsewhere, an end marker that never
                                // appears means reading to the end of the stream. Load can only
                                // find this out by reading on.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3F6B4CBFA1BAA0B2") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3F6B4CBFA1BAA0B2")
                                    break;
                                STAMINA_FOR_REST = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0D6B4CA2BC58A0B0":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0D6B4CA2BC58A0B0") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0D6B4CA2BC58A0B0")
                                    break;
                                // STAMINA_FOR_WORK is taken as read, so a negative value from the
                                // stream is stored unchanged.
                                STAMINA_FOR_WORK = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5F5481AEBE06AB48":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // EXHAUSTED_STAMINA_PERCENT is matched separately from
                                // TIRED_STAMINA_PERCENT. Skipping one leaves the other to its own
                                // case.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5F5481AEBE06AB48") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5F5481AEBE06AB48")
                                    break;
                                EXHAUSTED_STAMINA_PERCENT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "64475BD3FC08E9DD":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "64475BD3FC08E9DD") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "64475BD3FC08E9DD")
                                    break;
                                // CURSE_MULT is an int multiplier taken straight from AsInt, so a
                                // value of 2 stays 2 with no fractional form.
                                CURSE_MULT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "24026DFE79223E48":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // When RANDOM_PERKS has a non-Int type, no random or default value
                                // is substituted. The field keeps its previous value after the
                                // block is skipped.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "24026DFE79223E48") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "24026DFE79223E48")
                                    break;
                                RANDOM_PERKS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "44428C8F75E34C9D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "44428C8F75E34C9D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "44428C8F75E34C9D")
                                    break;
                                // HEALTH_CAP is not applied to HP_MULT, CARRY_PER_HEALTH or
                                // STAMINA_HEALTH_BONUS. All of them are loaded separately.
                                HEALTH_CAP = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "700305A9A79659C3":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The skip loop for ORIGIN_BIOME_RADIUS compares FieldID as an
                                // exact string, so only an end item with this precise ID closes
                                // its block.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "700305A9A79659C3") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "700305A9A79659C3")
                                    break;
                                ORIGIN_BIOME_RADIUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "53433BBB66D54A33":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "53433BBB66D54A33") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "53433BBB66D54A33")
                                    break;
                                // NORMAL_PAIN_TASTE is stored raw from AsInt. Load gives it no
                                // default when it is absent, so its earlier value stays in place.
                                NORMAL_PAIN_TASTE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "06C33EE1ACFC9833":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // A wrong-typed NORMAL_STOMACH_SENSITIVITY item is skipped
                                // quietly. Loading carries on with whatever follows its end
                                // marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "06C33EE1ACFC9833") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "06C33EE1ACFC9833")
                                    break;
                                NORMAL_STOMACH_SENSITIVITY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6B68889C5D0307E1":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6B68889C5D0307E1") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6B68889C5D0307E1")
                                    break;
                                // MIN_EFFICIENCY is kept as read. Nothing here holds it above zero
                                // or below any maximum.
                                MIN_EFFICIENCY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "156B4D10C9FFA0B8":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // MAX_SLEEP_TIME_BONUS makes the same read-or-skip choice. Its
                                // skip calls Read at least once, even when the stream is already
                                // at its end.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "156B4D10C9FFA0B8") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "156B4D10C9FFA0B8")
                                    break;
                                MAX_SLEEP_TIME_BONUS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "096A374B0705CA49":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "096A374B0705CA49") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "096A374B0705CA49")
                                    break;
                                // CARRY_CAPACITY is stored independently of CARRY_PER_HEALTH. Load
                                // adds no health-based amount to it.
                                CARRY_CAPACITY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3676E2174104501F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // If CARRY_PER_HEALTH arrives as a block of another type, the
                                // whole block is drained here. Any IDLE_PRIORITY item after it
                                // then stays at the top level, where the switch can see it.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3676E2174104501F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3676E2174104501F")
                                    break;
                                CARRY_PER_HEALTH = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0E0C4A03660BB46D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0E0C4A03660BB46D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0E0C4A03660BB46D")
                                    break;
                                // IDLE_PRIORITY is stored as an int. Its order relative to any
                                // other value is not checked here.
                                IDLE_PRIORITY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "5BF1DECBAA0605A3":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // Skipping PERK_UNCOVER_CHANCE for a type mismatch does not affect
                                // RANDOM_PERKS or any other field. Each case writes only its own.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "5BF1DECBAA0605A3") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "5BF1DECBAA0605A3")
                                    break;
                                PERK_UNCOVER_CHANCE = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6B62F144760A8181":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6B62F144760A8181") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6B62F144760A8181")
                                    break;
                                // DANGER_COEFF is not combined with DEFAULT_DANGER_LEVEL. The two
                                // come from separate items.
                                DANGER_COEFF = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "1FEAD1A58305901F":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // MIN_PERSONALITY_TRAITS uses the same exact type check, so an
                                // item typed "Int " with a trailing space is skipped rather than
                                // read.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "1FEAD1A58305901F") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "1FEAD1A58305901F")
                                    break;
                                MIN_PERSONALITY_TRAITS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "2F9CB94714056156":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "2F9CB94714056156") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "2F9CB94714056156")
                                    break;
                                // MAX_PERSONALITY_TRAITS is not compared with
                                // MIN_PERSONALITY_TRAITS. Values of 1 and 3, or 3 and 1, are both
                                // stored as given.
                                MAX_PERSONALITY_TRAITS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "0607CCCE760753D2":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // The skip branch for HP_MULT leaves the field untouched. Its last
                                // action before the switch exits is reading the block's end
                                // marker.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "0607CCCE760753D2") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "0607CCCE760753D2")
                                    break;
                                HP_MULT = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "3D54671B5806337D":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "3D54671B5806337D") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "3D54671B5806337D")
                                    break;
                                // DEFAULT_DANGER_LEVEL is stored raw. Load does not check it
                                // against any list of known levels.
                                DEFAULT_DANGER_LEVEL = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "6FC28A4A68468517":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // HOURS_IN_DAY follows the same pattern as every other case. A
                                // non-Int item leaves the previous value in place.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "6FC28A4A68468517") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "6FC28A4A68468517")
                                    break;
                                HOURS_IN_DAY = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "52428A4A6D3E7C81":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "52428A4A6D3E7C81") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "52428A4A6D3E7C81")
                                    break;
                                // DAYS_IN_YEAR is stored with no zero or sign check, independently
                                // of HOURS_IN_DAY.
                                DAYS_IN_YEAR = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "297C9D495D38AB06":
                        {
                            if (qq.FieldType != "Int")
                            {
                                // STARTING_APPRENTICES skips a wrong-typed block by ID, so the
                                // count keeps whatever value it had before this Load call.
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "297C9D495D38AB06") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "297C9D495D38AB06")
                                    break;
                                STARTING_APPRENTICES = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "03C4E192AF06714E":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "03C4E192AF06714E") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "03C4E192AF06714E")
                                    break;
                                // KNOWLEDGE_BONUS_PROGRESS is written directly from AsInt; 20 from
                                // the stream is 20 in the field.
                                KNOWLEDGE_BONUS_PROGRESS = qq.AsInt();
                            }
                            break;
                        }
                    /* Int */
                    case "07378886C206FB5B":
                        {
                            if (qq.FieldType != "Int")
                            {
                                do
                                    qq = sr.Read();
                                while (!(qq.Mode == 'E' && qq.FieldID == "07378886C206FB5B") && !sr.EndFile);
                            }
                            else
                            {
                                if (qq.Mode == 'E' && qq.FieldID == "07378886C206FB5B")
                                    break;
                                // START_HOUR is not checked against HOURS_IN_DAY. A stream giving
                                // START_HOUR 30 and HOURS_IN_DAY 24 stores both exactly.
                                START_HOUR = qq.AsInt();
                            }
                            // This is the last case. After it the while loop resumes, and Load
                            // ends only on a top-level 'E' item or when EndFile becomes true.
                            break;
                        }
                }
            }
        }
    }
}
