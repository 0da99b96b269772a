namespace Asteriod_Lander
{
    /// <summary>
    /// Game phases, from the intro to the game over screen.
    /// </summary>
    public enum enumGameState
    {
        Intro,
        Title,
        Playing,
        Paused,
        GameOver,
    }
}
