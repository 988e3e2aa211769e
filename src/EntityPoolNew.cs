/*
 * Stores component values in growable arrays of slots, with one EntityPool<T> per component type
 * and each slot an EntityPoolItem carrying its data, its type name and a use state. Slots move
 * from PoolFree to PoolUsed when GetFreeItem claims them and to PoolDoFree when Free releases
 * them. They return to PoolFree only after a timer sees they have been released for more than one
 * second, so a released index is not handed out again at once. A single lock per pool guards
 * claiming, releasing, the timer sweep, copying, loading and closing. Serialize writes the pool ID
 * and every used slot; Deserialize resets all slots, grows the array to fit each index it reads,
 * and rebuilds each slot's value from its type name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
    /// <summary>
    /// One pool slot. PoolNum is its fixed index in the owning pool, Use is its state, and freeTick
    /// is the time of its last release in DateTime ticks.
    /// </summary>
    public class EntityPoolItem
    {
        #region Simple type names
        /// <summary>
        /// These are the exact TypeName values that get built-in binary handling; any other name is
        /// treated as a custom type, read by ClassCreator and written through ISerializeBin.
        /// </summary>
        private const string typeInt = "int";
        private const string typeBool = "bool";
        private const string typeString = "string";
        private const string typeDateTime = "DateTime";

        private const string typeByte = "byte";
        private const string typeLong = "long";
        private const string typeShort = "short";
        private const string typeFloat = "float";
        private const string typeDouble = "double";
        private const string typeUInt = "uint";
        private const string typeULong = "ulong";
        private const string typeUShort = "ushort";
        #endregion
        public int Use;
        public long freeTick;
        public object Data;
        public int PoolNum;
        public string TypeName;
        public bool IsList;

        public override string ToString()
        {
            return "Use = " + Use + " Item " + PoolNum + " Data = " + Data;
        }

        #region IO
        /// <summary>
        /// Expects the stream to be positioned after PoolNum, which EntityPool.Deserialize has
        /// already read to pick this slot; loading always marks the slot used.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            TypeName = br.ReadString();
            IsList = br.ReadBool();
            Use = EntityConst.PoolUsed;
            // -1 means null data for both shapes. For a single value the number is only the 0
            // marker, while for a list it is the element count.
            int count = br.ReadInt32();
            if (count == -1)
            {
                Data = null;
            }
            else if (!IsList)
            {
                // Each case must read exactly what the matching Serialize case wrote, or every
                // later record in the stream is misread.
                switch (TypeName)
                {
                    case typeInt:
                        Data = br.ReadInt32();
                        break;
                    case typeBool:
                        Data = br.ReadBool();
                        break;
                    case typeString:
                        Data = br.ReadString();
                        break;
                    case typeDateTime:
                        Data = br.ReadDateTime();
                        break;
                    case typeByte:
                        Data = br.ReadByte();
                        break;
                    case typeLong:
                        Data = br.ReadInt64();
                        break;
                    case typeShort:
                        Data = br.ReadInt16();
                        break;
                    case typeFloat:
                        Data = br.ReadFloat();
                        break;
                    case typeDouble:
                        Data = br.ReadDouble();
                        break;
                    case typeUInt:
                        Data = br.ReadUInt32();
                        break;
                    case typeULong:
                        Data = br.ReadUInt64();
                        break;
                    case typeUShort:
                        Data = br.ReadUInt16();
                        break;
                    default:
                        // Custom types are built by ClassCreator from the type name and the bytes
                        // that follow.
                        Data = ClassCreator.CreateBin(TypeName, br);
                        break;

                }
            }
            else
            {
                switch (TypeName)
                {
                    case typeInt:
                        // Preallocates to the stored count; e.g. a stored int list 3, 7 arrives as
                        // count 2 followed by 3 and 7.
                        var l_int = new List<int>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_int.Add(br.ReadInt32());
                        }
                        Data = l_int;
                        break;
                    case typeBool:
                        var l_bool = new List<bool>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_bool.Add(br.ReadBool());
                        }
                        Data = l_bool;
                        break;
                    case typeString:
                        var l_string = new List<string>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_string.Add(br.ReadString());
                        }
                        Data = l_string;
                        break;
                    case typeDateTime:
                        var l_DateTime = new List<DateTime>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_DateTime.Add(br.ReadDateTime());
                        }
                        Data = l_DateTime;
                        break;
                    case typeByte:
                        var l_byte = new List<byte>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_byte.Add(br.ReadByte());
                        }
                        Data = l_byte;
                        break;
                    case typeLong:
                        var l_long = new List<long>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_long.Add(br.ReadInt64());
                        }
                        Data = l_long;
                        break;
                    case typeShort:
                        var l_short = new List<short>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_short.Add(br.ReadInt16());
                        }
                        Data = l_short;
                        break;
                    case typeFloat:
                        var l_float = new List<float>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_float.Add(br.ReadFloat());
                        }
                        Data = l_float;
                        break;
                    case typeDouble:
                        var l_double = new List<double>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_double.Add(br.ReadDouble());
                        }
                        Data = l_double;
                        break;
                    case typeUInt:
                        var l_uint = new List<uint>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_uint.Add(br.ReadUInt32());
                        }
                        Data = l_uint;
                        break;
                    case typeULong:
                        var l_ulong = new List<ulong>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_ulong.Add(br.ReadUInt64());
                        }
                        Data = l_ulong;
                        break;
                    case typeUShort:
                        var l_ushort = new List<ushort>(count);
                        for (int i = 0; i < count; i++)
                        {
                            l_ushort.Add(br.ReadUInt16());
                        }
                        Data = l_ushort;
                        break;

                    default:
                        // Custom list elements are read by ClassCreator, which receives the
                        // element count.
                        Data = ClassCreator.CreateBinList(TypeName, br, count);
                        break;

                }

            }

        }

        /// <summary>
        /// The layout is PoolNum, TypeName, IsList, then a marker or count, then the value or
        /// values; e.g. a single int 42 in slot 4 writes 4, "int", false, 0, 42.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            bw.Write(PoolNum);
            bw.Write(TypeName);
            bw.Write(IsList);
            if (!IsList)
            {
                if (Data == null)
                {
                    // -1 lets Deserialize restore null without reading a value.
                    bw.Write(-1);
                }
                else
                {
                    // 0 is a placeholder that keeps a single-value record the same shape as a list
                    // record.
                    bw.Write(0);
                    switch (TypeName)
                    {
                        case typeInt:
                            bw.Write((int)Data);
                            break;
                        case typeBool:
                            bw.Write((bool)Data);
                            break;
                        case typeString:
                            bw.Write((string)Data);
                            break;
                        case typeDateTime:
                            bw.Write((DateTime)Data);
                            break;
                        case typeByte:
                            bw.Write((byte)Data);
                            break;
                        case typeLong:
                            bw.Write((long)Data);
                            break;
                        case typeShort:
                            bw.Write((short)Data);
                            break;
                        case typeFloat:
                            bw.Write((float)Data);
                            break;
                        case typeDouble:
                            bw.Write((double)Data);
                            break;
                        case typeUInt:
                            bw.Write((uint)Data);
                            break;
                        case typeULong:
                            bw.Write((ulong)Data);
                            break;
                        case typeUShort:
                            bw.Write((ushort)Data);
                            break;
                        // Non-built-in values must implement ISerializeBin, or the cast throws.
                        default:
                            ((ISerializeBin)Data).SerializeBin(bw);
                            break;

                    }
                }
            }
            else
            {
                if (Data == null)
                {
                    bw.Write(-1);
                }
                else
                {
                    // Each case casts Data to the matching List<T> and writes its count before the
                    // elements, and Deserialize uses that count to size its list.
                    switch (TypeName)
                    {
                        case typeInt:
                            var l_int = Data as List<int>;
                            bw.Write(l_int.Count);
                            for (int i = 0; i < l_int.Count; i++)
                            {
                                bw.Write(l_int[i]);
                            }
                            break;
                        case typeBool:
                            var l_bool = Data as List<bool>;
                            bw.Write(l_bool.Count);
                            for (int i = 0; i < l_bool.Count; i++)
                            {
                                bw.Write(l_bool[i]);
                            }
                            break;
                        case typeString:
                            var l_string = Data as List<string>;
                            bw.Write(l_string.Count);
                            for (int i = 0; i < l_string.Count; i++)
                            {
                                bw.Write(l_string[i]);
                            }
                            break;
                        case typeDateTime:
                            var l_DateTime = Data as List<DateTime>;
                            bw.Write(l_DateTime.Count);
                            for (int i = 0; i < l_DateTime.Count; i++)
                            {
                                bw.Write(l_DateTime[i]);
                            }
                            break;
                        case typeByte:
                            var l_byte = Data as List<byte>;
                            bw.Write(l_byte.Count);
                            for (int i = 0; i < l_byte.Count; i++)
                            {
                                bw.Write(l_byte[i]);
                            }
                            break;
                        case typeLong:
                            var l_long = Data as List<long>;
                            bw.Write(l_long.Count);
                            for (int i = 0; i < l_long.Count; i++)
                            {
                                bw.Write(l_long[i]);
                            }
                            break;
                        case typeShort:
                            var l_short = Data as List<short>;
                            bw.Write(l_short.Count);
                            for (int i = 0; i < l_short.Count; i++)
                            {
                                bw.Write(l_short[i]);
                            }
                            break;
                        case typeFloat:
                            var l_float = Data as List<float>;
                            bw.Write(l_float.Count);
                            for (int i = 0; i < l_float.Count; i++)
                            {
                                bw.Write(l_float[i]);
                            }
                            break;
                        case typeDouble:
                            var l_double = Data as List<double>;
                            bw.Write(l_double.Count);
                            for (int i = 0; i < l_double.Count; i++)
                            {
                                bw.Write(l_double[i]);
                            }
                            break;
                        case typeUInt:
                            var l_uint = Data as List<uint>;
                            bw.Write(l_uint.Count);
                            for (int i = 0; i < l_uint.Count; i++)
                            {
                                bw.Write(l_uint[i]);
                            }
                            break;
                        case typeULong:
                            var l_ulong = Data as List<ulong>;
                            bw.Write(l_ulong.Count);
                            for (int i = 0; i < l_ulong.Count; i++)
                            {
                                bw.Write(l_ulong[i]);
                            }
                            break;
                        case typeUShort:
                            var l_ushort = Data as List<ushort>;
                            bw.Write(l_ushort.Count);
                            for (int i = 0; i < l_ushort.Count; i++)
                            {
                                bw.Write(l_ushort[i]);
                            }
                            break;
                        default:
                            // Custom lists are written element by element through each element's
                            // ISerializeBin.
                            var l_IBin = Data as List<ISerializeBin>;
                            bw.Write(l_IBin.Count);
                            for (int i = 0; i < l_IBin.Count; i++)
                            {
                                l_IBin[i].SerializeBin(bw);
                            }
                            break;

                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A pool of EntityPoolItem slots for one component type. Entity resolves PoolID as an index
    /// into ECS.Pools, and ID is a separate 64-bit value carried through serialization.
    /// </summary>
    public class EntityPool<T> : IEntityPool
    {
        /// <summary>
        /// Guards claiming, releasing, the timer sweep, copying, loading and closing; SetComponent,
        /// GetComponent and GetItem read without it.
        /// </summary>
        private object poolLocker = new object();
        public long ID { get; set; }
        public int PoolID { get; set; }
        /// <summary>
        /// Starts at EntityConst.PoolSize slots and is replaced by a larger array when GetFreeItem
        /// or Deserialize grows it, so the field is reassigned rather than resized in place.
        /// </summary>
        private EntityPoolItem[] pool = new EntityPoolItem[EntityConst.PoolSize];
        private System.Timers.Timer checkTimer;

        public EntityPool()
        {
            for (int i = 0; i < pool.Length; i++)
            {
                pool[i] = new EntityPoolItem();
                pool[i].Data = null;
                pool[i].PoolNum = i;
            }
            // The timer runs only while released slots are waiting: Free turns it on, and the
            // handler leaves it off once no PoolDoFree slot remains.
            checkTimer = new System.Timers.Timer(EntityConst.PoolCheckTime);
            checkTimer.Elapsed += (s, a) =>
            {
                // Disabled during the sweep so a slow pass does not overlap the next tick.
                checkTimer.Enabled = false;
                bool timerOn = false;
                lock (poolLocker)
                {
                    long now = DateTime.Now.Ticks;
                    for (int i = 0; i < pool.Length; i++)
                    {
                        if (pool[i].Use == EntityConst.PoolDoFree)
                        {
                            // 10,000,000 ticks is one second; e.g. a slot released 0.4 s ago stays
                            // PoolDoFree and keeps the timer on for another pass.
                            if ((now - pool[i].freeTick) > 10000000)
                            {
                                Interlocked.Exchange(ref pool[i].Data, null);
                                Interlocked.Exchange(ref pool[i].Use, EntityConst.PoolFree);
                            }
                            else
                                timerOn = true;
                        }
                    }
                }
                checkTimer.Enabled = timerOn;


            };
        }
        /// <summary>
        /// Used slots are collected under the lock and written after it is released. Each item
        /// writes its own PoolNum, so gaps in the array survive a round trip.
        /// </summary>
        public void Serialize(GBufferWriter bw)
        {
            bw.Write(ID);
            List<EntityPoolItem> li = new List<EntityPoolItem>();
            lock (poolLocker)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    if (pool[i].Use == EntityConst.PoolUsed)
                    {
                        li.Add(pool[i]);
                    }
                }
            }
            bw.Write(li.Count);
            foreach (var item in li)
            {
                item.Serialize(bw);
            }

        }

        /// <summary>
        /// Every slot is reset to PoolFree before loading, so only slots present in the stream end
        /// up used; PoolNum values are kept.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            ID = br.ReadInt64();
            lock (poolLocker)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    pool[i].Data = null;
                    pool[i].Use = EntityConst.PoolFree;
                    pool[i].TypeName = "";
                    pool[i].freeTick = 0;
                }
                int c = br.ReadInt32();
                for (int i2 = 0; i2 < c; i2++)
                {

                    int num = br.ReadInt32();
                    if (num < 0)
                    {
                        throw new InvalidDataException("Invalid pool item index.");
                    }
                    if (num >= pool.Length)
                    {
                        int len = pool.Length;
                        // Grows in whole steps of PoolAddSize until num fits; e.g. with length
                        // 100, a step of 50 and num 130, (30 / 50 + 1) * 50 gives 150, and num 150
                        // gives 200. The long arithmetic stops a huge index from overflowing
                        // before the int.MaxValue check.
                        long newLen = len + ((long)(num - len) / EntityConst.PoolAddSize + 1) * EntityConst.PoolAddSize;
                        if (newLen > int.MaxValue)
                        {
                            throw new InvalidDataException("Invalid pool item index.");
                        }
                        Array.Resize(ref pool, (int)newLen);
                        for (int i = len; i < pool.Length; i++)
                        {
                            // New slots get their index and a free state so later GetFreeItem
                            // scans can claim them.
                            pool[i] = new EntityPoolItem() { PoolNum = i, Use = EntityConst.PoolFree };
                        }
                    }
                    // Now that num is in range, GetItem finds the slot, and the slot's Deserialize
                    // reads the rest of the record and marks it used.
                    var it = GetItem(num);
                    it.Deserialize(br);
                }
            }
        }


        
        #region SetComponent
        /// <summary>
        /// Replaces the data of an existing slot without touching its use state; an index outside
        /// the array is ignored.
        /// </summary>
        public void SetComponent(int poolNum, object value)
        {
            if (pool.Length > poolNum && poolNum > -1)
            {
                Interlocked.Exchange(ref pool[poolNum].Data, value);
            }
        }
        #endregion

        #region GetComponent
        /// <summary>
        /// Returns null for an index outside the array or for a slot with no data.
        /// </summary>
        public object GetComponent(int poolNum)
        {
            object v = null;
            if (poolNum < pool.Length && poolNum > -1 && pool[poolNum].Data != null)
                Interlocked.Exchange(ref v, pool[poolNum].Data);
            return v;
        }
        #endregion
        /// <summary>
        /// Stops the sweep timer, clears any IEntityComponent data and drops the slot array, so
        /// Close must be the last call on the pool.
        /// </summary>
        public void Close()
        {
            checkTimer.Enabled = false;
            checkTimer.Dispose();
            lock (poolLocker)
            {
                foreach (var item in pool)
                {
                    item.Use = EntityConst.PoolDoFree;
                    if (item.Data is IEntityComponent)
                        ((IEntityComponent)item.Data).Clear();
                    item.Data = null;
                }
                pool = null;
            }
        }
        /// <summary>
        /// Returns a new array holding the same item objects, so the caller can iterate while
        /// growth swaps the field, but changes to the items themselves are shared.
        /// </summary>
        public EntityPoolItem[] GetPool()
        {
            lock (poolLocker)
            {
                EntityPoolItem[] p = new EntityPoolItem[pool.Length];
                Array.Copy(pool, p, p.Length);
                return p;
            }
        }

        /// <summary>
        /// For a reference type T, a new instance is created and must implement IEntityComponent.
        /// It is tagged as pool-created with its slot index so that Free clears it instead of
        /// dropping it; value types store default(T).
        /// </summary>
        public T GetFreeComponent()
        {
            var it = GetFreeItem();
            if (typeof(T).IsClass)
            {
                it.Data = Activator.CreateInstance<T>();
                ((IEntityComponent)it.Data).PoolCreated = true;
                ((IEntityComponent)it.Data).PoolNum = it.PoolNum;
            }
            else
                it.Data = default(T);
            return (T)it.Data;
        }

        /// <summary>
        /// Returns null for an index outside the array. It takes no lock and does not check the use
        /// state, so it may return a free or released slot.
        /// </summary>
        public EntityPoolItem GetItem(int poolNum)
        {
            EntityPoolItem ret = null;
            if (poolNum < pool.Length && poolNum > -1)
                Interlocked.Exchange<EntityPoolItem>(ref ret, pool[poolNum]);
            return ret;
        }
        /// <summary>
        /// Claims the first PoolFree slot by CompareExchange to PoolUsed; released PoolDoFree slots
        /// are skipped until the timer frees them.
        /// </summary>
        public EntityPoolItem GetFreeItem()
        {
            lock (poolLocker)
            {
                for (int i = 0; i < pool.Length; i++)
                {
                    if (Interlocked.CompareExchange(ref pool[i].Use, EntityConst.PoolUsed, EntityConst.PoolFree) == EntityConst.PoolFree)
                    {
                        return pool[i];
                    }
                }
                // With no free slot, builds a copy with PoolAddSize new slots appended and returns
                // the first new one, already marked used; e.g. a full pool of 100 with a step of
                // 50 becomes 150 slots and slot 100 is returned.
                EntityPoolItem[] grown = new EntityPoolItem[pool.Length];
                Array.Copy(pool, grown, grown.Length);
                EntityPoolItem[] add = new EntityPoolItem[EntityConst.PoolAddSize];
                for (int i = 0; i < add.Length; i++)
                {
                    add[i] = new EntityPoolItem();
                    add[i].PoolNum = grown.Length + i;
                }
                int oldLength = grown.Length;
                Array.Resize(ref grown, grown.Length + add.Length);
                Array.Copy(add, 0, grown, oldLength, add.Length);
                grown[oldLength].Use = EntityConst.PoolUsed;
                // The larger array is swapped in only once complete, so readers outside the lock
                // see either the old array or the new one.
                Interlocked.Exchange(ref pool, grown);
                return grown[oldLength];
            }
        }

        /// <summary>
        /// Negative indices are ignored.
        /// </summary>
        public void Free(int poolNum)
        {
            if (poolNum > -1)
            {
                lock (poolLocker)
                {
                    // Pool-created components are cleared but kept for now, while any other data
                    // is dropped at once; the timer's sweep later sets Data to null for both.
                    if (pool[poolNum].Data != null && pool[poolNum].Data is IEntityComponent)
                    {
                        if (((IEntityComponent)pool[poolNum].Data).PoolCreated)
                        {
                            ((IEntityComponent)pool[poolNum].Data).Clear();
                        }
                        else
                            pool[poolNum].Data = null;
                    }
                    else
                        pool[poolNum].Data = null;
                    // The release time is stamped so the sweep can wait a second before marking
                    // the slot free.
                    Interlocked.Exchange(ref pool[poolNum].Use, EntityConst.PoolDoFree);
                    Interlocked.Exchange(ref pool[poolNum].freeTick, DateTime.Now.Ticks);
                    if (!checkTimer.Enabled)
                        checkTimer.Enabled = true;
                }
            }
        }
    }
}
