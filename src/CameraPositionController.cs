/*
 * Moves the camera between fixed viewpoints: each CameraModeTo method clears all mode flags
 * through InitFlags and raises one, and Update eases the camera every frame toward the transform
 * tied to the raised flag. Throw, angle, defence and organise views work in any game; menu,
 * settings, customise and lootbox views are followed only outside the trick game. InitFlags also
 * saves the animator's progress and switches it to the empty state, which the throw, defence and
 * menu modes resume as idle. ChangeTurn mirrors the gameplay anchors to the other end of the
 * table.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraPositionController : MonoBehaviour
{
    public GameObject changeAnglePosition;
    public GameObject throwPosition;
    public GameObject defencePosition;
    public GameObject organizeCupsPosition;
    public GameObject anglemodeBallPosition;
    public GameObject menuPosition;
    public GameObject settingsPosition;
    public GameObject customizePosition;
    public GameObject lootbox1Position;
    public GameObject lootbox2Position;
    public GameObject lootbox3Position;
    public GameObject lootbox4Position;
    private bool isThrowMode;
    private bool isChangeAngleMode;
    private bool isDefenceMode;
    private bool isOrganizeCupsMode;
    private bool isMenuMode = true;
    private bool isSettingsMode;
    private bool isCustomizeMode;
    private bool isLootbox1;
    private bool isLootbox2;
    private bool isLootbox3;
    private bool isLootbox4;
    /// <summary>
    /// Static gate on all movement in Update; InitFlags sets it back to true on every mode change.
    /// </summary>
    public static bool isEnabled = true;
    public bool throwStance = true;
    /// <summary>
    /// Normalised animator time captured in InitFlags, so the idle animation resumes where it was
    /// paused.
    /// </summary>
    float prevPlayBackState;
    public GameObject corners;
    public Text angleText;
    public GameObject angle_txt;

    public Animator anim;
    private void Start()
    {
        // Angle text stays visible at start only in the trick game.
        if (!TrickGame.isTrickGame)
        {
            angle_txt.SetActive(false);
        }


    }

    void Update()
    {
        // Flags are checked in this order, so if more than one were set the earlier one would win;
        // InitFlags normally leaves just one.
        if (isEnabled == true)
        {
            if (isThrowMode)
            {
                Tools.MoveSmoothlyTo(transform, throwPosition.transform, 5f);
            }
            else if (isChangeAngleMode)
            {
                Tools.MoveSmoothlyTo(transform, changeAnglePosition.transform, 5f);
            }
            else if (isDefenceMode)
            {
                Tools.MoveSmoothlyTo(transform, defencePosition.transform, 5f);
            }
            else if (isOrganizeCupsMode)
            {
                Tools.MoveSmoothlyTo(transform, organizeCupsPosition.transform, 5f);
            }
            else if (!TrickGame.isTrickGame)
            {
                if (isMenuMode)
                {
                    // Menu moves stop within 0.01 units of the target, unlike the other modes
                    // which keep easing.
                    if (Vector3.Distance(menuPosition.transform.position, this.transform.position) > 0.01f)
                    {
                        Tools.MoveSmoothlyTo(transform, menuPosition.transform, 5f);
                    }
                }
                else if (isSettingsMode)
                {
                    Tools.MoveSmoothlyTo(transform, settingsPosition.transform, 5f);
                }
                else if (isCustomizeMode)
                {
                    Tools.MoveSmoothlyTo(transform, customizePosition.transform, 5f);
                }
                else if (isLootbox1)
                {
                    Tools.MoveSmoothlyTo(transform, lootbox1Position.transform, 5f);
                }
                else if (isLootbox2)
                {
                    Tools.MoveSmoothlyTo(transform, lootbox2Position.transform, 5f);
                }
                else if (isLootbox3)
                {
                    Tools.MoveSmoothlyTo(transform, lootbox3Position.transform, 5f);
                }
                else if (isLootbox4)
                {
                    Tools.MoveSmoothlyTo(transform, lootbox4Position.transform, 5f);
                }
            }
        }
    }

    /// <summary>
    /// Reflects the throw, defence and angle-ball anchors and the angle text through the z = 0
    /// plane and turns each 180° about world Y, so (0, 1.2, -1.5) becomes (0, 1.2, 1.5);
    /// changeAnglePosition also negates x. Throw mode is set first, and Update then follows the
    /// moved anchor.
    /// </summary>
    public void ChangeTurn()
    {
        CameraModeToThrow();

        //throwPosition
        Vector3 pos = throwPosition.transform.position;
        Vector3 inversePosZ = new Vector3(pos.x, pos.y, -pos.z);
        throwPosition.transform.position = inversePosZ;
        throwPosition.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);

        //defencePosition
        defencePosition.transform.position = new Vector3(defencePosition.transform.position.x, defencePosition.transform.position.y, -defencePosition.transform.position.z);
        defencePosition.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);

        //angle text
        angleText.transform.position = new Vector3(angleText.transform.position.x, angleText.transform.position.y, -angleText.transform.position.z);
        angleText.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);

        //changeangleposition
        Vector3 pos2 = changeAnglePosition.transform.position;
        Vector3 inversePosX2 = new Vector3(-pos2.x, changeAnglePosition.transform.position.y, -changeAnglePosition.transform.position.z);
        changeAnglePosition.transform.position = inversePosX2;
        changeAnglePosition.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);

        //anglemodeballposition
        anglemodeBallPosition.transform.position = new Vector3(anglemodeBallPosition.transform.position.x, anglemodeBallPosition.transform.position.y, -anglemodeBallPosition.transform.position.z);
        anglemodeBallPosition.transform.Rotate(0.0f, 180.0f, 0.0f, Space.World);

    }

    public void CameraModeToChangeAngle()
    {
        InitFlags();
        isChangeAngleMode = true;
    }

    public void CameraModeToThrow()
    {
        InitFlags();
        // Resumes idle from the time InitFlags saved just before it switched to the empty state.
        anim.Play("idle", 0, prevPlayBackState);
        isThrowMode = true;
    }

    public void CameraModeToDefence()
    {
        InitFlags();
        anim.Play("idle", 0, prevPlayBackState);
        isDefenceMode = true;
    }

    public void CameraModeToOrganize()
    {
        InitFlags();
        isOrganizeCupsMode = true;
    }

    public void CameraModeToMenu()
    {
        InitFlags();
        anim.Play("idle", 0, prevPlayBackState);
        isMenuMode = true;
        angle_txt.SetActive(false);
    }

    public void CameraModeToSettings()
    {
        InitFlags();
        isSettingsMode = true;
    }

    public void CameraModeToCustomize()
    {
        InitFlags();
        isCustomizeMode = true;
    }

    public void CameraModeToLootbox1()
    {
        InitFlags();
        isLootbox1 = true;
    }

    public void CameraModeToLootbox2()
    {
        InitFlags();
        isLootbox2 = true;
    }

    public void CameraModeToLootbox3()
    {
        InitFlags();
        isLootbox3 = true;
    }

    public void CameraModeToLootbox4()
    {
        InitFlags();
        isLootbox4 = true;
    }

    /// <summary>
    /// Only swaps between organise and throw views; from any other mode nothing changes.
    /// </summary>
    public void ToggleOrganizeCupMode()
    {
        if (isOrganizeCupsMode)
        {
            CameraModeToThrow();
        }
        else if (isThrowMode)
        {
            CameraModeToOrganize();
        }
    }

    /// <summary>
    /// Leaves every mode off; each CameraModeTo caller raises exactly one flag afterwards.
    /// </summary>
    void InitFlags()
    {
        isDefenceMode = false;
        isThrowMode = false;
        isChangeAngleMode = false;
        isOrganizeCupsMode = false;
        isMenuMode = false;
        isSettingsMode = false;
        isCustomizeMode = false;
        isLootbox1 = false;
        isLootbox2 = false;
        isLootbox3 = false;
        isLootbox4 = false;
        isEnabled = true;
        // In the trick game the animator is left untouched and prevPlayBackState keeps its last
        // value.
        if (!TrickGame.isTrickGame)
        {
            prevPlayBackState = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
            anim.Play("empty");
        }
    }

    /// <summary>
    /// Entering angle mode hides the corner overlay and shows the angle text; leaving reverses both
    /// and returns to throw view.
    /// </summary>
    public void ToggleChangeAngleMode()
    {
        if (!isChangeAngleMode)
        {
            corners.SetActive(false);
            angle_txt.SetActive(true);
            CameraModeToChangeAngle();
        }
        else
        {
            corners.SetActive(true);
            angle_txt.SetActive(false);
            CameraModeToThrow();
        }
    }

    /// <summary>
    /// Any mode other than throw, including menu, switches to throw.
    /// </summary>
    public void ChangeStance()
    {
        if (isThrowMode)
        {
            CameraModeToDefence();
        }
        else
        {
            CameraModeToThrow();
        }
    }

    public bool IsCameraInMenuPosition()
    {
        return isMenuMode;
    }

    /// <summary>
    /// Measures Camera.main rather than this transform, with a 0.5-unit tolerance looser than
    /// Update's 0.01 stop.
    /// </summary>
    public bool HasCameraReachedMenuPosition()
    {
        if (Vector3.Distance(menuPosition.transform.position, Camera.main.transform.position) < 0.5f)
        {
            return true;
        }
        return false;
    }
}
