/*
 * Keeps two static racks of cups, own and opponent, plus their remaining counts, and updates them
 * when a ball lands. MakeCups destroys the old racks and water cups, allocates both arrays at the
 * same length, spawns new cups and lays them out with InitializeCupPositions. BallInCup lowers the
 * counts according to whichever match mode flag is set, and on a bounce shot calls
 * DestroyRandomCup to remove extra cups. Because the arrays are static, GetRandomCup and every
 * instance share the rack built last.
 */
using UnityEngine;

public class Cups : MonoBehaviour {
    public GameObject cup;
    public GameObject cupPositionOwn;
    public GameObject cupPositionOpponent;

    public Color BouncePopupColor;

    private static GameObject[] ownCups;
    private static GameObject[] opponentCups;
    public static int ownCupCount;
    public static int opponentCupCount;
    private GameObject currentCup;

    private GameObject waterCup1;
    private GameObject waterCup2;

    public float radius = 0.12f;

    private void Start() {
        MakeCups(10);
    }

    public void BallInCup(Ball b, GameObject cup) {
        ComboChecker.instance.Score();
        // Remembered so DestroyRandomCup never removes the cup that was just scored.
        currentCup = cup;
        // A plain hit lowers the target side's count by one, while a bounce lowers it by the
        // mode's bounceThrow and removes bounceThrow - 1 other cups, since the scored cup is
        // excluded. Player 1's throws count against the opponent's side.
        if (LocalMatch.isLocalMatch) {
            if (!b.isBounce) {
                if (b.isPlayer1Turn) {
                    opponentCupCount--;
                    this.GetComponent<DrunkEffect>().Drink2();
                } else {
                    ownCupCount--;
                    this.GetComponent<DrunkEffect>().Drink1();
                }
            } else {
                PopupText.instance.ShowText("Bounce!", Color.red, 1.3f, false);
                if (b.isPlayer1Turn) {
                    opponentCupCount -= LocalMatch.Rules.bounceThrow;
                    DestroyRandomCup(false, LocalMatch.Rules.bounceThrow);
                    for (int i = 0; i < LocalMatch.Rules.bounceThrow; i++) {
                        this.GetComponent<DrunkEffect>().Drink2();
                    }
                } else {
                    ownCupCount -= LocalMatch.Rules.bounceThrow;
                    DestroyRandomCup(true, LocalMatch.Rules.bounceThrow);
                    for (int i = 0; i < LocalMatch.Rules.bounceThrow; i++) {
                        this.GetComponent<DrunkEffect>().Drink1();
                    }
                }
            }
        } else if (AIMatch.isAIMatch) {
            if (!b.isBounce) {
                if (b.isPlayer1Turn) {
                    opponentCupCount--;
                } else {
                    ownCupCount--;
                    this.GetComponent<DrunkEffect>().Drink1();
                }
            } else {
                if (b.isPlayer1Turn) {
                    DestroyRandomCup(false, AIMatch.Rules.bounceThrow);
                    opponentCupCount -= AIMatch.Rules.bounceThrow;
                    PopupText.instance.ShowText("Bounce!", Color.red, 1.3f, false);
                } else {
                    DestroyRandomCup(true, AIMatch.Rules.bounceThrow);
                    ownCupCount -= AIMatch.Rules.bounceThrow;
                    for (int i = 0; i < AIMatch.Rules.bounceThrow; i++) {
                        this.GetComponent<DrunkEffect>().Drink1();
                    }
                }
            }
        } else if (Practice.isPractice) {
            if (b.isBounce) {
                PopupText.instance.ShowText("Bounce!", Color.red, 1.3f, false);
                DestroyRandomCup(false, Practice.Rules.bounceThrow);
                opponentCupCount -= Practice.Rules.bounceThrow;
            } else {
                opponentCupCount--;
            }
        }

        // Checked apart from the mode chain above, so with OnlineGame set together with one of the
        // other flags both blocks lower the counts. This branch removes no cups and plays no drink
        // effect.
        if (OnlineGame.isOnlineGame) {
            if (!b.isBounce) {
                if (b.isPlayer1Turn) {
                    opponentCupCount--;
                } else {
                    ownCupCount--;
                }
            } else {
                PopupText.instance.ShowText("Bounce!", Color.red, 1.3f, false);
                if (b.isPlayer1Turn) {
                    opponentCupCount -= OnlineGame.rules.bounceThrow;
                } else {
                    ownCupCount -= OnlineGame.rules.bounceThrow;
                }
            }
        }
    }

    /// <summary>
    /// Destroys count - 1 random cups, e.g. two for a count of 3 and none for a count of 1,
    /// skipping empty slots, the scored cup and the cup removed just before. Each Destroy is
    /// delayed by 0.7 s. After more than 100 rejected picks the loop stops, so it ends even when
    /// too few cups remain.
    /// </summary>
    private void DestroyRandomCup(bool isPlayer1Cup, int count) {
        GameObject previousCup = null; //Some rules require destroying multiple cups, this will allow tracking which ones we destroyed.

        if (isPlayer1Cup) {
            int safeWhileLoopCounter = 0;
            for (int i = 0; i < count - 1;) {
                int randomNr = Random.Range(0, ownCups.Length);
                if (ownCups[randomNr] != null && ownCups[randomNr] != currentCup && ownCups[randomNr] != previousCup) {
                    previousCup = ownCups[randomNr];
                    Destroy(ownCups[randomNr], 0.7f);
                    i++;
                } else {
                    safeWhileLoopCounter++;
                }
                if(safeWhileLoopCounter > 100) {
                    break;
                }
            }
        } else if(!isPlayer1Cup){
            int safeWhileLoopCounter = 0;
            for (int i = 0; i < count - 1;) {
                int randomNr = Random.Range(0, opponentCups.Length);
                if (opponentCups[randomNr] != null && opponentCups[randomNr] != currentCup && opponentCups[randomNr] != previousCup) {
                    previousCup = opponentCups[randomNr];
                    Destroy(opponentCups[randomNr], 0.7f);
                    i++;
                } else {
                    safeWhileLoopCounter++;
                }
                if (safeWhileLoopCounter > 100) {
                    break;
                }
            }
        }
    }

