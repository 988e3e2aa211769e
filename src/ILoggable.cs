/*
 * Contract for objects accepting log entries: typed events with optional location and quest
 * context, loose parameter or object lists, or prebuilt blocks.
 */
using System;

namespace LogicEngine
{
    public interface ILoggable
    {
        void AddLogEvent(clLogEventType Type, BaseObject Location = null, BaseObject LocationObject = null, clQuestEventType QuestEvent = null);
        void AddLogBlock(params object[] Params);
        void AddLogObjects(params object[] Params);
        void AddBlock(clLogBlock LogBlock);
    }
}
