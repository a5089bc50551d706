/*
 * Shows a "Last cup!" popup at most once until EndHeartbeat resets the flag and pauses the
 * attached AudioSource; Awake makes the newest component the shared instance.
 */
using UnityEngine;

public class HearthBeat : MonoBehaviour {

	public AudioClip[] beats;
	/// <summary>
	/// Static, so the once-per-round flag survives instance replacement; only EndHeartbeat clears
	/// it.
	/// </summary>
	static bool isLastCup = false;
	public static HearthBeat instance;
	AudioSource source;
	Timeri t;

    private void Awake()
    {
        if (instance != null)
        {
            // An earlier instance's whole GameObject is destroyed before this one takes its place.
            Destroy(instance.gameObject);
        }

		instance = this;
		t = new Timeri();
        source = GetComponent<AudioSource>();
		source.Pause();
    }

    void Update () {
		
	}

	public void LastCup()
    {
		if (!isLastCup)
        {
			isLastCup = true;
			PopupText.instance.ShowText("Last cup!", Color.yellow, 1f, false);
		}
    }

	public void EndHeartbeat()
    {
		if (isLastCup)
        {
			isLastCup = false;
			source.Pause();
        }
    }
}
