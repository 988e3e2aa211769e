/*
 * Writes a clOrigin into a GBufferWriter as a chain of self-delimiting field records, and reads
 * one back from a file, a compressed file or a byte array. Serialization writes the type name and
 * a constant, then one record per field in a fixed order: two hash values, an end-position slot
 * that is back-patched once the payload is written, and the payload. Object fields and list items
 * are written as reference markers, and a referenced object's body is written inline, recursively,
 * only the first time its HashID is met by the same writer. That writer's saved-object set is
 * therefore state shared across the whole object graph being written. Every deserialize entry
 * point ends by skipping the leading name string and passing a GBufferReader to the reader
 * overload.
 */
namespace LogicEngine {

public partial class clOrigin : BaseObject, ISerializeBin {

	/// <summary>
	/// Field records are appended strictly in the order below, and each one ends by leaving the
	/// writer positioned just past its payload, so the next record always starts where the previous
	/// one stopped. Reordering, inserting or removing a record changes the byte layout that any
	/// reader of this stream has to follow.
	/// </summary>
	public override void SerializeBinVersionSafe(GBufferWriter bw)
	{
		// The type name comes first, ahead of any field record. The deserialize methods below read
		// and discard exactly this string before parsing anything else.
		bw.Write("clOrigin");
		bw.Write(44);
		// Each record opens with two hashes. This first one is built from two numeric constants,
		// and the next line's is built from the field name and type name as text, so renaming a
		// field or changing its declared type changes what is written here.
		bw.Write(Utils.GetHash(3567536618255688389L, 8L));
		bw.Write(Utils.GetHash("ID", "long"));
		// The variable holds the position of a placeholder slot, not a checksum. The value written
		// into that slot now is only filler and is overwritten once the payload length is known.
		int headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// This is the field's payload. The record's end is measured only after it has been
		// written.
		bw.Write(ID);
		// This is the position just past the payload. It becomes the value stored in the
		// placeholder slot.
		int fieldsOffset = bw.Position;
		// The writer seeks back, overwrites the placeholder with the end position, then seeks
		// forward again. For example, if the slot sits at 100 and the payload ends at 120, then
		// 120 is stored at 100 and writing resumes at 120. Without the forward seek, the next
		// record would overwrite this payload.
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		// The same hash, slot, payload and back-patch pattern repeats for every field. The
		// variables are reused for each record, so each patch must finish before the next slot is
		// taken.
		bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L));
		bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// A null list is written as a count of -1, which keeps it distinct from an empty list with
		// a count of 0.
		if (AbItems == null)
			bw.Write(-1);
		else {
			bw.Write(AbItems.Count);
			for (int i = 0;i < AbItems.Count;i++) {
				// Each list item gets one of three encodings. A null item is written as -1. An
				// item with a nonzero Static_ObjectID is written as -2 followed by that id. Any
				// other item is written as its HashID, optionally followed by its body.
				if (AbItems[i] == null)
					bw.Write(-1);
				else if (AbItems[i].Static_ObjectID != 0) {
					// The -2 marker tells a reader that the next value is a static object id
					// rather than a hash.
					bw.Write(-2);
					bw.Write(AbItems[i].Static_ObjectID);
				} else {
					// HashID identifies the object within this writer's saved-object set. A second
					// occurrence of the same hash anywhere in the graph writes only the hash.
					int hash = AbItems[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						// The hash is registered before the item serializes itself. If the item's
						// graph leads back to this same hash, that inner occurrence writes only
						// the hash, which ends the recursion there.
						bw.AddToSaveObject(hash);
						// The nested object's full stream is written inline inside this field's
						// record. That stream includes its own type name and its own field
						// records.
						AbItems[i].SerializeBinVersionSafe(bw);
				} }
		} }
		// The end position is taken after all items and any nested bodies have been written. The
		// slot therefore spans everything inline, so a record can be far larger than its item
		// count suggests.
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(-1051406099447833847L, 8L));
		bw.Write(Utils.GetHash("Name", "long"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// For this field and the other TagID fields, the TagID value itself is stored, not the
		// text it stands for.
		bw.Write(Name_TagID);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(-2204327491600933249L, 8L));
		bw.Write(Utils.GetHash("FemaleName", "long"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(FemaleName_TagID);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(7170403992396446814L, 8L));
		bw.Write(Utils.GetHash("Text", "long"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(Text_TagID);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(6125736702801162377L, 8L));
		bw.Write(Utils.GetHash("FemaleText", "long"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(FemaleText_TagID);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(8467440688361921752L, 1694026846024987947L));
		bw.Write(Utils.GetHash("Time", "eOriginTime"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// The enum is stored as its int value. Renumbering the eOriginTime members changes what an
		// existing stream means.
		bw.Write((int)Time);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(5423012686254112917L, 1L));
		bw.Write(Utils.GetHash("Possibility", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(Possibility);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(5069039167317665856L, 1L));
		bw.Write(Utils.GetHash("FemalePossChange", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(FemalePossChange);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(1207638978196949681L, 8179155949651958877L));
		bw.Write(Utils.GetHash("Gender", "clGender"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// A single object reference uses the same three-way encoding as list items (-1, then -2
		// with the id, then hash with a first-time body), but without a count in front.
		if (Gender == null) 
			bw.Write(-1);
		else if (Gender.Static_ObjectID != 0) {
			bw.Write(-2);
			bw.Write(Gender.Static_ObjectID);
		} else {
			int hash = Gender.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				// Gender's body is nested inside this record when it is first seen. The patch that
				// follows covers that nested body as well.
				Gender.SerializeBinVersionSafe(bw);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4053936456428043884L, 4792503388979565018L));
		bw.Write(Utils.GetHash("OriginNeeds", "List<clOrigin>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (OriginNeeds == null)
			bw.Write(-1);
		else {
			bw.Write(OriginNeeds.Count);
			// Items in this list are clOrigin objects, so this method can re-enter itself here.
			// Whether it does depends on whether each item's hash has already been registered with
			// this writer.
			for (int i = 0;i < OriginNeeds.Count;i++) {
				if (OriginNeeds[i] == null)
					bw.Write(-1);
				else if (OriginNeeds[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(OriginNeeds[i].Static_ObjectID);
				} else {
					int hash = OriginNeeds[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						// The recursive call runs this whole method for the item, writing its
						// name, its constant and all of its records before control returns to this
						// loop.
						OriginNeeds[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2721017742746693055L, 4792503388979565018L));
		bw.Write(Utils.GetHash("OriginRestrict", "List<clOrigin>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (OriginRestrict == null)
			bw.Write(-1);
		else {
			bw.Write(OriginRestrict.Count);
			for (int i = 0;i < OriginRestrict.Count;i++) {
				if (OriginRestrict[i] == null)
					bw.Write(-1);
				else if (OriginRestrict[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(OriginRestrict[i].Static_ObjectID);
				} else {
					int hash = OriginRestrict[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						OriginRestrict[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2342545199964148759L, 8503402085071805518L));
		bw.Write(Utils.GetHash("Stats", "List<clStat>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Stats == null)
			bw.Write(-1);
		else {
			bw.Write(Stats.Count);
			for (int i = 0;i < Stats.Count;i++) {
				if (Stats[i] == null)
					bw.Write(-1);
				else if (Stats[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Stats[i].Static_ObjectID);
				} else {
					int hash = Stats[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						// Stats, MinStats and MaxStats are all List<clStat> and share one
						// saved-object set. A stat object that appears in more than one of these
						// lists has its body written only in the first.
						Stats[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3549509900355613807L, 1L));
		bw.Write(Utils.GetHash("StatRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(StatRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3783865722849676025L, 1L));
		bw.Write(Utils.GetHash("StatChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(StatChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3171207531810180467L, 1567859494417527449L));
		bw.Write(Utils.GetHash("Perks", "List<clPerk>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Perks == null)
			bw.Write(-1);
		else {
			bw.Write(Perks.Count);
			for (int i = 0;i < Perks.Count;i++) {
				if (Perks[i] == null)
					bw.Write(-1);
				else if (Perks[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Perks[i].Static_ObjectID);
				} else {
					int hash = Perks[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						Perks[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4270085841093181978L, 1L));
		bw.Write(Utils.GetHash("PerkRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(PerkRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2666973015349596106L, 1L));
		bw.Write(Utils.GetHash("PerkChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(PerkChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(1946240521402377023L, 7926941340155524280L));
		bw.Write(Utils.GetHash("Skills", "List<clSkill>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Skills == null)
			bw.Write(-1);
		else {
			bw.Write(Skills.Count);
			for (int i = 0;i < Skills.Count;i++) {
				if (Skills[i] == null)
					bw.Write(-1);
				else if (Skills[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Skills[i].Static_ObjectID);
				} else {
					int hash = Skills[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						Skills[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4089953944328014482L, 1L));
		bw.Write(Utils.GetHash("SkillRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(SkillRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4378340873715830187L, 1L));
		bw.Write(Utils.GetHash("SkillChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(SkillChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3549678423666059598L, 2901069460867486357L));
		bw.Write(Utils.GetHash("Crafts", "List<clCraft>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Crafts == null)
			bw.Write(-1);
		else {
			bw.Write(Crafts.Count);
			for (int i = 0;i < Crafts.Count;i++) {
				if (Crafts[i] == null)
					bw.Write(-1);
				else if (Crafts[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Crafts[i].Static_ObjectID);
				} else {
					int hash = Crafts[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						Crafts[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(7062486133503599627L, 1L));
		bw.Write(Utils.GetHash("CraftRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(CraftRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(6143751927719295324L, 1L));
		bw.Write(Utils.GetHash("CraftChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(CraftChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4720614311798275904L, 7602695188719878047L));
		bw.Write(Utils.GetHash("AllowedLocations", "List<clLocationType>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (AllowedLocations == null)
			bw.Write(-1);
		else {
			bw.Write(AllowedLocations.Count);
			for (int i = 0;i < AllowedLocations.Count;i++) {
				if (AllowedLocations[i] == null)
					bw.Write(-1);
				else if (AllowedLocations[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(AllowedLocations[i].Static_ObjectID);
				} else {
					int hash = AllowedLocations[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						AllowedLocations[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4054081569557832998L, 7602695188719878047L));
		bw.Write(Utils.GetHash("NeedSublocation", "clLocationType"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (NeedSublocation == null) 
			bw.Write(-1);
		else if (NeedSublocation.Static_ObjectID != 0) {
			bw.Write(-2);
			bw.Write(NeedSublocation.Static_ObjectID);
		} else {
			int hash = NeedSublocation.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				// NeedSublocation and NewLocation share their type with the AllowedLocations
				// items. A location type already written through AllowedLocations appears here as
				// its hash alone.
				NeedSublocation.SerializeBinVersionSafe(bw);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(5044882233167342898L, 7963073074583192681L));
		bw.Write(Utils.GetHash("NeedBiome", "clBiomeType"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (NeedBiome == null) 
			bw.Write(-1);
		else if (NeedBiome.Static_ObjectID != 0) {
			bw.Write(-2);
			bw.Write(NeedBiome.Static_ObjectID);
		} else {
			int hash = NeedBiome.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				NeedBiome.SerializeBinVersionSafe(bw);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3964009575301312780L, 7602695188719878047L));
		bw.Write(Utils.GetHash("NewLocation", "clLocationType"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (NewLocation == null) 
			bw.Write(-1);
		else if (NewLocation.Static_ObjectID != 0) {
			bw.Write(-2);
			bw.Write(NewLocation.Static_ObjectID);
		} else {
			int hash = NewLocation.HashID;
			bw.Write(hash);
			if (!bw.ContainSavedObject(hash)) {
				bw.AddToSaveObject(hash);
				NewLocation.SerializeBinVersionSafe(bw);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(8323494017595887014L, 4882531350087627612L));
		bw.Write(Utils.GetHash("TalentState", "eVisibility"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write((int)TalentState);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2144555329084536257L, 3L));
		bw.Write(Utils.GetHash("TalentRevealed", "bool"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// Bools go through the writer's bool overload. Their encoded size depends on
		// GBufferWriter, but the back-patched end position records it either way.
		bw.Write(TalentRevealed);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(6089708726129355021L, 3L));
		bw.Write(Utils.GetHash("Proceed", "bool"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(Proceed);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(559336583314887201L, 4522504253600046094L));
		bw.Write(Utils.GetHash("FaceParts", "List<clFacePartProbability>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (FaceParts == null)
			bw.Write(-1);
		else {
			bw.Write(FaceParts.Count);
			for (int i = 0;i < FaceParts.Count;i++) {
				if (FaceParts[i] == null)
					bw.Write(-1);
				else if (FaceParts[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(FaceParts[i].Static_ObjectID);
				} else {
					int hash = FaceParts[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						FaceParts[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2901234272989743391L, 7908994332529993666L));
		bw.Write(Utils.GetHash("Groups", "List<eOriginGroup>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		// A null enum list is written as -1, just like an object list.
		if (Groups == null)
			bw.Write(-1);
		else {
			bw.Write(Groups.Count);
			for (int i = 0;i < Groups.Count;i++) {
				// Enum list items are written as bare ints, with no null marker or reference
				// marker, because an enum value cannot be null.
				bw.Write((int)Groups[i]);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(1874413559094863920L, 7908994332529993666L));
		bw.Write(Utils.GetHash("RestrictedGroups", "List<eOriginGroup>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (RestrictedGroups == null)
			bw.Write(-1);
		else {
			bw.Write(RestrictedGroups.Count);
			for (int i = 0;i < RestrictedGroups.Count;i++) {
				bw.Write((int)RestrictedGroups[i]);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(8143424240488347917L, 7908994332529993666L));
		bw.Write(Utils.GetHash("NeedGroups", "List<eOriginGroup>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (NeedGroups == null)
			bw.Write(-1);
		else {
			bw.Write(NeedGroups.Count);
			for (int i = 0;i < NeedGroups.Count;i++) {
				bw.Write((int)NeedGroups[i]);
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(7278733111343400406L, 1L));
		bw.Write(Utils.GetHash("ItemRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(ItemRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(3747911003604362393L, 1L));
		bw.Write(Utils.GetHash("ItemChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(ItemChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(361204084026167120L, 8521624844690296360L));
		bw.Write(Utils.GetHash("Items", "List<clLoot>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Items == null)
			bw.Write(-1);
		else {
			bw.Write(Items.Count);
			for (int i = 0;i < Items.Count;i++) {
				if (Items[i] == null)
					bw.Write(-1);
				else if (Items[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Items[i].Static_ObjectID);
				} else {
					int hash = Items[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						// Loot entries follow the same first-time-only rule. Two Items entries
						// with the same HashID produce one body and two hashes.
						Items[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2122110896207212794L, 1L));
		bw.Write(Utils.GetHash("MoodChange", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(MoodChange);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(2698571769314522224L, 7836954027538511610L));
		bw.Write(Utils.GetHash("Conditions", "List<clCondition>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (Conditions == null)
			bw.Write(-1);
		else {
			bw.Write(Conditions.Count);
			for (int i = 0;i < Conditions.Count;i++) {
				if (Conditions[i] == null)
					bw.Write(-1);
				else if (Conditions[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(Conditions[i].Static_ObjectID);
				} else {
					int hash = Conditions[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						// Condition bodies are written inline the first time they are met, like
						// every other object list in this method.
						Conditions[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(5436761113284098295L, 1L));
		bw.Write(Utils.GetHash("ConditionRolls", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(ConditionRolls);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(248614398679432123L, 1L));
		bw.Write(Utils.GetHash("ConditionChance", "int"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		bw.Write(ConditionChance);
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(4589022675191827186L, 8503402085071805518L));
		bw.Write(Utils.GetHash("MinStats", "List<clStat>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (MinStats == null)
			bw.Write(-1);
		else {
			bw.Write(MinStats.Count);
			for (int i = 0;i < MinStats.Count;i++) {
				if (MinStats[i] == null)
					bw.Write(-1);
				else if (MinStats[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(MinStats[i].Static_ObjectID);
				} else {
					int hash = MinStats[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						MinStats[i].SerializeBinVersionSafe(bw);
				} }
		} }
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
		bw.Write(Utils.GetHash(553798224692220092L, 8503402085071805518L));
		bw.Write(Utils.GetHash("MaxStats", "List<clStat>"));
		headerChecksumOffset = bw.Position;
		bw.Write(headerChecksumOffset);
		if (MaxStats == null)
			bw.Write(-1);
		else {
			bw.Write(MaxStats.Count);
			for (int i = 0;i < MaxStats.Count;i++) {
				if (MaxStats[i] == null)
					bw.Write(-1);
				else if (MaxStats[i].Static_ObjectID != 0) {
					bw.Write(-2);
					bw.Write(MaxStats[i].Static_ObjectID);
				} else {
					int hash = MaxStats[i].HashID;
					bw.Write(hash);
					if (!bw.ContainSavedObject(hash)) {
						bw.AddToSaveObject(hash);
						MaxStats[i].SerializeBinVersionSafe(bw);
				} }
		} }
		// The last record is patched and the writer is left just past it. A caller nesting this
		// object can continue writing its own records from this position.
		fieldsOffset = bw.Position;
		bw.Position = headerChecksumOffset;
		bw.Write(fieldsOffset);
		bw.Position = fieldsOffset;
	}

	/// <summary>
	/// This method does nothing when the file does not exist; it neither throws nor resets any
	/// field. Otherwise it reads the whole file into memory and parses it.
	/// </summary>
	public override void DeserializeFromBinFile(string fileName)
	{
		if (System.IO.File.Exists(fileName)) DeserializeBin(System.IO.File.ReadAllBytes(fileName));
	}

	/// <summary>
	/// The compressed-file variant decompresses the entire file with Utils.DecompressData before
	/// parsing. It also returns silently when the file is missing.
	/// </summary>
	public override void DeserializeFromBinFileZip(string fileName)
	{
		if (System.IO.File.Exists(fileName)) DeserializeBin(Utils.DecompressData(System.IO.File.ReadAllBytes(fileName)));
	}

	/// <summary>
	/// The byte array must begin with the type name string written at the start of
	/// SerializeBinVersionSafe. Parsing starts at offset 0.
	/// </summary>
	public override void DeserializeBin(byte[] data)
	{
		// The using block disposes the reader once parsing returns or throws.
		using (GBufferReader br = new GBufferReader(data, 0))
		{
			// The name string is read only to move past it. Its value is not compared with
			// anything, and the reader overload receives the buffer positioned at the constant
			// that follows it.
			br.ReadString();
			// This call goes to the GBufferReader overload, which consumes the field records from
			// the current position.
			DeserializeBin(br);
		}
	}

	/// <summary>
	/// This variant is identical to DeserializeBin except that the whole array is decompressed
	/// first. The decompressed bytes must start with the type name string.
	/// </summary>
	public override void DeserializeBinZip(byte[] data)
	{
		// Decompression produces a new array, and the parse runs on that array at offset 0.
		byte[] uncompressed = Utils.DecompressData(data);
		using (GBufferReader br = new GBufferReader(uncompressed, 0))
		{
			br.ReadString();
			// After the name string has been skipped, parsing continues exactly as in the
			// uncompressed path.
			DeserializeBin(br);
		}
	}
} }
