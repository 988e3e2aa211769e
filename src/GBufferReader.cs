using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LogicEngine
{
	/// <summary>
	/// Reads back what GBufferWriter wrote, in the same order and widths. Position counts from the
	/// start offset, so the end offsets a writer stored can be used to skip a field.
	/// </summary>
	public class GBufferReader : IDisposable
	{
		MemoryStream stream;
		BinaryReader reader;
		Dictionary<int, object> readObjects = new Dictionary<int, object>();

		public GBufferReader(byte[] data) : this(data, 0)
		{
		}

		public GBufferReader(byte[] data, int offset)
		{
			stream = new MemoryStream(data, offset, data.Length - offset, false);
			reader = new BinaryReader(stream, Encoding.UTF8);
		}

		public GBufferReader(string fileName) : this(File.ReadAllBytes(fileName))
		{
		}

		public int Position
		{
			get { return (int)stream.Position; }
			set { stream.Position = value; }
		}

		public int ReadInt32() { return reader.ReadInt32(); }
		public long ReadInt64() { return reader.ReadInt64(); }
		public bool ReadBool() { return reader.ReadBoolean(); }
		public float ReadFloat() { return reader.ReadSingle(); }
		public double ReadDouble() { return reader.ReadDouble(); }
		public byte ReadByte() { return reader.ReadByte(); }
		public short ReadInt16() { return reader.ReadInt16(); }
		public ushort ReadUInt16() { return reader.ReadUInt16(); }
		public uint ReadUInt32() { return reader.ReadUInt32(); }
		public ulong ReadUInt64() { return reader.ReadUInt64(); }
		public DateTime ReadDateTime() { return DateTime.FromBinary(reader.ReadInt64()); }

		public string ReadString()
		{
			int length = reader.ReadInt32();
			if (length == -1) return null;
			return Encoding.UTF8.GetString(reader.ReadBytes(length));
		}

		/// <summary> True when the object with this HashID has already been read from this buffer. </summary>
		public bool ContainReadObject(int hash)
		{
			return readObjects.ContainsKey(hash);
		}

		public object GetReadObject(int hash)
		{
			return readObjects[hash];
		}

		public void AddToReadObject(int hash, object obj)
		{
			readObjects[hash] = obj;
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}
}
