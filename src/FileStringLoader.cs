using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Reads back the records that FileStringSaver writes: GZip-packed bytes from ToArray, or the
    /// text file of the file form. Objects maps the saved hash of each object already loaded to
    /// that object, so later references in the same file resolve to the same instance.
    /// </summary>
    public class FileStringLoader : IDisposable
    {
        public Dictionary<uint, object> Objects = new Dictionary<uint, object>();
        private List<FSItem> items = new List<FSItem>();
        private int pos = 0;
        private ProgressCalc prg;

        public FileStringLoader(byte[] data, ProgressCalc prg)
        {
            this.prg = prg;
            Parse(Encoding.UTF8.GetString(Utils.DecompressData(data)));
        }

        public FileStringLoader(string fileName, ProgressCalc prg)
        {
            this.prg = prg;
            Parse(File.ReadAllText(fileName, Encoding.UTF8));
        }

        /// <summary>
        /// True once every record has been read.
        /// </summary>
        public bool EndFile
        {
            get { return pos >= items.Count; }
        }

        public bool Exists(uint hash)
        {
            return Objects.ContainsKey(hash);
        }

        /// <summary>
        /// Gives the next record. Past the end it gives an empty 'E' record, never null.
        /// </summary>
        public FSItem Read()
        {
            if (EndFile) return new FSItem('E');
            if (prg != null) prg.Value++;
            return items[pos++];
        }

        private void Parse(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                if (line.Length == 0) continue;
                string[] parts = line.Split('\t');
                FSItem item = new FSItem(parts[0][0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    int eq = parts[i].IndexOf('=');
                    string value = Unescape(parts[i].Substring(eq + 1));
                    switch (parts[i].Substring(0, eq))
                    {
                        case "Name": item.Name = value; break;
                        case "FieldType": item.FieldType = value; break;
                        case "FieldID": item.FieldID = value; break;
                        case "ClassID": item.ClassID = value; break;
                        case "ListType": item.ListType = value; break;
                        case "KeyValue": item.KeyValue = value; break;
                        case "Hash": item.Hash = value; break;
                        case "StaticID": item.StaticID = value; break;
                        case "Value": item.Value = value; break;
                    }
                }
                items.Add(item);
            }
            if (prg != null) prg.IncMax(items.Count);
        }

        private static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    if (c == 't') c = '\t';
                    else if (c == 'n') c = '\n';
                    else if (c == 'r') c = '\r';
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            items.Clear();
            Objects.Clear();
        }
    }
}
