/*
 * Describes an item type, covering ingredients, consumables and equippable items, and moves it
 * through several storage forms: a fixed-order binary stream, a keyed version-tolerant binary
 * stream, a record text format (Save/Load), a named-field text format (Serialize/Deserialize) and
 * partial mod patches (LoadMod/InitMod). The full formats treat references alike. Null gets a
 * marker. An object with a non-zero static id is stored as that id and looked up again in
 * ClassCreator.StaticObjects. Any other object is written in full once and later referred to by a
 * hash, so shared and cyclic references come back as one instance. Each reader consumes exactly
 * what its paired writer produced, so a writer and its reader must change together. At game time
 * Check decides whether an item of this type may be used, and Action consumes or wears it and
 * applies its ability items as effects, merging with active ones through StackEffects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace LogicEngine{//Start namespace
///<summary>
///Логическое описание типа Ингредиента, Расходный предмет. Активные предметы - клинок, доспехи.
///</summary>
public class clItemType:BaseObject,ISerializeBin,IHasKnowledge{
/// <summary>
/// Static hook called with each instance built through the parameterless constructor, which
/// includes the objects made by DeserializeObject and DeserializeObjectVersionSafe. The copy
/// constructor, and so Clone, does not call it. It is a plain delegate field, so assigning with =
/// replaces whatever handler was there before.
/// </summary>
public static Action<clItemType> OnObjectCreated = null;
public clItemType():base(){
// The null check lets construction go ahead with no listener set. Field initializers have already
// run, so the handler sees the declared defaults (StorageSpace 1, empty lists) rather than any
// loaded data.
if(OnObjectCreated!=null) OnObjectCreated(this); }


/// <summary>
/// Used by ToString as the name source when this object is not a clBookType, and returned unchanged
/// by GetKnowledge.
/// </summary>
public clKnowledgeType Knowledge=null;
public clRarity Rarity=null;
/// <summary>
/// Action looks for GameData.ItemGroups_Obj.Food in this list to choose between the eat log entry
/// and the generic item-used entry. It starts as an empty list, but the copy constructor and the
/// binary readers set it to null when the source list was null, so code that walks it has to allow
/// for null.
/// </summary>
public List<clItemGroup> Groups=new List<clItemGroup>();
public clItemLegal Legal=null;
public List<clRarity> IngredientRarity=new List<clRarity>();
/// <summary>
/// Chooses the branch Check takes. Null means the item is used up from the inventory and is tested
/// against active effects. Non-null means the item only has to be currently equipped.
/// </summary>
public clEquipmentSlot Slot=null;
public List<clIngredientPropertyType> StableIngredientProps=new List<clIngredientPropertyType>();
/// <summary>
/// Defaults to 1 for a new object, while Clear sets it to 0. Save and CalcMaxSize skip it only when
/// it is 0, so a freshly built object still writes this field.
/// </summary>
public float StorageSpace=1f;
public int Price=0;
/// <summary>
/// Action reads durability through Data.Item.ItemType. A value above 0 makes a use wear the item
/// down instead of removing one unit and applying its abilities.
/// </summary>
public int Durability=0;
///<summary>
///Вероятность порчи ингредиента 0..100
///</summary>
public int SpoilChance=0;
public int EnergyCost=0;
public List<clBiomeType> Biomes=new List<clBiomeType>();
public List<clLocationType> Locations=new List<clLocationType>();
public int BiomeGen=0;
public int LocationGen=0;
public List<clFacePart> FaceParts=new List<clFacePart>();
///<summary>
///Тип зелья. 0 - обычное, 1 - фильтр 2 - бомба
///</summary>
public int EffectParam1=0;
///<summary>
///Тип действия. 0 - outpot 1 -на себя , 2 -на цель
///</summary>
public int EffectParam2=0;
public int EffectParam3=0;


/// <summary>
/// Backing value for Static_ObjectID, where zero means an ordinary object. Deserialize sets it from
/// StaticObjectID when called with isStatic and registers this instance in
/// ClassCreator.AllStaticObjects. Neither CopyFrom nor the copy constructor carries it over, so
/// copies start out non-static.
/// </summary>
public long clItemType_ObjectID;

    ~clItemType(){}

    /// <summary>
    /// Shallow overwrite from obj. Afterwards every list and referenced object is shared with obj,
    /// ID is copied so both objects carry the same ID, and Image comes along as well;
    /// clItemType_ObjectID does not. Adding to one object's Groups afterwards also changes the
    /// other's, because both fields point at one List. A null argument leaves this object
    /// untouched.
    /// </summary>
    public void CopyFrom(clItemType obj){if(obj==null)return;
        ID = obj.ID;
        AbItems = obj.AbItems;
        Knowledge = obj.Knowledge;
        Rarity = obj.Rarity;
        Groups = obj.Groups;
        Legal = obj.Legal;
        IngredientRarity = obj.IngredientRarity;
        Slot = obj.Slot;
        StableIngredientProps = obj.StableIngredientProps;
        StorageSpace = obj.StorageSpace;
        Price = obj.Price;
        Durability = obj.Durability;
        SpoilChance = obj.SpoilChance;
        EnergyCost = obj.EnergyCost;
        Biomes = obj.Biomes;
        Locations = obj.Locations;
        BiomeGen = obj.BiomeGen;
        LocationGen = obj.LocationGen;
        FaceParts = obj.FaceParts;
        EffectParam1 = obj.EffectParam1;
        EffectParam2 = obj.EffectParam2;
        EffectParam3 = obj.EffectParam3;
        Image = obj.Image;
    }
    /// <summary>
    /// Copy used by Clone. It takes a fresh ID from Uin.NewUIN and rebuilds every list, so changing
    /// list membership on the copy does not affect the source; null lists and null entries are
    /// preserved. Only AbItems entries without a registered static id are duplicated, through the
    /// clAbilityItem copy constructor. Every other referenced object, in single fields and in
    /// lists, is shared with the source, because both branches of each static check keep the same
    /// reference. Image and clItemType_ObjectID are not copied.
    /// </summary>
    public clItemType(clItemType obj){if(obj==null)return;
        ID = Uin.NewUIN;
        if(obj.AbItems!=null){
        AbItems=new List<clAbilityItem>();
        for(int i=0;i<obj.AbItems.Count;i++){
        if(obj.AbItems[i]!=null){
        // An ability item registered in ClassCreator.StaticObjects under its static id is shared
        // data, so the copy points at the same instance. Any other ability item gets its own copy,
        // so later changes to the copy's ability items stay local to it.
        if(ClassCreator.StaticObjects.ContainsKey(obj.AbItems[i].Static_ObjectID)){
        AbItems.Add(obj.AbItems[i]);
        }else{
        AbItems.Add(new clAbilityItem(obj.AbItems[i])); }}else AbItems.Add(null);}}else AbItems=null;
        if(obj.Knowledge!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Knowledge.Static_ObjectID)){
        Knowledge = obj.Knowledge;
        }else{
        Knowledge = obj.Knowledge; }}else Knowledge=null;
        if(obj.Rarity!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Rarity.Static_ObjectID)){
        Rarity = obj.Rarity;
        }else{
        Rarity = obj.Rarity; }}else Rarity=null;
        // The remaining lists get a new List object that holds the same element references. The
        // copy can gain or lose entries independently, while the entries themselves stay shared
        // with the source.
        if(obj.Groups!=null){
        Groups=new List<clItemGroup>();
        for(int i=0;i<obj.Groups.Count;i++){
        if(obj.Groups[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Groups[i].Static_ObjectID)){
        Groups.Add(obj.Groups[i]);
        }else{
        Groups.Add(obj.Groups[i]); }}else Groups.Add(null);}}else Groups=null;
        if(obj.Legal!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Legal.Static_ObjectID)){
        Legal = obj.Legal;
        }else{
        Legal = obj.Legal; }}else Legal=null;
        if(obj.IngredientRarity!=null){
        IngredientRarity=new List<clRarity>();
        for(int i=0;i<obj.IngredientRarity.Count;i++){
        if(obj.IngredientRarity[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.IngredientRarity[i].Static_ObjectID)){
        IngredientRarity.Add(obj.IngredientRarity[i]);
        }else{
        IngredientRarity.Add(obj.IngredientRarity[i]); }}else IngredientRarity.Add(null);}}else IngredientRarity=null;
        if(obj.Slot!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Slot.Static_ObjectID)){
        Slot = obj.Slot;
        }else{
        Slot = obj.Slot; }}else Slot=null;
        if(obj.StableIngredientProps!=null){
        StableIngredientProps=new List<clIngredientPropertyType>();
        for(int i=0;i<obj.StableIngredientProps.Count;i++){
        if(obj.StableIngredientProps[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.StableIngredientProps[i].Static_ObjectID)){
        StableIngredientProps.Add(obj.StableIngredientProps[i]);
        }else{
        StableIngredientProps.Add(obj.StableIngredientProps[i]); }}else StableIngredientProps.Add(null);}}else StableIngredientProps=null;
        // Value fields are copied directly. ID is not among them, since the copy already received
        // its own above.
        StorageSpace = obj.StorageSpace;
        Price = obj.Price;
        Durability = obj.Durability;
        SpoilChance = obj.SpoilChance;
        EnergyCost = obj.EnergyCost;
        if(obj.Biomes!=null){
        Biomes=new List<clBiomeType>();
        for(int i=0;i<obj.Biomes.Count;i++){
        if(obj.Biomes[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Biomes[i].Static_ObjectID)){
        Biomes.Add(obj.Biomes[i]);
        }else{
        Biomes.Add(obj.Biomes[i]); }}else Biomes.Add(null);}}else Biomes=null;
        if(obj.Locations!=null){
        Locations=new List<clLocationType>();
        for(int i=0;i<obj.Locations.Count;i++){
        if(obj.Locations[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.Locations[i].Static_ObjectID)){
        Locations.Add(obj.Locations[i]);
        }else{
        Locations.Add(obj.Locations[i]); }}else Locations.Add(null);}}else Locations=null;
        BiomeGen = obj.BiomeGen;
        LocationGen = obj.LocationGen;
        if(obj.FaceParts!=null){
        FaceParts=new List<clFacePart>();
        for(int i=0;i<obj.FaceParts.Count;i++){
        if(obj.FaceParts[i]!=null){
        if(ClassCreator.StaticObjects.ContainsKey(obj.FaceParts[i].Static_ObjectID)){
        FaceParts.Add(obj.FaceParts[i]);
        }else{
        FaceParts.Add(obj.FaceParts[i]); }}else FaceParts.Add(null);}}else FaceParts=null;
        EffectParam1 = obj.EffectParam1;
        EffectParam2 = obj.EffectParam2;
        EffectParam3 = obj.EffectParam3;
    }

    /// <summary>
    /// Resets the object for reuse. Lists are emptied in place rather than replaced, and value
    /// fields go to 0. The referenced Knowledge, Rarity, Legal and Slot objects have their own
    /// Clear called, while the references themselves stay set. Because the emptying happens in
    /// place, any object sharing these lists or instances, for example one filled through CopyFrom,
    /// sees them emptied too. AbItems and Image are not touched by this override.
    /// </summary>
    public override void Clear(){
        if(Knowledge!=null){Knowledge.Clear();}
        if(Rarity!=null){Rarity.Clear();}
        if(Groups!=null){Groups.Clear();}
        if(Legal!=null){Legal.Clear();}
        if(IngredientRarity!=null){IngredientRarity.Clear();}
        if(Slot!=null){Slot.Clear();}
        if(StableIngredientProps!=null){StableIngredientProps.Clear();}
        // Set to 0 rather than the declared default of 1, so a cleared object differs from a
        // freshly constructed one in this field.
        StorageSpace=0f ;
        Price=0 ;
        Durability=0 ;
        SpoilChance=0 ;
        EnergyCost=0 ;
        if(Biomes!=null){Biomes.Clear();}
        if(Locations!=null){Locations.Clear();}
        BiomeGen=0 ;
        LocationGen=0 ;
        if(FaceParts!=null){FaceParts.Clear();}
        EffectParam1=0 ;
        EffectParam2=0 ;
        EffectParam3=0 ;
        base.Clear();
    }

    /// <summary>
    /// Returns a copy made by the copy constructor, so it has a new ID and shares every referenced
    /// object except non-static ability items.
    /// </summary>
    public clItemType Clone(){return new clItemType(this);}



        /// <summary>
        /// Writes the fixed-order binary form to fileName, replacing any existing file.
        /// SerializeToBinFileZip writes the same bytes passed through Utils.CompressData, so its
        /// output must be read back with DeserializeFromBinFileZip.
        /// </summary>
        public override void SerializeToBinFile(string fileName) { byte[] data = SerializeBin();File.WriteAllBytes(fileName, data); }
        public override void SerializeToBinFileZip(string fileName) { byte[] data = Utils.CompressData(SerializeBin());File.WriteAllBytes(fileName, data);}

        //Serialize to Bin Memory
        public override byte[] SerializeBin() {using (GBufferWriter bw = new GBufferWriter()) {SerializeBin(bw);return bw.ToArray(); } }
        /// <summary>
        /// Each call serializes into a fresh GBufferWriter. The set of already written hashes
        /// therefore starts empty, and every shared child is written in full once per call before
        /// the result is compressed with Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBinZip() {using (GBufferWriter bw = new GBufferWriter()) {SerializeBin(bw);return Utils.CompressData(bw.ToArray()); } }

        //For override
        //Exactly serialize
        public override void SerializeBin(GBufferWriter bw) {        
        // Fixed-order binary form: the type name, then every field in declaration order with no
        // field tags. DeserializeBin(GBufferReader) reads the same sequence by position after its
        // caller has consumed the name. Inserting, removing or reordering a write here therefore
        // makes earlier data unreadable, unless the same change is mirrored in the reader.
        bw.Write("clItemType");
        bw.Write(ID);
        // List encoding: -1 for a null list, otherwise the count followed by one entry per
        // element. An entry is -1 for null, -2 followed by the static id for a shared static
        // object, or otherwise the object's HashID, followed by its full body the first time this
        // writer sees that hash. Example: [static id 7, null, X, X] writes 4, -2, 7, -1, hash(X)
        // plus X's body, then hash(X) on its own.
        if(AbItems==null)bw.Write(-1); else{
        bw.Write(AbItems.Count);
        for(int i=0;i<AbItems.Count;i++){
        if (AbItems[i]==null) bw.Write(-1); else if(AbItems[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(AbItems[i].Static_ObjectID); }else{
        // HashID identifies the object inside this stream. The reader maps it back to the instance
        // it creates, so later occurrences resolve to that same instance.
        int hash = AbItems[i].HashID;
        bw.Write(hash);   
        // The hash is recorded before the child is serialized. A child that refers back to an
        // object already being written therefore emits only the hash instead of recursing again.
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);AbItems[i].SerializeBin(bw);   
        } } } }
        // Single references use the same entry encoding as list elements, without a count.
        if (Knowledge==null) bw.Write(-1); else if(Knowledge.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Knowledge.Static_ObjectID); }else{
        int hash = Knowledge.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Knowledge.SerializeBin(bw);   
        } }
        if (Rarity==null) bw.Write(-1); else if(Rarity.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Rarity.Static_ObjectID); }else{
        int hash = Rarity.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Rarity.SerializeBin(bw);   
        } }
        if(Groups==null)bw.Write(-1); else{
        bw.Write(Groups.Count);
        for(int i=0;i<Groups.Count;i++){
        if (Groups[i]==null) bw.Write(-1); else if(Groups[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Groups[i].Static_ObjectID); }else{
        int hash = Groups[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Groups[i].SerializeBin(bw);   
        } } } }
        if (Legal==null) bw.Write(-1); else if(Legal.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Legal.Static_ObjectID); }else{
        int hash = Legal.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Legal.SerializeBin(bw);   
        } }
        if(IngredientRarity==null)bw.Write(-1); else{
        bw.Write(IngredientRarity.Count);
        for(int i=0;i<IngredientRarity.Count;i++){
        if (IngredientRarity[i]==null) bw.Write(-1); else if(IngredientRarity[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(IngredientRarity[i].Static_ObjectID); }else{
        int hash = IngredientRarity[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);IngredientRarity[i].SerializeBin(bw);   
        } } } }
        if (Slot==null) bw.Write(-1); else if(Slot.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Slot.Static_ObjectID); }else{
        int hash = Slot.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Slot.SerializeBin(bw);   
        } }
        if(StableIngredientProps==null)bw.Write(-1); else{
        bw.Write(StableIngredientProps.Count);
        for(int i=0;i<StableIngredientProps.Count;i++){
        if (StableIngredientProps[i]==null) bw.Write(-1); else if(StableIngredientProps[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(StableIngredientProps[i].Static_ObjectID); }else{
        int hash = StableIngredientProps[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);StableIngredientProps[i].SerializeBin(bw);   
        } } } }
        // Plain values are written directly at this position with no marker, zero values included.
        bw.Write(StorageSpace);
        bw.Write(Price);
        bw.Write(Durability);
        bw.Write(SpoilChance);
        bw.Write(EnergyCost);
        if(Biomes==null)bw.Write(-1); else{
        bw.Write(Biomes.Count);
        for(int i=0;i<Biomes.Count;i++){
        if (Biomes[i]==null) bw.Write(-1); else if(Biomes[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Biomes[i].Static_ObjectID); }else{
        int hash = Biomes[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Biomes[i].SerializeBin(bw);   
        } } } }
        if(Locations==null)bw.Write(-1); else{
        bw.Write(Locations.Count);
        for(int i=0;i<Locations.Count;i++){
        if (Locations[i]==null) bw.Write(-1); else if(Locations[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Locations[i].Static_ObjectID); }else{
        int hash = Locations[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Locations[i].SerializeBin(bw);   
        } } } }
        // BiomeGen and LocationGen sit between Locations and FaceParts. Only this positional
        // format depends on that placement; the other formats find fields by key, FieldID or name.
        bw.Write(BiomeGen);
        bw.Write(LocationGen);
        if(FaceParts==null)bw.Write(-1); else{
        bw.Write(FaceParts.Count);
        for(int i=0;i<FaceParts.Count;i++){
        if (FaceParts[i]==null) bw.Write(-1); else if(FaceParts[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(FaceParts[i].Static_ObjectID); }else{
        int hash = FaceParts[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);FaceParts[i].SerializeBin(bw);   
        } } } }
        bw.Write(EffectParam1);
        bw.Write(EffectParam2);
        bw.Write(EffectParam3);
}

        //Safe serialize to Bin
        public override void SerializeToBinFileVersionSafe(string fileName) { byte[] data = SerializeBinVersionSafe();File.WriteAllBytes(fileName, data); }
        /// <summary>
        /// Writes the version-tolerant bytes compressed with Utils.CompressData.
        /// DeserializeFromBinFileVersionSafeZip is the matching reader.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName) { byte[] data = Utils.CompressData(SerializeBinVersionSafe()); File.WriteAllBytes(fileName, data); }

        //Serialize to Bin Memory
        public override byte[] SerializeBinVersionSafe() { using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw);return bw.ToArray(); } }
        /// <summary>
        /// Uses a fresh writer per call, like SerializeBinZip, then compresses the keyed stream.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip() { using (GBufferWriter bw = new GBufferWriter()) { SerializeBinVersionSafe(bw);return Utils.CompressData(bw.ToArray()); } }

        //For override
        //Version safe serialize
        public override void SerializeBinVersionSafe(GBufferWriter bw) {        
        // Version-tolerant binary form: the type name, the number of field blocks, then one block
        // per field. Each block holds two key strings, an end-position slot and the value. After
        // the value is written, the slot receives the position where the block ends, which lets
        // DeserializeFieldVersionSafe skip a block whose keys it does not know. Block order does
        // not matter to the reader here, unlike in SerializeBin.
        bw.Write("clItemType");
        // Must equal the number of blocks written below, which is 22. The reader loops exactly
        // this many times, so adding a field means raising this count, writing a block and
        // registering a reader in the static constructor.
        bw.Write((int)22);//Полей
        // The first key comes from Utils.GetHash over a pair of numbers, and the second from the
        // field's name and type text. The static constructor registers the same pair for this
        // field, so both strings must stay identical on both sides. The second key is the fallback
        // when the first is not found.
        bw.Write(Utils.GetHash(3567536618255688389L, 8L)); bw.Write(Utils.GetHash("ID", "long"));//present= Int64 ID
        // temp1 records where the end-position slot starts. The current position is written into
        // the slot for now and replaced once the value has been written.
        int temp1 = bw.Position;bw.Write(temp1);
        bw.Write(ID);
        // Back-patching: temp2 is the position after the value. The writer seeks to temp1, stores
        // temp2 there and returns to temp2 to continue. Example: with the slot starting at 40 and
        // the value ending at 60, 60 is stored at 40 and the next block begins at 60.
        int temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(1682656075673432178L, 4276729068579514985L)); bw.Write(Utils.GetHash("AbItems", "List<clAbilityItem>"));//present= List<clAbilityItem>AbItems
        temp1 = bw.Position;bw.Write(temp1);
        if(AbItems==null)bw.Write(-1); else{
        bw.Write(AbItems.Count);
        for(int i=0;i<AbItems.Count;i++){
        if (AbItems[i]==null) bw.Write(-1); else if(AbItems[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(AbItems[i].Static_ObjectID); }else{
        int hash = AbItems[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        // Nested objects are written in their own version-tolerant form, so each child carries its
        // own block count and keyed blocks. The matching field reader calls
        // DeserializeBinVersionSafe on them in turn.
        bw.AddToSaveObject(hash);AbItems[i].SerializeBinVersionSafe(bw);   
        } } } }
        // Closes the AbItems block by back-patching its end position. Every block below repeats
        // this open, write and patch pattern.
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(6918239668136731340L, 5206769749451363097L)); bw.Write(Utils.GetHash("Knowledge", "clKnowledgeType"));//present= clKnowledgeType Knowledge
        temp1 = bw.Position;bw.Write(temp1);
        if (Knowledge==null) bw.Write(-1); else if(Knowledge.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Knowledge.Static_ObjectID); }else{
        int hash = Knowledge.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Knowledge.SerializeBinVersionSafe(bw);   
        } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(3927949533628516919L, 8611596524963923615L)); bw.Write(Utils.GetHash("Rarity", "clRarity"));//present= clRarity Rarity
        temp1 = bw.Position;bw.Write(temp1);
        if (Rarity==null) bw.Write(-1); else if(Rarity.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Rarity.Static_ObjectID); }else{
        int hash = Rarity.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Rarity.SerializeBinVersionSafe(bw);   
        } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(6876495394723114435L, 6719989662309351103L)); bw.Write(Utils.GetHash("Groups", "List<clItemGroup>"));//present= List<clItemGroup>Groups
        temp1 = bw.Position;bw.Write(temp1);
        if(Groups==null)bw.Write(-1); else{
        bw.Write(Groups.Count);
        for(int i=0;i<Groups.Count;i++){
        if (Groups[i]==null) bw.Write(-1); else if(Groups[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Groups[i].Static_ObjectID); }else{
        int hash = Groups[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Groups[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(1567965853635503108L, 7314558975512659189L)); bw.Write(Utils.GetHash("Legal", "clItemLegal"));//present= clItemLegal Legal
        temp1 = bw.Position;bw.Write(temp1);
        if (Legal==null) bw.Write(-1); else if(Legal.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Legal.Static_ObjectID); }else{
        int hash = Legal.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Legal.SerializeBinVersionSafe(bw);   
        } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(541134004433194978L, 8611596524963923615L)); bw.Write(Utils.GetHash("IngredientRarity", "List<clRarity>"));//present= List<clRarity>IngredientRarity
        temp1 = bw.Position;bw.Write(temp1);
        if(IngredientRarity==null)bw.Write(-1); else{
        bw.Write(IngredientRarity.Count);
        for(int i=0;i<IngredientRarity.Count;i++){
        if (IngredientRarity[i]==null) bw.Write(-1); else if(IngredientRarity[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(IngredientRarity[i].Static_ObjectID); }else{
        int hash = IngredientRarity[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);IngredientRarity[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(531669471187095830L, 8530061676266133469L)); bw.Write(Utils.GetHash("Slot", "clEquipmentSlot"));//present= clEquipmentSlot Slot
        temp1 = bw.Position;bw.Write(temp1);
        if (Slot==null) bw.Write(-1); else if(Slot.Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Slot.Static_ObjectID); }else{
        int hash = Slot.HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Slot.SerializeBinVersionSafe(bw);   
        } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(6810156675442324736L, 991488818885751127L)); bw.Write(Utils.GetHash("StableIngredientProps", "List<clIngredientPropertyType>"));//present= List<clIngredientPropertyType>StableIngredientProps
        temp1 = bw.Position;bw.Write(temp1);
        if(StableIngredientProps==null)bw.Write(-1); else{
        bw.Write(StableIngredientProps.Count);
        for(int i=0;i<StableIngredientProps.Count;i++){
        if (StableIngredientProps[i]==null) bw.Write(-1); else if(StableIngredientProps[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(StableIngredientProps[i].Static_ObjectID); }else{
        int hash = StableIngredientProps[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);StableIngredientProps[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        // Value fields still get a full block with both keys and an end position, so a reader that
        // has no entry for the field can skip it.
        bw.Write(Utils.GetHash(7188447057010063437L, 10L)); bw.Write(Utils.GetHash("StorageSpace", "float"));//present= float StorageSpace
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(StorageSpace);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(180846037370885288L, 1L)); bw.Write(Utils.GetHash("Price", "int"));//present= int Price
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(Price);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(811359377067307169L, 1L)); bw.Write(Utils.GetHash("Durability", "int"));//present= int Durability
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(Durability);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(6882214408635466246L, 1L)); bw.Write(Utils.GetHash("SpoilChance", "int"));//present= int SpoilChance
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(SpoilChance);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(4279778539815389110L, 1L)); bw.Write(Utils.GetHash("EnergyCost", "int"));//present= int EnergyCost
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(EnergyCost);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(6269821322869500314L, 7963073074583192681L)); bw.Write(Utils.GetHash("Biomes", "List<clBiomeType>"));//present= List<clBiomeType>Biomes
        temp1 = bw.Position;bw.Write(temp1);
        if(Biomes==null)bw.Write(-1); else{
        bw.Write(Biomes.Count);
        for(int i=0;i<Biomes.Count;i++){
        if (Biomes[i]==null) bw.Write(-1); else if(Biomes[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Biomes[i].Static_ObjectID); }else{
        int hash = Biomes[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Biomes[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(8215376362005552531L, 7602695188719878047L)); bw.Write(Utils.GetHash("Locations", "List<clLocationType>"));//present= List<clLocationType>Locations
        temp1 = bw.Position;bw.Write(temp1);
        if(Locations==null)bw.Write(-1); else{
        bw.Write(Locations.Count);
        for(int i=0;i<Locations.Count;i++){
        if (Locations[i]==null) bw.Write(-1); else if(Locations[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(Locations[i].Static_ObjectID); }else{
        int hash = Locations[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);Locations[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(4864701669955257453L, 1L)); bw.Write(Utils.GetHash("BiomeGen", "int"));//present= int BiomeGen
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(BiomeGen);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(307058847418285549L, 1L)); bw.Write(Utils.GetHash("LocationGen", "int"));//present= int LocationGen
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(LocationGen);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(127016907092683931L, 7638995191707756206L)); bw.Write(Utils.GetHash("FaceParts", "List<clFacePart>"));//present= List<clFacePart>FaceParts
        temp1 = bw.Position;bw.Write(temp1);
        if(FaceParts==null)bw.Write(-1); else{
        bw.Write(FaceParts.Count);
        for(int i=0;i<FaceParts.Count;i++){
        if (FaceParts[i]==null) bw.Write(-1); else if(FaceParts[i].Static_ObjectID!= 0) {
        bw.Write(-2);bw.Write(FaceParts[i].Static_ObjectID); }else{
        int hash = FaceParts[i].HashID;
        bw.Write(hash);   
        if(!bw.ContainSavedObject(hash)) { 
        bw.AddToSaveObject(hash);FaceParts[i].SerializeBinVersionSafe(bw);   
        } } } }
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(5957454454971628709L, 1L)); bw.Write(Utils.GetHash("EffectParam1", "int"));//present= int EffectParam1
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(EffectParam1);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(2210459705224855127L, 1L)); bw.Write(Utils.GetHash("EffectParam2", "int"));//present= int EffectParam2
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(EffectParam2);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;
        bw.Write(Utils.GetHash(8623585643427069943L, 1L)); bw.Write(Utils.GetHash("EffectParam3", "int"));//present= int EffectParam3
        temp1 = bw.Position;bw.Write(temp1);
        bw.Write(EffectParam3);
        temp2 = bw.Position;bw.Position = temp1;bw.Write(temp2); bw.Position = temp2;}

        //Deserialize from Bin File
        public override void DeserializeFromBinFile(string fileName) {if (File.Exists(fileName)) {DeserializeBin(File.ReadAllBytes(fileName));}}
        /// <summary>
        /// Does nothing and reports nothing when the file does not exist. Otherwise the bytes are
        /// decompressed with Utils.DecompressData and parsed by DeserializeBin(byte[]).
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName) {if (File.Exists(fileName)) {DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName))); } }

        //Deserialize from Bin memory     
        public override void DeserializeBin(byte[] data) {using (GBufferReader br = new GBufferReader(data, 0)) {br.ReadString();DeserializeBin(br);}}
        /// <summary>
        /// Both byte[] entry points read and discard the leading type-name string without checking
        /// it. They then parse the fields into this existing object, overwriting every field.
        /// </summary>
        public override void DeserializeBinZip(byte[] data) {byte[] buff = Utils.DecompressData(data);using (GBufferReader br = new GBufferReader(buff, 0)) {br.ReadString();DeserializeBin(br);}}

        //From string
        public static clItemType DeserializeObject(byte[] data) { using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObject(br); } }

        //Convert
        public static clItemType DeserializeObject(GBufferReader br) {
        // Creates the instance through the parameterless constructor, so OnObjectCreated fires
        // before any field is loaded. The reader must already be past the type name;
        // DeserializeObject(byte[]) ensures this by reading the name first.
        clItemType Res = new clItemType();Res.DeserializeBin(br);
        return Res;}



        //For override
        //Exactly serialize
        public override void DeserializeBin(GBufferReader br) {
        // Reads the fields in exactly the order SerializeBin wrote them. hash and v hold the entry
        // marker: -1 for null, -2 for a static id, and any other value for a stream hash. vCount
        // is a list length, or -1 for a null list.
        int hash; 
        int vCount;
        int v;   
        ID=br.ReadInt64();
        vCount=br.ReadInt32();
        if(vCount==-1) AbItems = null; else{
        AbItems =new  List<clAbilityItem> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        // A static id that is 0 or not registered in ClassCreator.StaticObjects adds null. The
        // list therefore keeps the written length, and later indices stay aligned with the
        // writer's.
        if(v == -1) AbItems.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        // A hash this reader has already seen resolves to the instance created earlier, restoring
        // shared references. For a new hash, the next string is passed to ClassCreator.Create, and
        // the object is registered under the hash before its own fields are read, so references
        // back to it from inside its body resolve to it. This class's SerializeBin starts with its
        // type name, which is the string consumed here when a clItemType is a child.
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l_id]);else AbItems.Add(null);} else if(br.ContainReadObject(v)) AbItems.Add((clAbilityItem)br.GetReadObject(v)); else {
        clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
        // If Create yields null or an object of another type, o is null. Nothing is registered,
        // DeserializeBin is not called and null is added to the list.
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        AbItems.Add(o);
        }
        }
        }
        // Single references follow the same marker scheme as list entries, read once instead of
        // per element.
        hash = br.ReadInt32();
        if (hash == -1) Knowledge = null; else if(hash ==-2){
        long l_id= br.ReadInt64();if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Knowledge=(clKnowledgeType)ClassCreator.StaticObjects[l_id];else Knowledge=null;} else if(br.ContainReadObject(hash)) Knowledge = (clKnowledgeType)br.GetReadObject(hash); else {
        Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
        if(Knowledge != null) {
        br.AddToReadObject(hash, Knowledge);
        Knowledge.DeserializeBin(br);
        }
        }
        hash = br.ReadInt32();
        if (hash == -1) Rarity = null; else if(hash ==-2){
        long l_id= br.ReadInt64();if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Rarity=(clRarity)ClassCreator.StaticObjects[l_id];else Rarity=null;} else if(br.ContainReadObject(hash)) Rarity = (clRarity)br.GetReadObject(hash); else {
        Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
        if(Rarity != null) {
        br.AddToReadObject(hash, Rarity);
        Rarity.DeserializeBin(br);
        }
        }
        vCount=br.ReadInt32();
        if(vCount==-1) Groups = null; else{
        Groups =new  List<clItemGroup> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) Groups.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Groups.Add((clItemGroup)ClassCreator.StaticObjects[l_id]);else Groups.Add(null);} else if(br.ContainReadObject(v)) Groups.Add((clItemGroup)br.GetReadObject(v)); else {
        clItemGroup o = ClassCreator.Create(br.ReadString()) as clItemGroup;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        Groups.Add(o);
        }
        }
        }
        hash = br.ReadInt32();
        if (hash == -1) Legal = null; else if(hash ==-2){
        long l_id= br.ReadInt64();if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Legal=(clItemLegal)ClassCreator.StaticObjects[l_id];else Legal=null;} else if(br.ContainReadObject(hash)) Legal = (clItemLegal)br.GetReadObject(hash); else {
        Legal = ClassCreator.Create(br.ReadString()) as clItemLegal;
        if(Legal != null) {
        br.AddToReadObject(hash, Legal);
        Legal.DeserializeBin(br);
        }
        }
        vCount=br.ReadInt32();
        if(vCount==-1) IngredientRarity = null; else{
        IngredientRarity =new  List<clRarity> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) IngredientRarity.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))IngredientRarity.Add((clRarity)ClassCreator.StaticObjects[l_id]);else IngredientRarity.Add(null);} else if(br.ContainReadObject(v)) IngredientRarity.Add((clRarity)br.GetReadObject(v)); else {
        clRarity o = ClassCreator.Create(br.ReadString()) as clRarity;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        IngredientRarity.Add(o);
        }
        }
        }
        hash = br.ReadInt32();
        if (hash == -1) Slot = null; else if(hash ==-2){
        long l_id= br.ReadInt64();if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Slot=(clEquipmentSlot)ClassCreator.StaticObjects[l_id];else Slot=null;} else if(br.ContainReadObject(hash)) Slot = (clEquipmentSlot)br.GetReadObject(hash); else {
        Slot = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
        if(Slot != null) {
        br.AddToReadObject(hash, Slot);
        Slot.DeserializeBin(br);
        }
        }
        vCount=br.ReadInt32();
        if(vCount==-1) StableIngredientProps = null; else{
        StableIngredientProps =new  List<clIngredientPropertyType> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) StableIngredientProps.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))StableIngredientProps.Add((clIngredientPropertyType)ClassCreator.StaticObjects[l_id]);else StableIngredientProps.Add(null);} else if(br.ContainReadObject(v)) StableIngredientProps.Add((clIngredientPropertyType)br.GetReadObject(v)); else {
        clIngredientPropertyType o = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        StableIngredientProps.Add(o);
        }
        }
        }
        // Value fields are read in the order SerializeBin wrote them, with no markers between
        // them.
        StorageSpace=br.ReadFloat();
        Price=br.ReadInt32();
        Durability=br.ReadInt32();
        SpoilChance=br.ReadInt32();
        EnergyCost=br.ReadInt32();
        vCount=br.ReadInt32();
        if(vCount==-1) Biomes = null; else{
        Biomes =new  List<clBiomeType> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) Biomes.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Biomes.Add((clBiomeType)ClassCreator.StaticObjects[l_id]);else Biomes.Add(null);} else if(br.ContainReadObject(v)) Biomes.Add((clBiomeType)br.GetReadObject(v)); else {
        clBiomeType o = ClassCreator.Create(br.ReadString()) as clBiomeType;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        Biomes.Add(o);
        }
        }
        }
        vCount=br.ReadInt32();
        if(vCount==-1) Locations = null; else{
        Locations =new  List<clLocationType> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) Locations.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))Locations.Add((clLocationType)ClassCreator.StaticObjects[l_id]);else Locations.Add(null);} else if(br.ContainReadObject(v)) Locations.Add((clLocationType)br.GetReadObject(v)); else {
        clLocationType o = ClassCreator.Create(br.ReadString()) as clLocationType;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        Locations.Add(o);
        }
        }
        }
        BiomeGen=br.ReadInt32();
        LocationGen=br.ReadInt32();
        vCount=br.ReadInt32();
        if(vCount==-1) FaceParts = null; else{
        FaceParts =new  List<clFacePart> ();
        for(int i = 0; i<vCount;i++) { 
        v = br.ReadInt32();
        if(v == -1) FaceParts.Add(null); else if(v==-2){
        long l_id= br.ReadInt64();
        if (l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))FaceParts.Add((clFacePart)ClassCreator.StaticObjects[l_id]);else FaceParts.Add(null);} else if(br.ContainReadObject(v)) FaceParts.Add((clFacePart)br.GetReadObject(v)); else {
        clFacePart o = ClassCreator.Create(br.ReadString()) as clFacePart;
        if(o != null) {
        br.AddToReadObject(v, o);
        o.DeserializeBin(br);
        }
        FaceParts.Add(o);
        }
        }
        }
        EffectParam1=br.ReadInt32();
        EffectParam2=br.ReadInt32();
        EffectParam3=br.ReadInt32();
}


        /// <summary>
        /// Shared signature of the field readers: read one field's value from the stream into obj.
        /// </summary>
        private delegate void DReadclItemTypeField(GBufferReader br, clItemType obj);
        /// <summary>
        /// Maps a key string to its field reader for DeserializeFieldVersionSafe. The static
        /// constructor fills it once, before any instance exists, and all instances share it.
        /// </summary>
        private static Dictionary<string,DReadclItemTypeField>ReadField=new Dictionary<string,DReadclItemTypeField>();
        /// <summary>
        /// Registers each reader twice, under the numeric-based key and under the name-and-type
        /// key, using one chained assignment per field. Both keys must match the strings
        /// SerializeBinVersionSafe writes for the same field.
        /// </summary>
        static clItemType(){
        // ID has no reference handling; the reader simply overwrites the long.
        ReadField[Utils.GetHash(3567536618255688389L, 8L)]=ReadField[Utils.GetHash("ID", "long")]=(br, obj)=>{obj.ID=br.ReadInt64();};
        // List readers mirror the list encoding of SerializeBinVersionSafe. A count of -1 gives a
        // null list; each entry is -1 for null, -2 with a static id, a hash seen before, or a new
        // hash followed by a type name and that object's keyed body. The field always receives a
        // new list rather than being merged with the existing one.
        ReadField[Utils.GetHash(1682656075673432178L, 4276729068579514985L)]=ReadField[Utils.GetHash("AbItems", "List<clAbilityItem>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.AbItems = null; else{
        obj.AbItems =new List<clAbilityItem>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.AbItems.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.AbItems.Add((clAbilityItem)ClassCreator.StaticObjects[l_id]); else obj.AbItems.Add(null); }else if(br.ContainReadObject(hash)) obj.AbItems.Add((clAbilityItem)br.GetReadObject(hash)); else {
               clAbilityItem o = ClassCreator.Create(br.ReadString()) as clAbilityItem;
        if(o != null) {
        br.AddToReadObject(hash, o);
        // The bool result is not checked. A child that fails part-way still ends up in the list
        // with whatever fields it managed to read.
        o.DeserializeBinVersionSafe(br);
        }
        obj.AbItems.Add(o); }}}
    };
        // Single-reference readers follow the same scheme without a count, and replace the field
        // outright.
        ReadField[Utils.GetHash(6918239668136731340L, 5206769749451363097L)]=ReadField[Utils.GetHash("Knowledge", "clKnowledgeType")]=(br, obj)=>{
        int hash = 0;
        hash = br.ReadInt32();
        if (hash == -1) obj.Knowledge = null; else if(hash == -2) {
            long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[l_id]; else  obj.Knowledge = null; }else if(br.ContainReadObject(hash)) obj.Knowledge = (clKnowledgeType)br.GetReadObject(hash); else {
        obj.Knowledge = ClassCreator.Create(br.ReadString()) as clKnowledgeType;
        if(obj.Knowledge != null) {
        br.AddToReadObject(hash, obj.Knowledge);
        obj.Knowledge.DeserializeBinVersionSafe(br);
        }
        }
    };
        ReadField[Utils.GetHash(3927949533628516919L, 8611596524963923615L)]=ReadField[Utils.GetHash("Rarity", "clRarity")]=(br, obj)=>{
        int hash = 0;
        hash = br.ReadInt32();
        if (hash == -1) obj.Rarity = null; else if(hash == -2) {
            long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Rarity = (clRarity)ClassCreator.StaticObjects[l_id]; else  obj.Rarity = null; }else if(br.ContainReadObject(hash)) obj.Rarity = (clRarity)br.GetReadObject(hash); else {
        obj.Rarity = ClassCreator.Create(br.ReadString()) as clRarity;
        if(obj.Rarity != null) {
        br.AddToReadObject(hash, obj.Rarity);
        obj.Rarity.DeserializeBinVersionSafe(br);
        }
        }
    };
        ReadField[Utils.GetHash(6876495394723114435L, 6719989662309351103L)]=ReadField[Utils.GetHash("Groups", "List<clItemGroup>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.Groups = null; else{
        obj.Groups =new List<clItemGroup>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.Groups.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Groups.Add((clItemGroup)ClassCreator.StaticObjects[l_id]); else obj.Groups.Add(null); }else if(br.ContainReadObject(hash)) obj.Groups.Add((clItemGroup)br.GetReadObject(hash)); else {
               clItemGroup o = ClassCreator.Create(br.ReadString()) as clItemGroup;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.Groups.Add(o); }}}
    };
        ReadField[Utils.GetHash(1567965853635503108L, 7314558975512659189L)]=ReadField[Utils.GetHash("Legal", "clItemLegal")]=(br, obj)=>{
        int hash = 0;
        hash = br.ReadInt32();
        if (hash == -1) obj.Legal = null; else if(hash == -2) {
            long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Legal = (clItemLegal)ClassCreator.StaticObjects[l_id]; else  obj.Legal = null; }else if(br.ContainReadObject(hash)) obj.Legal = (clItemLegal)br.GetReadObject(hash); else {
        obj.Legal = ClassCreator.Create(br.ReadString()) as clItemLegal;
        if(obj.Legal != null) {
        br.AddToReadObject(hash, obj.Legal);
        obj.Legal.DeserializeBinVersionSafe(br);
        }
        }
    };
        ReadField[Utils.GetHash(541134004433194978L, 8611596524963923615L)]=ReadField[Utils.GetHash("IngredientRarity", "List<clRarity>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.IngredientRarity = null; else{
        obj.IngredientRarity =new List<clRarity>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.IngredientRarity.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.IngredientRarity.Add((clRarity)ClassCreator.StaticObjects[l_id]); else obj.IngredientRarity.Add(null); }else if(br.ContainReadObject(hash)) obj.IngredientRarity.Add((clRarity)br.GetReadObject(hash)); else {
               clRarity o = ClassCreator.Create(br.ReadString()) as clRarity;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.IngredientRarity.Add(o); }}}
    };
        ReadField[Utils.GetHash(531669471187095830L, 8530061676266133469L)]=ReadField[Utils.GetHash("Slot", "clEquipmentSlot")]=(br, obj)=>{
        int hash = 0;
        hash = br.ReadInt32();
        if (hash == -1) obj.Slot = null; else if(hash == -2) {
            long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Slot = (clEquipmentSlot)ClassCreator.StaticObjects[l_id]; else  obj.Slot = null; }else if(br.ContainReadObject(hash)) obj.Slot = (clEquipmentSlot)br.GetReadObject(hash); else {
        obj.Slot = ClassCreator.Create(br.ReadString()) as clEquipmentSlot;
        if(obj.Slot != null) {
        br.AddToReadObject(hash, obj.Slot);
        obj.Slot.DeserializeBinVersionSafe(br);
        }
        }
    };
        ReadField[Utils.GetHash(6810156675442324736L, 991488818885751127L)]=ReadField[Utils.GetHash("StableIngredientProps", "List<clIngredientPropertyType>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.StableIngredientProps = null; else{
        obj.StableIngredientProps =new List<clIngredientPropertyType>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.StableIngredientProps.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.StableIngredientProps.Add((clIngredientPropertyType)ClassCreator.StaticObjects[l_id]); else obj.StableIngredientProps.Add(null); }else if(br.ContainReadObject(hash)) obj.StableIngredientProps.Add((clIngredientPropertyType)br.GetReadObject(hash)); else {
               clIngredientPropertyType o = ClassCreator.Create(br.ReadString()) as clIngredientPropertyType;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.StableIngredientProps.Add(o); }}}
    };
        // Value readers assign the read value directly, with no check beyond the key lookup. The
        // second key includes the type text, so a field whose type changed gets a different
        // name-and-type key.
        ReadField[Utils.GetHash(7188447057010063437L, 10L)]=ReadField[Utils.GetHash("StorageSpace", "float")]=(br, obj)=>{obj.StorageSpace=br.ReadFloat();};
        ReadField[Utils.GetHash(180846037370885288L, 1L)]=ReadField[Utils.GetHash("Price", "int")]=(br, obj)=>{obj.Price=br.ReadInt32();};
        ReadField[Utils.GetHash(811359377067307169L, 1L)]=ReadField[Utils.GetHash("Durability", "int")]=(br, obj)=>{obj.Durability=br.ReadInt32();};
        ReadField[Utils.GetHash(6882214408635466246L, 1L)]=ReadField[Utils.GetHash("SpoilChance", "int")]=(br, obj)=>{obj.SpoilChance=br.ReadInt32();};
        ReadField[Utils.GetHash(4279778539815389110L, 1L)]=ReadField[Utils.GetHash("EnergyCost", "int")]=(br, obj)=>{obj.EnergyCost=br.ReadInt32();};
        ReadField[Utils.GetHash(6269821322869500314L, 7963073074583192681L)]=ReadField[Utils.GetHash("Biomes", "List<clBiomeType>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.Biomes = null; else{
        obj.Biomes =new List<clBiomeType>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.Biomes.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Biomes.Add((clBiomeType)ClassCreator.StaticObjects[l_id]); else obj.Biomes.Add(null); }else if(br.ContainReadObject(hash)) obj.Biomes.Add((clBiomeType)br.GetReadObject(hash)); else {
               clBiomeType o = ClassCreator.Create(br.ReadString()) as clBiomeType;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.Biomes.Add(o); }}}
    };
        ReadField[Utils.GetHash(8215376362005552531L, 7602695188719878047L)]=ReadField[Utils.GetHash("Locations", "List<clLocationType>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.Locations = null; else{
        obj.Locations =new List<clLocationType>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.Locations.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.Locations.Add((clLocationType)ClassCreator.StaticObjects[l_id]); else obj.Locations.Add(null); }else if(br.ContainReadObject(hash)) obj.Locations.Add((clLocationType)br.GetReadObject(hash)); else {
               clLocationType o = ClassCreator.Create(br.ReadString()) as clLocationType;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.Locations.Add(o); }}}
    };
        ReadField[Utils.GetHash(4864701669955257453L, 1L)]=ReadField[Utils.GetHash("BiomeGen", "int")]=(br, obj)=>{obj.BiomeGen=br.ReadInt32();};
        ReadField[Utils.GetHash(307058847418285549L, 1L)]=ReadField[Utils.GetHash("LocationGen", "int")]=(br, obj)=>{obj.LocationGen=br.ReadInt32();};
        ReadField[Utils.GetHash(127016907092683931L, 7638995191707756206L)]=ReadField[Utils.GetHash("FaceParts", "List<clFacePart>")]=(br, obj)=>{
        int hash = 0;
        int vCount = 0;
        vCount = br.ReadInt32();
        if(vCount == -1) obj.FaceParts = null; else{
        obj.FaceParts =new List<clFacePart>();
        for(int i=0;i<vCount;i++){
               hash = br.ReadInt32();
        if (hash == -1) obj.FaceParts.Add(null); else if(hash == -2) {  
        long l_id = br.ReadInt64();
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id)) obj.FaceParts.Add((clFacePart)ClassCreator.StaticObjects[l_id]); else obj.FaceParts.Add(null); }else if(br.ContainReadObject(hash)) obj.FaceParts.Add((clFacePart)br.GetReadObject(hash)); else {
               clFacePart o = ClassCreator.Create(br.ReadString()) as clFacePart;
        if(o != null) {
        br.AddToReadObject(hash, o);
        o.DeserializeBinVersionSafe(br);
        }
        obj.FaceParts.Add(o); }}}
    };
        ReadField[Utils.GetHash(5957454454971628709L, 1L)]=ReadField[Utils.GetHash("EffectParam1", "int")]=(br, obj)=>{obj.EffectParam1=br.ReadInt32();};
        ReadField[Utils.GetHash(2210459705224855127L, 1L)]=ReadField[Utils.GetHash("EffectParam2", "int")]=(br, obj)=>{obj.EffectParam2=br.ReadInt32();};
        ReadField[Utils.GetHash(8623585643427069943L, 1L)]=ReadField[Utils.GetHash("EffectParam3", "int")]=(br, obj)=>{obj.EffectParam3=br.ReadInt32();};
}
        /// <summary>
        /// Reads the block count, then that many field blocks. Any exception stops the loop, is
        /// logged through Error.AddError and makes the method return false. Fields read before the
        /// failure keep their new values, and the rest keep their old ones. The reader must already
        /// be past the type name, which the byte[] overloads and the parent's field readers see to.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br) {
        bool Res = true;
        try {
        int l=br.ReadInt32();// Поля
        for(int i=0; i<l;i++){
        DeserializeFieldVersionSafe(br);
        }
        } 
        catch (Exception ex) {
        Res=false;
        Error.AddError(ex.Message, ""); }
        return Res;
        }
        /// <summary>
        /// Handles one block. Both keys and the stored end position are read first. The
        /// numeric-based key is tried first, then the name-and-type key, and each miss adds an
        /// Error entry. When neither key is known, Position jumps to the stored end so the next
        /// block starts in the right place; a block for a field this class does not define is
        /// skipped whole this way. When a reader is found, the stored end is not used, so that
        /// reader has to consume exactly the bytes written for its value.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br) { 
        string hash = br.ReadString();
        string hashName = br.ReadString();
        int temp1 = br.ReadInt32();
        if(ReadField.ContainsKey(hash)) ReadField[hash].Invoke(br, this); else {
        Error.AddError("DeserializeBinVersionSafe: HashID clItemType."+hashName+" not found. Try load by hashName...", "");
        if(ReadField.ContainsKey(hashName)) ReadField[hashName].Invoke(br, this); else {
        Error.AddError("DeserializeBinVersionSafe: HashName clItemType."+hashName+" not found. Goto next field.", "");
        br.Position = temp1; }
        } 
        }
        //From file
        public override void DeserializeFromBinFileVersionSafeZip(string fileName) {if (System.IO.File.Exists(fileName)) {DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName))); } }
        /// <summary>
        /// Does nothing when the file is missing. Otherwise DeserializeBinVersionSafe(byte[]) skips
        /// the type name, reads the blocks and drops the bool result.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName) {if (System.IO.File.Exists(fileName)) {DeserializeBinVersionSafe(File.ReadAllBytes(fileName));}}

        //From stream     
        public override void DeserializeBinVersionSafe(byte[] data) { using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); } }
        /// <summary>
        /// Decompresses with Utils.DecompressData, then reads the same way as
        /// DeserializeBinVersionSafe(byte[]).
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data) { byte[] buff = Utils.DecompressData(data);using (GBufferReader br = new GBufferReader(buff, 0)) { br.ReadString(); DeserializeBinVersionSafe(br); } }



        //From string
        public static clItemType DeserializeObjectVersionSafe(byte[] data) { using (GBufferReader br = new GBufferReader(data, 0)) { br.ReadString(); return DeserializeObjectVersionSafe(br); } }

        //Convert
        public static clItemType DeserializeObjectVersionSafe(GBufferReader br) {
        // The bool result is dropped, so the object is returned with whatever fields were read.
        // OnObjectCreated has already fired through the parameterless constructor.
        clItemType Res = new clItemType();Res.DeserializeBinVersionSafe(br);
        return Res;}




        /// <summary>
        /// Adds to the ProgressCalc maximum along the structure Save writes, walking fields in
        /// Save's order under the same conditions. It counts one unit for the object itself and one
        /// per non-zero value field. A non-null list counts one for the list record, one for its
        /// count, one per null, static or repeated entry, the nested total for each new object, and
        /// one for the list's end. Objects are de-duplicated through pc.ObjSet by GetHashCode, a
        /// set separate from the one Save uses.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc) {// Calc Max Size
        pc.MaxValue++;
        if(ID!= 0) pc.IncMax(1);
        if(AbItems!=null) { 
        // Example: a list holding a static entry, a null and one new object X adds two units up
        // front, one each for the static entry and the null, X's own total, then one unit after
        // the loop.
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<AbItems.Count;i++){
        if(AbItems[i]!= null){
        // Static references are recognised by the type-specific id field, here
        // clAbilityItem_ObjectID, which is the same test Save uses, and each counts as one unit.
        if(AbItems[i].clAbilityItem_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        // The first time an object's hash code appears, it is recorded and walked recursively.
        // Later appearances count one unit, matching the hash reference Save writes for them.
        if(!pc.ObjSet.Contains(AbItems[i].GetHashCode())){
        pc.ObjSet.Add(AbItems[i].GetHashCode());
        AbItems[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(Knowledge!=null) {
        if(Knowledge.clKnowledgeType_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Knowledge.GetHashCode())){
        pc.ObjSet.Add(Knowledge.GetHashCode());
        Knowledge .CalcMaxSize(pc);} else pc.IncMax(1);
        }}
        if(Rarity!=null) {
        if(Rarity.clRarity_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Rarity.GetHashCode())){
        pc.ObjSet.Add(Rarity.GetHashCode());
        Rarity .CalcMaxSize(pc);} else pc.IncMax(1);
        }}
        if(Groups!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<Groups.Count;i++){
        if(Groups[i]!= null){
        if(Groups[i].clItemGroup_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Groups[i].GetHashCode())){
        pc.ObjSet.Add(Groups[i].GetHashCode());
        Groups[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(Legal!=null) {
        if(Legal.clItemLegal_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Legal.GetHashCode())){
        pc.ObjSet.Add(Legal.GetHashCode());
        Legal .CalcMaxSize(pc);} else pc.IncMax(1);
        }}
        if(IngredientRarity!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<IngredientRarity.Count;i++){
        if(IngredientRarity[i]!= null){
        if(IngredientRarity[i].clRarity_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(IngredientRarity[i].GetHashCode())){
        pc.ObjSet.Add(IngredientRarity[i].GetHashCode());
        IngredientRarity[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(Slot!=null) {
        if(Slot.clEquipmentSlot_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Slot.GetHashCode())){
        pc.ObjSet.Add(Slot.GetHashCode());
        Slot .CalcMaxSize(pc);} else pc.IncMax(1);
        }}
        if(StableIngredientProps!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<StableIngredientProps.Count;i++){
        if(StableIngredientProps[i]!= null){
        if(StableIngredientProps[i].clIngredientPropertyType_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(StableIngredientProps[i].GetHashCode())){
        pc.ObjSet.Add(StableIngredientProps[i].GetHashCode());
        StableIngredientProps[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        // Counted only when non-zero, since Save omits zero values.
        if(StorageSpace!=0) pc.IncMax(1);
        if(Price!= 0) pc.IncMax(1);
        if(Durability!= 0) pc.IncMax(1);
        if(SpoilChance!= 0) pc.IncMax(1);
        if(EnergyCost!= 0) pc.IncMax(1);
        if(Biomes!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<Biomes.Count;i++){
        if(Biomes[i]!= null){
        if(Biomes[i].clBiomeType_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Biomes[i].GetHashCode())){
        pc.ObjSet.Add(Biomes[i].GetHashCode());
        Biomes[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(Locations!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<Locations.Count;i++){
        if(Locations[i]!= null){
        if(Locations[i].clLocationType_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(Locations[i].GetHashCode())){
        pc.ObjSet.Add(Locations[i].GetHashCode());
        Locations[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(BiomeGen!= 0) pc.IncMax(1);
        if(LocationGen!= 0) pc.IncMax(1);
        if(FaceParts!=null) { 
        pc.IncMax(1);
        pc.IncMax(1);// Количество
        for(int i =0; i<FaceParts.Count;i++){
        if(FaceParts[i]!= null){
        if(FaceParts[i].clFacePart_ObjectID!= 0) {
        pc.IncMax(1);
        } else {
        if(!pc.ObjSet.Contains(FaceParts[i].GetHashCode())){
        pc.ObjSet.Add(FaceParts[i].GetHashCode());
        FaceParts[i] .CalcMaxSize(pc);} else pc.IncMax(1);
        }} else pc.IncMax(1); }
        pc.IncMax(1); } 
        if(EffectParam1!= 0) pc.IncMax(1);
        if(EffectParam2!= 0) pc.IncMax(1);
        if(EffectParam3!= 0) pc.IncMax(1);
        pc.MaxValue++;//нужно для десериализации ссылки в конце  
        }

        //Save CLS - fast load and save text file format_private
        public override void Save(string fileName,ProgressCalc prg=null) {
        // Computes the progress maximum only when a ProgressCalc is supplied. The records are
        // collected in a FileStringSaver, and fs.ToArray() is written to fileName in one call. The
        // root record gets the name clItemType, the class id string and this object's hash code as
        // an unsigned decimal string.
        if(prg!=null) CalcMaxSize(prg); byte[] Bytes = null;
        using(FileStringSaver fs= new FileStringSaver(prg)){
        Save(fs,"clItemType","138232FE1FEE1D1F",""+(uint)GetHashCode(),"");Bytes=fs.ToArray();}
        System.IO.File.WriteAllBytes(fileName, Bytes); }
        /// <summary>
        /// Writes the same records as Save, but the FileStringSaver is constructed with the file
        /// name and writes there itself.
        /// </summary>
        public override void SaveStr(string fileName,ProgressCalc prg=null) {
        if(prg!=null) CalcMaxSize(prg);
        using(FileStringSaver fs= new FileStringSaver(fileName,prg)){
        Save(fs,"clItemType","138232FE1FEE1D1F",""+(uint)GetHashCode(),"");} }
        /// <summary>
        /// Record stream read by Load. An 'O' record opens an object or list, 'P' records carry
        /// values or references, and an 'E' record closes what was opened. Each field record
        /// carries a FieldID string that Load switches on. Zero value fields and null references
        /// are not written at all, so loading into an existing object leaves those fields as they
        /// were.
        /// </summary>
        public override void Save(FileStringSaver fs,string objName,string objID,string objHash,string key="") {
        // With an empty objID, as for list elements, the opening record has no FieldID or ClassID.
        // The enclosing list loop in Load reads such a record by its position instead.
        if(objID!="")fs.Write(new FSItem('O'){Name=objName,FieldType="Class",ClassID="138232FE1FEE1D1F",FieldID=objID,KeyValue=key,Hash=objHash});
        else fs.Write(new FSItem('O'){Name=objName,KeyValue=key,Hash=objHash});
        // Written only when ID is non-zero.
        if(ID!= 0) fs.Write(new FSItem('P'){Name="ID",FieldType="Long",FieldID="31826FA7165422C5",Value=""+ID});
        if(AbItems!=null) {
        // A list is an 'O' record with ListType List, then a Count record, then one record or
        // nested object per element, then an 'E' record repeating the list's FieldID, which Load
        // uses to find the list's end. A null element becomes a 'P' record with Value null.
        fs.Write(new FSItem('O'){Name="AbItems",FieldID="1759FEC925AAF072",ListType="List",FieldType="Class",ClassID="3B59FE6DC544EA69",Hash=""+(uint)AbItems.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+AbItems.Count});// Количество
        for(int i =0; i<AbItems.Count;i++){
        if(AbItems[i]!= null){
        // Static entries are written as a reference holding the type-specific static id, which
        // Load looks up in ClassCreator.StaticObjects.
        if(AbItems[i].clAbilityItem_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="AbItems["+i+"]", StaticID=""+AbItems[i].clAbilityItem_ObjectID});
        }else {
        // The hash is added to fs.ObjSet before the child is saved, so a child that refers back
        // here writes a hash reference instead of recursing. Later occurrences become 'P' records
        // holding only the hash, which Load resolves through the loader's object table.
        if(!fs.ObjSet.Contains(AbItems[i].GetHashCode())){
        fs.ObjSet.Add(AbItems[i].GetHashCode());
        AbItems[i] .Save(fs,"AbItems["+i+"]" ,"",""+(uint)AbItems[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="AbItems["+i+"]",Hash=""+(uint)AbItems[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="AbItems["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="AbItems",FieldID="1759FEC925AAF072"});} 
        if(Knowledge!=null) {
        if(Knowledge.clKnowledgeType_ObjectID!= 0) {
        // Single static references carry ClassID and FieldID, so Load's case for this FieldID
        // passes its type check.
        fs.Write(new FSItem('P'){Name="Knowledge",ClassID="484229801F4C5319",FieldType="Class",FieldID="60028652E24E62CC",StaticID = "" + Knowledge.clKnowledgeType_ObjectID});
        } else {
        if(!fs.ObjSet.Contains(Knowledge.GetHashCode())){
        fs.ObjSet.Add(Knowledge.GetHashCode());
        // A new referenced object is saved under the field's FieldID. Load's case for that FieldID
        // therefore receives the object's opening 'O' record and loads the body recursively.
        Knowledge .Save(fs,"Knowledge","60028652E24E62CC",""+(uint)Knowledge.GetHashCode());} else fs.Write(new FSItem('P'){Name="Knowledge",Hash=""+(uint)Knowledge.GetHashCode(),ClassID="484229801F4C5319",FieldType="Class",FieldID="60028652E24E62CC"});
        }}
        if(Rarity!=null) {
        if(Rarity.clRarity_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Rarity",ClassID="77828969CB76869F",FieldType="Class",FieldID="3682E14A2796CA37",StaticID = "" + Rarity.clRarity_ObjectID});
        } else {
        if(!fs.ObjSet.Contains(Rarity.GetHashCode())){
        fs.ObjSet.Add(Rarity.GetHashCode());
        Rarity .Save(fs,"Rarity","3682E14A2796CA37",""+(uint)Rarity.GetHashCode());} else fs.Write(new FSItem('P'){Name="Rarity",Hash=""+(uint)Rarity.GetHashCode(),ClassID="77828969CB76869F",FieldType="Class",FieldID="3682E14A2796CA37"});
        }}
        if(Groups!=null) {
        fs.Write(new FSItem('O'){Name="Groups",FieldID="5F6E3820D614ADC3",ListType="List",FieldType="Class",ClassID="5D4232FE6C3EFEBF",Hash=""+(uint)Groups.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+Groups.Count});// Количество
        for(int i =0; i<Groups.Count;i++){
        if(Groups[i]!= null){
        if(Groups[i].clItemGroup_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Groups["+i+"]", StaticID=""+Groups[i].clItemGroup_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(Groups[i].GetHashCode())){
        fs.ObjSet.Add(Groups[i].GetHashCode());
        Groups[i] .Save(fs,"Groups["+i+"]" ,"",""+(uint)Groups[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="Groups["+i+"]",Hash=""+(uint)Groups[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="Groups["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="Groups",FieldID="5F6E3820D614ADC3"});} 
        if(Legal!=null) {
        if(Legal.clItemLegal_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Legal",ClassID="658288A25013C4F5",FieldType="Class",FieldID="15C288A2EDE2E404",StaticID = "" + Legal.clItemLegal_ObjectID});
        } else {
        if(!fs.ObjSet.Contains(Legal.GetHashCode())){
        fs.ObjSet.Add(Legal.GetHashCode());
        Legal .Save(fs,"Legal","15C288A2EDE2E404",""+(uint)Legal.GetHashCode());} else fs.Write(new FSItem('P'){Name="Legal",Hash=""+(uint)Legal.GetHashCode(),ClassID="658288A25013C4F5",FieldType="Class",FieldID="15C288A2EDE2E404"});
        }}
        if(IngredientRarity!=null) {
        fs.Write(new FSItem('O'){Name="IngredientRarity",FieldID="07827E828E200FE2",ListType="List",FieldType="Class",ClassID="77828969CB76869F",Hash=""+(uint)IngredientRarity.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+IngredientRarity.Count});// Количество
        for(int i =0; i<IngredientRarity.Count;i++){
        if(IngredientRarity[i]!= null){
        if(IngredientRarity[i].clRarity_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="IngredientRarity["+i+"]", StaticID=""+IngredientRarity[i].clRarity_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(IngredientRarity[i].GetHashCode())){
        fs.ObjSet.Add(IngredientRarity[i].GetHashCode());
        IngredientRarity[i] .Save(fs,"IngredientRarity["+i+"]" ,"",""+(uint)IngredientRarity[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="IngredientRarity["+i+"]",Hash=""+(uint)IngredientRarity[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="IngredientRarity["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="IngredientRarity",FieldID="07827E828E200FE2"});} 
        if(Slot!=null) {
        if(Slot.clEquipmentSlot_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Slot",ClassID="7660DDE67E0417DD",FieldType="Class",FieldID="0760DE913006D116",StaticID = "" + Slot.clEquipmentSlot_ObjectID});
        } else {
        if(!fs.ObjSet.Contains(Slot.GetHashCode())){
        fs.ObjSet.Add(Slot.GetHashCode());
        Slot .Save(fs,"Slot","0760DE913006D116",""+(uint)Slot.GetHashCode());} else fs.Write(new FSItem('P'){Name="Slot",Hash=""+(uint)Slot.GetHashCode(),ClassID="7660DDE67E0417DD",FieldType="Class",FieldID="0760DE913006D116"});
        }}
        if(StableIngredientProps!=null) {
        fs.Write(new FSItem('O'){Name="StableIngredientProps",FieldID="5E82896A207EB500",ListType="List",FieldType="Class",ClassID="0DC279D3E074F157",Hash=""+(uint)StableIngredientProps.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+StableIngredientProps.Count});// Количество
        for(int i =0; i<StableIngredientProps.Count;i++){
        if(StableIngredientProps[i]!= null){
        if(StableIngredientProps[i].clIngredientPropertyType_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="StableIngredientProps["+i+"]", StaticID=""+StableIngredientProps[i].clIngredientPropertyType_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(StableIngredientProps[i].GetHashCode())){
        fs.ObjSet.Add(StableIngredientProps[i].GetHashCode());
        StableIngredientProps[i] .Save(fs,"StableIngredientProps["+i+"]" ,"",""+(uint)StableIngredientProps[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="StableIngredientProps["+i+"]",Hash=""+(uint)StableIngredientProps[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="StableIngredientProps["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="StableIngredientProps",FieldID="5E82896A207EB500"});} 
        // Value fields are written only when non-zero, as text produced by string concatenation.
        if(StorageSpace!=0) fs.Write(new FSItem('P'){Name="StorageSpace",FieldType="Float",FieldID="63C27E8327C9784D",Value=""+StorageSpace});
        if(Price!= 0) fs.Write(new FSItem('P'){Name="Price",FieldType="Int",FieldID="02827E83488754A8",Value=""+Price});
        if(Durability!= 0) fs.Write(new FSItem('P'){Name="Durability",FieldType="Int",FieldID="0B42870DFF4770A1",Value=""+Durability});
        if(SpoilChance!= 0) fs.Write(new FSItem('P'){Name="SpoilChance",FieldType="Int",FieldID="5F82898A86CAC206",Value=""+SpoilChance});
        if(EnergyCost!= 0) fs.Write(new FSItem('P'){Name="EnergyCost",FieldType="Int",FieldID="3B64D3E81F0947B6",Value=""+EnergyCost});
        if(Biomes!=null) {
        fs.Write(new FSItem('O'){Name="Biomes",FieldID="5702E14632CE699A",ListType="List",FieldType="Class",ClassID="6E8284C56B024469",Hash=""+(uint)Biomes.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+Biomes.Count});// Количество
        for(int i =0; i<Biomes.Count;i++){
        if(Biomes[i]!= null){
        if(Biomes[i].clBiomeType_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Biomes["+i+"]", StaticID=""+Biomes[i].clBiomeType_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(Biomes[i].GetHashCode())){
        fs.ObjSet.Add(Biomes[i].GetHashCode());
        Biomes[i] .Save(fs,"Biomes["+i+"]" ,"",""+(uint)Biomes[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="Biomes["+i+"]",Hash=""+(uint)Biomes[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="Biomes["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="Biomes",FieldID="5702E14632CE699A"});} 
        if(Locations!=null) {
        fs.Write(new FSItem('O'){Name="Locations",FieldID="7202E146397B5D93",ListType="List",FieldType="Class",ClassID="698232FE4B383F9F",Hash=""+(uint)Locations.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+Locations.Count});// Количество
        for(int i =0; i<Locations.Count;i++){
        if(Locations[i]!= null){
        if(Locations[i].clLocationType_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="Locations["+i+"]", StaticID=""+Locations[i].clLocationType_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(Locations[i].GetHashCode())){
        fs.ObjSet.Add(Locations[i].GetHashCode());
        Locations[i] .Save(fs,"Locations["+i+"]" ,"",""+(uint)Locations[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="Locations["+i+"]",Hash=""+(uint)Locations[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="Locations["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="Locations",FieldID="7202E146397B5D93"});} 
        if(BiomeGen!= 0) fs.Write(new FSItem('P'){Name="BiomeGen",FieldType="Int",FieldID="4382E464FFEEC46D",Value=""+BiomeGen});
        if(LocationGen!= 0) fs.Write(new FSItem('P'){Name="LocationGen",FieldType="Int",FieldID="0442E4651581FDED",Value=""+LocationGen});
        if(FaceParts!=null) {
        fs.Write(new FSItem('O'){Name="FaceParts",FieldID="01C341343BBA6C9B",ListType="List",FieldType="Class",ClassID="6A0329A75AA866AE",Hash=""+(uint)FaceParts.GetHashCode()});
        fs.Write(new FSItem('P'){Name="Count",FieldType="Int",Value=""+FaceParts.Count});// Количество
        for(int i =0; i<FaceParts.Count;i++){
        if(FaceParts[i]!= null){
        if(FaceParts[i].clFacePart_ObjectID!= 0) {
        fs.Write(new FSItem('P'){Name="FaceParts["+i+"]", StaticID=""+FaceParts[i].clFacePart_ObjectID});
        }else {
        if(!fs.ObjSet.Contains(FaceParts[i].GetHashCode())){
        fs.ObjSet.Add(FaceParts[i].GetHashCode());
        FaceParts[i] .Save(fs,"FaceParts["+i+"]" ,"",""+(uint)FaceParts[i].GetHashCode());} else fs.Write(new FSItem('P'){Name="FaceParts["+i+"]",Hash=""+(uint)FaceParts[i].GetHashCode()});
        }} else fs.Write(new FSItem('P'){Name="FaceParts["+i+"]", Value="null"}); }
        fs.Write(new FSItem('E'){Name="FaceParts",FieldID="01C341343BBA6C9B"});} 
        if(EffectParam1!= 0) fs.Write(new FSItem('P'){Name="EffectParam1",FieldType="Int",FieldID="52AD21434A26FCA5",Value=""+EffectParam1});
        if(EffectParam2!= 0) fs.Write(new FSItem('P'){Name="EffectParam2",FieldType="Int",FieldID="1EAD2163F03DFE57",Value=""+EffectParam2});
        if(EffectParam3!= 0) fs.Write(new FSItem('P'){Name="EffectParam3",FieldType="Int",FieldID="77AD2173F6A0FFF7",Value=""+EffectParam3});
        // Closes this object's record. Load returns when it reads an 'E' record at its own level,
        // so each nested load stops exactly at its own end.
        fs.Write(new FSItem('E'){Name=objName,FieldID=objID});
        }

        //Load CLS - fast load and save text file format_private
        public override void Load(string fileName,ProgressCalc prg=null) { if(File.Exists(fileName)){byte[] Bytes=File.ReadAllBytes(fileName); using(FileStringLoader sr= new FileStringLoader(Bytes,prg)){Load(sr);}}}
        /// <summary>
        /// Reads nothing when the file is missing. Otherwise a FileStringLoader reads the file
        /// itself, and Load fills this object.
        /// </summary>
        public override void LoadStr(string fileName,ProgressCalc prg=null) {  if(File.Exists(fileName)){
        using(FileStringLoader sr= new FileStringLoader(fileName,prg)){Load(sr);}}}
        /// <summary>
        /// Reads records until the closing 'E' or the end of input and dispatches each one by
        /// FieldID. A record whose FieldID matches no case is ignored and the next one is read.
        /// Every case ends with continue, so the loop is left only through the 'E' check or the end
        /// of input. i1 is shared by all list cases and is overwritten by each Count parse.
        /// </summary>
        public override void Load(FileStringLoader sr) { int i1=0; while(!sr.EndFile){ 
        FSItem f=sr.Read();
        if(f.Mode=='E')return;
        switch(f.FieldID){
        // Each case literal must equal the FieldID Save writes for the same field; if they differ,
        // Load ignores that field without any message.
        case "31826FA7165422C5":
        // A record whose FieldType differs from the one Save writes is treated as a subtree:
        // records are read and dropped until an 'E' record with this FieldID or the end of input.
        if(f.FieldType=="Long"){ 
           if(f.Mode=='E' && f.FieldID=="31826FA7165422C5"){ continue;}
           this.ID=f.AsLong(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="31826FA7165422C5")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "1759FEC925AAF072": {
        FSItem item=f;
        // The list header must match the list type, element type and ClassID. The Count record is
        // read next, and the list is replaced by one pre-sized with that many null slots; a Count
        // that fails to parse leaves i1 at 0 and an empty list. After the loop, records are
        // skipped up to and including the list's own 'E' record. A header that does not match is
        // skipped the same way and the list keeps its old value.
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="3B59FE6DC544EA69")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        AbItems= new List<clAbilityItem>(new clAbilityItem[i1]);
        for(int i = 0; i < i1; i++){
        // An early 'E' record for this list ends the loop and leaves the remaining slots null.
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="1759FEC925AAF072")break;
        long l_id=0;uint u_id=0;  clAbilityItem o=null;
        // Each element is resolved in order. First a non-zero StaticID found in
        // ClassCreator.StaticObjects, then a non-zero Hash already in the loader's table. Failing
        // both, and only for an 'O' record, a new object is created, registered under its hash
        // before Load reads its body so back-references inside it resolve, and then loaded. A 'P'
        // record matching neither lookup, such as Value null, leaves the slot null.
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clAbilityItem)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clAbilityItem)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clAbilityItem();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        AbItems[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="1759FEC925AAF072")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "1759FEC925AAF072")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "60028652E24E62CC": {
        FSItem item=f;
        // A single reference arrives as the field record itself: either a 'P' record with a
        // StaticID or Hash, or an 'O' record that opens the object's body and is loaded in place.
        // The result replaces the field, null included when nothing resolves.
        if((f.FieldType=="Class" && f.ClassID=="484229801F4C5319")){ 
        if(item.Mode=='E' && item.FieldID=="60028652E24E62CC") continue;
        long l_id=0;uint u_id=0;  clKnowledgeType o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clKnowledgeType)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clKnowledgeType)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clKnowledgeType();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Knowledge =o;} 
        else { while((item.Mode!='E' || (item.Mode=='E' && item.FieldID!="60028652E24E62CC")) && !sr.EndFile){item=sr.Read(); }}
        continue; }
        case "3682E14A2796CA37": {
        FSItem item=f;
        if((f.FieldType=="Class" && f.ClassID=="77828969CB76869F")){ 
        if(item.Mode=='E' && item.FieldID=="3682E14A2796CA37") continue;
        long l_id=0;uint u_id=0;  clRarity o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clRarity)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clRarity)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clRarity();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Rarity =o;} 
        else { while((item.Mode!='E' || (item.Mode=='E' && item.FieldID!="3682E14A2796CA37")) && !sr.EndFile){item=sr.Read(); }}
        continue; }
        case "5F6E3820D614ADC3": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="5D4232FE6C3EFEBF")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        Groups= new List<clItemGroup>(new clItemGroup[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="5F6E3820D614ADC3")break;
        long l_id=0;uint u_id=0;  clItemGroup o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clItemGroup)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clItemGroup)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clItemGroup();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Groups[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="5F6E3820D614ADC3")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5F6E3820D614ADC3")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "15C288A2EDE2E404": {
        FSItem item=f;
        if((f.FieldType=="Class" && f.ClassID=="658288A25013C4F5")){ 
        if(item.Mode=='E' && item.FieldID=="15C288A2EDE2E404") continue;
        long l_id=0;uint u_id=0;  clItemLegal o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clItemLegal)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clItemLegal)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clItemLegal();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Legal =o;} 
        else { while((item.Mode!='E' || (item.Mode=='E' && item.FieldID!="15C288A2EDE2E404")) && !sr.EndFile){item=sr.Read(); }}
        continue; }
        case "07827E828E200FE2": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="77828969CB76869F")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        IngredientRarity= new List<clRarity>(new clRarity[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="07827E828E200FE2")break;
        long l_id=0;uint u_id=0;  clRarity o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clRarity)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clRarity)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clRarity();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        IngredientRarity[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="07827E828E200FE2")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "07827E828E200FE2")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "0760DE913006D116": {
        FSItem item=f;
        if((f.FieldType=="Class" && f.ClassID=="7660DDE67E0417DD")){ 
        if(item.Mode=='E' && item.FieldID=="0760DE913006D116") continue;
        long l_id=0;uint u_id=0;  clEquipmentSlot o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clEquipmentSlot)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clEquipmentSlot)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clEquipmentSlot();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Slot =o;} 
        else { while((item.Mode!='E' || (item.Mode=='E' && item.FieldID!="0760DE913006D116")) && !sr.EndFile){item=sr.Read(); }}
        continue; }
        case "5E82896A207EB500": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="0DC279D3E074F157")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        StableIngredientProps= new List<clIngredientPropertyType>(new clIngredientPropertyType[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="5E82896A207EB500")break;
        long l_id=0;uint u_id=0;  clIngredientPropertyType o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clIngredientPropertyType)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clIngredientPropertyType)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clIngredientPropertyType();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        StableIngredientProps[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="5E82896A207EB500")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5E82896A207EB500")) && !sr.EndFile){ item = sr.Read();}} continue; }
        // Float value, converted by FSItem.AsFloat from the text Save produced.
        case "63C27E8327C9784D":
        if(f.FieldType=="Float"){ 
           if(f.Mode=='E' && f.FieldID=="63C27E8327C9784D"){ continue;}
           this.StorageSpace=f.AsFloat(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="63C27E8327C9784D")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "02827E83488754A8":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="02827E83488754A8"){ continue;}
           this.Price=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="02827E83488754A8")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "0B42870DFF4770A1":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="0B42870DFF4770A1"){ continue;}
           this.Durability=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="0B42870DFF4770A1")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "5F82898A86CAC206":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="5F82898A86CAC206"){ continue;}
           this.SpoilChance=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="5F82898A86CAC206")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "3B64D3E81F0947B6":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="3B64D3E81F0947B6"){ continue;}
           this.EnergyCost=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="3B64D3E81F0947B6")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "5702E14632CE699A": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="6E8284C56B024469")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        Biomes= new List<clBiomeType>(new clBiomeType[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="5702E14632CE699A")break;
        long l_id=0;uint u_id=0;  clBiomeType o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clBiomeType)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clBiomeType)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clBiomeType();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Biomes[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="5702E14632CE699A")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "5702E14632CE699A")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "7202E146397B5D93": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="698232FE4B383F9F")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        Locations= new List<clLocationType>(new clLocationType[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="7202E146397B5D93")break;
        long l_id=0;uint u_id=0;  clLocationType o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clLocationType)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clLocationType)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clLocationType();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        Locations[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="7202E146397B5D93")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "7202E146397B5D93")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "4382E464FFEEC46D":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="4382E464FFEEC46D"){ continue;}
           this.BiomeGen=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="4382E464FFEEC46D")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "0442E4651581FDED":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="0442E4651581FDED"){ continue;}
           this.LocationGen=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="0442E4651581FDED")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "01C341343BBA6C9B": {
        FSItem item=f;
        if((f.ListType=="List" && f.FieldType=="Class" && f.ClassID=="6A0329A75AA866AE")){ 
        item=sr.Read();
        int.TryParse(item.Value,out i1);
        FaceParts= new List<clFacePart>(new clFacePart[i1]);
        for(int i = 0; i < i1; i++){
        item=sr.Read();if(item.Mode=='E' && item.FieldID=="01C341343BBA6C9B")break;
        long l_id=0;uint u_id=0;  clFacePart o=null;
        if(!string.IsNullOrEmpty(item.StaticID) && item.StaticID!="0")long.TryParse(item.StaticID,out l_id);
        if(l_id!=0 && ClassCreator.StaticObjects.ContainsKey(l_id))o=(clFacePart)ClassCreator.StaticObjects[l_id]; else {
        if(!string.IsNullOrEmpty(item.Hash) && item.Hash!="0")uint.TryParse(item.Hash,out u_id);
        if(u_id!=0&& sr.Exists(u_id))o=(clFacePart)sr.Objects[u_id]; else {
        if(item.Mode!='P') {
        o=new clFacePart();
        if(u_id!=0) sr.Objects[u_id]=o;
        o.Load(sr);}}}
        FaceParts[i]=o; 
        } }  if(item.Mode != 'E' || (item.Mode == 'E' && item.FieldID !="01C341343BBA6C9B")){ while((item.Mode != 'E' || (item.Mode == 'E' && item.FieldID != "01C341343BBA6C9B")) && !sr.EndFile){ item = sr.Read();}} continue; }
        case "52AD21434A26FCA5":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="52AD21434A26FCA5"){ continue;}
           this.EffectParam1=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="52AD21434A26FCA5")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "1EAD2163F03DFE57":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="1EAD2163F03DFE57"){ continue;}
           this.EffectParam2=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="1EAD2163F03DFE57")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        case "77AD2173F6A0FFF7":
        if(f.FieldType=="Int"){ 
           if(f.Mode=='E' && f.FieldID=="77AD2173F6A0FFF7"){ continue;}
           this.EffectParam3=f.AsInt(); }
        else { while((f.Mode!='E' || (f.Mode=='E' && f.FieldID!="77AD2173F6A0FFF7")) && !sr.EndFile){f=sr.Read(); }}
        continue;
        }}}

        //ReadText - fast load text file format_private
        public override void LoadMod(string data)  { //Load mod_private
        // Applies a mod text to this existing object. The text is parsed, the clItemType object is
        // taken from its root, and it is passed to LoadMod(ReadItem) only when it has fields. The
        // parser's root is freed in the finally block whether or not loading throws, and any
        // exception propagates to the caller.
        using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
        ReadItem s = sr.RootObject.ReadObject("clItemType");
        try {
        if (s != null && s.Fields != null && s.Fields.Count > 0) {
        LoadMod(s);
        }} 
        catch(Exception ex) { 
        throw ex;} 
        finally {sr.RootObject.Free();}
        }}}

        /// <summary>
        /// Patch semantics: only fields present in the mod change, and everything else keeps its
        /// current value. A null item returns at once.
        /// </summary>
        public override void LoadMod(ReadItem sr) {
        if(sr == null) return;
        long l;//For loop_private
        ReadItem xx = null;
        ReadItem fieldObj = null;
        // ID is overwritten when the mod supplies one.
        if (sr.Exists("ID")){
        ID = sr.ReadInt64("ID"); }
        // Lists are patched by static id rather than replaced. Each mod entry with a non-zero
        // StaticObjectID is matched against the existing elements' Static_ObjectID. A match is
        // patched through its own LoadMod; otherwise a new element is created, patched, appended
        // and registered in ClassCreator.StaticObjects and AllStaticObjects under that id. Entries
        // without a StaticObjectID are ignored. Example: existing ids 5 and 8 with a mod listing 5
        // and 9 patch 5, keep 8 unchanged and append a new 9.
        fieldObj = sr.ReadObject("AbItems");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clAbilityItem a = null;
        foreach(clAbilityItem e in AbItems){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("AbItems")) { 
        // not void, can be load and add
        a=new clAbilityItem();
        a.LoadMod(rObj.Value);
        AbItems.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        // The new element takes the id in its type-specific id field. This is the same field that
        // Save and CalcMaxSize test when deciding whether to write an element as a static
        // reference.
        a.clAbilityItem_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clAbilityItem_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clAbilityItem_ObjectID] = a;  
} }}}}}
        // Single references: a non-zero ValueID registered in ClassCreator.AllStaticObjects
        // repoints the field to that object, while a zero or unknown ValueID leaves the field as
        // it is. Without a ValueID, the mod's fields are applied to the currently referenced
        // object in place, so every holder of that instance sees the change.
        if(sr.Exists("Knowledge")){
        xx = sr.ReadObject("Knowledge");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[l];  }  else {
        Knowledge.LoadMod(xx);}}}
        if(sr.Exists("Rarity")){
        xx = sr.ReadObject("Rarity");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Rarity = (clRarity)ClassCreator.AllStaticObjects[l];  }  else {
        Rarity.LoadMod(xx);}}}
        fieldObj = sr.ReadObject("Groups");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clItemGroup a = null;
        foreach(clItemGroup e in Groups){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("Groups")) { 
        // not void, can be load and add
        a=new clItemGroup();
        a.LoadMod(rObj.Value);
        Groups.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clItemGroup_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clItemGroup_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clItemGroup_ObjectID] = a;  
} }}}}}
        if(sr.Exists("Legal")){
        xx = sr.ReadObject("Legal");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Legal = (clItemLegal)ClassCreator.AllStaticObjects[l];  }  else {
        Legal.LoadMod(xx);}}}
        fieldObj = sr.ReadObject("IngredientRarity");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clRarity a = null;
        foreach(clRarity e in IngredientRarity){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("IngredientRarity")) { 
        // not void, can be load and add
        a=new clRarity();
        a.LoadMod(rObj.Value);
        IngredientRarity.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clRarity_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clRarity_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clRarity_ObjectID] = a;  
} }}}}}
        if(sr.Exists("Slot")){
        xx = sr.ReadObject("Slot");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Slot = (clEquipmentSlot)ClassCreator.AllStaticObjects[l];  }  else {
        Slot.LoadMod(xx);}}}
        fieldObj = sr.ReadObject("StableIngredientProps");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clIngredientPropertyType a = null;
        foreach(clIngredientPropertyType e in StableIngredientProps){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("StableIngredientProps")) { 
        // not void, can be load and add
        a=new clIngredientPropertyType();
        a.LoadMod(rObj.Value);
        StableIngredientProps.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clIngredientPropertyType_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clIngredientPropertyType_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clIngredientPropertyType_ObjectID] = a;  
} }}}}}
        // Value fields are overwritten only when the mod contains them.
        if(sr.Exists("StorageSpace")){
        StorageSpace=sr.ReadSingle("StorageSpace");
        }
        if(sr.Exists("Price")){
        Price=sr.ReadInt32("Price");
        }
        if(sr.Exists("Durability")){
        Durability=sr.ReadInt32("Durability");
        }
        if(sr.Exists("SpoilChance")){
        SpoilChance=sr.ReadInt32("SpoilChance");
        }
        if(sr.Exists("EnergyCost")){
        EnergyCost=sr.ReadInt32("EnergyCost");
        }
        fieldObj = sr.ReadObject("Biomes");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clBiomeType a = null;
        foreach(clBiomeType e in Biomes){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("Biomes")) { 
        // not void, can be load and add
        a=new clBiomeType();
        a.LoadMod(rObj.Value);
        Biomes.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clBiomeType_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clBiomeType_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clBiomeType_ObjectID] = a;  
} }}}}}
        fieldObj = sr.ReadObject("Locations");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clLocationType a = null;
        foreach(clLocationType e in Locations){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("Locations")) { 
        // not void, can be load and add
        a=new clLocationType();
        a.LoadMod(rObj.Value);
        Locations.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clLocationType_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clLocationType_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clLocationType_ObjectID] = a;  
} }}}}}
        if(sr.Exists("BiomeGen")){
        BiomeGen=sr.ReadInt32("BiomeGen");
        }
        if(sr.Exists("LocationGen")){
        LocationGen=sr.ReadInt32("LocationGen");
        }
        fieldObj = sr.ReadObject("FaceParts");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clFacePart a = null;
        foreach(clFacePart e in FaceParts){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.LoadMod(rObj.Value); } else {
        if(sr.Exists("FaceParts")) { 
        // not void, can be load and add
        a=new clFacePart();
        a.LoadMod(rObj.Value);
        FaceParts.Add(a);
        if(rObj.Value.Exists("StaticObjectID")) { 
        a.clFacePart_ObjectID= rObj.Value.ReadInt64("StaticObjectID");
        ClassCreator.StaticObjects[a.clFacePart_ObjectID] = a;
        ClassCreator.AllStaticObjects[a.clFacePart_ObjectID] = a;  
} }}}}}
        if(sr.Exists("EffectParam1")){
        EffectParam1=sr.ReadInt32("EffectParam1");
        }
        if(sr.Exists("EffectParam2")){
        EffectParam2=sr.ReadInt32("EffectParam2");
        }
        if(sr.Exists("EffectParam3")){
        EffectParam3=sr.ReadInt32("EffectParam3");
        }
        }
        /// <summary>
        /// Same shell as LoadMod(string): parse the text, take the clItemType object, call
        /// InitMod(ReadItem) when it has fields, and free the root afterwards.
        /// </summary>
        public override void InitMod(string data)  { //Load mod_private
        using (GStringReader sr = new GStringReader(data)) {
        if (sr.RootObject != null) {
        ReadItem s = sr.RootObject.ReadObject("clItemType");
        try {
        if (s != null && s.Fields != null && s.Fields.Count > 0) {
        InitMod(s);
        }} 
        catch(Exception ex) { 
        throw ex;} 
        finally {sr.RootObject.Free();}
        }}}

        /// <summary>
        /// A narrower pass than LoadMod: it never reads ID or value fields and never adds list
        /// elements. Single references are repointed only through a registered ValueID. List
        /// entries whose StaticObjectID matches an existing element have InitMod forwarded to that
        /// element, and unmatched entries are ignored.
        /// </summary>
        public override void InitMod(ReadItem sr) {
        if(sr == null) return;
        long l;//For loop_private
        ReadItem xx = null;
        ReadItem fieldObj = null;
        fieldObj = sr.ReadObject("AbItems");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clAbilityItem a = null;
        foreach(clAbilityItem e in AbItems){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        if(sr.Exists("Knowledge")){
        xx = sr.ReadObject("Knowledge");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Knowledge = (clKnowledgeType)ClassCreator.AllStaticObjects[l];  }}}
        if(sr.Exists("Rarity")){
        xx = sr.ReadObject("Rarity");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Rarity = (clRarity)ClassCreator.AllStaticObjects[l];  }}}
        fieldObj = sr.ReadObject("Groups");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clItemGroup a = null;
        foreach(clItemGroup e in Groups){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        if(sr.Exists("Legal")){
        xx = sr.ReadObject("Legal");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Legal = (clItemLegal)ClassCreator.AllStaticObjects[l];  }}}
        fieldObj = sr.ReadObject("IngredientRarity");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clRarity a = null;
        foreach(clRarity e in IngredientRarity){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        if(sr.Exists("Slot")){
        xx = sr.ReadObject("Slot");
        if(xx != null) { 
        if(xx.Exists("ValueID")) {
        l = xx.ReadInt64("ValueID");
        if(l != 0 && ClassCreator.AllStaticObjects.ContainsKey(l))Slot = (clEquipmentSlot)ClassCreator.AllStaticObjects[l];  }}}
        fieldObj = sr.ReadObject("StableIngredientProps");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clIngredientPropertyType a = null;
        foreach(clIngredientPropertyType e in StableIngredientProps){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        fieldObj = sr.ReadObject("Biomes");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clBiomeType a = null;
        foreach(clBiomeType e in Biomes){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        fieldObj = sr.ReadObject("Locations");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clLocationType a = null;
        foreach(clLocationType e in Locations){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        fieldObj = sr.ReadObject("FaceParts");
        if (fieldObj != null) { // Loading dictionary data _private
        foreach(KeyValuePair<string,ReadItem> rObj in fieldObj.Fields) { 
        l=0;if(rObj.Value.Exists("StaticObjectID")) l = rObj.Value.ReadInt64("StaticObjectID");
        if(l !=0){
        clFacePart a = null;
        foreach(clFacePart e in FaceParts){
        if(e != null && e.Static_ObjectID==l) { 
        a = e; break; }}
        if(a!=null) {
        a.InitMod(rObj.Value); } else {}}}}
        }

        //Serialize to string_private
        public override string Serialize(string tag_name) { if(tag_name=="") tag_name="clItemType"; using (GStringWriter sw=new GStringWriter()) {Serialize(sw,tag_name);return sw.ToString();}}
        /// <summary>
        /// Text form read back by Deserialize: an object tag, a ClassID field, then every field by
        /// name. Unlike Save, value fields are written even when zero. References are written as
        /// Name.ObjectID for static objects, or as Name.Hash followed by the nested object the
        /// first time this writer sees that hash code. Null list elements write nothing, and
        /// Deserialize leaves such slots null.
        /// </summary>
        public override void Serialize(GStringWriter sw,string tag_name) {//save to text_private
        // An empty tag_name falls back to clItemType, which is also the name Deserialize looks up
        // by default.
        if(tag_name=="") tag_name="clItemType";if(sw==null)sw=new GStringWriter();
        sw.WriteObject(tag_name);   
        // The static Deserialize(string) fills its result only when the ClassID read back equals
        // this literal, so the two places must keep the same value.
        sw.WriteField( "ClassID", 1405742100731796767L) ;
        sw.WriteField( "ID", ID) ;
        if(AbItems!=null) {        
        sw.WriteObject( "AbItems") ;
        sw.WriteField( "Count", AbItems.Count) ;
        for(int i =0; i< AbItems.Count; i++){
        if(AbItems[i] != null ){
        if(AbItems[i].clAbilityItem_ObjectID!= 0) {
        sw.WriteField( "AbItems[" + i + "].ObjectID", AbItems[i].clAbilityItem_ObjectID);
        } else {
        // The hash field is written before the body, so Deserialize can read it first and find an
        // instance it has already built. The hash code is added to sw.ObjSet after the nested
        // Serialize returns.
        sw.WriteField( "AbItems[" + i + "].Hash", AbItems[i].GetHashCode());
        if(!sw.ObjSet.Contains(AbItems[i].GetHashCode())){
        AbItems[i] .Serialize(sw , "AbItems["+i+"]");
        sw.ObjSet.Add(AbItems[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("AbItems") ;} 
        if(Knowledge!=null) {
        if(Knowledge.clKnowledgeType_ObjectID!= 0) {
        sw.WriteField( "Knowledge.ObjectID", Knowledge.clKnowledgeType_ObjectID);
        } else {
        sw.WriteField( "Knowledge.Hash", Knowledge.GetHashCode());
        if(!sw.ObjSet.Contains(Knowledge.GetHashCode())){
        Knowledge.Serialize(sw , "Knowledge");
        sw.ObjSet.Add(Knowledge.GetHashCode());}
        }
        }
        if(Rarity!=null) {
        if(Rarity.clRarity_ObjectID!= 0) {
        sw.WriteField( "Rarity.ObjectID", Rarity.clRarity_ObjectID);
        } else {
        sw.WriteField( "Rarity.Hash", Rarity.GetHashCode());
        if(!sw.ObjSet.Contains(Rarity.GetHashCode())){
        Rarity.Serialize(sw , "Rarity");
        sw.ObjSet.Add(Rarity.GetHashCode());}
        }
        }
        if(Groups!=null) {        
        sw.WriteObject( "Groups") ;
        sw.WriteField( "Count", Groups.Count) ;
        for(int i =0; i< Groups.Count; i++){
        if(Groups[i] != null ){
        if(Groups[i].clItemGroup_ObjectID!= 0) {
        sw.WriteField( "Groups[" + i + "].ObjectID", Groups[i].clItemGroup_ObjectID);
        } else {
        sw.WriteField( "Groups[" + i + "].Hash", Groups[i].GetHashCode());
        if(!sw.ObjSet.Contains(Groups[i].GetHashCode())){
        Groups[i] .Serialize(sw , "Groups["+i+"]");
        sw.ObjSet.Add(Groups[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("Groups") ;} 
        if(Legal!=null) {
        if(Legal.clItemLegal_ObjectID!= 0) {
        sw.WriteField( "Legal.ObjectID", Legal.clItemLegal_ObjectID);
        } else {
        sw.WriteField( "Legal.Hash", Legal.GetHashCode());
        if(!sw.ObjSet.Contains(Legal.GetHashCode())){
        Legal.Serialize(sw , "Legal");
        sw.ObjSet.Add(Legal.GetHashCode());}
        }
        }
        if(IngredientRarity!=null) {        
        sw.WriteObject( "IngredientRarity") ;
        sw.WriteField( "Count", IngredientRarity.Count) ;
        for(int i =0; i< IngredientRarity.Count; i++){
        if(IngredientRarity[i] != null ){
        if(IngredientRarity[i].clRarity_ObjectID!= 0) {
        sw.WriteField( "IngredientRarity[" + i + "].ObjectID", IngredientRarity[i].clRarity_ObjectID);
        } else {
        sw.WriteField( "IngredientRarity[" + i + "].Hash", IngredientRarity[i].GetHashCode());
        if(!sw.ObjSet.Contains(IngredientRarity[i].GetHashCode())){
        IngredientRarity[i] .Serialize(sw , "IngredientRarity["+i+"]");
        sw.ObjSet.Add(IngredientRarity[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("IngredientRarity") ;} 
        if(Slot!=null) {
        if(Slot.clEquipmentSlot_ObjectID!= 0) {
        sw.WriteField( "Slot.ObjectID", Slot.clEquipmentSlot_ObjectID);
        } else {
        sw.WriteField( "Slot.Hash", Slot.GetHashCode());
        if(!sw.ObjSet.Contains(Slot.GetHashCode())){
        Slot.Serialize(sw , "Slot");
        sw.ObjSet.Add(Slot.GetHashCode());}
        }
        }
        if(StableIngredientProps!=null) {        
        sw.WriteObject( "StableIngredientProps") ;
        sw.WriteField( "Count", StableIngredientProps.Count) ;
        for(int i =0; i< StableIngredientProps.Count; i++){
        if(StableIngredientProps[i] != null ){
        if(StableIngredientProps[i].clIngredientPropertyType_ObjectID!= 0) {
        sw.WriteField( "StableIngredientProps[" + i + "].ObjectID", StableIngredientProps[i].clIngredientPropertyType_ObjectID);
        } else {
        sw.WriteField( "StableIngredientProps[" + i + "].Hash", StableIngredientProps[i].GetHashCode());
        if(!sw.ObjSet.Contains(StableIngredientProps[i].GetHashCode())){
        StableIngredientProps[i] .Serialize(sw , "StableIngredientProps["+i+"]");
        sw.ObjSet.Add(StableIngredientProps[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("StableIngredientProps") ;} 
        // Value fields are written unconditionally, so Deserialize finds a value for each of them
        // in text written here.
        sw.WriteField( "StorageSpace", StorageSpace);
        sw.WriteField( "Price", Price);
        sw.WriteField( "Durability", Durability);
        sw.WriteField( "SpoilChance", SpoilChance);
        sw.WriteField( "EnergyCost", EnergyCost);
        if(Biomes!=null) {        
        sw.WriteObject( "Biomes") ;
        sw.WriteField( "Count", Biomes.Count) ;
        for(int i =0; i< Biomes.Count; i++){
        if(Biomes[i] != null ){
        if(Biomes[i].clBiomeType_ObjectID!= 0) {
        sw.WriteField( "Biomes[" + i + "].ObjectID", Biomes[i].clBiomeType_ObjectID);
        } else {
        sw.WriteField( "Biomes[" + i + "].Hash", Biomes[i].GetHashCode());
        if(!sw.ObjSet.Contains(Biomes[i].GetHashCode())){
        Biomes[i] .Serialize(sw , "Biomes["+i+"]");
        sw.ObjSet.Add(Biomes[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("Biomes") ;} 
        if(Locations!=null) {        
        sw.WriteObject( "Locations") ;
        sw.WriteField( "Count", Locations.Count) ;
        for(int i =0; i< Locations.Count; i++){
        if(Locations[i] != null ){
        if(Locations[i].clLocationType_ObjectID!= 0) {
        sw.WriteField( "Locations[" + i + "].ObjectID", Locations[i].clLocationType_ObjectID);
        } else {
        sw.WriteField( "Locations[" + i + "].Hash", Locations[i].GetHashCode());
        if(!sw.ObjSet.Contains(Locations[i].GetHashCode())){
        Locations[i] .Serialize(sw , "Locations["+i+"]");
        sw.ObjSet.Add(Locations[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("Locations") ;} 
        sw.WriteField( "BiomeGen", BiomeGen);
        sw.WriteField( "LocationGen", LocationGen);
        if(FaceParts!=null) {        
        sw.WriteObject( "FaceParts") ;
        sw.WriteField( "Count", FaceParts.Count) ;
        for(int i =0; i< FaceParts.Count; i++){
        if(FaceParts[i] != null ){
        if(FaceParts[i].clFacePart_ObjectID!= 0) {
        sw.WriteField( "FaceParts[" + i + "].ObjectID", FaceParts[i].clFacePart_ObjectID);
        } else {
        sw.WriteField( "FaceParts[" + i + "].Hash", FaceParts[i].GetHashCode());
        if(!sw.ObjSet.Contains(FaceParts[i].GetHashCode())){
        FaceParts[i] .Serialize(sw , "FaceParts["+i+"]");
        sw.ObjSet.Add(FaceParts[i].GetHashCode());}
        }
        }
        }
        sw.WriteEndObject("FaceParts") ;} 
        sw.WriteField( "EffectParam1", EffectParam1);
        sw.WriteField( "EffectParam2", EffectParam2);
        sw.WriteField( "EffectParam3", EffectParam3);
        sw.WriteEndObject(tag_name);
        }

        //From string_private
        public static clItemType Deserialize(string data, string tag_name, bool isStatic = false) { if (tag_name == "") tag_name = "clItemType";                                    using (GStringReader sr = new GStringReader(data)) {if (sr.RootObject != null) {ReadItem obj = sr.RootObject.ReadObject(tag_name); try {if (obj != null && obj.Fields != null && obj.Fields.Count > 0) {clItemType res= new clItemType();long classid = obj.ReadInt64("ClassID"); if(classid==1405742100731796767L) res.Deserialize(obj, isStatic); return res;} } catch(Exception ex) { throw ex;} finally {sr.RootObject.Free();} } }return null; }
        /// <summary>
        /// Rebuilds this object from a parsed text item. Reference fields are reset first, lists to
        /// new empty lists and single references to null, so a field absent from the text ends up
        /// empty rather than keeping its old value. Value fields and ID are read directly. The
        /// static Deserialize(string) creates a new instance and calls this only when the stored
        /// ClassID matches; it returns the instance unfilled otherwise, and null when the tag has
        /// no fields.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic=false) {
        this.AbItems=new List<clAbilityItem>();
        this.Knowledge=null;
        this.Rarity=null;
        this.Groups=new List<clItemGroup>();
        this.Legal=null;
        this.IngredientRarity=new List<clRarity>();
        this.Slot=null;
        this.StableIngredientProps=new List<clIngredientPropertyType>();
        this.Biomes=new List<clBiomeType>();
        this.Locations=new List<clLocationType>();
        this.FaceParts=new List<clFacePart>();
        // A null item leaves the object with only the resets above applied.
        if (sr != null) { int hash; long l_id;   ReadItem fieldObj = null; 
        // With isStatic set and a StaticObjectID present, the id is stored and this object is
        // registered in ClassCreator.AllStaticObjects, unless another object already holds that
        // id, in which case the earlier registration stays. isStatic is passed on to every nested
        // object.
        if(sr.Exists("StaticObjectID") & isStatic){  clItemType_ObjectID = sr.ReadInt64("StaticObjectID"); if(clItemType_ObjectID!= 0 &&  !ClassCreator.AllStaticObjects.ContainsKey(clItemType_ObjectID))ClassCreator.AllStaticObjects[clItemType_ObjectID] = this; }
        ID = sr.ReadInt64("ID");
        fieldObj = sr.ReadObject("AbItems");
        // Lists are pre-sized from Count with null slots. For each index, an ObjectID entry is
        // looked up in ClassCreator.StaticObjects, and the slot stays null when the id is absent.
        // Otherwise a Hash the reader already knows reuses that instance, and a new hash builds a
        // fresh object from the nested item named like AbItems[i] and records it under the hash.
        // Example: Groups[0].Hash=77 with a body and Groups[1].Hash=77 alone give one instance in
        // both slots.
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        AbItems=new List<clAbilityItem>(new clAbilityItem[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("AbItems[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("AbItems[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))AbItems[i]= (clAbilityItem)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("AbItems[" + i + "]") || fieldObj.Exists("AbItems[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("AbItems[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {AbItems[i]=(clAbilityItem)fieldObj.StringReader.Objects[hash];} else {
        AbItems[i]  = new clAbilityItem();
        ReadItem readObj = fieldObj.ReadObject("AbItems[" + i + "]");
        AbItems[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=AbItems[i];
        }
        }
        }
        }
        }
        // Single references: a static ObjectID is looked up in ClassCreator.StaticObjects;
        // otherwise the Hash or nested object is handled as for list entries. With neither
        // present, the field stays null from the reset above.
        if(sr.Exists("Knowledge.ObjectID")) { // _private
        l_id = sr.ReadInt64("Knowledge.ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Knowledge = (clKnowledgeType)ClassCreator.StaticObjects[l_id];
        } else {
        if(sr.Exists("Knowledge") || sr.Exists("Knowledge.Hash")) { // _private
        hash = sr.ReadInt32("Knowledge.Hash");
        if(hash!=0 && sr.StringReader.Exists(hash)) {Knowledge=(clKnowledgeType)sr.StringReader.Objects[hash];} else {
        Knowledge  = new clKnowledgeType();
        fieldObj = sr.ReadObject("Knowledge");
        Knowledge.Deserialize(fieldObj, isStatic);
        if(hash!= 0)sr.StringReader.Objects[hash]=Knowledge;
        }
        }
        }
        if(sr.Exists("Rarity.ObjectID")) { // _private
        l_id = sr.ReadInt64("Rarity.ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Rarity = (clRarity)ClassCreator.StaticObjects[l_id];
        } else {
        if(sr.Exists("Rarity") || sr.Exists("Rarity.Hash")) { // _private
        hash = sr.ReadInt32("Rarity.Hash");
        if(hash!=0 && sr.StringReader.Exists(hash)) {Rarity=(clRarity)sr.StringReader.Objects[hash];} else {
        Rarity  = new clRarity();
        fieldObj = sr.ReadObject("Rarity");
        Rarity.Deserialize(fieldObj, isStatic);
        if(hash!= 0)sr.StringReader.Objects[hash]=Rarity;
        }
        }
        }
        fieldObj = sr.ReadObject("Groups");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        Groups=new List<clItemGroup>(new clItemGroup[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("Groups[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("Groups[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Groups[i]= (clItemGroup)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("Groups[" + i + "]") || fieldObj.Exists("Groups[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("Groups[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {Groups[i]=(clItemGroup)fieldObj.StringReader.Objects[hash];} else {
        Groups[i]  = new clItemGroup();
        ReadItem readObj = fieldObj.ReadObject("Groups[" + i + "]");
        Groups[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=Groups[i];
        }
        }
        }
        }
        }
        if(sr.Exists("Legal.ObjectID")) { // _private
        l_id = sr.ReadInt64("Legal.ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Legal = (clItemLegal)ClassCreator.StaticObjects[l_id];
        } else {
        if(sr.Exists("Legal") || sr.Exists("Legal.Hash")) { // _private
        hash = sr.ReadInt32("Legal.Hash");
        if(hash!=0 && sr.StringReader.Exists(hash)) {Legal=(clItemLegal)sr.StringReader.Objects[hash];} else {
        Legal  = new clItemLegal();
        fieldObj = sr.ReadObject("Legal");
        Legal.Deserialize(fieldObj, isStatic);
        if(hash!= 0)sr.StringReader.Objects[hash]=Legal;
        }
        }
        }
        fieldObj = sr.ReadObject("IngredientRarity");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        IngredientRarity=new List<clRarity>(new clRarity[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("IngredientRarity[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("IngredientRarity[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))IngredientRarity[i]= (clRarity)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("IngredientRarity[" + i + "]") || fieldObj.Exists("IngredientRarity[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("IngredientRarity[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {IngredientRarity[i]=(clRarity)fieldObj.StringReader.Objects[hash];} else {
        IngredientRarity[i]  = new clRarity();
        ReadItem readObj = fieldObj.ReadObject("IngredientRarity[" + i + "]");
        IngredientRarity[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=IngredientRarity[i];
        }
        }
        }
        }
        }
        if(sr.Exists("Slot.ObjectID")) { // _private
        l_id = sr.ReadInt64("Slot.ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Slot = (clEquipmentSlot)ClassCreator.StaticObjects[l_id];
        } else {
        if(sr.Exists("Slot") || sr.Exists("Slot.Hash")) { // _private
        hash = sr.ReadInt32("Slot.Hash");
        if(hash!=0 && sr.StringReader.Exists(hash)) {Slot=(clEquipmentSlot)sr.StringReader.Objects[hash];} else {
        Slot  = new clEquipmentSlot();
        fieldObj = sr.ReadObject("Slot");
        Slot.Deserialize(fieldObj, isStatic);
        if(hash!= 0)sr.StringReader.Objects[hash]=Slot;
        }
        }
        }
        fieldObj = sr.ReadObject("StableIngredientProps");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        StableIngredientProps=new List<clIngredientPropertyType>(new clIngredientPropertyType[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("StableIngredientProps[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("StableIngredientProps[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))StableIngredientProps[i]= (clIngredientPropertyType)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("StableIngredientProps[" + i + "]") || fieldObj.Exists("StableIngredientProps[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("StableIngredientProps[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {StableIngredientProps[i]=(clIngredientPropertyType)fieldObj.StringReader.Objects[hash];} else {
        StableIngredientProps[i]  = new clIngredientPropertyType();
        ReadItem readObj = fieldObj.ReadObject("StableIngredientProps[" + i + "]");
        StableIngredientProps[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=StableIngredientProps[i];
        }
        }
        }
        }
        }
        StorageSpace=sr.ReadSingle("StorageSpace");
        Price=sr.ReadInt32("Price");
        Durability=sr.ReadInt32("Durability");
        SpoilChance=sr.ReadInt32("SpoilChance");
        EnergyCost=sr.ReadInt32("EnergyCost");
        fieldObj = sr.ReadObject("Biomes");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        Biomes=new List<clBiomeType>(new clBiomeType[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("Biomes[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("Biomes[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Biomes[i]= (clBiomeType)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("Biomes[" + i + "]") || fieldObj.Exists("Biomes[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("Biomes[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {Biomes[i]=(clBiomeType)fieldObj.StringReader.Objects[hash];} else {
        Biomes[i]  = new clBiomeType();
        ReadItem readObj = fieldObj.ReadObject("Biomes[" + i + "]");
        Biomes[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=Biomes[i];
        }
        }
        }
        }
        }
        fieldObj = sr.ReadObject("Locations");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        Locations=new List<clLocationType>(new clLocationType[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("Locations[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("Locations[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))Locations[i]= (clLocationType)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("Locations[" + i + "]") || fieldObj.Exists("Locations[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("Locations[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {Locations[i]=(clLocationType)fieldObj.StringReader.Objects[hash];} else {
        Locations[i]  = new clLocationType();
        ReadItem readObj = fieldObj.ReadObject("Locations[" + i + "]");
        Locations[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=Locations[i];
        }
        }
        }
        }
        }
        BiomeGen=sr.ReadInt32("BiomeGen");
        LocationGen=sr.ReadInt32("LocationGen");
        fieldObj = sr.ReadObject("FaceParts");
        if (fieldObj != null) {int l = fieldObj.ReadInt32("Count");
        FaceParts=new List<clFacePart>(new clFacePart[l]);// Loading dictionary data _private
        for(int i =0;i<l;i++) { 
        if(fieldObj.Exists("FaceParts[" + i + "].ObjectID")) { // _private
        l_id = fieldObj.ReadInt64("FaceParts[" + i + "].ObjectID");
        if(l_id!= 0 && ClassCreator.StaticObjects.ContainsKey(l_id))FaceParts[i]= (clFacePart)ClassCreator.StaticObjects[l_id];
        } else {
        if(fieldObj.Exists("FaceParts[" + i + "]") || fieldObj.Exists("FaceParts[" + i + "].Hash")) { // _private
        hash = fieldObj.ReadInt32("FaceParts[" + i + "].Hash");
        if(hash!=0 && fieldObj.StringReader.Exists(hash)) {FaceParts[i]=(clFacePart)fieldObj.StringReader.Objects[hash];} else {
        FaceParts[i]  = new clFacePart();
        ReadItem readObj = fieldObj.ReadObject("FaceParts[" + i + "]");
        FaceParts[i].Deserialize(readObj, isStatic);
        if(hash!= 0)fieldObj.StringReader.Objects[hash]=FaceParts[i];
        }
        }
        }
        }
        }
        EffectParam1=sr.ReadInt32("EffectParam1");
        EffectParam2=sr.ReadInt32("EffectParam2");
        EffectParam3=sr.ReadInt32("EffectParam3");
        }
        }
        
        /// <summary>
        /// Decides whether an item can be used now, failing when Data.Item or Data.CharacterMain is
        /// missing. Without a Slot, the item must have a non-zero quantity and pass CheckEffects
        /// against the character's alchemy effects, and also against the quest's alchemy effects
        /// when the character is on a quest. With a Slot, the remaining test is that the item is
        /// one of the values in the character's Equipment.
        /// </summary>
        public override bool Check(clScriptData Data) {
            if(Data.Item==null ||   Data.CharacterMain==null){ return false;}
            if (Slot==null) {
                if (Data.Item.Quantity == 0) { return false;}
                // Data.AbilityItem is the ability being offered; CheckEffects compares its
                // priority with the abilities already active.
                if (!CheckEffects(Data.CharacterMain.EffectSystem.AlchemyEffects, Data.AbilityItem)) return false;

                if (Data.CharacterMain.Quest!=null) {
                    if (!CheckEffects(Data.CharacterMain.Quest.EffectSystem.AlchemyEffects, Data.AbilityItem)) return false;
                }
            }
            else {
                if (!Data.CharacterMain.Equipment.ContainsValue(Data.Item)) return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns false when any active effect was created from this same item type, or when an
        /// active effect already holds an ability item for the same Ability with equal or higher
        /// Priority. Example: an active priority of 3 blocks a new priority of 3 but lets a new
        /// priority of 4 through. An empty effect list passes.
        /// </summary>
        private bool CheckEffects(List<clEffect> effects, clAbilityItem newAbility) {
            foreach (clEffect effect in effects) {
                // Action stores this item type in each new effect's Object, so this test blocks a
                // second use while an effect from it is still active.
                if(effect.Object==this){return false;}
                clAbilityItem aItem=effect.GetAbility(newAbility.Ability);
                if(aItem!=null)
                {
                    if (!(newAbility.Priority > aItem.Priority)) return false;
                }
            }
            return  true;
        }

        //UseItem
        public override bool Action(clScriptData Data) {
            // Uses an item of this type. When the item or the character is missing, it logs a
            // message and returns false without changing anything.
            if(Data.Item==null || Data.CharacterMain==null) {Error.AddLog("Not enough data in UseItem script"); return false;}
            // Durable items are not consumed, and their ability effects are not applied on this
            // path. The ability item's Damage decides the wear. A Damage of 1 or more is passed
            // through DM.CeilToInt as the amount. A smaller Damage whose absolute value exceeds
            // 0.00001 applies 1 point only when DM.RandomOut(100) is at most
            // DM.CeilToInt(Damage*100); for example, Damage 0.25 feeds 25 into that comparison.
            if (Data.Item.ItemType.Durability>0) {
                if(Data.AbilityItem.Damage>=1){ItemLogic.DamageItem(Data.Item, 0, DM.CeilToInt(Data.AbilityItem.Damage), Data.CharacterMain, Data.Inventory, Data.GameLog);}
                else {if(Math.Abs(Data.AbilityItem.Damage) > 0.00001f)if(DM.RandomOut(100) <= DM.CeilToInt(Data.AbilityItem.Damage*100)) {ItemLogic.DamageItem(Data.Item, 0, 1, Data.CharacterMain, Data.Inventory, Data.GameLog); }}
                return true;    // This means not to delete items
            }
            // A consumable in the Food group logs an eat entry in the living quarters; anything
            // else logs a generic item-used entry.
            if(Data.Item.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Food)){Data.CharacterMain.AddLogBlock(GameData.LogBlockTypes_Obj.Eat, GameData.Rooms_Obj.LivingQuarters, GameData.LogIcons_Obj.Eaten);} else {Data.CharacterMain.AddLogBlock(GameData.LogBlockTypes_Obj.ItemUsed, GameData.LogIcons_Obj.ItemUsed);}
            // One unit is removed before any of the ability items are applied.
            ItemLogic.RemoveItem(Data.Item, 1, Data.Inventory, Data.GameLog);
            // Add Effects
            foreach (clAbilityItem aItem in AbItems) {
                
                // target is null when Data.Target is absent or is not a clBattleUnit, and a null
                // target selects the non-battle effect lists below.
                clBattleUnit target = Data.Target as clBattleUnit;
                // The ability's own Duration is used when it is positive, when the ability is
                // instant, or when there is a battle target; otherwise the duration becomes 1.
                // Example: Duration 0, not instant, no target gives 1 and adds an effect. Duration
                // 0 with Instant gives 0, so no effect entry is created and only the ability's
                // Action runs.
                int duration = (aItem.Duration>0 || aItem.Instant || target != null)? aItem.Duration : 1;

                clQuest quest = Data.CharacterMain.Quest;
                if (duration>0) {
                    List<clEffect> targetEffects;
                    // A battle target receives the effect in its own Effects list. Otherwise a
                    // group effect goes to the quest's alchemy effects when there is a quest, and
                    // anything else goes to the character's own alchemy effects.
                    if(target!=null){targetEffects=target.Effects;}else{
                        if(aItem.GroupEffect && quest!=null) targetEffects = quest.EffectSystem.AlchemyEffects;else
                            targetEffects = Data.CharacterMain.EffectSystem.AlchemyEffects;
                    }
                    // When StackEffects merges the ability into an existing effect, nothing new is
                    // added. Otherwise a new effect records this item type as its Object, which
                    // CheckEffects uses to block reuse. It holds a copy of the ability item, so
                    // later changes made through the effect do not alter this type's own ability
                    // items.
                    if (!StackEffects(targetEffects, aItem, ref duration)) {
                        clEffect e =new clEffect() { Object = this, Duration = duration };
                        clAbilityItem a = new clAbilityItem(aItem);
                        e.AbItems.Add(a);
                        targetEffects.Add(e);
                        clBattleUnit battleUnit = Data.Caster as clBattleUnit;
                        // A battle log entry is added only when the caster is a battle unit, there
                        // is a battle target and a game log is present.
                        if(battleUnit != null && target != null && Data.GameLog!=null)Data.GameLog.AddLogBlock(GameData.LogBlockTypes_Obj.BattleAction, battleUnit, battleUnit.Health, this, target, target.Health, aItem);
                        Log.AddLog("Adding Item Effect " + Data.Ability);
                    }
                }
                // Runs for every ability item, whatever its duration, so instant abilities take
                // effect here. Data is filled from the ability item before that item's Action is
                // called.
                Data.CollectDataFromAbilityItem(aItem);
                aItem.Action(Data);
            }
            // A consumable use ends with false, while the durable path above ends with true.
            return false;
        }

        /// <summary>
        /// Merges a new ability into the first effect whose first ability item has the same
        /// Ability, following that Ability's StackMode, and returns true. It returns false when no
        /// such effect exists, so Action creates a new one. An unknown StackMode throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private bool StackEffects(List<clEffect> effects, clAbilityItem newAbility, ref int duration) {
            foreach (clEffect effect in effects) {
                clAbilityItem oldAbility = effect.AbItems[0];
                if (effect.AbItems.Count <= 0 || oldAbility.Ability != newAbility.Ability) continue;
                switch (newAbility.Ability.StackMode) {
                    case eStackMode.Replace:
                        // Replace restarts the effect with the new duration, stores the new
                        // ability item itself rather than a copy, and marks this item type as the
                        // effect's source.
                        effect.Duration = duration;
                        effect.AbItems[0] = newAbility;
                        effect.Object = this;
                        break;
                    // Evolve leaves the effect unchanged but still counts as merged, so Action
                    // adds no new effect.
                    case eStackMode.Evolve:
                        break;
                    case eStackMode.Add:
                        // Add converts the old effect's remaining strength into extra duration at
                        // the new power: duration + oldPower * remaining / newPower. Example:
                        // duration 3, old power 2 with 4 remaining, and new power 4 gives 3 +
                        // 2*4/4 = 5. With a new power of 0 nothing changes, yet the method still
                        // returns true. The effect's Object stays as it was.
                        if (newAbility.Power != 0) {
                            duration = duration + oldAbility.Power * effect.Duration/newAbility.Power;
                            effect.Duration = duration;
                            effect.AbItems[0] = newAbility;
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return true;
            }
            return false;
        }



        /// <summary>
        /// Calls the base with goInDeep set to false, whatever the caller passes.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false) {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Passes goInDeep through unchanged, unlike GetFieldList.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false) {
            base.GetAbilityFieldList(list, goInDeep);
        }

        public override string EditorObjectName { get; set; }

        /// <summary>
        /// Display name: a clBookType instance returns Book.ToString(), otherwise the Knowledge's
        /// text is used, and otherwise a fixed placeholder.
        /// </summary>
        public override string ToString() { if(Book != null) { return Book.ToString(); } else if(Knowledge != null) { return Knowledge.ToString(); } else return "*No name found*"; }

        /// <summary>
        /// Non-null only when this instance is a clBookType; it is a plain type test with no lookup
        /// or conversion.
        /// </summary>
        public clBookType Book { get { return this as clBookType; } }    // чтение инфы из книжки

        /// <summary>
        /// Returns the Knowledge field as it is, possibly null.
        /// </summary>
        public clKnowledgeType GetKnowledge() { return Knowledge; }
        
        /// <summary>
        /// Copied by CopyFrom but not by the copy constructor, and not written or read by any of
        /// the serialization methods in this class.
        /// </summary>
        public string Image = null;   // текстурка или аиконка айтема
        /// <summary>
        /// Reports clItemType_ObjectID. Throughout this class, a referenced object with a non-zero
        /// Static_ObjectID is treated as shared static data and is stored by id rather than by
        /// content.
        /// </summary>
        public override long   Static_ObjectID 	{get { return clItemType_ObjectID;   } }
        }//Класс: clItemType



}//End namespace