    public void MakeCups(int numberOfCups) {
        DestroyCups();

        ownCups = new GameObject[numberOfCups];
        opponentCups = new GameObject[numberOfCups];

        // Both water cups are created together, so a non-null waterCup2 means both exist.
        if (waterCup2 != null) {
            Destroy(waterCup1);
            Destroy(waterCup2);
        }

        if (numberOfCups > 0) {
            waterCup1 = Instantiate(cup);
            // Hides the child at index 1 of each water cup; they sit at fixed world positions and
            // belong to neither rack.
            waterCup1.transform.GetChild(1).gameObject.SetActive(false);
            waterCup1.transform.position = new Vector3(0.2f, 0.01f, -0.5f);
            waterCup1.name = "water1";

            waterCup2 = Instantiate(cup);
            waterCup2.transform.GetChild(1).gameObject.SetActive(false);
            waterCup2.transform.position = new Vector3(-0.2f, 0.01f, 0.5f);
            waterCup2.name = "water2";
        }

        ownCupCount = numberOfCups;
        opponentCupCount = numberOfCups;
        HearthBeat.instance.EndHeartbeat();
        // Both arrays are filled at the same indices, which DestroyCups and InitializeCupPositions
        // rely on when they index one array by the other's length.
        for (int i = 0; i < numberOfCups; i++) {
            ownCups[i] = Instantiate(cup, cupPositionOwn.transform);
            ownCups[i].name = "own_cup";
            opponentCups[i] = Instantiate(cup, cupPositionOpponent.transform);
            opponentCups[i].name = "opponent_cup";
        }

        InitializeCupPositions();
    }

    private void DestroyCups() {
        if (ownCups != null) {
            for (int i = 0; i < ownCups.Length; i++) {
                if (ownCups[i] != null) {
                    Destroy(ownCups[i]);
                }
                if (opponentCups[i] != null) {
                    Destroy(opponentCups[i]);
                }
            }
        }
    }

    public void InitializeCupPositions() {

        // The offsets are radius times 0.5 and times about 0.866, so with 0.12 they are 0.06 and
        // about 0.104. The own rack uses the z-negated vectors and extends toward negative z, the
        // opponent rack toward positive z.
        float offsetX = radius * Mathf.Sin(30 * Mathf.Deg2Rad);
        float offsetZ = radius * Mathf.Sin(60 * Mathf.Deg2Rad);

        Vector3 movementX = new Vector3(offsetX, 0, offsetZ);
        Vector3 movementZ = new Vector3(-offsetX, 0, offsetZ);
        Vector3 movementX2 = new Vector3(offsetX, 0, -offsetZ);
        Vector3 movementZ2 = new Vector3(-offsetX, 0, -offsetZ);
        int positionX = 0;
        int positionZ = 0;

        int rows = CalculateCupRows(ownCups.Length);

        int cupsInRow = rows;
        // borderLine is one past the last index of the current row; with 10 cups and 4 rows the
        // rows hold 4, 3, 2 and 1 cups. For a count CalculateCupRows does not list, such as 7 with
        // the default 3 rows, rows of 3, 2 and 1 fill first and the remaining cups continue in one
        // further row.
        int borderLine = cupsInRow;
        for (int cup = 0; cup < ownCups.Length; cup++) {
            ownCups[cup].transform.position = cupPositionOwn.transform.position + movementZ2 * positionZ + movementX2 * positionX;
            opponentCups[cup].transform.position = cupPositionOpponent.transform.position + movementZ * positionZ + movementX * positionX;

            positionZ++;
            if (cup == borderLine - 1) {
                borderLine = cup + cupsInRow;
                cupsInRow--;
                positionZ = 0;
                positionX++;
            }
        }
    }

    /// <summary>
    /// Maps the triangular counts 1, 3, 6, 10 and 15 to their row counts; any other count gets 3.
    /// </summary>
    public int CalculateCupRows(int numberOfCups) {
        switch (numberOfCups) {
            case 1:
                return 1;
            case 3:
                return 2;
            case 6:
                return 3;
            case 10:
                return 4;
            case 15:
                return 5;
        }
        return 3;
    }

    /// <summary>
    /// Tries up to 1000 random slots of the own rack and returns the first occupied one, or null if
    /// none turns up; Unity's null check also treats cups already destroyed as empty.
    /// </summary>
    public static GameObject GetRandomCup() {
        for (int i = 0; i < 1000; i++) {
            int rand = Random.Range(0, ownCups.Length);
            if (ownCups[rand] != null) {
                return ownCups[rand];
            }
        }
        return null;
    }
}
