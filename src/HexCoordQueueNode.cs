/*
 * Node that lets a hex coordinate be stored in a FastPriorityQueue.
 */
using Priority_Queue;

namespace LogicEngine
{
	public class HexCoordQueueNode : FastPriorityQueueNode
	{
		public HexCoord Coord;
	}
}
