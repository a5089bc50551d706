/*
 * Reads the local player's touches to throw, aim and cancel balls. Static flags select a mode that
 * every instance shares. In throw mode, a touch-down spawns a ball that is kept under the finger.
 * On release, the ball is pushed with a force built from the swipe and the stored launch angle,
 * plus a pull toward a target cup when one lies in the swipe's line. Angle mode turns an arrow
 * preview and stores the angle for the current turn. Start takes touch control away from
 * CameraMovement.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;

public partial class NetWorkTouch : NetworkBehaviour
{
    /// <summary>
    /// Gates all input handling. DisableTouch clears it, and every mode switch sets it again.
    /// </summary>
    public static bool isEnabled = true;
    private static bool isThrowing;
    private static bool isBlocking;
    /// <summary>
    /// True from a throw-area touch-down until the ball is thrown or cancelled. Release and cancel
    /// act only while it is set.
    /// </summary>
    private static bool isBallInHand;
    private static bool isChangingAngle;

    public GameObject Ball;
    /// <summary>
    /// Live instance of the Ball prefab: the thrown ball in throw mode, or the preview in angle
    /// mode.
    /// </summary>
    GameObject ball;
    public Object networkBall;

    public GameObject Arrow;
    GameObject arrow;

    public Camera cam;

    public GameObject Hand;
    GameObject hand;

    public Text angleText;
    public GameObject angleChangeBallPosition;

    public static int throwCount;

    /// <summary>
    /// Working launch angle in degrees. Throw mode reloads it each frame from ownAngle or
    /// opponentAngle according to LocalMatch.isPlayerOneTurn.
    /// </summary>
    public static float angle;
    float opponentAngle;
    static float ownAngle;

    /// <summary>
    /// Screen y that splits the throw area (below) from the cancel area (above). Start adjusts it
    /// to the screen height.
    /// </summary>
    int limit = 1360;

    Vector3 touchOrigin, helpLine;
    Vector2 touchStart, start, last;

    public NetWorkTouch() {
        limit = 1360;
        // Until the first touch-down, the origin is (−1, −1, −1).
        touchOrigin = -Vector3.one;
    }

    // Start is called before the first frame update
    void Start()
    {
        
        // Moves the line by half the height beyond 1920 px, using integer division. A 2400 px
        // screen gives 1360 + 240 = 1600.
        limit += (Screen.height - 1920) / 2;
        // Stops CameraMovement from turning the camera on the same swipes.
        CameraMovement.isEnabled = false;
    }

    public void Debug()
    {
        throwCount = 4;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the object owned by this client reads touches.
        if (isLocalPlayer)
        {
            UserInput();
        }
    }


    /// <summary>
    /// Registers the ball with the network through NetworkServer.Spawn, which needs an active
    /// server.
    /// </summary>
    public void CmdSpawnBall(GameObject go) {
        NetworkServer.Spawn(go);
    }

    /// <summary>
    /// Looks for the target cup along the released swipe. If one is found, it stores in helpLine
    /// the ground-plane vector from the ball's point to that cup, in the camera's yaw frame. It
    /// relies on the first touch having just ended, which UserInput ensures.
    /// </summary>
    private void CheckHelpLine()
    {
        if (Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                touchStart = Input.touches[0].position;

                float distance = 10f;
                Vector2 offsetFromCamera = new Vector2(0.0f, 0.3f);
                Vector3 ballPosition = Camera.main.ScreenToWorldPoint(new Vector3(touchStart.x, touchStart.y, offsetFromCamera.y));
                // Aiming uses a fixed 80° angle, not the player's stored one.
                float directionDegrees = 80f;
                Vector3 originPosition = new Vector3(ballPosition.x, 0.15f, ballPosition.z);
                Vector3 swipe = new Vector3(touchStart.x, touchStart.y, 0) - touchOrigin;
                Vector3 throwDirection;
                Vector3 rot = new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * directionDegrees), Mathf.Cos(Mathf.Deg2Rad * directionDegrees));
               
                if (touchStart.y > touchOrigin.y)
                {
                    throwDirection = new Vector3(swipe.normalized.x, rot.normalized.y, rot.normalized.z);
                }
                else
                {
                    throwDirection = new Vector3(-swipe.normalized.x, rot.normalized.y, rot.normalized.z);
                }

                Vector3 cameraAngles = cam.transform.eulerAngles;
                // The angle's sine (sin 80° ≈ 0.98) becomes the forward part of a flat ray cast
                // 0.15 above ground, reaching up to 10 units.
                throwDirection = Quaternion.AngleAxis(cameraAngles.y, Vector3.up) * new Vector3(throwDirection.x, 0.0f, throwDirection.y);
                RaycastHit[] hits;
                RaycastHit cup;
                cup = default(RaycastHit);
                hits = Physics.RaycastAll(originPosition, throwDirection, distance);
                bool isFound = false;
                // Cleared unless the ray meets the target cup.
                helpLine = Vector3.zero;
                if (hits.Length > 0)
                {
                    // On player one's turn the target is a cup named opponent_cup, otherwise
                    // own_cup. The first match in array order is used.
                    string playerTeamString = "opponent";
                    if (LocalMatch.isPlayerOneTurn == false)
                    {
                        playerTeamString = "own";
                    }
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if(hits[i].transform.gameObject.name == playerTeamString + "_cup")
                        {
                            cup = hits[i];
                            isFound = true;
                            break;
                        }  
                    }
                    if (isFound)
                    {
                        GameObject cupGameObject = cup.transform.gameObject;
                        helpLine = -ballPosition + cupGameObject.transform.position;
                        helpLine = new Vector3(helpLine.x, 0, helpLine.z);
                        // Turned into the view's frame, where the throw direction is built.
                        helpLine = Quaternion.AngleAxis(-cameraAngles.y, Vector3.up) * helpLine;
                                          
                    }
                }
            }
        }
    }

    private void UserInput()
    {
        if (isEnabled)
        {
            if (isThrowing)
            {
                if(LocalMatch.isPlayerOneTurn == false)
                {
                    angle = opponentAngle;
                }
                else
                {
                    angle = ownAngle;
                }
                if (Input.touchCount > 0)
                {
                    if (Input.touches[0].position.y < limit)
                    {
                        UnityEngine.Touch touch = Input.touches[0];
                        var point = cam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, .1f));
                        if (touch.phase == TouchPhase.Began)
                        {
                            // A new ball is created on each throw-area touch-down, and touchOrigin
                            // marks where the swipe starts.
                            ball = Instantiate(Ball);
                            CmdSpawnBall(ball);

                            touchOrigin = touch.position;

                            isBallInHand = true;
                        }
                        else if (touch.phase == TouchPhase.Ended && isBallInHand)
                        {
                            throwCount++;

                            isBallInHand = false;

                            touchStart = touch.position;

                            // Swipe length is in pixels and later scales the force, so a 500 px
                            // swipe multiplies the direction by 0.5.
                            Vector3 swipe = new Vector3(touchStart.x, touchStart.y, 0) - touchOrigin;
                            float length = Vector3.Distance(touchOrigin, touchStart);

                            // Unit vector with upward part sin(angle) and forward part cos(angle).
                            // For example, 45° gives about (0, 0.71, 0.71).
                            Vector3 rot = new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
                            CheckHelpLine();
                            Vector3 throwDirection;
                            // The sideways part is the swipe's x share, mirrored when the finger
                            // ends below where it started.
                            if (touchStart.y > touchOrigin.y)
                            {
                                throwDirection = new Vector3(swipe.normalized.x, rot.normalized.y, rot.normalized.z);
                            }
                            else
                            {
                                throwDirection = new Vector3(-swipe.normalized.x, rot.normalized.y, rot.normalized.z);
                            }
                            if (helpLine != Vector3.zero)
                            {
                                // Averages the unit cup direction and the swipe direction, pulling
                                // the throw halfway toward the cup.
                                throwDirection = Vector3.Lerp(helpLine.normalized, throwDirection.normalized, 0.5f);
                            }
                            throwDirection *= length / 1000;

                            Vector3 cameraAngles = cam.transform.eulerAngles;
                            // Turns the direction from the view frame into the world by the
                            // camera's yaw before the force is applied.
                            throwDirection = Quaternion.AngleAxis(cameraAngles.y, Vector3.up) * throwDirection;
                            ball.GetComponent<Rigidbody>().AddForce(throwDirection);

                            ball.GetComponent<Ball>().isThrown = true;
                        }  
                        
                        


                        if (isBallInHand)
                        {
                            Vector3 ballPosition = Vector3.zero;

                            // The held ball follows the finger 0.3 in front of the camera, but
                            // stays at the origin's point while the finger is below the origin.
                            if(touch.position.y >= touchOrigin.y)
                            {
                                ballPosition = cam.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0.3f));
                            }
                            else if(touch.position.y < touchOrigin.y)
                            {
                                ballPosition = cam.ScreenToWorldPoint(new Vector3(touchOrigin.x, touchOrigin.y, 0.3f));
                            }

                            ball.transform.position = ballPosition;
                        }
                    }
                }

                if (Input.touchCount > 0)
                {
                    // Releasing above limit with a ball in hand cancels the throw and removes the
                    // ball. A touch exactly on limit matches neither area.
                    if (Input.touches[0].position.y > limit)
                    {
                        if (Input.touches[0].phase == TouchPhase.Ended && isBallInHand)
                        {
                            isBallInHand = false;
                            Destroy(ball);
                        }
                    }
                }


            }

            if (isChangingAngle)
            {
                if(Input.touchCount > 0)
                {
                    UnityEngine.Touch touch = Input.touches[0];
                    if(touch.phase == TouchPhase.Began)
                    {
                        touchOrigin = touch.position;
                    }
                    // The angle steps one degree each time the finger moves more than 10 px
                    // vertically from the last step point, and only for x below 900. Moving down
                    // lowers it to a minimum of -30, and moving up raises it to a maximum of 90.
                    if(touch.position.y > (last.y+10) || touch.position.y < (last.y-10))
                    {
                        if (touch.position.y < start.y && touch.position.x < 900)
                        {
                            if (angle > -30)
                            {
                                angle--;
                            }
                        }
                        else if (touch.position.y > start.y && touch.position.x < 900)
                        {
                            if (angle < 90)
                            {
                                angle++;
                            }

                        }
                        start = touch.position;
                        last = touch.position;
                    } 
                }
                

                // The arrow is pitched by angle about the forward axis, then turned to the
                // camera's yaw.
                Quaternion pitch = Quaternion.AngleAxis(angle, Vector3.forward);
                Quaternion yaw = Quaternion.AngleAxis(cam.transform.eulerAngles.y, Vector3.up);

                arrow.transform.rotation = yaw * pitch;

                // Stored for the current turn, so throw mode later reloads the matching angle.
                if (LocalMatch.isPlayerOneTurn)
                {
                    ownAngle = angle;
                }
                else
                {
                    opponentAngle = angle;
                }

                angleText.text = angle + "°";
            }

            if (isBlocking)
            {

            }
        }
        
    }

    /// <summary>
    /// The flags are static, so switching mode here switches it for every instance.
    /// </summary>
    public void TouchModeToBlock()
    {
        ResetFlags();
        isBlocking = true;
        
    }

    public void TouchModeToThrow()
    {
        ResetFlags();
        isThrowing = true;
    }

    /// <summary>
    /// Entering angle mode replaces any ball with a preview ball and arrow at
    /// angleChangeBallPosition. Leaving destroys them and returns to throw mode. The camera moves
    /// only outside trick games.
    /// </summary>
    public void ToggleChangeAngleMode()
    {
        isChangingAngle = !isChangingAngle;
        isEnabled = true;
        if(isChangingAngle == true)
        {
            isThrowing = false;
            
            Destroy(ball);
            Destroy(arrow);
            angleText.gameObject.SetActive(false);

            ball = Instantiate(Ball, angleChangeBallPosition.transform.position, Quaternion.identity);
            arrow = Instantiate(Arrow, angleChangeBallPosition.transform.position, Arrow.transform.rotation);
            angleText.gameObject.SetActive(true);
            if (TrickGame.isTrickGame == false)
            {
                GetComponent<CameraPositionController>().CameraModeToChangeAngle();
            }

        }
        else
        {
            isThrowing = true;

            Destroy(ball);
            Destroy(arrow);
            angleText.gameObject.SetActive(false);
            if (TrickGame.isTrickGame == false)
            {
                GetComponent<CameraPositionController>().CameraModeToThrow();
            }

        }
    }

    public void DestroyChangeAngleObjects()
    {
        Destroy(ball);
        Destroy(arrow);
        angleText.gameObject.SetActive(false);
    }

    public static void DisableTouch()
    {
        isEnabled = false;
    }

    /// <summary>
    /// Clears every mode and re-enables input, leaving no ball in hand.
    /// </summary>
    static void ResetFlags()
    {
        isThrowing = false;
        isBlocking = false;
        isBallInHand = false;
        isChangingAngle = false;
        isEnabled = true;
    }
}
