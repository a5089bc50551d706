/// <summary>
/// Counts the player's throws; after 50 an ad is flagged, which Menu.QuitGame shows and clears.
/// </summary>
public static class ThrowCounter
{
    public static bool showAd;
    static int throwCount;

    public static void Score()
    {
        throwCount++;
        if (throwCount >= 50)
        {
            showAd = true;
            throwCount = 0;
        }
    }
}
