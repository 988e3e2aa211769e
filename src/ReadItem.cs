using System;
using System.Collections.Generic;
using System.Globalization;

namespace LogicEngine
{
	/// <summary>
	/// One entry read by GStringReader: a field (Name and Value) or an object, whose entries are
	/// in Fields by name and in FieldList in the order written. The Read* methods give the
	/// type's default when the named entry is absent or does not parse.
	/// </summary>
	public class ReadItem
	{
		public string Name;
		public string Value;
		public Dictionary<string, ReadItem> Fields = new Dictionary<string, ReadItem>();
		public List<ReadItem> FieldList = new List<ReadItem>();
		public GStringReader StringReader;

		public ReadItem(GStringReader reader, string name, string value)
		{
			StringReader = reader;
			Name = name;
			Value = value;
		}

		internal void Add(ReadItem item)
		{
			Fields[item.Name] = item;
			FieldList.Add(item);
		}

		public bool Exists(string name)
		{
			return Fields.ContainsKey(name);
		}

		public ReadItem ReadObject(string name)
		{
			ReadItem item;
			Fields.TryGetValue(name, out item);
			return item;
		}

		public string ReadString(string name)
		{
			ReadItem item = ReadObject(name);
			return item == null ? null : item.Value;
		}

		public int ReadInt32(string name)
		{
			int v;
			int.TryParse(ReadString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
			return v;
		}

		public long ReadInt64(string name)
		{
			long v;
			long.TryParse(ReadString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);
			return v;
		}

		public float ReadSingle(string name)
		{
			float v;
			float.TryParse(ReadString(name), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
			return v;
		}

		public bool ReadBoolean(string name)
		{
			string s = ReadString(name);
			bool v;
			if (s == "1") return true;
			bool.TryParse(s, out v);
			return v;
		}

		/// <summary>Releases the tree below this item.</summary>
		public void Free()
		{
			foreach (ReadItem item in FieldList) item.Free();
			Fields.Clear();
			FieldList.Clear();
		}
	}
}
