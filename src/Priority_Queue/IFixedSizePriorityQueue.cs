/*
 * Extends the generic priority queue contract with a resizable fixed node capacity and per-node
 * reset.
 */
using System;

namespace Priority_Queue
{
    interface IFixedSizePriorityQueue<TItem, in TPriority>
        : IPriorityQueue<TItem, TPriority>
        where TPriority : IComparable<TPriority>
    {
        void Resize(int maxNodes);
        int MaxSize { get; }
        void ResetNode(TItem node);
    }
}
