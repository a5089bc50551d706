/*
 * Eases this object each frame toward either a target object or a stripped copy of itself made at
 * start, so Show, Hide and ToggleShowing slide it between its starting pose and that target.
 */
using UnityEngine;

public class MoveBackAndForth : MonoBehaviour {
	public GameObject endPoint;
	GameObject start;
	bool isShowing;
	public float showSpeed = 4;
	public float hideSpeed = 4;
	// Use this for initialization
	void Start () {
		// The copy records the starting position, rotation and scale. Its script, children and
		// other components are destroyed so it only marks that pose.
		start = Instantiate (gameObject, transform.position, transform.rotation);
		Destroy (start.GetComponent<MoveBackAndForth> ());
		foreach (Transform tr in start.transform) {
			Destroy(tr.gameObject);
		}
		foreach(Component c in start.GetComponents<Component>()) {
			if (!(c is Transform) && !(c is MoveBackAndForth)) {
				Destroy (c);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		HandlePosition ();
	}

	void HandlePosition() {
		if (isShowing) {
			Tools.MoveSmoothlyTo (transform, endPoint.transform, showSpeed);
		} else if(!isShowing){
			Tools.MoveSmoothlyTo (transform, start.transform, hideSpeed);		
		}
	} 

	public void Show() {
		isShowing = true;
	}

	public void Hide() {
		isShowing = false;
	}

	public void ToggleShowing() {
		isShowing = !isShowing;
	}
}
