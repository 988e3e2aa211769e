using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
	/// <summary>
	/// Binary output buffer of the SerializeBin forms. Little-endian, ints of fixed width, so a caller
	/// can keep Position, write an int placeholder and later seek back to overwrite it. Strings are
	/// an Int32 byte count (-1 for null) followed by their UTF-8 bytes; DateTime is DateTime.ToBinary.
	/// Built with a file name, the buffer is written to that file on Dispose.
	/// </summary>
	public class GBufferWriter : IDisposable
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer;
		string fileName;
		HashSet<int> savedObjects = new HashSet<int>();

		public GBufferWriter()
		{
			writer = new BinaryWriter(stream, Encoding.UTF8);
		}

		public GBufferWriter(string fileName) : this()
		{
			this.fileName = fileName;
		}

		public int Position
		{
			get { writer.Flush(); return (int)stream.Position; }
			set { writer.Flush(); stream.Position = value; }
		}

		public void Write(int value) { writer.Write(value); }
		public void Write(long value) { writer.Write(value); }
		public void Write(bool value) { writer.Write(value); }
		public void Write(float value) { writer.Write(value); }
		public void Write(double value) { writer.Write(value); }
		public void Write(byte value) { writer.Write(value); }
		public void Write(short value) { writer.Write(value); }
		public void Write(ushort value) { writer.Write(value); }
		public void Write(uint value) { writer.Write(value); }
		public void Write(ulong value) { writer.Write(value); }
		public void Write(DateTime value) { writer.Write(value.ToBinary()); }

		public void Write(string value)
		{
			if (value == null)
			{
				writer.Write(-1);
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			writer.Write(bytes.Length);
			writer.Write(bytes);
		}

		/// <summary> True when the object with this HashID has already been written to this buffer. </summary>
		public bool ContainSavedObject(int hash)
		{
			return savedObjects.Contains(hash);
		}

		public void AddToSaveObject(int hash)
		{
			savedObjects.Add(hash);
		}

		public byte[] ToArray()
		{
			writer.Flush();
			return stream.ToArray();
		}

		public void Dispose()
		{
			if (writer == null) return;
			if (fileName != null) File.WriteAllBytes(fileName, ToArray());
			writer.Dispose();
			writer = null;
		}
	}
}
