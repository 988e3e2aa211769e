/*
 * Turns the tab-indented text of GStringWriter into a ReadItem tree, one line at a time. A stack
 * keeps the parent of each open object: a line ending in an unescaped '{' pushes the current item
 * and descends into the new one, a lone '}' pops back, and a 'Name=Value' line adds a field to the
 * current item.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LogicEngine
{
	/// <summary>
	/// Parses the text that GStringWriter writes into a tree of ReadItem. RootObject holds the
	/// top-level entries; Objects maps the hashes of objects already loaded from this document to
	/// the objects, so repeated references resolve to one instance.
	/// </summary>
	public class GStringReader : IDisposable
	{
		public ReadItem RootObject;
		public Dictionary<int, object> Objects = new Dictionary<int, object>();

		public GStringReader(string data)
		{
			// Null or empty text leaves RootObject null.
			if (string.IsNullOrEmpty(data)) return;
			ReadItem root = new ReadItem(this, "", null);
			Stack<ReadItem> open = new Stack<ReadItem>();
			ReadItem curr = root;
			foreach (string raw in data.Split('\n'))
			{
				string line = raw.TrimEnd('\r').TrimStart('\t');
				if (line.Length == 0) continue;
				if (line == "}")
				{
					// A '}' with nothing open is ignored.
					if (open.Count > 0) curr = open.Pop();
					continue;
				}
				int eq = -1;
				bool opens = false;
				for (int i = 0; i < line.Length; i++)
				{
					// A backslash skips the next character, so an escaped '=' or '{' never splits
					// or opens a line.
					if (line[i] == '\\') i++;
					else if (line[i] == '=') { eq = i; break; }
					else if (line[i] == '{' && i == line.Length - 1) opens = true;
				}
				if (eq >= 0)
				{
					curr.Add(new ReadItem(this, Unescape(line.Substring(0, eq)), Unescape(line.Substring(eq + 1))));
				}
				else if (opens)
				{
					ReadItem obj = new ReadItem(this, Unescape(line.Substring(0, line.Length - 1)), null);
					curr.Add(obj);
					open.Push(curr);
					curr = obj;
				}
			}
			// Text with no top-level entries also leaves RootObject null.
			if (root.FieldList.Count > 0) RootObject = root;
		}

		public bool Exists(int hash)
		{
			return Objects.ContainsKey(hash);
		}

		public void Dispose()
		{
			if (RootObject != null) RootObject.Free();
			Objects.Clear();
		}

		private static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			StringBuilder r = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				// Backslash n, r and t become control characters; any other escaped character,
				// such as '=' or a backslash, is kept as itself.
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
					else if (c == 't') c = '\t';
				}
				r.Append(c);
			}
			return r.ToString();
		}
	}
}
