// Entity system commands: contexts, entities and their components in the engine's pools,
// the systems' update, save and load of all contexts.
using System;
using System.Linq;
using System.Collections.Generic;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		/// <summary>The program's own system: adds one to the int component in slot 0 of each entity that has one.</summary>
		class CountSystem : EntitySystem
		{
			/// <summary>
			/// Only entities whose slot 0 exists and holds a boxed int are taken, so Run can cast
			/// the data without checking; a string in slot 0 is skipped.
			/// </summary>
			public override bool CheckEntity(Entity e) => e.Exists(EC.Slot0) && e[EC.Slot0].Data is int;

			protected override void Run(Entity e)
			{
				// The component is read, its int raised by one and assigned back to slot 0 through
				// the indexer; for example, data 4 becomes 5 after one run.
				var c = e[EC.Slot0];
				c.Data = (int)c.Data + 1;
				e[EC.Slot0] = c;
			}
		}

		// component pools by type name, in the order of ECS.Pools
		static readonly string[] PoolTypes = { "int", "string" };

		/// <summary>
		/// Maps a type name to its pool by its index in PoolTypes: "int" gives ECS.Pools[0] and
		/// "string" gives ECS.Pools[1]. Any other name throws ArgumentException. This relies on
		/// AddEntityCommands filling ECS.Pools in the same order.
		/// </summary>
		static IEntityPool Pool(string type) => Array.IndexOf(PoolTypes, type) < 0 ? throw new ArgumentException(type) : ECS.Pools[Array.IndexOf(PoolTypes, type)];

		/// <summary>Arguments context and entity (its number or name).</summary>
		static Entity Ent(string[] a)
		{
			// The first argument is the context's index. The second is taken as an entity number
			// if it parses as an int, else as a name, so a name made only of digits can't be
			// looked up by name.
			var c = ECS.Contexts[Int(a, 0)];
			// A lookup that yields null throws KeyNotFoundException with the typed argument.
			return (int.TryParse(a[1], out int n) ? c[n] : c[a[1]]) ?? throw new KeyNotFoundException(a[1]);
		}

		/// <summary>
		/// Prints every slot from 0 to ComponentCount - 1 as slot=data, with "-" for an empty slot.
		/// </summary>
		static void ShowEntity(Entity e) => Console.WriteLine(e + ":" + string.Concat(Enumerable.Range(0, EntityConst.ComponentCount)
			.Select(i => " " + (EC)i + "=" + (e.Exists((EC)i) ? e[(EC)i].Data : "-"))));

		static partial void AddEntityCommands()
		{
			// Replaces any earlier pools; PoolID 0 and 1 match the order of PoolTypes that Pool
			// depends on.
			ECS.Pools = new IEntityPool[] { new EntityPool<int> { PoolID = 0 }, new EntityPool<string> { PoolID = 1 } };
			Add("ecs-context", "[timer-ms]", a =>
			{
				// The ID is the current count of contexts, so after the append it equals the
				// context's index. Without a timer argument the interval is 0.
				var c = new EntityContext { ID = ECS.Contexts.Length, TimerInterval = a.Length > 0 ? Int(a, 0) : 0 };
				// Each context gets one system, a CountSystem bound to it.
				c.SystemList = new EntitySystem[] { new CountSystem { Context = c } };
				// Append builds a new array, which is stored back into ECS.Contexts.
				ECS.Contexts = ECS.Contexts.Append(c).ToArray();
				Console.WriteLine("context " + c.ID);
			});
			// Without a name argument the entity is created with an empty name.
			Add("ecs-entity", "<context> [name]", a => Console.WriteLine("entity " + ECS.Contexts[Int(a, 0)].NewEntity(a.Length > 1 ? a[1] : "")));
			Add("ecs-set", "<context> <entity> <slot> <int|string> <value>", a =>
			{
				var e = Ent(a);
				// The slot number is cast to EC. Pool runs first in the initializer, so an unknown
				// type throws before the value is parsed. Only "int" parses the value as a number;
				// "string" keeps the raw text.
				e[(EC)Int(a, 2)] = new Entity.EntityComponent { Pool = Pool(a[3]), TypeName = a[3], Data = a[3] == "int" ? (object)Int(a, 4) : a[4] };
				ShowEntity(e);
			});
			Add("ecs-remove", "<context> <entity> <slot>", a => { var e = Ent(a); e.Remove((EC)Int(a, 2)); ShowEntity(e); });
			Add("ecs-free", "<context> <entity>", a => { var e = Ent(a); e.Free(); Console.WriteLine("freed " + a[1]); });
			Add("ecs-show", "<context> <entity>", a => ShowEntity(Ent(a)));
			Add("ecs-pool", "<int|string>", a =>
			{
				var p = Pool(a[0]);
				// The int pool is tried first and the string cast is used otherwise; only entries
				// with a nonzero Use are printed.
				foreach (var it in (p as EntityPool<int>)?.GetPool() ?? ((EntityPool<string>)p).GetPool())
					if (it.Use != 0) Console.WriteLine(it);
			});
			// Runs one update of the context; for CountSystem this raises each slot-0 int by one.
			Add("ecs-update", "<context>", a => { ECS.Contexts[Int(a, 0)].Update(); Console.WriteLine("systems run"); });
			Add("ecs-start", "", a => { ECS.Start(); Console.WriteLine("contexts started"); });
			Add("ecs-stop", "", a => { ECS.Stop(); Console.WriteLine("contexts stopped"); });
			// The pool and context counts are printed after the save.
			Add("ecs-save", "<file>", a => { ECS.Serialize(a[0]); Console.WriteLine("saved " + ECS.Pools.Length + " pools, " + ECS.Contexts.Length + " contexts"); });
			// The counts printed after the load come from what Deserialize left in ECS.
			Add("ecs-load", "<file>", a => { ECS.Deserialize(a[0]); Console.WriteLine("loaded " + ECS.Pools.Length + " pools, " + ECS.Contexts.Length + " contexts"); });
		}
	}
}
