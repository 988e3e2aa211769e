/*
 * Contract for objects exposing a list of EventType values and a single EventType.
 */
using System.Collections.Generic;

namespace LogicEngine
{
    public interface IHaveEvents
    {
        List<EventType> GetEvents();
        EventType GetEvent();
    }
}
