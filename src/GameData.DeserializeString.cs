/*
 * Parses a text payload, takes its "GameData" object and hands it to the item-based Deserialize
 * overload, releasing the root object afterwards.
 */
using System;

namespace LogicEngine
{
     public static partial class GameData
    {
        public static void Deserialize(string data)
        {
            using (GStringReader reader = new GStringReader(data))
            {
                if (reader.RootObject != null)
                {
                    ReadItem item = reader.RootObject.ReadObject("GameData");
                    try
                    {
                        // A missing or field-less "GameData" object is skipped without error, so
                        // nothing is deserialized.
                        if (item != null && item.Fields != null && item.Fields.Count > 0)
                            GameData.Deserialize(item, true);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Runs even when deserialization throws, and before the using block
                        // disposes the reader.
                        reader.RootObject.Free();
                    }
                }
            }
        }
    }
}
