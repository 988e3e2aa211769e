/*
 * Keeps a table of text strings keyed by numeric tag ID, loaded from a language file plus defaults
 * from the English.lang file in the same folder, and writes the language table back to disk.
 * Lookups try the loaded language first, then the defaults, and expand any "{TAGID:<" references
 * inside a value. Load, LoadMod, SetValue and Save share the static dictionaries and the NeedSave
 * flag. Call Load before LoadMod, because LoadMod builds its path from CurrLangFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace LogicEngine {
public static partial class TagValues {
    /// <summary>
    /// Set only when SetValue changes a value, and cleared after a successful Save, so that Save
    /// writes nothing when no value has changed.
    /// </summary>
    public static bool NeedSave;
    public static string CurrLangFile;
    public static string CurrDefFile;
    public static string FileName;
    public static Dictionary<long, string> Values = new Dictionary<long, string>();
    public static Dictionary<long, string> DefValues = new Dictionary<long, string>();
    public static Dictionary<string, long> Tags = new Dictionary<string, long>();
    /// <summary>
    /// Writing the same text again leaves NeedSave as it is.
    /// </summary>
    public static void SetValue(long tagID, string val) {
        if (Values.ContainsKey(tagID) && Values[tagID] == val) return;
        Values[tagID] = val;
        NeedSave = true;
        }
    private static Regex reg;
    /// <summary>
    /// The matches are collected from the original string, so text that gets substituted in is not
    /// scanned again for further references.
    /// </summary>
    private static string getSubTag(string s) {
        if (s.Contains("{TAGID:<")) {
            foreach(Match sub in reg.Matches(s)) {
                if (sub.Value.Length > 24) {
                    // Skips the 8-character "{TAGID:<" prefix and reads the next 16 characters as
                    // the ID. Matches of 24 characters or fewer are left unchanged.
                    long id = Uin.FromString(sub.Value.Substring(8, 16));
                    string str;
                    Values.TryGetValue(id, out str);
                    // An empty language entry also falls through to the default, and an ID missing
                    // from both tables is replaced with an empty string.
                    if (string.IsNullOrEmpty(str)) DefValues.TryGetValue(id, out str);
                    if (str == null) str = "";
                    s = s.Replace(sub.Value, str);
                    }
                }
            }
        return s;
        }

    /// <summary>
    /// Returns null when neither table has the ID, so callers must handle null.
    /// </summary>
    public static string GetValue(long tagID) {
        string ret;
        Values.TryGetValue(tagID, out ret);
        if (string.IsNullOrEmpty(ret)) DefValues.TryGetValue(tagID, out ret);
        if (!string.IsNullOrEmpty(ret) && ret.Contains("{TAGID:<")) {
            ret = getSubTag(ret);
            }
        return ret;
        }

    public static bool HasValue(long tagID) {
        return (Values.ContainsKey(tagID) || DefValues.ContainsKey(tagID));
        }

    public static bool HasLangValue(long tagID) {
        return Values.ContainsKey(tagID);
        }

    public static void LoadMod(string modFileName) {
        // Looks in a "Languages" folder next to the mod file for a file with the same name as the
        // current language file.
        string fileName = Path.Combine(Path.GetDirectoryName(modFileName), "Languages") + Path.DirectorySeparatorChar + Path.GetFileName(CurrLangFile);
        if (File.Exists(fileName)) {
            Load(fileName, true);
            }
        }

    public static void Load(string fName, bool isMod = false) {
        // A mod load keeps FileName and the existing Values, so its entries overlay the main
        // file's entries with the same IDs.
        if (!isMod) FileName = fName;
        if (File.Exists(fName)) {
            if (!isMod) {
                Values.Clear();
                }
            // CurrLangFile points at the last file loaded, add-on files included; FileName keeps
            // the main file, so Save writes there unless given another path.
            CurrLangFile = fName;
            using (GStringReader rd = new GStringReader(File.ReadAllText(fName))) {
                if (rd.RootObject != null && rd.RootObject.FieldList != null && rd.RootObject.FieldList.Count > 0) {
                    ReadItem group = rd.RootObject.FieldList[0];
                    if (group != null && group.FieldList != null && group.FieldList.Count > 0) {
                        foreach (ReadItem item in group.FieldList) {
                            long id;
                            // Names that don't parse give 0, so those items and ID 0 are skipped.
                            long.TryParse(item.Name, out id);
                            if (id != 0) {
                                // Only a group named "Tags" holds Base64 text. Other groups,
                                // including the "TagsUTF8" group that Save writes, store newlines
                                // as a marker that is turned back into Environment.NewLine here.
                                if (group.Name == "Tags") Values[id] = Utils.Base64Decode(item.Value);
                                else {
                                    string val = item.Value.Replace("#&1310", Environment.NewLine);
                                    Values[id] = val;
                                    }
                                }
                            }
                        }
                    }
                }
            // Defaults always come from English.lang in the folder of the file just loaded. For a
            // mod, they are merged into DefValues without clearing it.
            string fn = Path.GetDirectoryName(fName)+"\\English.lang";
            if (File.Exists(fn)) {
                if (!isMod) {
                    DefValues.Clear();
                    }
                CurrDefFile = fn;
                using (GStringReader rd = new GStringReader(File.ReadAllText(fn))) {
                    if (rd.RootObject != null && rd.RootObject.FieldList != null && rd.RootObject.FieldList.Count > 0) {
                        ReadItem group = rd.RootObject.FieldList[0];
                        if (group != null && group.FieldList != null && group.FieldList.Count > 0) {
                            foreach (ReadItem item in group.FieldList) {
                                long id;
                                long.TryParse(item.Name, out id);
                                if (id != 0) {
                                    if (group.Name == "Tags") DefValues[id] = Utils.Base64Decode(item.Value);
                                    else {
                                        string val = item.Value.Replace("#&1310", Environment.NewLine);
                                        DefValues[id] = val;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    /// <summary>
    /// Writes only Values, never DefValues, to fName or, when fName is empty, to FileName.
    /// </summary>
    public static void Save(string fName = "") {
        if (NeedSave) {
            string fn = FileName;
            if (fName != "") fn = fName;
            using (GStringWriter wr = new GStringWriter()) {
                wr.WriteObject("TagsUTF8");
                foreach (var it in Values) {
                    string val = it.Value.Replace(Environment.NewLine, "#&1310");
                    wr.WriteField(it.Key.ToString(), val);
                    }
                wr.WriteEndObject("TagsUTF8");
                File.WriteAllText(fn, wr.ToString(), Encoding.UTF8);
                }
            NeedSave = false;
            }
        }
    }
}
