using UnityEngine;

public class ShrinkAndDestroy : MonoBehaviour {
	Timeri t;
	bool hit;
	float shrinkSpeed = 4;
	// Use this for initialization
	void Start () {
		t = new Timeri ();
	}
	
	// Update is called once per frame
	void Update () {
		// After 4 seconds, each axis shrinks by 4 per second. From scale 1 the object is destroyed
		// after about a quarter second.
		if (t.IsTime (4f)) {
			hit = true;
		}
		if (hit) {
			transform.localScale -= new Vector3(shrinkSpeed * Time.deltaTime, shrinkSpeed * Time.deltaTime, shrinkSpeed * Time.deltaTime);
			if(transform.localScale.x < 0) {
				Destroy(gameObject);
			}
		}
	}
}
