using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
    /// <summary>
    /// Writes FSItem records as text, one record a line: the mode character, then a tab and
    /// Key=Value for each field that is not null. In a value a backslash, tab, newline or carriage
    /// return is written as \\, \t, \n or \r, so a line never breaks inside a record. The file form
    /// writes each line as it comes; the memory form keeps the text and ToArray gives it as
    /// GZip-packed UTF-8 bytes.
    /// </summary>
    public class FileStringSaver : IDisposable
    {
        /// <summary>
        /// Hash codes of the objects whose body is already written; later references write the
        /// hash alone.
        /// </summary>
        public HashSet<int> ObjSet = new HashSet<int>();
        private ProgressCalc prg;
        private StringBuilder buffer;
        private StreamWriter writer;

        public FileStringSaver(ProgressCalc prg)
        {
            this.prg = prg;
            buffer = new StringBuilder();
        }

        public FileStringSaver(string fileName, ProgressCalc prg)
        {
            this.prg = prg;
            writer = new StreamWriter(fileName, false, new UTF8Encoding(false));
        }

        public void Write(FSItem item)
        {
            StringBuilder line = new StringBuilder();
            line.Append(item.Mode);
            AddField(line, "Name", item.Name);
            AddField(line, "FieldType", item.FieldType);
            AddField(line, "FieldID", item.FieldID);
            AddField(line, "ClassID", item.ClassID);
            AddField(line, "ListType", item.ListType);
            AddField(line, "KeyValue", item.KeyValue);
            AddField(line, "Hash", item.Hash);
            AddField(line, "StaticID", item.StaticID);
            AddField(line, "Value", item.Value);
            line.Append('\n');
            if (writer != null) writer.Write(line.ToString());
            else buffer.Append(line);
            if (prg != null) prg.Value++;
        }

        private static void AddField(StringBuilder line, string key, string value)
        {
            if (value == null) return;
            line.Append('\t').Append(key).Append('=');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': line.Append("\\\\"); break;
                    case '\t': line.Append("\\t"); break;
                    case '\n': line.Append("\\n"); break;
                    case '\r': line.Append("\\r"); break;
                    default: line.Append(c); break;
                }
            }
        }

        public byte[] ToArray()
        {
            return Utils.CompressData(Encoding.UTF8.GetBytes(buffer.ToString()));
        }

        public void Dispose()
        {
            if (writer != null)
            {
                writer.Dispose();
                writer = null;
            }
        }
    }
}
