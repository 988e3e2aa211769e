/*
 * Holds the runtime state of an ability modifier and applies it. InitAbilityMod resets the
 * defaults, binds the item and takes Priority from the item, or from its ability when the item's
 * value is 0. It also gathers the history into AbilityData and makes the last history entry the
 * Owner. MakeAction prepares AbilityData, lets the Owner veto the action unless BlockActionFlag is
 * set, then runs the ability's script.
 */
using System;
using System.Collections.Generic;

namespace LogicEngine
{
  public partial class clAbilityMod
  {
    public static Action<clAbilityMod> OnObjectCreated;
    public long clAbilityMod_ObjectID;
    private int hashID;
    public bool Updated = true;
    public clAbilityMod PrototypeObject = null;
    public int Priority = 0;
    public int Chance = 100;
    public bool Safe = true;
    public clAbilityItem AbilityItem = null;
    public BaseObject Owner = null;
    public clScriptData AbilityData = new clScriptData();

    /// <summary>
    /// Does not chain to the parameterless constructor, so HashID is assigned lazily and
    /// OnObjectCreated is not raised.
    /// </summary>
    public clAbilityMod(clAbilityItem item, List<BaseObject> history)
    {
      InitAbilityMod(item, history);
    }

    public void InitAbilityMod(clAbilityItem item, List<BaseObject> history)
    {
      Updated = true;
      Chance = 100;
      Safe = true;
      AbilityItem = item;
      ResetPriority();
      if (history != null)
      {
        AbilityData.CollectHistoryData(history);
        Owner = history[history.Count - 1];
      }
    }

    private void ResetPriority()
    {
      Priority = AbilityItem.Priority;
      if (Priority == 0)
        Priority = AbilityItem.Ability.Priority;
    }

    public override string ToString()
    {
      return (AbilityItem != null ? AbilityItem.ToString() : "*Ability Item null*")
        + "— Owner: " + Owner
        + ((AbilityItem != null && Priority != AbilityItem.Priority) ? " — Priority: " + Priority : "");
    }

    public bool HasAbility(IAbility ability)
    {
      return Owner.HasAbility(ability);
    }

    public bool PriorityMod()
    {
      return Owner.Check(AbilityData) && Safe;
    }

    /// <summary>
    /// A null data collects fresh script data from this modifier; otherwise the given data replaces
    /// AbilityData.
    /// </summary>
    public void MakeAction(clScriptData data = null)
    {
      if (data == null)
        AbilityData.CollectDataForScripts(this);
      else
        AbilityData = data;
      bool runScript = true;
      if (Owner != null && !AbilityData.BlockActionFlag)
        runScript = Owner.Action(AbilityData);
      if (runScript && AbilityItem.Ability.Script != null)
        AbilityItem.Ability.Script(AbilityData);
    }

    public string EditorObjectName { get; set; }
  }
}
