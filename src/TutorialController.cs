/*
 * Keeps the first instance as a static singleton and destroys later copies. It plays show or hide
 * animations on a popup that starts hidden.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

	public static TutorialController instance;
	public Animator popup;

	void Start () {
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		popup.gameObject.SetActive (false);
	}

	void Update () {
	
	}

	public void ShowPopup() {
		popup.gameObject.SetActive (true);
		popup.Play ("Show");
	}
	
	public void HidePopup() {
		popup.Play ("Hide");
	}
}
