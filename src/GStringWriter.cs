using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LogicEngine
{
	/// <summary>
	/// Writes objects and fields as text, one entry a line: "Name{" opens an object, "}" ends it,
	/// "Name=Value" is a field. Lines are indented by nesting depth with tabs. Backslash, line
	/// breaks, tabs and the separators = { } are escaped in names and values, numbers use the
	/// invariant culture. GStringReader reads it back.
	/// </summary>
	public class GStringWriter : IDisposable
	{
		/// <summary>Hashes of the objects whose body is already written.</summary>
		public HashSet<int> ObjSet = new HashSet<int>();

		private StringBuilder sb = new StringBuilder();
		private int depth;

		public void WriteObject(string name)
		{
			sb.Append('\t', depth).Append(Escape(name)).Append('{').Append('\n');
			depth++;
		}

		public void WriteEndObject(string name)
		{
			if (depth > 0) depth--;
			sb.Append('\t', depth).Append('}').Append('\n');
		}

		/// <summary>A null value writes nothing, so the reader gives null back for it.</summary>
		public void WriteField(string name, string value)
		{
			if (value == null) return;
			sb.Append('\t', depth).Append(Escape(name)).Append('=').Append(Escape(value)).Append('\n');
		}

		public void WriteField(string name, int value)
		{
			WriteField(name, value.ToString(CultureInfo.InvariantCulture));
		}

		public void WriteField(string name, long value)
		{
			WriteField(name, value.ToString(CultureInfo.InvariantCulture));
		}

		public void WriteField(string name, float value)
		{
			WriteField(name, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void WriteField(string name, bool value)
		{
			WriteField(name, value ? "True" : "False");
		}

		/// <summary>Writes the field only when it differs from the default, which the reader gives when it is absent.</summary>
		public void WriteField(string name, bool value, bool defaultValue)
		{
			if (value != defaultValue) WriteField(name, value);
		}

		public override string ToString()
		{
			return sb.ToString();
		}

		public void Dispose()
		{
			ObjSet.Clear();
		}

		internal static string Escape(string s)
		{
			StringBuilder r = null;
			for (int i = 0; i < s.Length; i++)
			{
				string e = null;
				switch (s[i])
				{
					case '\\': e = "\\\\"; break;
					case '\n': e = "\\n"; break;
					case '\r': e = "\\r"; break;
					case '\t': e = "\\t"; break;
					case '=': e = "\\="; break;
					case '{': e = "\\{"; break;
					case '}': e = "\\}"; break;
				}
				if (e != null && r == null) r = new StringBuilder(s, 0, i, s.Length + 8);
				if (r != null)
				{
					if (e != null) r.Append(e);
					else r.Append(s[i]);
				}
			}
			return r == null ? s : r.ToString();
		}
	}
}
