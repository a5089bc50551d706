using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Told by Ball of each cup scored in a trick level. Keeps the streak, and on a score that meets the
/// level's streak objective (or any score when it has none) completes the level: stars, reward and
/// objectives are shown in popupWindow.
/// </summary>
public class TrickScorePopup : MonoBehaviour
{
    public GameObject popupWindow;

    public void Score()
    {
        // A streak goes on only when this throw follows the last scoring throw.
        if (TrickGameScore.wasLastSucces && TrickGameScore.succesThrowId == Touch.throwCount - 1)
        {
            TrickGameScore.currentStreak++;
        }
        else
        {
            TrickGameScore.currentStreak = 1;
        }
        TrickGameScore.succesThrowId = Touch.throwCount;
        TrickGameScore.wasLastSucces = true;
        TrickGameScore.numberOfCups++;

        TrickGameScore level = LevelScore();
        if (popupWindow.activeSelf || level == null)
        {
            return;
        }
        if (level.streak == 0 || TrickGameScore.currentStreak >= level.streak)
        {
            Complete(level);
        }
    }

    TrickGameScore LevelScore()
    {
        foreach (GameObject scene in TrickGame.instance.scenes)
        {
            TrickGameScore score = scene.GetComponentInChildren<TrickGameScore>();
            if (score != null)
            {
                return score;
            }
        }
        return null;
    }

    void Complete(TrickGameScore level)
    {
        Touch.DisableTouch();
        level.CheckStarts();
        TrickGame.starData.starCount = TrickGameScore.stars;
        Currency.instance.AddCaps(TrickGameScore.reward);
        GetComponent<TrickUI>().reward.text = "+" + TrickGameScore.reward;

        // order holds a '*' (met) or '-' (missed) per objective, in the order of the texts.
        string[] objectives = level.GetObjectiveTexts();
        string text = string.Empty;
        for (int i = 0; i < objectives.Length; i++)
        {
            text += (TrickGameScore.order[i] == '*' ? "<color=green>" : "<color=red>") + objectives[i] + "</color>\n";
        }
        popupWindow.transform.Find("text_objectives").GetComponent<Text>().text = text;
        popupWindow.SetActive(true);
        GetComponent<TricGameStars>().SetStarData();
    }
}
