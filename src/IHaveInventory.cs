/*
 * Contract for objects carrying a settable Inventory and exposing their items as a list.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public interface IHaveInventory
    {
        Inventory Inventory { get; set; }
        List<clItem> GetItems();
    }
}
