/*
 * Maps nonzero long keys to values with a hash table whose collisions are chained through a second
 * array. hashList holds one primary entry per masked hash, and nextList holds overflow nodes
 * linked by index. Both point by Num into the values array, where index 0 is never used. The
 * indexer's setter inserts or overwrites and then calls checkResizing, which rehashes every live
 * entry into a new power-of-two table. Del unlinks entries and pushes freed chain nodes onto a
 * free list headed by currAddNext, which addNext reuses. The class also enumerates itself over
 * values.
 */
namespace LogicEngine
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	public class UINDictionary<T> : IEnumerator<T>, IDisposable, IEnumerator, IEnumerable<T>, IEnumerable
	{
		/// <summary>
		/// Grows by one element per new value slot and shrinks only through Clear. Slots freed by
		/// Del are set to default(T) and later reused through the Num that stays attached to their
		/// entry.
		/// </summary>
		private T[] values;

		/// <summary>
		/// Overflow nodes for colliding keys; index 0 is left empty so that a Next of 0 can mean
		/// end of chain.
		/// </summary>
		private GHashItem[] nextList;
		/// <summary>
		/// One primary entry per masked hash; a Data of 0 marks the slot as empty.
		/// </summary>
		private GHashItem[] hashList;

		private int position = 0;
		private int count;
		/// <summary>
		/// Head of the free list of nextList nodes released by Del, linked through their Next
		/// fields; 0 means the list is empty, so addNext must grow the array.
		/// </summary>
		private int currAddNext = 0;

		public int Capacity
		{
			get
			{
				return hashList.Length;
			}
		}

		/// <summary>
		/// Counts occupied primary slots by their nonzero key; with NextCount it shows how entries
		/// split between the two arrays.
		/// </summary>
		public int HashCount
		{
			get
			{
				int cnt = 0;
				if (hashList != null) 
				{
					for (int i = 0; i < hashList.Length; i++)
					{
						if (hashList[i].Data != 0L) cnt++;
					}
				}

				return cnt;
			}
		}

		public int NextCount
		{
			get
			{
				int cnt = 0;
				if (nextList != null) 
				{
					for (int i = 0; i < nextList.Length; i++)
					{
						if (nextList[i].Data != 0L) cnt++;
					}
				}

				return cnt;
			}
		}

		public int Count
		{
			get
			{
				return this.count;
			}
		}

		/// <summary>
		/// Folds the high 32 bits into the low 32 bits before masking, e.g. id 0x100000003 with
		/// mask 15 gives (3 ^ 1) &amp; 15 = 2.
		/// </summary>
		public static int GetUinHash(long id, int mask)
		{
			return ((int)id ^ (int)(id >> 32)) & mask;
		}

		/// <summary>
		/// Allowed table sizes, all powers of two, so size - 1 works as a mask; checkResizing takes
		/// the first size whose third exceeds count.
		/// </summary>
		private static int[] sizeList = new int[]
		{
			 16,
			 32,
			 64,
			 128,
			 256,
			 512,
			 1024,
			 2048,
			 4096,
			 8192,
			 16384,
			 32768,
			 65536,
			 131072,
			 262144,
			 524288,
			 1048576,
			 2097152,
			 4194304,
			 8388608,
			 16777216,
			 33554432,
			 67108864,
			 134217728,
			 268435456,
			 536870912,
			 1073741824
		};

		struct GHashItem
		{
			public long Data;
			public int Num;
			public int Next;
		}
		
		/// <summary>
		/// Set to table length - 1; indexing reaches the whole table only when that length is a
		/// power of two, e.g. 16 gives 15 and indices 0..15.
		/// </summary>
		private int mask;

		/// <summary>
		/// capacity should be a power of two, since the mask is capacity - 1; nextList and values
		/// are created on the first insert that needs them.
		/// </summary>
		public UINDictionary(int capacity)
		{
			this.hashList = new GHashItem[capacity];
			this.mask = capacity - 1;
		}

		public UINDictionary()
		{
			int capacity = 16;
			this.hashList = new GHashItem[capacity];
			this.mask = capacity - 1;
		}

		public int CurrAddNext
		{
			get
			{
				return this.currAddNext;
			}
		}

		/// <summary>
		/// Debug dump of every primary slot with its Num, Next and key, one line per index.
		/// </summary>
		public string GetHashList()
		{
			string output = "";
			
			if (this.hashList == null) 
			{
				output = "null";
				return output;
			}
			
			for (int i = 0; i < this.hashList.Length; i++)
			{
				output = string.Concat(new object[]
				{
					output,
					i,
					" Num = ",
					this.hashList[i].Num,
					" Next = ",
					this.hashList[i].Next,
					"   Data = ",
					this.hashList[i].Data,
					Environment.NewLine
				});
			}
			
			return output;
		}

		/// <summary>
		/// Same layout for overflow nodes, including the empty index 0 and free-list nodes whose
		/// key is 0.
		/// </summary>
		public string GetNextList()
		{
			string output = "";
			
			if (this.nextList == null) 
			{
				output = "null";
				return output;
			}
			
			for (int i = 0; i < this.nextList.Length; i++)
			{
				output = string.Concat(new object[]
				{
					output,
					i,
					" Num = ",
					this.nextList[i].Num,
					" Next = ",
					this.nextList[i].Next,
					"   Data = ",
					this.nextList[i].Data,
					Environment.NewLine
				});
			}
			
			return output;
		}

		public string GetValueList()
		{
			string output = "";
			if (this.values == null)
			{
				output = "null";
				return output;
			}
			for (int i = 0; i < this.values.Length; i++)
			{
				output = string.Concat(new object[]
				{
					output,
					i,
					"  val = ",
					this.values[i],
					Environment.NewLine
				});
			}
			return output;
		}

		IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
		{
			this.Reset();
			return this;
		}

		public IEnumerator GetEnumerator()
		{
			this.Reset();
			return this;
		}

		/// <summary>
		/// The dictionary is its own enumerator, so all enumerations share one position, which
		/// GetEnumerator starts over. The increment comes before the read, which skips the unused
		/// index 0. Deleted entries are yielded as default(T).
		/// </summary>
		public bool MoveNext()
		{
			this.position++;
			return this.values != null && this.position < this.values.Length;
		}

		public void Reset()
		{
			this.position = 0;
		}

		public Object Current { get { return values[position]; } }
		T IEnumerator<T>.Current { get { return values[position]; } }

		/// <summary>
		/// Keeps the current table length and mask, so a grown table stays grown after clearing.
		/// </summary>
		public void Clear()
		{
			this.hashList = new GHashItem[this.hashList.Length];
			this.nextList = null;
			this.values = null;
			this.count = 0;
			this.currAddNext = 0;
			this.position = 0;
		}

		/// <summary>
		/// Lookup probes the primary slot, then walks its chain. A missing key returns default(T),
		/// which can't be told apart from a stored default value; Exists makes that distinction.
		/// </summary>
		public T this[long id]
		{
			get
			{
				long k = id;
				int num = UINDictionary<T>.GetUinHash(k, this.mask);
				if (this.hashList[num].Data.Equals(k))
				{
					return this.values[this.hashList[num].Num];
				}
				if (this.hashList[num].Next > 0)
				{
					int next = this.hashList[num].Next;
					while (next > 0)
					{
						if (this.nextList[next].Data.Equals(k))
						{
							return this.values[this.nextList[next].Num];
						}
						next = this.nextList[next].Next;
					}
				}
				return default(T);
			}
			set
			{
				long k = id;
				int num = UINDictionary<T>.GetUinHash(k, this.mask);
				if (this.hashList[num].Data.Equals(k))
				{
					this.values[this.hashList[num].Num] = value;
					return;
				}
				// An empty primary slot keeps its old Num. If Del cleared only its key, addValue
				// writes into that value slot instead of growing values.
				if (this.hashList[num].Data.Equals(0L))
				{
					this.hashList[num].Data = k;
					this.hashList[num].Num = this.addValue(value, this.hashList[num].Num);
					this.hashList[num].Next = 0;
					this.count++;
					this.checkResizing();
					return;
				}
				// First collision at this slot: the new node becomes the head of its chain.
				if (this.hashList[num].Next == 0)
				{
					this.hashList[num].Next = this.addNext(k, value);
					this.count++;
					this.checkResizing();
					return;
				}
				if (this.hashList[num].Next > 0)
				{
					int next = this.hashList[num].Next;
					while (next > 0)
					{
						if (this.nextList[next].Data.Equals(k))
						{
							this.values[this.nextList[next].Num] = value;
							return;
						}
						// The key was not found anywhere in the chain, so a new node is appended
						// at the tail.
						if (this.nextList[next].Next == 0)
						{
							int newNext = this.addNext(k, value);
							this.nextList[next].Next = newNext;
							this.count++;
							this.checkResizing();
							return;
						}
						next = this.nextList[next].Next;
					}
				}
			}
		}

		/// <summary>
		/// Grows when count exceeds two thirds of the table, or shrinks when it falls below a
		/// tenth. Example: 11 entries in 16 slots picks 64, since 16/3 = 5, 32/3 = 10 and 64/3 =
		/// 21. It runs only after an insert, so deletions alone never shrink the table.
		/// </summary>
		private void checkResizing()
		{
			if (count > hashList.Length * 2 / 3 || count < hashList.Length / 10) {
				int newCapacity = 0;
				for (int i = 0; i < sizeList.Length; i++)
				{
					if (count < sizeList[i] / 3)
					{
						newCapacity = sizeList[i];
						break;
					}
				}
				// Once count reaches a third of the largest listed size, no size fits and the
				// table is left as it is.
				if (newCapacity == 0) return;
				this.mask = newCapacity - 1;
				var newHashList = new GHashItem[newCapacity];
				// count + 1 nodes suffice, since at most count entries can be chained and index 0
				// stays empty.
				var newNextList = new GHashItem[count + 1];
				int newNext = 0;
				int newMask = newHashList.Length - 1;
				// Every live entry, primary or chained, is placed under the new mask with its Num;
				// one whose slot is taken gets a node of the new nextList chained from that slot.
				// values is left unchanged, and the free list starts empty.
				int oldNext = this.nextList == null ? 0 : this.nextList.Length;
				for (int i = 0; i < this.hashList.Length + oldNext; i++)
				{
					// Indices past hashList.Length walk the old nextList, including its empty
					// index 0 and free nodes, which the key test then skips.
					GHashItem item = i < this.hashList.Length ? this.hashList[i] : this.nextList[i - this.hashList.Length];
					if (item.Data != 0L)
					{
						int uinHash = GetUinHash(item.Data, newMask);
						if (newHashList[uinHash].Data == 0L)
						{
							newHashList[uinHash].Data = item.Data;
							newHashList[uinHash].Num = item.Num;
						}
						else
						{
							newNext++;
							newNextList[newNext].Data = item.Data;
							newNextList[newNext].Num = item.Num;
							// New nodes are pushed at the head of the slot's chain, so chain order
							// is not kept across a resize.
							newNextList[newNext].Next = newHashList[uinHash].Next;
							newHashList[uinHash].Next = newNext;
						}
					}
				}
				System.Threading.Interlocked.Exchange(ref this.hashList, newHashList);
				this.nextList = newNextList;
				// Every node in the new nextList is live, so the old free list is dropped.
				this.currAddNext = 0;
			}
		}

		/// <summary>
		/// With num 0, appends a new slot and returns its index; on first use it creates a
		/// two-element array and uses index 1. A nonzero num overwrites that existing slot and
		/// returns it. Each append copies the whole array.
		/// </summary>
		private int addValue(T val, int num = 0)
		{
			if (num == 0)
			{
				if (this.values == null)
				{
					this.values = new T[2];
					this.values[1] = val;
					return 1;
				}
				int length = this.values.Length;
				var array = new T[length + 1];
				Array.Copy(this.values, array, length);
				array[length] = val;
				this.values = array;
				return length;
			}
			else
			{
				this.values[num] = val;
			}
			return num;
		}

		/// <summary>
		/// Stores the key in a node and returns the node's index. The first node goes to index 1 of
		/// a new array; after that, a free-list node is reused with its old value slot, or else the
		/// array grows by one.
		/// </summary>
		private int addNext(long id_data, T val)
		{
			if (this.nextList == null)
			{
				this.nextList = new GHashItem[2];
				this.nextList[1].Data = id_data;
				this.nextList[1].Num = this.addValue(val, 0);
				return 1;
			}
			if (this.currAddNext == 0)
			{
				int length = this.nextList.Length;
				var hashItemArray = new GHashItem[length + 1];
				Array.Copy(this.nextList, hashItemArray, length);
				hashItemArray[length].Data = id_data;
				hashItemArray[length].Num = this.addValue(val, 0);
				this.nextList = hashItemArray;
				return length;
			}
			if (this.nextList.Length > this.currAddNext)
			{
				this.nextList[this.currAddNext].Data = id_data;
				this.nextList[this.currAddNext].Num = this.addValue(val, this.nextList[this.currAddNext].Num);
				int ret = this.currAddNext;
				// Pops the reused node off the free list and detaches it before the caller links
				// it into a chain.
				this.currAddNext = this.nextList[this.currAddNext].Next;
				this.nextList[ret].Next = 0;
				return ret;
			}
			return -1;
		}

		/// <summary>
		/// Uses the same probe as the indexer getter, but reports presence rather than the value.
		/// </summary>
		public bool Exists(long id)
		{
			long k = id;
			int num = UINDictionary<T>.GetUinHash(k, this.mask);
			if (this.hashList[num].Data.Equals(k))
			{
				return true;
			}
			int next = (int)this.hashList[num].Next;
			while (next > 0)
			{
				if (this.nextList[next].Data.Equals(id))
				{
					return true;
				}
				next = this.nextList[next].Next;
			}
			return false;
		}

		/// <summary>
		/// Removing a primary entry that has a chain moves the chain's tail into the primary slot.
		/// For slot A -&gt; n1(B) -&gt; n2(C), deleting A makes the slot hold C with Next n1, cuts
		/// n1.Next to 0 and frees n2. An absent key leaves everything unchanged.
		/// </summary>
		public void Del(long id)
		{
			long k = id;
			int num = UINDictionary<T>.GetUinHash(k, this.mask);
			if (this.hashList[num].Data.Equals(k))
			{
				if (this.hashList[num].Next > 0)
				{
					int next = this.hashList[num].Next;
					int nxt = next;
					int prv = 0;
					int mPrv = -1;
					while (next > 0)
					{

						if (this.nextList[next].Next == 0)
						{
							this.hashList[num].Data = this.nextList[next].Data;
							// prv counts steps past the first node. 0 means the tail was the only
							// chained node, so the slot's chain becomes empty; otherwise the chain
							// still starts at the first node.
							this.hashList[num].Next = (prv > 0) ? nxt : 0;
							int tmp = this.hashList[num].Num;
							this.hashList[num].Num = this.nextList[next].Num;
							// Swapping Num leaves the deleted entry's value slot with the freed
							// node; that slot is cleared below and later reused by addNext.
							this.nextList[next].Num = tmp;
							this.nextList[next].Data = 0;
							this.nextList[next].Next = this.currAddNext;
							this.currAddNext = next;
							this.values[this.nextList[next].Num] = default(T);
							if (mPrv > -1) {
								nextList[mPrv].Next = 0;
							}
							this.count--;
							return;
						}
						mPrv = next;
						next = this.nextList[next].Next;
						prv++;
					}
				}
				else
				{
					// Num is kept so that the next insert into this slot reuses the value slot.
					this.hashList[num].Data = 0L;
					this.hashList[num].Next = 0;
					this.values[this.hashList[num].Num] = default(T);
					this.count--;
				}
			}
			else
			{
				int next = this.hashList[num].Next;
				int prv = -1;
				while (next > 0)
				{
					if (this.nextList[next].Data.Equals(k))
					{
						this.values[this.nextList[next].Num] = default(T);
						this.nextList[next].Data = 0L;
						if (prv > -1)
							this.nextList[prv].Next = this.nextList[next].Next;
						else
							this.hashList[num].Next = this.nextList[next].Next;
						// The unlinked node keeps its Num and goes to the head of the free list.
						this.nextList[next].Next = this.currAddNext;
						this.currAddNext = next;
						this.count--;
						return;
					}
					prv = next;
					next = this.nextList[next].Next;
				}
			}
		}

		public void Dispose()
		{
			
		}          
	}
}
