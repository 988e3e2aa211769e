using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// A List that tells its watchers when an item is taken out through Remove.
    /// </summary>
    public class clList<T> : List<T>
    {
        /// <summary>
        /// Raised after an item has been removed by Remove, with that item.
        /// </summary>
        public event Action<T> OnRemoveItem;

        public clList()
        {
        }

        public clList(IEnumerable<T> collection) : base(collection)
        {
        }

        public new bool Remove(T item)
        {
            bool removed = base.Remove(item);
            if (removed && OnRemoveItem != null)
                OnRemoveItem(item);
            return removed;
        }
    }
}
