/*
 * Turns single-finger touches into ball throws and aim-angle changes. Static flags select the mode
 * (throwing, blocking or changing angle) and are shared by every instance. TouchModeToThrow,
 * TouchModeToBlock and ToggleChangeAngleMode switch between modes, and Update polls input each
 * frame. In throwing mode, a touch beginning below the limit line spawns a ball, dragging carries
 * it, and lifting the finger launches it. The force comes from the swipe length, the current
 * player's pitch angle and, when a cup lies along the swipe, a pull toward that cup.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineTouch : NetworkBehaviour {
	public static int throwCount;
	static bool isThrowing;
	static bool isBlocking;
	static bool isBallInHand;
	static bool isChangingAngle;
	public static bool isEnabled;
	public GameObject Ball;
	GameObject ball;
	public Object networkBall;
	public GameObject Arrow;
	GameObject arrow;
	public Camera cam;
	public GameObject Hand;
	GameObject hand;
	public Text angleText;
	public GameObject angleChangeBallPosition;
	/// <summary>
	/// Pitch of the throw in degrees, kept between -30 and 90 by the angle mode. Each player's
	/// value is stored in ownAngle or opponentAngle and reloaded on their turn.
	/// </summary>
	public static float angle;
	float opponentAngle;
	static float ownAngle;
	int limit;
	Vector3 touchOrigin, helpLine;
	Vector2 touchStart, start, last;
	void Start () {
		// Screen-height boundary scaled from a 1920-pixel layout. For example, a height of 2400
		// gives 1360 + 240 = 1600. Touches below it throw, and a touch ending above it drops the
		// held ball.
		limit = 1360;
		limit += (Screen.height - 1920) / 2;
		// Holds (-1,-1,-1) until a touch begins.
		touchOrigin = -Vector3.one;
		CameraMovement.isEnabled = false;
	}
	public void Debug(){
		throwCount = 4;
	}
	// Update is called once per frame
	void Update () {
		userInput ();
	}
	public void CmdSpawnBall(GameObject go){
		NetworkServer.Spawn (go);
	}
	void CheckHelpLine(){

		// Runs only on the frame a touch ends. It recomputes the throw's swipe direction, flattens
		// it, and casts a 10-unit ray from the finger's world point at height 0.15 to look for a
		// target cup.
		if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended) {
			touchStart = Input.touches [0].position;

			float range = 10f;
			RaycastHit hit = new RaycastHit ();
			GameObject cup;
			Vector3 pos = Camera.main.ScreenToWorldPoint (new Vector3 (touchStart.x, touchStart.y, 0.3f));
			float angle = 80f;



			Vector3 startRay = new Vector3 (pos.x, 0.15f, pos.z);

			//Starting ray direction calculation
			Vector2 currPos = touchStart;
			Vector3 swipe = new Vector3 (currPos.x, currPos.y, 0) - touchOrigin;
			// With the fixed 80 degrees this is about (0, 0.98, 0.17).
			Vector3 forward = new Vector3 (0, Mathf.Sin (Mathf.Deg2Rad * angle), Mathf.Cos (Mathf.Deg2Rad * angle));
			Vector3 dir;

			if (currPos.y > touchOrigin.y) {
				dir = new Vector3 (swipe.normalized.x, forward.normalized.y, forward.normalized.z);
			} else {
				dir = new Vector3 (-swipe.normalized.x, forward.normalized.y, forward.normalized.z);
			}
			// The vertical part of dir is moved into z, and the result is turned by the camera's
			// yaw, giving a level ray in world space.
			dir = Quaternion.AngleAxis (cam.transform.eulerAngles.y, Vector3.up) * new Vector3 (dir.x, 0, dir.y);
			RaycastHit[] hits = Physics.RaycastAll (startRay, dir, range);
			bool hasCup = false;

			// Zero means no cup was found, which the throw code reads as no aim help.
			helpLine = Vector3.zero;
			if (hits.Length > 0) {
				// The cup name searched for depends on whose turn it is, and the first hit with
				// that name is used.
				string cupSide = "opponent";
				if (!LocalMatch.isPlayerOneTurn) {
					cupSide = "own";
				}
				for (int i = 0; i < hits.Length; i++) {
					
					if(hits[i].transform.gameObject.name == cupSide+"_cup" ){
						hit = hits [i];
						hasCup = true;
						break;
					}
				}
				if (hasCup) {
					cup = hit.transform.gameObject;
					helpLine = -pos + cup.transform.position;
					helpLine = new Vector3 (helpLine.x, 0, helpLine.z);
					// Turned into the view's frame, where the throw direction is built.
					helpLine = Quaternion.AngleAxis (-cam.transform.eulerAngles.y, Vector3.up) * helpLine;

				}
			}
		}
	}
	void userInput(){
		if(isEnabled){
			if (isThrowing) {

				if(!LocalMatch.isPlayerOneTurn){
					angle = opponentAngle;
				} else {
					angle = ownAngle;
				}

				if (Input.touchCount > 0) {
					if(Input.touches[0].position.y < limit){
						UnityEngine.Touch touch = Input.touches [0];

						Vector3 pos = cam.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, 0.1f));

						// The ball is created and network-spawned at the finger, 0.1 units in
						// front of the camera, and the swipe origin is recorded.
						if (touch.phase == TouchPhase.Began) {
							ball = Instantiate (Ball, pos, Quaternion.identity);
							NetworkServer.Spawn (ball);

							touchOrigin = touch.position;
							isBallInHand = true;
							
						} else if (touch.phase == TouchPhase.Ended && isBallInHand) {
							Vector2 currPos = touch.position;
							Vector3 swipe = new Vector3 (currPos.x, currPos.y, 0) - touchOrigin;

							// Swipe length in pixels, which sets the throw strength below.
							float dirMag = Vector3.Distance (touchOrigin, currPos);


							Vector3 forward = new Vector3 (0, Mathf.Sin (Mathf.Deg2Rad * angle), Mathf.Cos (Mathf.Deg2Rad * angle));
							CheckHelpLine ();
							Vector3 dir;


							// A swipe ending below its start mirrors the sideways part of the
							// direction.
							if (currPos.y > touchOrigin.y) {
								dir = new Vector3 (swipe.normalized.x, forward.normalized.y, forward.normalized.z);
							} else {
								dir = new Vector3 (-swipe.normalized.x, forward.normalized.y, forward.normalized.z);
							}

							if (helpLine != Vector3.zero) {
								// Averages the two unit vectors, pulling the aim halfway toward
								// the cup. The result is shorter than one unless the two agree.
								dir = Vector3.Lerp (helpLine.normalized, dir.normalized, 0.5f);
							}
							// Force grows linearly with swipe length; for example, a 400-pixel
							// swipe scales dir by 0.4. The next line then turns dir from the
							// view's frame into world space.
							dir *= dirMag / 1000;
							dir = Quaternion.AngleAxis (cam.transform.eulerAngles.y, Vector3.up) * dir;

							ball.GetComponent<Rigidbody>().AddForce(dir);
							ball.GetComponent<Ball>().isThrown = true;

							// Swipes of 50 pixels or less count as taps: the ball is removed and
							// no throw is scored.
							if (dirMag <= 50) {
								isBallInHand = false;
								Destroy (ball);
							}

							if (isBallInHand) {

								throwCount++;

								ThrowCounter.Score ();
							}

							

							isBallInHand = false;

						}

						// While held, the ball follows the finger 0.3 units from the camera. When
						// the finger drops below the swipe origin, the ball stays at the origin
						// instead.
						if(isBallInHand){
							Vector3 posToBallSpawn = Vector3.zero;
							if (touch.position.y >= touchOrigin.y) {
								posToBallSpawn = cam.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, 0.3f));
							}else if (touch.position.y < touchOrigin.y) {
								posToBallSpawn = cam.ScreenToWorldPoint (new Vector3 (touchOrigin.x, touchOrigin.y, 0.3f));
							}

							ball.transform.position = posToBallSpawn;
						}
					}
				}
				if (Input.touchCount > 0) {
					if (Input.touches [0].position.y > limit) {
						if(Input.touches[0].phase == TouchPhase.Ended && isBallInHand){
							isBallInHand = false;
							Destroy (ball);
						}
					}
				}
			}
			if (isChangingAngle) {
				if (Input.touchCount > 0) {
					UnityEngine.Touch touch = Input.touches [0];
					if (touch.phase == TouchPhase.Began) {
						touchOrigin = touch.position;
					}
					// The angle changes only after the finger moves more than 10 pixels vertically
					// since the last step, and only on the left part of the screen (x under 900).
					// Each step moves the angle by one degree.
					if (touch.position.y > last.y + 10 || touch.position.y < last.y - 10) {

						if (touch.position.y < start.y) {
							if (touch.position.x < 900) {
								if (angle > -30) {
									angle--;
								}
							}

						}

						if (touch.position.y > start.y) {
							if (touch.position.x < 900) {
								if (angle < 90) {
									angle++;
								}
							}

						}

						start = touch.position;
						last = touch.position;

					}
				}
				Quaternion pitch = Quaternion.AngleAxis (angle, Vector3.forward);

				Quaternion yaw = Quaternion.AngleAxis (cam.transform.eulerAngles.y, Vector3.up);
				// The arrow is pitched by angle about its forward axis, then turned to match the
				// camera's heading.
				arrow.transform.rotation = yaw * pitch;

				if (LocalMatch.isPlayerOneTurn) {
					ownAngle = angle;
				} else {
					opponentAngle = angle;
				}
				angleText.text = "" + angle + "°";
			}

			if (isBlocking) {
				
			}
		}

	}
	public void TouchModeToBlock(){
		ResetFlags ();
		isBlocking = true;
	}
	public static void TouchModeToThrow(){
		ResetFlags ();
		isThrowing = true;
	}
	public void ToggleChangeAngleMode(){
		isChangingAngle = !isChangingAngle;
		isEnabled = true;

		// Entering angle mode replaces any ball and arrow with fresh ones at the preview point.
		// Leaving it destroys them and returns to throwing.
		if (isChangingAngle) {
			isThrowing = false;
			Destroy (ball);
			Destroy (arrow);
			angleText.gameObject.SetActive (false);
			ball = Instantiate (Ball, angleChangeBallPosition.transform.position,Quaternion.identity);
			arrow = Instantiate (Arrow, angleChangeBallPosition.transform.position, Arrow.transform.rotation);
			angleText.gameObject.SetActive (true);
			if(!TrickGame.isTrickGame){
				GetComponent<CameraPositionController>().CameraModeToChangeAngle();
			}
		} else {
			
			isThrowing = true;
			Destroy (ball);
			Destroy (arrow);
			angleText.gameObject.SetActive (false);
			if(!TrickGame.isTrickGame){
				GetComponent<CameraPositionController>().CameraModeToThrow();
			}

		}

	}
	public void DestroyChangeAngleObjects(){
		Destroy (ball);
		Destroy (arrow);
		angleText.gameObject.SetActive (false);
	}

	public static void DisableTouch(){
		isEnabled = false;
	}
	/// <summary>
	/// Clears every mode and re-enables input, so each TouchModeTo method leaves exactly one mode
	/// on.
	/// </summary>
	static void ResetFlags(){
		isThrowing = false;
		isBlocking = false;
		isBallInHand = false;
		isChangingAngle = false;
		isEnabled = true;
	}
}
