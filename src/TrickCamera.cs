/*
 * Eases the camera each frame toward one of two anchor objects and swaps between them on demand.
 * When the swipe lock toggles, it flips several global input switches together.
 */
using UnityEngine;

public class TrickCamera : MonoBehaviour {

	public GameObject camera_angle_position;
	public GameObject trhow_position;

	public bool isChangeAngle;
	public static bool isEnabled = true;

	public bool isSwipeLoc = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isEnabled) {
			if (isChangeAngle) {
				Tools.MoveSmoothlyTo (transform, camera_angle_position.transform, 4);
			} else {
				Tools.MoveSmoothlyTo (transform, trhow_position.transform, 4);
			}
		}
	}

	public void ToggleChangeAngle() {
		if (isSwipeLoc) {
			// Angle switching is ignored while the swipe lock flag is off.
			isChangeAngle = !isChangeAngle;
			GetComponent<Touch> ().ToggleChangeAngleMode ();
		}
	}

	public void ToggleSwipeLock() {
		isSwipeLoc = !isSwipeLoc;
		CameraMovement.isEnabled = !CameraMovement.isEnabled;
		Touch.isEnabled = !Touch.isEnabled;
	}
}
