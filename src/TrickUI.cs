/*
 * Drives the trick-mode HUD. It shows throws remaining and sends the home, retry and level-select
 * buttons through a confirmation popup before leaving the scene, reloading the level or returning
 * to level selection. Each exit path may show an ad first and calls TrickGameScore.Retry so static
 * score state does not carry over.
 */
using UnityEngine;
using UnityEngine.UI;
public class TrickUI : MonoBehaviour {

	public GameObject throws;
	Text textThrows;
	public GameObject UILeft, UIRight;
	public Text reward;
	void Start () {
		textThrows = throws.GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Throws left is the level's allowance minus throws made. For example, 5 allowed and 2
		// thrown shows 3.
		textThrows.text = (TrickPopup.throwCount - Touch.throwCount).ToString ();
	}

	public void HomeButtonPress() {
		// NO gives the level back its touch as it was before the popup turned it off.
		bool wasEnabled = Touch.isEnabled;
		GetComponent<Popup> ().OpenPopup ("Do you want to quit trick game?", QuitGame, () => Touch.isEnabled = wasEnabled, false);
	}

	public void QuitGame() {
		if (TrickGame.showAd) {
			TrickGame.ShowAd();	
		}
		Touch.isEnabled = false;
		TrickGame.isTrickGame = false;
		State.isTrickGame = false;
		Tools.OpenScene (1);
		TrickGameScore.Retry ();
	}

	public void TryAgainButton() {
		GetComponent<Popup> ().OpenPopup ("Do you want to try again?", TryAgain, null, false);
	}

	public void TryAgain() {
		if (TrickGame.showAd) {
			TrickGame.ShowAd();
		}
		// The throw count is cleared together with Retry, which resets the last seen count, so the
		// reloaded level counts throws from zero.
		Touch.throwCount = 0;
		TrickGameScore.Retry ();
		Tools.OpenScene (State.trickGameLevel);
	}

	void ToLevelSelection() {
		if (TrickGame.showAd) {
			TrickGame.ShowAd();
		}
		GetComponent<CameraPositionController> ().CameraModeToSettings ();
		TrickCamera.isEnabled = false;
		UIRight.GetComponent<MoveBackAndForth> ().Show ();
		UILeft.GetComponent<MoveBackAndForth> ().Show ();
		GetComponent<TrickPopup> ().popupWindow.SetActive (false);
		GetComponent<TrickScorePopup> ().popupWindow.SetActive (false);
		Camera.main.GetComponent<Animator> ().enabled = false;
		Touch.throwCount = 0;
		TrickGameScore.Retry ();
	}

	public void LevelSelectButtonPressed() {
		GetComponent<Popup> ().OpenPopup ("Are you sure you want to go to level selection?", ToLevelSelection, null, false);

	}


}
