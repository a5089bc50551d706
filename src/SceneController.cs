using UnityEngine;

/// <summary>
/// Scene changes (OpenScene from MenuController) and leaving the game.
/// </summary>
public class SceneController : MenuController
{
    public bool isSingleplayer;

    public static void ExitGame()
    {
        Application.Quit();
    }
}
