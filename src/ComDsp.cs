/*
 * Keeps one shared table of command handlers keyed by command ID, and every access to the table is
 * made under listLocker. A raw packet begins with a four-byte ID. The handler registered for that
 * ID parses the packet into a command object and then executes it. Unknown IDs and packets shorter
 * than four bytes yield null.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
	// Диспетчер исполнения команд (сервера и клиенты с одинаковыми командами)
	public static class ComDsp
	{
	    // Список команд
		public static Dictionary<Int32, ITPCommand> ComList = new Dictionary<Int32, ITPCommand>();
		public static object listLocker = new object();

	    // Проверить существование команды
	    public static bool Exists(Int32 id)
	    {
			lock(listLocker)
			{
				return ComList.ContainsKey(id);
			}
		}
		
		// Добавить команду
		public static void AddCom(ITPCommand com)
		{
			lock(listLocker)
			{
				// Registering an ID again replaces the earlier handler instead of throwing.
				ComList[com.CommandID] = com;
			}
		}
		
		// Удалить команду
		public static void RemoveCom(Int32 id)
		{
			lock(listLocker)
			{
				ComList.Remove(id);
			}
		}
		
		// Разбор комманд
		public static ITPCommand DeserializeCommand(byte[] data)
		{
			Int32 id;
			if (data.Length < sizeof(Int32)) return null;
			// Reads the ID from the first four bytes in the machine's byte order.
			unsafe { fixed(byte* d = &data[0]) id = *((Int32*)d); }
			ITPCommand com;
			lock(listLocker)
			{
				if (ComList.TryGetValue(id, out com))
				{
					return com.Deserialize(data);
				}
			}
			return null;
		}

		// Ручное исполнение команды
		public static void ExecuteCommand(ITPCommand com1, ITPConnection cl = null)
		{
			ITPCommand com;
			// Only the lookup holds the lock; the handler runs after the lock is released.
			lock (listLocker) ComList.TryGetValue(com1.CommandID, out com);
			if (com != null)
			{
				if (com1.Client == null) com1.Client = cl;
				com.ExecuteCommand(com1);
			}
		}

		// Исполнение команды
		public static ITPCommand ExecuteCommand(byte[] data, Int32 comNum = 0, ITPConnection cl = null)
		{
			Int32 id;
			if (data.Length < sizeof(Int32)) return null;
			unsafe { fixed(byte* d = &data[0]) id = *((Int32*)d); }
			ITPCommand com;
			lock (listLocker) ComList.TryGetValue(id, out com);
			if (com != null)
			{
				ITPCommand com1 = com.Deserialize(data);
				com1.Client = cl;
				com1.Sequence = comNum;
				com.ExecuteCommand(com1);
				return com1;
			}
			else return null;
		}
	}
}
