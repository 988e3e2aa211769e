/*
 * Tracks which components an entity owns by keeping, for each component key, a pool ID and a slot
 * index into the shared pools in ECS.Pools, with -1 in both marking an empty slot. The indexer
 * reads component data through the resolved pool. When it sets an empty slot, it claims a free
 * pool item, records the item's indices and asks the owning context to recheck its systems;
 * removal undoes this by freeing the pool item. Serialize and Deserialize move only the
 * slot-to-pool mapping, since component data is written by EntityPool's own Serialize. Free
 * detaches the entity from its context, releases each held component and marks the entity reusable
 * last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace LogicEngine
{
    public class Entity
    {
        #region Local

        internal int Use;
        internal readonly int EntityNum;
        public string ContextKey;
        private readonly EntityContext Context;
        /// <summary>
        /// One entry per component key, sized EntityConst.ComponentCount and indexed by the EC
        /// value cast to int.
        /// </summary>
        internal readonly ComponentItem[] Components;

        public struct EntityComponent
        {
            public int PoolNum;
            public object Data;
            public string TypeName;
            public IEntityPool Pool;
        }

        internal struct ComponentItem
        {
            public int PoolID;
            public int PoolNum;
            /// <summary>
            /// Resolves PoolID against ECS.Pools on every read and returns null for -1 or any ID
            /// outside the array, so an empty slot yields no pool.
            /// </summary>
            public IEntityPool Pool
            {
                get
                {

                    if (PoolID > -1 && PoolID < ECS.Pools.Length)
                    {
                        return ECS.Pools[PoolID];
                    }
                    else
                        return null;
                }
            }
        }

        private struct serializeItem
        {
            public int Num;
            public int PoolNum;
            public int PoolID;
        }
        #endregion

        public Entity(int num, string key, EntityContext context)
        {
            Use = EntityConst.PoolFree;
            EntityNum = num;
            ContextKey = key;
            Context = context;
            Components = new ComponentItem[EntityConst.ComponentCount];
            // Both indices start at -1 so that every slot reads as empty to Exists, Serialize and
            // Free.
            for (int i = 0; i < Components.Length; i++)
            {
                Components[i].PoolNum = -1;
                Components[i].PoolID = -1;
            }
        }

        public override string ToString()
        {

            return ContextKey;
        }

        #region Data

        public EntityComponent this[EC key]
        {
            get
            {
                ComponentItem c = Components[(int)key];
                // TypeName is not filled in here, and Data comes back null for an empty slot
                // because its pool resolves to null.
                return new EntityComponent { PoolNum = c.PoolNum, Pool = c.Pool, Data = c.Pool?.GetComponent(c.PoolNum) };
            }
            set
            {
                int k = (int)key;
                var v = value;
                if (k > -1 && k < Components.Length)
                {
                    // An occupied slot keeps its pool item and only the data is replaced, so
                    // CheckSystems is not called because the set of components is unchanged.
                    if (Components[k].PoolNum > -1)
                    {
                        v.Pool.SetComponent(Components[k].PoolNum, v.Data);
                    }
                    else
                    {

                        EntityPoolItem it = v.Pool.GetFreeItem();
                        it.Data = v.Data;
                        it.TypeName = v.TypeName;
                        // IsList is true only when TypeName starts with "List<";
                        // EntityPoolItem.Serialize uses it to choose the count-prefixed list
                        // layout.
                        it.IsList = v.TypeName.IndexOf("List<") == 0;
                        // The slot indices are published only after the item holds its data, and
                        // then CheckSystems sees the new component.
                        System.Threading.Interlocked.Exchange(ref Components[k].PoolNum, it.PoolNum);
                        System.Threading.Interlocked.Exchange(ref Components[k].PoolID, v.Pool.PoolID);
                        Context.CheckSystems(this);

                    }
                }
                else
                {
                    remove(k);
                }
            }
        }

        /// <summary>
        /// Writes the count of occupied slots, then one (key, pool slot, pool ID) triple for each;
        /// e.g. with keys 2 and 5 filled the output is 2, then 2, n, p, then 5, n, p.
        /// </summary>
        public void Serialize(GBufferWriter bw)

        {
            List<serializeItem> li = new List<serializeItem>();
            for (int i = 0; i < Components.Length; i++)
            {
                if (Components[i].PoolNum > -1 && Components[i].PoolID > -1)
                {
                    li.Add(new serializeItem
                    {
                        Num = i,
                        PoolNum = Components[i].PoolNum,
                        PoolID = Components[i].PoolID,
                    });
                }
            }
            bw.Write(li.Count);
            foreach (var item in li)
            {
                bw.Write(item.Num);
                bw.Write(item.PoolNum);
                bw.Write(item.PoolID);
            }
        }


        /// <summary>
        /// Reads the triples written by Serialize and rejects a key outside the array or a negative
        /// index. Slots not listed keep their current values, and CheckSystems is not called.
        /// </summary>
        public void Deserialize(GBufferReader br)
        {
            Use = EntityConst.PoolUsed;
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int num = br.ReadInt32();
                int poolNum = br.ReadInt32();
                int poolID = br.ReadInt32();
                if (num < 0 || num >= Components.Length || poolNum < 0 || poolID < 0)
                {
                    throw new InvalidDataException("Invalid entity component record.");
                }
                Components[num].PoolNum = poolNum;
                Components[num].PoolID = poolID;
            }
        }

        /// <summary>
        /// The context is told first and Use is set to PoolFree last, so the entity is not offered
        /// for reuse until all its components are released; each removal still triggers
        /// CheckSystems.
        /// </summary>
        public void Free()
        {
            Context.FreeEntity(this);
            ContextKey = "FreeEntity" + EntityNum;
            for (int i = 0; i < Components.Length; i++)
            {
                if (Components[i].PoolNum > -1)
                {
                    remove(i);
                }
            }

            Interlocked.Exchange(ref Use, EntityConst.PoolFree);

        }

        #endregion


        #region Methods


        public bool Exists(EC key)
        {
            return Components[(int)key].PoolNum > -1;
        }

        public void Remove(EC key)
        {
            remove((int)key);
        }

        /// <summary>
        /// Returns the item to its pool, which holds it as released before reuse. It then clears
        /// both indices and lets the context recheck systems.
        /// </summary>
        private void remove(int k)
        {

            if (Components[k].Pool != null)
                Components[k].Pool.Free(Components[k].PoolNum);
            System.Threading.Interlocked.Exchange(ref Components[k].PoolNum, -1);
            System.Threading.Interlocked.Exchange(ref Components[k].PoolID, -1);

            Context.CheckSystems(this);
        }
        #endregion
    }
}
