
/*
 * Gives the built-in Rarity and Gender entries their ids, editor names and name lookups by fixed
 * list position, the same positions that Rarity_Obj and Gender_Obj expose.
 */
#pragma warning disable 109
#pragma warning disable 1591

namespace LogicEngine
{

public static partial class Dictionary
{
		/// <summary>
		/// Must run after both lists are loaded with at least six Rarity and three Gender elements.
		/// The ID and editor-name assignments index each slot directly before any null check, so a
		/// null slot there throws a NullReferenceException.
		/// </summary>
		public static void InitValues()
		{
  Rarity[0].ID=6558143557581304332;
  Rarity[1].ID=6107783594844303591;
  Rarity[2].ID=8539727393624388720;
  Rarity[3].ID=2901220660156544896;
  Rarity[4].ID=6486085963543476412;
  Rarity[5].ID=5585366038069408306;
  Gender[0].ID=7440849084546065943;
  Gender[1].ID=7566949874112453216;
  Gender[2].ID=7116589911375416880;
        // Editor names follow the same order as the Rarity_Obj and Gender_Obj properties, with
        // index 0 as Basic and Any.
        Rarity[0].EditorObjectName=@"Basic";
        Rarity[1].EditorObjectName=@"Common";
        Rarity[2].EditorObjectName=@"Uncommon";
        Rarity[3].EditorObjectName=@"Rare";
        Rarity[4].EditorObjectName=@"VeryRare";
        Rarity[5].EditorObjectName=@"Unique";
        Gender[0].EditorObjectName=@"Any";
        Gender[1].EditorObjectName=@"Male";
        Gender[2].EditorObjectName=@"Female";
        // Each non-null slot gets a tag id and a delegate that returns that tag's text from
        // TagValues, or an empty string when TagValues has no value for it.
        if(Rarity[0]!=null)
        {
            Rarity[0].Name_TagID=2594884045699690730;
            Rarity[0].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                // The delegate ignores its obj and tag arguments and reads Name_TagID from the
                // list slot at call time. If the slot is later replaced, the lookup uses the new
                // element's tag id.
                if(TagValues.HasValue(Rarity[0].Name_TagID))
                    return TagValues.GetValue(Rarity[0].Name_TagID);
                else
                    return "";
            });
        }
        if(Rarity[1]!=null)
        {
            Rarity[1].Name_TagID=3999910507088568677;
            Rarity[1].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                if(TagValues.HasValue(Rarity[1].Name_TagID))
                    return TagValues.GetValue(Rarity[1].Name_TagID);
                else
                    return "";
            });
        }
        if(Rarity[2]!=null)
        {
            Rarity[2].Name_TagID=2612801821887806561;
            Rarity[2].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                if(TagValues.HasValue(Rarity[2].Name_TagID))
                    return TagValues.GetValue(Rarity[2].Name_TagID);
                else
                    return "";
            });
        }
        if(Rarity[3]!=null)
        {
            Rarity[3].Name_TagID=7530732615011073810;
            Rarity[3].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                if(TagValues.HasValue(Rarity[3].Name_TagID))
                    return TagValues.GetValue(Rarity[3].Name_TagID);
                else
                    return "";
            });
        }
        if(Rarity[4]!=null)
        {
            Rarity[4].Name_TagID=2108495286193020568;
            Rarity[4].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                if(TagValues.HasValue(Rarity[4].Name_TagID))
                    return TagValues.GetValue(Rarity[4].Name_TagID);
                else
                    return "";
            });
        }
        if(Rarity[5]!=null)
        {
            Rarity[5].Name_TagID=5585177576054165538;
            Rarity[5].OnGetTag_Name=new DOnGetTagValue<clRarity>((obj, tag) =>
            {
                if(TagValues.HasValue(Rarity[5].Name_TagID))
                    return TagValues.GetValue(Rarity[5].Name_TagID);
                else
                    return "";
            });
        }
        // Gender slots 0 to 2 are set up the same way, each with its own tag id.
        if(Gender[0]!=null)
        {
            Gender[0].Name_TagID=3261280407956189620;
            Gender[0].OnGetTag_Name=new DOnGetTagValue<clGender>((obj, tag) =>
            {
                if(TagValues.HasValue(Gender[0].Name_TagID))
                    return TagValues.GetValue(Gender[0].Name_TagID);
                else
                    return "";
            });
        }
        if(Gender[1]!=null)
        {
            Gender[1].Name_TagID=6107555372492771851;
            Gender[1].OnGetTag_Name=new DOnGetTagValue<clGender>((obj, tag) =>
            {
                if(TagValues.HasValue(Gender[1].Name_TagID))
                    return TagValues.GetValue(Gender[1].Name_TagID);
                else
                    return "";
            });
        }
        if(Gender[2]!=null)
        {
            Gender[2].Name_TagID=6882174508424471749;
            Gender[2].OnGetTag_Name=new DOnGetTagValue<clGender>((obj, tag) =>
            {
                if(TagValues.HasValue(Gender[2].Name_TagID))
                    return TagValues.GetValue(Gender[2].Name_TagID);
                else
                    return "";
            });
        }
}

}
}
