/*
 * Runs entity systems over pooled entities and saves or loads them. Each EntityContext owns a
 * growable array of Entity slots and a name-to-slot map, and hands out slots from NewEntity.
 * CheckSystems asks each EntitySystem in its SystemList whether an entity belongs to it, and each
 * system keeps the matching slot numbers. Update, called by the context's timer or directly, runs
 * each system over its slots, on the thread pool or inline. The static ECS class writes its
 * registered pools and contexts to a GBufferWriter, reads them back in the same order, and starts
 * or stops every context's timer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LogicEngine;
using System.Timers;

namespace LogicEngine
{
	/// <summary>
	/// Base for a rule run over part of one context's entities: the slot numbers for which
	/// CheckEntity last returned true. Context must be set before Execute, since each number is
	/// looked up through it.
	/// </summary>
	public abstract class EntitySystem
	{
		/// <summary>
		/// Holds slot numbers, not entities, so a slot keeps its membership until UpdateEntity sees
		/// it again. Adding a present number or removing an absent one changes nothing.
		/// </summary>
		protected HashSet<int> entityList = new HashSet<int>();
		public EntityContext Context;
		/// <summary>
		/// When true, EntityContext.Update queues Execute on the thread pool and does not wait, so
		/// this system may still be running while later systems run.
		/// </summary>
		public bool RunInThread;

		public abstract bool CheckEntity(Entity e);
		protected abstract void Run(Entity e);

		public void UpdateEntity(Entity e)
		{
			if (CheckEntity(e))
			{
				entityList.Add(e.EntityNum);
			}
			else
			{
				entityList.Remove(e.EntityNum);
			}
		}

		/// <summary>
		/// The object parameter lets this overload serve as the WaitCallback for
		/// ThreadPool.QueueUserWorkItem; obj is ignored. An exception from one entity goes to
		/// Error.AddError, and the loop moves on to the next slot.
		/// </summary>
		public void Execute(object obj)
		{
			foreach (int num in entityList)
			{
				try
				{
					Run(Context[num]);
				}
				catch (Exception ex)
				{
					Error.AddError(ex);
				}
			}
		}

		public void Execute()
		{
            foreach (int num in entityList)
			{
				try
				{
					Run(Context[num]);
				}
				catch (Exception ex)
				{
					Error.AddError(ex);
				}
			}
		}
	}

	/// <summary>
	/// Serialize and Deserialize walk both arrays by index, so the order of entries is part of the
	/// saved format.
	/// </summary>
	public static class ECS
	{
		public static IEntityPool[] Pools = new IEntityPool[0];
		public static EntityContext[] Contexts = new EntityContext[0];

		public static byte[] Serialize()
		{
			using (GBufferWriter gb = new GBufferWriter())
			{
				Serialize(gb);
				return gb.ToArray();
			}
		}

		public static void Serialize(string fileName)
		{
			using (GBufferWriter gb = new GBufferWriter(fileName))
			{
				Serialize(gb);
			}
		}

		/// <summary>
		/// Writes the pool count followed by each pool, then the context count followed by each
		/// context.
		/// </summary>
		public static void Serialize(GBufferWriter bw)
		{
			bw.Write(Pools.Length);
			for (int i = 0; i < Pools.Length; i++)
			{
				Pools[i].Serialize(bw);
			}

			bw.Write(Contexts.Length);
			for (int i = 0; i < Contexts.Length; i++)
			{
				Contexts[i].Serialize(bw);
			}
		}

		public static void Deserialize(string fileName)
		{
			using (GBufferReader br = new GBufferReader(fileName))
			{
				Deserialize(br);
			}
		}

		public static void Deserialize(byte[] data)
		{
			using (GBufferReader gb = new GBufferReader(data))
			{
				Deserialize(gb);
			}
		}

		/// <summary>
		/// Reads into the registered pools and contexts in place; a context the stream has beyond
		/// them is created.
		/// </summary>
		public static void Deserialize(GBufferReader br)
		{
			// Pools are not created here, so the pools must already be registered, in saved order,
			// and at least as many as the stream's count.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Pools[i].Deserialize(br);
			}

			count = br.ReadInt32();
			// Array.Resize keeps existing contexts at their indexes, drops any past count, and
			// leaves new indexes null. With 2 registered and 3 saved, both are kept and the third
			// is created below.
			Array.Resize(ref Contexts, count);
			for (int i = 0; i < count; i++)
			{
				if (Contexts[i] == null) Contexts[i] = new EntityContext();
				Contexts[i].Deserialize(br);
			}
		}

		public static void Close()
		{
		}

		public static void Start()
		{
			foreach (EntityContext c in Contexts) c.Start();
		}

		public static void Stop()
		{
			foreach (EntityContext c in Contexts) c.Stop();
		}
	}

	public class EntityContext
	{
		struct EntitySerializeItem
		{
			public Entity Entity;
			public int PoolNum;
		}

		public long ID;
		/// <summary>
		/// Guards entityNameList and the free-slot search; the int indexer reads entityPool without
		/// it.
		/// </summary>
		object entityLocker = new object();

		Entity[] entityPool = new Entity[EntityConst.PoolSize];
		Dictionary<string, int> entityNameList = new Dictionary<string, int>();
		public Entity this[int num]
		{
			get
			{
				return entityPool[num];
			}
		}

		/// <summary>
		/// Yields default(Entity) when no entity has that name.
		/// </summary>
		public Entity this[string key]
		{
			get
			{
				lock (entityLocker)
				{
					if (entityNameList.ContainsKey(key))
					{
						return entityPool[entityNameList[key]];
					}
				}
				return default(Entity);
			}
		}

		internal void CheckSystems(Entity e)
		{
			for (int i = 0; i < SystemList.Length; i++)
			{
				SystemList[i].UpdateEntity(e);
			}
		}

		public int TimerInterval;
		private bool started;
		private System.Timers.Timer runTimer;

		public EntityContext()
		{
			runTimer = new System.Timers.Timer();
			// The timer is turned off for the length of Update and turned back on only if started
			// is still true, so a Stop during Update keeps it off.
			runTimer.Elapsed += (object sender, ElapsedEventArgs e) =>
				{
					runTimer.Enabled = false;
					Update();
					if (started) runTimer.Enabled = true;
				};
			for (int i = 0; i < entityPool.Length; i++)
			{
				entityPool[i] = new Entity(i, "FreeEntity" + i, this);
			}
		}

		public Entity NewEntity(string key = "")
		{
			lock (entityLocker)
			{
				//Find free entity
				Entity e;
				for (int i = 0; i < entityPool.Length; i++)
				{
					// CompareExchange marks the slot used only if it was free and returns the old
					// value, so the first free slot by index is claimed once.
					if (Interlocked.CompareExchange(ref entityPool[i].Use, EntityConst.PoolUsed, EntityConst.PoolFree) == EntityConst.PoolFree)
					{
						e = entityPool[i];
						if (key == "")
						{
							key = "Entity" + e.EntityNum;
						}
						e.ContextKey = key;

						// A duplicate name is reported but still remapped to the new entity, and
						// the older entity is then no longer found by name.
						if (entityNameList.ContainsKey(key))
						{
							Error.AddError("Entity name " + key + " already exists");
						}
						entityNameList[key] = e.EntityNum;
						return e;
					}
				}
				// When no slot is free, the pool grows by 10, for example from 100 to 110, and the
				// first new slot is taken.
				int oldLength = entityPool.Length;
				Array.Resize(ref entityPool, entityPool.Length + EntityConst.PoolAddSize);
				for (int i = oldLength; i < entityPool.Length; i++)
				{
					entityPool[i] = new Entity(i, "FreeEntity" + i, this);
				}
				e = entityPool[oldLength];
				e.Use = EntityConst.PoolUsed;
				if (key == "")
				{
					key = "Entity" + e.EntityNum;
				}
				e.ContextKey = key;

				if (entityNameList.ContainsKey(key))
				{
					Error.AddError("Entity name " + key + " already exists");
				}
				entityNameList[key] = e.EntityNum;
				return e;
			}
		}

		public void FreeEntity(Entity e)
		{
			lock (entityLocker)
			{
				// Only the name mapping is dropped here. Entity.Free, which calls this, then resets
				// the slot's Use flag, and NewEntity can reuse the slot.
				entityNameList.Remove(e.ContextKey);
			}
		}

		public void Start()
		{
			// With TimerInterval 0 or less, Start does nothing and Update must be called directly.
			if (TimerInterval > 0)
			{
				if (TimerInterval != (int)runTimer.Interval)
					runTimer.Interval = TimerInterval;
				started = runTimer.Enabled = true;
			}
		}

		public void Stop()
		{
			started = runTimer.Enabled = false;
		}

		public void Serialize(GBufferWriter bw)
		{
			bw.Write(ID);
			bw.Write(TimerInterval);
			List<EntitySerializeItem> ls = new List<EntitySerializeItem>();
			for (int i = 0; i < entityPool.Length; i++)
			{
				if (entityPool[i].Use == EntityConst.PoolUsed)
				{
					ls.Add(new EntitySerializeItem() { Entity = entityPool[i], PoolNum = i });
				}
			}
			bw.Write(ls.Count);
			foreach (EntitySerializeItem e in ls)
			{
				// Saving the slot number restores each entity to the same index, which the numbers
				// held by systems rely on.
				bw.Write(e.PoolNum);
				bw.Write(e.Entity.ContextKey);
				e.Entity.Serialize(bw);
			}
		}

		public void Deserialize(GBufferReader br)
		{
			ID = br.ReadInt64();
			TimerInterval = br.ReadInt32();
			// The slots are reset in place, as a pool's are, so entities made since the save are gone.
			entityNameList.Clear();
			for (int i = 0; i < entityPool.Length; i++)
			{
				entityPool[i] = new Entity(i, "FreeEntity" + i, this);
			}
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int num = br.ReadInt32();
				string key = br.ReadString();

				// Grows in PoolAddSize steps until num fits. With a step of 10, a saved slot 125
				// in a 100-slot pool takes it to 110, 120, then 130.
				while (entityPool.Length <= num)
				{
					int oldLength = entityPool.Length;
					Array.Resize(ref entityPool, entityPool.Length + EntityConst.PoolAddSize);
					for (int j = oldLength; j < entityPool.Length; j++)
					{
						entityPool[j] = new Entity(j, "FreeEntity" + j, this);
					}
				}

				entityPool[num].ContextKey = key;
				entityNameList[key] = num;
				entityPool[num].Deserialize(br);
			}
			// Components were read past the indexer, so the systems re-check every slot.
			foreach (Entity e in entityPool) CheckSystems(e);
		}

		public EntitySystem[] SystemList = new EntitySystem[0];

		public void Update()
		{
			// Systems run in SystemList order. A threaded one is only queued, so systems after it
			// may overlap with it.
			foreach (EntitySystem e in SystemList)
			{
				if (e.RunInThread) ThreadPool.QueueUserWorkItem(e.Execute);
				else e.Execute();
			}
		}
	}
}
