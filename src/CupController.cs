/*
 * Builds two triangular racks of cup objects, one from Cup at startPosition and one from BlueCup
 * at startPositionOwn, and lets a touch drag cups of the first rack across a hexagonal grid while
 * organize mode is on. Start works out the grid offsets from radius before building either rack,
 * since both layout methods read them. Hit counts scored cups. In singleplayer, once that count
 * reaches numberOfCups, Update waits on IsTime, asks MatchController to check the high score and
 * rebuilds both racks.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupController : MonoBehaviour {
    [SerializeField]
    private int numberOfCups = 6;      // Number of cups, total
    [SerializeField]
    private int rows = 3;              // Number of rows that will be formed, ex : 3 + 2 + 1 = 6 cups
    [SerializeField]
    private float radius = 0.1f;          // The distance between the centers of neighbouring cups
    public GameObject Cup;
    public GameObject BlueCup;
    private GameObject[] cups;
    private GameObject[] ownCups;
    public Text debug;
    public GameObject startPosition;
    public GameObject startPositionOwn;

    /// <summary>
    /// -1 means no cup is being dragged; otherwise it is an index into cups, kept until the touch
    /// ends.
    /// </summary>
    private int selectedCupIndex = -1;

    private SceneController sc;

    private int hits;

    private bool isOrganizeMode;

    private MatchController mc;

    private float offsetX;
    private float offsetZ;

    private float elapsed;

    void Start() {
        cups = new GameObject[numberOfCups];
        ownCups = new GameObject[numberOfCups];

        // sin 30° is 0.5 and sin 60° is about 0.866, so a step of (offsetX, 0, offsetZ) has length
        // radius and neighbouring cups sit radius apart; with radius 0.1 the offsets are 0.05 and
        // about 0.0866.
        offsetX = radius * Mathf.Sin(30 * Mathf.Deg2Rad);
        offsetZ = radius * Mathf.Sin(60 * Mathf.Deg2Rad);

        sc = GetComponent<SceneController>();
        mc = GetComponent<MatchController>();
        InitializeCupPositions();
        InitializeOwnCupPositions();
    }


    void Update() {
        HandleTouch();
        // IsTime is evaluated only when the earlier conditions hold, so its shared timer advances
        // only on frames where every cup has been hit in singleplayer.
        if (hits == numberOfCups && sc.isSingleplayer && IsTime(0.5f)) {
            hits = 0;
            mc.CheckHighScore();
            InitializeCupPositions();
            InitializeOwnCupPositions();
        }
    }

    public void InitializeCupPositions() {
        MakeCups();

        hits = 0;

        Vector3 movementX = new Vector3(offsetX, 0, offsetZ);
        Vector3 movementZ = new Vector3(-offsetX, 0, offsetZ);

        int positionX = 0;
        int positionZ = 0;

        int cupsInRow = rows;
        int borderLine = cupsInRow;
        // borderLine is one past the index of the last cup in the current row. With rows 3 and 6
        // cups, cups 0 to 2 fill row 0. At cup 2 borderLine becomes 2+3=5 and the row length 2, so
        // cups 3 and 4 fill row 1. At cup 4 it becomes 6, leaving cup 5 alone in row 2.
        for (int cup = 0; cup < numberOfCups; cup++) {
            cups[cup].transform.position = startPosition.transform.position + movementZ * positionZ + movementX * positionX;

            positionZ++;
            if (cup == borderLine - 1) {
                borderLine = cup + cupsInRow;
                cupsInRow--;
                positionZ = 0;
                positionX++;
            }
        }
    }

    public void InitializeOwnCupPositions() {
        MakeOwnCups();

        hits = 0;

        // Same layout as InitializeCupPositions with z negated, so this rack grows toward negative
        // z from its marker.
        Vector3 movementX = new Vector3(offsetX, 0, -offsetZ);
        Vector3 movementZ = new Vector3(-offsetX, 0, -offsetZ);

        int positionX = 0;
        int positionZ = 0;

        int cupsInRow = rows;
        int borderLine = cupsInRow;
        for (int cup = 0; cup < numberOfCups; cup++) {
            ownCups[cup].transform.position = startPositionOwn.transform.position + movementZ * positionZ + movementX * positionX;

            positionZ++;
            if (cup == borderLine - 1) {
                borderLine = cup + cupsInRow;
                cupsInRow--;
                positionZ = 0;
                positionX++;
            }
        }
    }

    private void MakeCups() {
        for(int i = 0; i < numberOfCups; i++) {
            if(cups[i] != null) {
                Destroy(cups[i]);
            }
            GameObject cup = Instantiate(Cup, startPosition.transform);
            cups[i] = cup;
        }
    }

    private void MakeOwnCups() {
        for (int i = 0; i < numberOfCups; i++) {
            if (ownCups[i] != null) {
                Destroy(ownCups[i]);
            }
            GameObject cup = Instantiate(BlueCup, startPositionOwn.transform);
            ownCups[i] = cup;
        }
    }

    /// <summary>
    /// Flips, rather than sets, the enabled state of every renderer and collider under the cup, so
    /// two calls restore the starting state.
    /// </summary>
    private void ToggleVision(GameObject cup) {
        Renderer[] renderers = cup.gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            r.enabled = !r.enabled;
        }
        Collider[] colliders = cup.gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider cc in colliders) {
            cc.enabled = !cc.enabled;
        }
    }

    /// <summary>
    /// Counts one scored cup per call; the transform argument is not read.
    /// </summary>
    public void Hit(Transform go) {
        hits++;
    }

    public void ChangeOrganizeMode() {
        isOrganizeMode = !isOrganizeMode;
    }

    /// <summary>
    /// Shared accumulator: every caller feeds the same elapsed time, and it resets to zero only
    /// when it reaches the threshold.
    /// </summary>
    public bool IsTime(float seconds) {
        elapsed += Time.deltaTime;
        if (elapsed >= seconds) {
            elapsed = 0;
            return true;
        }
        return false;
    }

    private void HandleTouch() {
        if (Input.touchCount > 0 && isOrganizeMode) {
            UnityEngine.Touch touch = Input.touches[0];
            // Uses only the first touch, projected 0.8 units in front of the camera.
            Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0.8f));
            // A cup is picked only while none is held and the touch lies inside a square of side
            // radius centred on it; the first match in index order wins, and only the cups array
            // can be dragged.
            for (int i = 0; i < cups.Length; i++) {
                if (cups[i] != null && selectedCupIndex == -1) {
                    if(pos.x < cups[i].transform.position.x + radius/2 && pos.x > cups[i].transform.position.x - radius/2 && pos.z < cups[i].transform.position.z + radius/2 && pos.z > cups[i].transform.position.z - radius/2) {
                        selectedCupIndex = i;
                    }
                }
            }

            if(selectedCupIndex > -1) {
                // Vector3.zero is kept when the touch is inside the cup's square or off only in z;
                // its z of 0 makes IsNewCupPositionViable reject it, so the cup stays put.
                Vector3 newCupPos = Vector3.zero;
                // A touch beyond half a radius on both axes steps the cup to the diagonal hex
                // neighbour on that side, and one beyond only in x steps it a full radius
                // sideways. This runs every frame, so the cup keeps stepping until it is under the
                // finger.
                if(pos.x > cups[selectedCupIndex].transform.position.x + radius/2 && pos.z < cups[selectedCupIndex].transform.position.z - radius/2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x + offsetX, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z - offsetZ);
                } else if (pos.x < cups[selectedCupIndex].transform.position.x - radius / 2 && pos.z > cups[selectedCupIndex].transform.position.z + radius / 2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x - offsetX, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z + offsetZ);
                } else if (pos.x > cups[selectedCupIndex].transform.position.x + radius / 2 && pos.z > cups[selectedCupIndex].transform.position.z + radius / 2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x + offsetX, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z + offsetZ);
                } else if (pos.x < cups[selectedCupIndex].transform.position.x - radius / 2 && pos.z < cups[selectedCupIndex].transform.position.z - radius / 2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x - offsetX, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z - offsetZ);
                }else if (pos.x < cups[selectedCupIndex].transform.position.x - radius / 2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x - radius, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z);
                }else if(pos.x > cups[selectedCupIndex].transform.position.x + radius / 2) {
                    newCupPos = new Vector3(cups[selectedCupIndex].transform.position.x + radius, cups[selectedCupIndex].transform.position.y, cups[selectedCupIndex].transform.position.z);
                }
                if (IsNewCupPositionViable(newCupPos)) {
                    cups[selectedCupIndex].transform.position = newCupPos;
                }
            }

            if (touch.phase == TouchPhase.Ended) {
                selectedCupIndex = -1;
            }
        }
    }

    /// <summary>
    /// Rejects any target with z exactly 0, including the no-move Vector3.zero, and any target
    /// equal to a current cup position; Unity's Vector3 equality is approximate, so near-identical
    /// positions also count as taken.
    /// </summary>
    private bool IsNewCupPositionViable(Vector3 p) {
        if (p.z == 0) {
            return false;
        }
        for (int i = 0; i < cups.Length; i++) {
            if (cups[i] != null && p == cups[i].transform.position) {
                return false;
            }
        }
        return true;
    }
}
