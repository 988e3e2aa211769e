namespace LogicEngine
{
    /// <summary>
    /// Values of SM.Mode. A new state starts in Game.
    /// </summary>
    public static class LEGameMode
    {
        public const int Game = 1;
    }
}
