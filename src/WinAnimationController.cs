/*
 * Runs the end-of-match win screen: it plays a victory clip while other audio is muted for its
 * length, shows the winner text and confetti, then waits for a tap. The match kind is captured
 * when the screen opens. A tap then offers a rematch for local and AI matches or leaves an online
 * match directly, and EndWinAnimation clears that state.
 */
using UnityEngine;

public class WinAnimationController : MonoBehaviour {

	public GameObject winnerCanvas;
	public ParticleSystem confetti;
	public AudioClip victoryClip;

	Animator animator;
	public bool isInWinScreen;
	int matchType = -1;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isInWinScreen) {
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
				TapScreen();
		}
	}


	public void ShowWinAnimation(string winnerName, string winText) {

		// The mute lasts the clip's length in seconds, after which VolumeController fades the
		// other sources back up.
		GetComponent<VolumeController>().MuteVolume (victoryClip.length);
		Camera.main.GetComponents<AudioSource> () [2].clip = victoryClip;
		Camera.main.GetComponents<AudioSource> () [2].volume = AudioSettings.musicVolume * 3f;
		Camera.main.GetComponents<AudioSource> () [2].Play ();

		// The flags are checked in this order, so if several are set the local match wins. If none
		// is set, matchType stays -1 and a tap still opens the rematch popup.
		if (LocalMatch.isLocalMatch) {
			matchType = 0;
		} else if (AIMatch.isAIMatch) {
			matchType = 1;
		} else if (OnlineGame.isOnlineGame) {
			matchType = 2;
		}
		winnerCanvas.SetActive (true);
		winnerCanvas.transform.Find ("text_winning").GetComponent<UnityEngine.UI.Text> ().text = winnerName + " won the game!";
		Touch.DisableTouch ();
		confetti.Play ();
		GetComponent<Menu>().HideUI();
		animator.enabled = true;
		animator.Play ("start");

		isInWinScreen = true;
	}

	public void EndWinAnimation() {
		matchType = -1;
		winnerCanvas.SetActive (false);
		confetti.Stop ();
		animator.Play ("Entry");
		animator.enabled = false;
		isInWinScreen = false;
	}

	private void TapScreen() {
		if (matchType < 2) {

			Popup.instance.OpenPopup ("Rematch?", () =>{
				if(matchType == 1)
				{
					GetComponent<AIMatch>().StartAIMatch();
				}
				else  if(matchType == 0)  {
					GetComponent<LocalMatch>().EndMatch();
					GetComponent <LocalMatch>().PlayButtonTap();
				}
				EndWinAnimation();

			}, () =>{
				if(matchType == 0) {
					GetComponent<LocalMatch>().EndMatch();
				}
				
				if(matchType == 1)
				{
					GetComponent<AIMatch>().EndMatch();
				}
				if(matchType == 2) {
					OnlineGameManager.instance.Disconnect();
				}
				GetComponent<Menu>().QuitGame();
				EndWinAnimation();
			}, false);

		}else if (matchType == 2) {
			EndWinAnimation();
			GetComponent<Menu>().QuitGame();
			OnlineGameManager.instance.Disconnect();
			OnlineGame.instance.MatchCancelled();
		}

	}
}
