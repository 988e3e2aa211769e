// The world's clock: hours run one by one or by the real-time timer, and the game log as it grows.
using System;
using System.Linq;
using LogicEngine;

namespace Start
{
	public static partial class Program
	{
		// the newest game-log event already printed
		static clLogEvent lastLogEvent;
		// set when the engine ends the game: run stops there, as the engine's EndGame stops the timer
		static bool gameFinished;

		static partial void AddTimeCommands()
		{
			LogicEvents.HourEnd += h => PrintLog(false);
			LogicEvents.GameFinished += f => gameFinished = true;
			Add("run", "<hours>", a =>
			{
				int hours = Int(a, 0);
				if (!SM.bActive) { Console.WriteLine("no game: type new <seed> first"); return; }
				gameFinished = false;
				for (int i = 0; i < hours && !gameFinished; i++) MainLogic.SimulateWorld().Wait();
				Console.WriteLine("hour " + SM.Time + (gameFinished ? ", the game has ended" : ""));
			});
			Add("timer", "<ms per hour, 0 stops>", a =>
			{
				int tick = Int(a, 0);
				if (!SM.bActive) { Console.WriteLine("no game: type new <seed> first"); return; }
				MainLogic.SetTimer(tick);
				Console.WriteLine(tick > 1 ? "timer: an hour every " + tick + " ms" : "timer stopped");
			});
			Add("pause", "", a => { MainLogic.SetPause(true); Console.WriteLine("paused"); });
			Add("resume", "", a => { MainLogic.SetPause(false); Console.WriteLine("resumed"); });
			Add("log", "", a => PrintLog(true));
		}

		/// <summary>Runs a client action between hours inside a tower log event, as SimulateWorld runs its hour, and prints what it logged.</summary>
		static void InSpireEvent(Action action)
		{
			SM.GameLog.AddLogEvent(GameData.LogEventTypes_Obj.Spire);
			try { action(); }
			finally { SM.GameLog.EndEvent(); PrintLog(false); }
		}

		/// <summary>Prints the game log, one line a block: all of it, or the events after the last one printed.</summary>
		static void PrintLog(bool all)
		{
			var list = SM.GameLog.List;
			for (int i = all ? 0 : list.IndexOf(lastLogEvent) + 1; i < list.Count; i++)
				foreach (var block in list[i].BlockList)
					Console.WriteLine("log " + list[i].Time + " " + (block.Room != null ? block.Room + ": " : "")
						+ string.Join(", ", block.ObjList.Select(o => o.Obj + (o.Value != 0 ? " " + o.Value : ""))));
			if (list.Count > 0) lastLogEvent = list[list.Count - 1];
		}
	}
}
