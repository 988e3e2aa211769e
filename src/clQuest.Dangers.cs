    /*
     * Works out which danger events apply at a point on the quest's path and keeps the per-step
     * location lookup those checks read. UpdateLocations maps each step of Path to the map
     * locations whose circles contain it, and stores the lists in PathLocations. CollectDangers
     * reads that map for a coordinate and merges events from two knowledge tables, adding Attack
     * and Defense when a dweller there is aggressive. Because of this, CollectDangers finds
     * nothing until UpdateLocations has run with a non-null Path. The remaining members are small
     * accessors and forwarders.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;

    namespace LogicEngine
    {
        public partial class clQuest : BaseObject, ISerializeBin, ILoggable
        {
            /// <summary>
            /// Appends to the caller's list instead of returning a new one, so it can gather
            /// results over several coordinates. A coordinate with no PathLocations entry leaves
            /// the list as it was.
            /// </summary>
            public void CollectDangers(List<clEventType> dangers, stCoordinate coordinate)
            {
                if (PathLocations.ContainsKey(DM.GetKeyByXY(coordinate.X, coordinate.Y)))
                {
                    foreach (var location in PathLocations[DM.GetKeyByXY(coordinate.X, coordinate.Y)].Locations)
                    {
                        // The shared SM.DangerKnowledge and this quest's own DangerKnowledge are
                        // both read for the same location ID. OfType keeps only clEventType
                        // entries and drops any other event objects.
                        if (SM.DangerKnowledge.ContainsKey(location.GetLocationID()))
                        {
                            foreach (var danger in SM.DangerKnowledge[location.GetLocationID()].Events.OfType<clEventType>())
                            {
                                // The Contains check is a linear scan, so an event already added
                                // by another source or location is not added again.
                                if(!dangers.Contains(danger))
                                    dangers.Add(danger);
                            }
                        }
                        if (DangerKnowledge.ContainsKey(location.GetLocationID()))
                        {
                            foreach (var danger in DangerKnowledge[location.GetLocationID()].Events.OfType<clEventType>())
                            {
                                if (!dangers.Contains(danger))
                                    dangers.Add(danger);
                            }
                        }
                        var d = location.Dweller;
                        if (d != null)
                        {
                            // This compares references, not values, so only the exact
                            // GameData.Reputation_Obj.Agressive instance counts as hostile.
                            if (d.Reputation == GameData.Reputation_Obj.Agressive)
                            {
                                // One aggressive dweller adds both events, so the result lists
                                // Attack and Defense together.
                                if (!dangers.Contains(GameData.Events_Obj.Attack))
                                    dangers.Add(GameData.Events_Obj.Attack);
                                if (!dangers.Contains(GameData.Events_Obj.Defense))
                                    dangers.Add(GameData.Events_Obj.Defense);
                            }
                        }
                    }
                }
            }
            public void UpdateLocations()
            {
                // A null Path returns early and leaves the old PathLocations untouched rather than
                // clearing it.
                if (Path != null)
                {
                    PathLocations.Clear();
                    foreach (stCoordinate step in Path)
                    {
                        stLocationList list = new stLocationList();
                        list.Locations = new List<clLocation>();
                        foreach (clLocation location in SM.Map.Locations)
                        {
                            // A location with Radius of zero or less never matches, whatever its
                            // position.
                            if (location.Radius > 0 && MapLogic.IsInsideCircle(step.X, step.Y, location.X, location.Y, location.Radius))
                            {
                                list.Locations.Add(location);
                            }
                        }
                        // Two steps with the same key give the same list, so a path that
                        // visits the same coordinate twice just stores it again.
                        PathLocations[DM.GetKeyByXY(step.X, step.Y)] = list;
                    }
                }
            }
            public clCharacter GetLeader()
            {
                // The leader is the first member of Group1, and an empty group gives null.
                if (Group1.Count > 0)
                    return Group1[0];
                return null;
            }
            public bool CanEdit()
            {
                return false;
            }
            public void AddKnowledge(clKnowledgeType KnowledgeType, int Percent)
            {
                Knowledge.Add(KnowledgeType);
            }
            public void AddBlock(clLogBlock LogBlock)
            {
                GameLog.AddBlock(LogBlock);
            }
            public override string EditorObjectName
            {
                get;
                set;
            }
            public override long Static_ObjectID
            {
                // Returns the class-wide clQuest_ObjectID, so every instance reports the same
                // value.
                get { return clQuest_ObjectID; }
            }
        }
    }
