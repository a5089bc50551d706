/// <summary>
/// Game state kept across scene loads.
/// </summary>
public static class State
{
    public static bool isTrickGame;
    // Build index of the scene that holds the trick levels.
    public static int trickGameLevel = 1;
}
