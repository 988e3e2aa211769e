namespace LogicEngine
{
    /// <summary>
    /// A step of the map generation, passed to MapLogic.OnMapGenerateUpdate.
    /// </summary>
    public class MapUpdateStatus
    {
        public string Name = "";
    }
}
