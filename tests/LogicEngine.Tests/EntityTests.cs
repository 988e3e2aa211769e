/*
 * Unit tests for the entity engine and its key dictionary. They cover a context running its
 * systems and surviving a serialize/deserialize round trip, contexts ticking on a timer until
 * stopped, pool slots waiting out a release delay, freed entities being reused and a full context
 * growing, and UINDictionary resizing, enumerating and clearing. NewContext replaces the global
 * ECS.Pools and ECS.Contexts, so each test starts from fresh shared state. Set must come after
 * NewContext because it tags each component with the pool that NewContext stored.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace LogicEngine.Tests
{
	public class EntityTests
	{
		/// <summary>Adds one to the int component in slot 0 of each entity that has one.</summary>
		class CountSystem : EntitySystem
		{
			/// <summary>
			/// Only entities holding an int in slot 0 are run, so an entity with just a string in
			/// slot 1 (like "b") is skipped rather than cast wrongly.
			/// </summary>
			public override bool CheckEntity(Entity e) => e.Exists(EC.Slot0) && e[EC.Slot0].Data is int;

			protected override void Run(Entity e)
			{
				var c = e[EC.Slot0];
				c.Data = (int)c.Data + 1;
				e[EC.Slot0] = c;
			}
		}

		/// <summary>
		/// Filled by NewContext and read by Set; they stay null until a context is made.
		/// </summary>
		static IEntityPool ints, strings;

		static EntityContext NewContext()
		{
			// Pool IDs 0 and 1 match the array positions, and the assignments also refresh the
			// static fields that Set uses.
			ECS.Pools = new IEntityPool[] { ints = new EntityPool<int> { PoolID = 0 }, strings = new EntityPool<string> { PoolID = 1 } };
			var c = new EntityContext();
			// The system gets its Context before the context is registered globally, so the first
			// Update can already run it.
			c.SystemList = new EntitySystem[] { new CountSystem { Context = c } };
			ECS.Contexts = new[] { c };
			return c;
		}

		static void Set(Entity e, EC slot, object v) =>
			e[slot] = new Entity.EntityComponent { Pool = v is int ? ints : strings, TypeName = v is int ? "int" : "string", Data = v };

		/// <summary>
		/// Polls every 20 ms for up to 5 s, then checks once more, so a condition that turns true
		/// during the last sleep still passes.
		/// </summary>
		static bool WaitFor(Func<bool> done)
		{
			var sw = Stopwatch.StartNew();
			while (!done() && sw.ElapsedMilliseconds < 5000) Thread.Sleep(20);
			return done();
		}

		[Fact]
		public void ContextRunsItsSystemsAndRoundTrips()
		{
			var c = NewContext();
			c.ID = 7;
			var a = c.NewEntity("a");
			Set(a, EC.Slot0, 5);
			Set(a, EC.Slot1, "x");
			Set(c.NewEntity("b"), EC.Slot1, "y");
			// One Update runs CountSystem once: slot 0 of "a" goes from 5 to 6, and "b" is left
			// alone.
			c.Update();
			Assert.Equal(6, a[EC.Slot0].Data);

			// The snapshot holds the counted value 6. Adding "late" and freeing "a" afterwards
			// must both be undone by Deserialize, and the next Update then makes it 7.
			byte[] data = ECS.Serialize();
			Set(c.NewEntity("late"), EC.Slot0, 100);
			a.Free();
			ECS.Deserialize(data);

			Assert.Equal(7, c.ID);
			Assert.Equal("x", c["a"][EC.Slot1].Data);
			Assert.Equal("y", c["b"][EC.Slot1].Data);
			Assert.Null(c["late"]);
			c.Update();
			Assert.Equal(7, c["a"][EC.Slot0].Data);
			Assert.False(c["b"].Exists(EC.Slot0));
		}

		[Fact]
		public void ContextsRunTheirSystemsOnTheTimerUntilStopped()
		{
			var c = NewContext();
			c.TimerInterval = 10;
			var e = c.NewEntity();
			Set(e, EC.Slot0, 0);
			ECS.Start();
			// Waiting for a value above 1 means at least two timer ticks have run.
			Assert.True(WaitFor(() => (int)e[EC.Slot0].Data > 1));
			ECS.Stop();
			// a tick already under way may still finish; after it the count stays put
			Thread.Sleep(100);
			int stopped = (int)e[EC.Slot0].Data;
			Thread.Sleep(200);
			Assert.Equal(stopped, e[EC.Slot0].Data);
		}

		[Fact]
		public void PoolSlotIsReusedOnlyAfterItsReleaseDelay()
		{
			var p = new EntityPool<int>();
			var first = p.GetFreeItem();
			p.Free(first.PoolNum);
			// Right after Free, the slot is still held, so a new request gets a different slot.
			Assert.NotEqual(first.PoolNum, p.GetFreeItem().PoolNum);
			Assert.True(WaitFor(() => first.Use == EntityConst.PoolFree));
			Assert.Equal(first.PoolNum, p.GetFreeItem().PoolNum);
		}

		[Fact]
		public void FreedEntityIsReusedAndTheContextGrowsWhenFull()
		{
			var c = NewContext();
			var e = c.NewEntity("e");
			Set(e, EC.Slot0, 1);
			e.Free();
			Assert.Null(c["e"]);
			Assert.Same(e, c.NewEntity("again"));
			Assert.False(e.Exists(EC.Slot0));
			// "again" already fills one entry, so this loop brings the context to PoolSize
			// entries; the two later calls must grow it and return distinct entities.
			for (int i = 1; i < EntityConst.PoolSize; i++) c.NewEntity();
			Assert.NotSame(c.NewEntity("grown1"), c.NewEntity("grown2"));
		}

		[Fact]
		public void UinDictionaryKeepsEveryKeyWhenItResizes()
		{
			// 1 and 17 share a slot under mask 15, so 17 is chained; the 11th key grows the table to 64
			var d = new UINDictionary<string>();
			for (long k = 1; k <= 11; k++) d[k == 2 ? 17 : k] = "v" + k;
			Assert.Equal(64, d.Capacity);
			Assert.Equal("v2", d[17]);
			// 1 and 33 have their own slots under mask 63 and share one under mask 31; with 5 keys left
			// the next insert shrinks the table to 32
			d[33] = "v33";
			for (long k = 3; k <= 10; k++) d.Del(k);
			d[12] = "v12";
			Assert.Equal(32, d.Capacity);
			Assert.Equal("v1", d[1]);
			Assert.Equal("v33", d[33]);
			Assert.Equal("v2", d[17]);
			Assert.Equal("v11", d[11]);
		}

		[Fact]
		public void UinDictionaryEnumeratesEachTimeAndClears()
		{
			var d = new UINDictionary<string>();
			Assert.Empty(d);
			d[1] = "a";
			d[2] = "b";
			// Enumerated twice to show a second enumeration starts over and yields the same values
			// in insertion order.
			Assert.Equal(new[] { "a", "b" }, d.ToList());
			Assert.Equal(new[] { "a", "b" }, d.ToList());
			d.Clear();
			Assert.False(d.Exists(1));
			Assert.Equal(0, d.Count);
		}
	}
}
