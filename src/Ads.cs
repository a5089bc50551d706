/*
 * Wraps the ads service as one shared instance: Start registers it and initialises ads, ShowAd
 * plays a plain ad, and ShowRewardedViedo runs a caller's action only when the rewarded video is
 * watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    public static Ads instance;
    string gameId = "YOUR_GAME_ID";

    System.Action rewardAction;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }
    }

    void Update()
    {
        
    }

    public void ShowAd()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardedViedo(System.Action rewardAction)
    {
        if (Advertisement.isSupported)
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            // Stored before Show so HandleShowResult can call it; skipped or failed videos never
            // run it.
            this.rewardAction = rewardAction;
            Advertisement.Show("rewardedVideo", options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        if (Advertisement.isSupported)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    rewardAction();
                    break;
                case ShowResult.Skipped:
                    break;
                case ShowResult.Failed:
                    break;
            }
        }
    }
}
