using System;

namespace LogicEngine
{
    /// <summary>
    /// Marks a member that scripts may call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public class ScriptingAvaliableAttribute : Attribute
    {
    }
}
