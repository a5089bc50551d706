/*
 * Routes the player's taps on the 3D menu room into canvas, camera and game-mode changes.
 * UserInput turns a short touch into a raycast and, while the static isInMenu flag is set, picks a
 * tap handler by the hit collider's name. HideBall clears that flag, and UserInput sets it again
 * only once CameraPositionController reports the camera back in menu position. Blackboard screens
 * are switched by hiding every canvas with HideAllCanvasesOnBlackbloard and then activating one.
 * QuitGame is the common way back from any mode: it resets static mode flags, online connections,
 * cups, camera and UI, and is reached from the pause popup, the Escape key, an online app pause
 * and OpenLootbox.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// This class uses for handling user's taps and shows needed canvases
/// </summary>
public partial class Menu : MonoBehaviour
{

    /// <summary>
    /// Blackboard screens plus the popup and back button. HideAllCanvasesOnBlackbloard deactivates
    /// all of these except popup and backButton, so outside trick games each must be assigned in
    /// the Inspector.
    /// </summary>
    public GameObject playCanvas, settingCanvas, settingGeneralCanvas, settingSoundCanvas, settingAdvancedCanvas, rulesAIMatch, onlineCanvas, onlineCreateMatchCanvas, rulesPracticeCanvas, menuCanvas, rulesLocalMatch, onlineListMatchesCanvas, onlineWaitOpponentCanvas, credtisCanvas, popup, mainMenuCanvas, backButton;
    /// <summary>
    /// Scene objects that slide in and out through their MoveBackAndForth or MenuBallMovement
    /// components.
    /// </summary>
    public GameObject ball, rightSide, topBar, leftSide, openButton, bottomBarCustomize;
    private bool test = false;
    public Camera cam;

    /// <summary>
    /// Static gate for taps on scene objects: while false, UserInput ignores raycast hits. HideBall
    /// and PlayMatch clear it, and UserInput sets it again once the camera is back in menu
    /// position.
    /// </summary>
    public static bool isInMenu = true;

    /// <summary>
    /// Holds 0 until the first PlayMatch, which shows the tutorial popup and then stores 1 under
    /// "First Time" in PlayerPrefs.
    /// </summary>
    private int isFirstTime;

    /// <summary>
    /// Screen position where the current first touch began; it is compared with the end position to
    /// tell a tap from a drag.
    /// </summary>
    private Vector3 touchOrigin;

    /// <summary>
    /// awake method
    /// </summary>
    private void Awake()
    {
        // Done in Awake so the flag is already cleared when Start methods of scene objects run.
        State.isTrickGame = false;
    }

    // Use this for initialization
    void Start()
    {
        // The default of 0 means the key was never written, so the tutorial has not been shown
        // yet.
        isFirstTime = PlayerPrefs.GetInt("First Time", 0);
        Application.targetFrameRate = 60;
        // Starts from a blank blackboard; outside a trick game the menu canvas is then the only
        // one shown and the popup stays hidden.
        HideAllCanvasesOnBlackbloard();

        if (TrickGame.isTrickGame == false)
        {
            menuCanvas.SetActive(true);
            popup.SetActive(false);
        }

        // The blackboard buttons stay non-interactable until SettingsTap calls EnableBlackboard.
        DisableBlackboard();
        // Returns the ball to its menu state and sets AI.isAITurn to true.
        ShowBall();

        Debug.Log("texst");
    }

    void Update()
    {
        UserInput();
    }

    /// <summary>
    /// Hides all canvases
    /// </summary>
    void HideAllCanvasesOnBlackbloard()
    {

        // In a trick game the canvases are left as they are.
        if (TrickGame.isTrickGame == false)
        {
            onlineCanvas.SetActive(false);
            playCanvas.SetActive(false);
            settingCanvas.SetActive(false);
            settingGeneralCanvas.SetActive(false);
            settingSoundCanvas.SetActive(false);
            settingAdvancedCanvas.SetActive(false);
            rulesLocalMatch.SetActive(false);
            rulesAIMatch.SetActive(false);
            rulesPracticeCanvas.SetActive(false);
            menuCanvas.SetActive(false);
            onlineListMatchesCanvas.SetActive(false);
            onlineCreateMatchCanvas.SetActive(false);
            mainMenuCanvas.SetActive(false);
            onlineWaitOpponentCanvas.SetActive(false);
            credtisCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// for handling user's actions
    /// </summary>
    void UserInput()
    {
        // Only the first touch is read; any other fingers are ignored.
        if (Input.touchCount > 0)
        {
            UnityEngine.Touch touch = Input.touches[0];

            if (touch.phase == TouchPhase.Began)
            {
                touchOrigin = touch.position;
            }

            if (touch.phase == TouchPhase.Ended)
            {
                Vector3 touchEnd = touch.position;
                // A touch counts as a tap only when it ends less than 10 pixels from where it
                // began. For example, a touch from (100,200) to (106,208) is exactly 10 away, so
                // it is treated as a drag and ignored.
                if (Vector2.Distance(touchEnd, touchOrigin) < 10)
                {
                    RaycastHit hit;
                    Ray ray = cam.ScreenPointToRay(touchEnd);

                    // Casts from cam through the end point into the 3D room; only the nearest
                    // collider hit is used.
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Hits are matched by the collider GameObject's name, so renaming these
                        // scene objects quietly cuts them off from their handlers.
                        if (isInMenu == true)
                        {
                            if (hit.collider.name == "ball")
                            {
                                BallTap();
                            }
                            else if (hit.collider.name == "Chalkboard")
                            {
                                SettingsTap();
                            }
                            else if (hit.collider.name == "door")
                            {
                                DoorTap();
                            }
                            else if (hit.collider.name == "table" || hit.collider.name == "own_cup" || hit.collider.name == "kalja")
                            {
                                // The table, own_cup and kalja objects all open customization.
                                CustomizeTap();
                            }
                            else if (hit.collider.name == "Lootbox1")
                            {
                                LootBox1Tap();
                            }
                            else if (hit.collider.name == "Lootbox2")
                            {
                                LootBox2Tap();
                            }
                            else if (hit.collider.name == "Lootbox3")
                            {
                                LootBox3Tap();
                            }
                            else if (hit.collider.name == "Lootbox4")
                            {
                                LootBox4Tap();
                            }
                        }
                    }
                }
            }
            else
            {
                // Runs for every phase except Ended. isInMenu is restored when a touch starts
                // after the camera has returned, so that same touch can act as a tap when it ends.
                // Outside trick games only, and only when both camera checks hold.
                if (TrickGame.isTrickGame == false && this.GetComponent<CameraPositionController>().HasCameraReachedMenuPosition() && this.GetComponent<CameraPositionController>().IsCameraInMenuPosition() == true)
                {
                    isInMenu = true;
                }
            }
        }

        // Escape, which is also the Android back button, is checked every frame even without
        // touches, and it leads to QuitGame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }

    /// <summary>
    /// hides ball
    /// </summary>
    private void HideBall()
    {
        ball.GetComponent<MenuBallMovement>().Show();
        HideBackButton();
        // Leaves the menu view: taps on scene objects are ignored and AI.isAITurn stays false
        // until ShowBall sets it again.
        isInMenu = false;
        AI.isAITurn = false;
    }

    /// <summary>
    /// shows ball
    /// </summary>
    private void ShowBall()
    {
        // Called when returning to the menu view; it hides the daily quest and, outside trick
        // games, changes the ball's movement state.
        DailyQuest.Hide();
        if (TrickGame.isTrickGame == false)
        {
            ball.GetComponent<MenuBallMovement>().Hide();
        }
        AI.isAITurn = true;
    }

    public void ShowOpenButton()
    {
        DailyQuest.Hide();
        openButton.GetComponent<MoveBackAndForth>().Show();
    }

    public void HideOpenButton()
    {
        openButton.GetComponent<MoveBackAndForth>().Hide();
    }

    /// <summary>
    /// Slides in the side panels and the top bar. HideUI reverses this and also hides the open
    /// button.
    /// </summary>
    public void ShowUI()
    {
        rightSide.GetComponent<MoveBackAndForth>().Show();
        leftSide.GetComponent<MoveBackAndForth>().Show();
        topBar.GetComponent<MoveBackAndForth>().Show();
    }

    /// <summary>
    /// some lootbox open methods
    /// </summary>
    public void LootBox1Tap()
    {
        // Each lootbox tap shows the top bar and the open button, leaves menu input through
        // HideBall, then selects a box on the LootBox component.
        topBar.GetComponent<MoveBackAndForth>().Show();
        ShowOpenButton();
        HideBall();
        this.GetComponent<LootBox>().SelectLootbox1();
    }
    public void LootBox2Tap()
    {
        topBar.GetComponent<MoveBackAndForth>().Show();
        ShowOpenButton();
        HideBall();
        this.GetComponent<LootBox>().SelectLootbox2();
    }

    public void LootBox3Tap()
    {
        topBar.GetComponent<MoveBackAndForth>().Show();
        ShowOpenButton();
        HideBall();
        this.GetComponent<LootBox>().SelectLootbox3();
    }

    public void LootBox4Tap()
    {
        topBar.GetComponent<MoveBackAndForth>().Show();
        ShowOpenButton();
        HideBall();
        this.GetComponent<LootBox>().SelectLootbox1();
    }

    public void HideUI()
    {
        rightSide.GetComponent<MoveBackAndForth>().Hide();
        leftSide.GetComponent<MoveBackAndForth>().Hide();
        topBar.GetComponent<MoveBackAndForth>().Hide();
        HideOpenButton();
    }

    public void ExitGame()
    {
        SceneController.ExitGame();
    }

    /// <summary>
    /// Shows the practice rules, turns the camera to throw mode and clears isOpponentEnabled on
    /// LocalMatchController.
    /// </summary>
    public void PlayTraining()
    {
        HideAllCanvasesOnBlackbloard();
        rulesPracticeCanvas.SetActive(true);
        this.GetComponent<CameraPositionController>().CameraModeToThrow();
        this.GetComponent<LocalMatchController>().isOpponentEnabled = false;
    }

    /// <summary>
    /// Common way back to the menu room. Order matters: the online and local-match turn checks
    /// below read the mode flags before those flags are cleared further down.
    /// </summary>
    public void QuitGame()
    {
        // A trick level is left as its HOME button leaves it.
        if (TrickGame.isTrickGame)
        {
            GetComponent<TrickUI>().QuitGame();
            return;
        }
        HideAllCanvasesOnBlackbloard();
        menuCanvas.SetActive(true);
        //Restart three cup
        this.GetComponent<Cups>().MakeCups(10);
        this.GetComponent<DropdownMenu>().HideDropdown();
        this.GetComponent<CustomizeController>().ChangeBackSavedValues();
        this.ShowBackButton();
        this.GetComponent<CustomizeController>().HideDropDown();
        // Throw input is switched off statically; PlayMatch turns it back on with
        // Touch.TouchModeToThrow.
        Touch.DisableTouch();
        this.GetComponent<UIController>().textCurrentMode.text = "MENU";

        this.GetComponent<Touch>().DestroyChangeAngleObjects();


        // The online flag is cleared before disconnecting. When the local player was not player
        // one, ChangeTurn is called once before CameraModeToMenu runs.
        if (OnlineGame.isOnlineGame == true)
        {
            OnlineGame.isOnlineGame = false;
            OnlineGameManager.instance.Disconnect();
            if (OnlineGame.isPlayer1 == false)
            {
                this.GetComponent<CameraPositionController>().ChangeTurn();
            }
        }
        // Leaving the waiting board stops the host, as its CANCEL does.
        else if (OnlineGameManager.instance != null)
        {
            OnlineGameManager.instance.Disconnect();
        }

        // A local match that ended on player two's turn also gets one ChangeTurn call before the
        // camera returns to the menu.
        if (LocalMatch.isLocalMatch == true)
        {
            if (LocalMatch.isPlayerOneTurn == false)
            {
                this.GetComponent<CameraPositionController>().ChangeTurn();
            }
        }

        // These mode flags are cleared only after the turn checks above have read them.
        LocalMatch.isLocalMatch = false;
        AIMatch.isAIMatch = false;
        this.GetComponent<Practice>().record.GetComponent<MoveBackAndForth>().Hide();
        Practice.isPractice = false;
        ShowBall();
        HideUI();
        HearthBeat.instance.EndHeartbeat();
        this.GetComponent<CameraPositionController>().CameraModeToMenu();
        this.GetComponent<DrunkEffect>().DeactivateDrunkMode();
        // ThrowCounter.showAd is used up here: one ad is shown and the flag is cleared, so later
        // quits show none until the flag is set again.
        if (ThrowCounter.showAd == true)
        {
            Ads.instance.ShowAd();
            ThrowCounter.showAd = false;
        }
    }

    /// <summary>
    /// The pause argument is not read, so during an online game both pausing and resuming call
    /// QuitGame, which ends the session and disconnects.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (OnlineGame.isOnlineGame == true)
        {
            QuitGame();
        }
    }

    /// <summary>
    /// meny methods for changing between scenes and canvases
    /// </summary>
    public void PlayMatch()
    {
        EnableChangeAngleButton();
        DailyQuest.Hide();
        // First match only: the tutorial popup is shown and the flag is saved. It appears again
        // only after PlayerPrefs are cleared, as ResetAll does.
        if (isFirstTime == 0)
        {
            TutorialController.instance.ShowPopup();
            isFirstTime = 1;
            PlayerPrefs.SetInt("First Time", 1);
        }
        ShowUI();
        ShowBackButton();
        HideAllCanvasesOnBlackbloard();
        menuCanvas.SetActive(true);
        Touch.TouchModeToThrow();
        this.GetComponent<CameraPositionController>().CameraModeToThrow();
        // The drunk effect applies to every match except practice; QuitGame deactivates it.
        if (!Practice.isPractice)
        {
            this.GetComponent<DrunkEffect>().ActivateDrunkMode();
        }
        // Taps on scene objects stay disabled during play until the camera is back in menu
        // position.
        isInMenu = false;
    }

    public void PlayPrevious()
    {
        HideAllCanvasesOnBlackbloard();
        playCanvas.SetActive(true);
    }

    public void SettingsPrevius()
    {
        HideAllCanvasesOnBlackbloard();
        settingCanvas.SetActive(true);
    }

    public void OnlineTap()
    {
        HideAllCanvasesOnBlackbloard();
        onlineCanvas.SetActive(true);
    }

    public void OnlineListMatchesTap()
    {
        HideAllCanvasesOnBlackbloard();
        onlineListMatchesCanvas.SetActive(true);
    }

    public void OnlineWaitOpponentTap()
    {
        HideAllCanvasesOnBlackbloard();
        onlineWaitOpponentCanvas.SetActive(true);
    }

    public void CreditsTap()
    {
        HideAllCanvasesOnBlackbloard();
        credtisCanvas.SetActive(true);
    }

    public void OnlineCreteMatchTap()
    {
        HideAllCanvasesOnBlackbloard();
        onlineCreateMatchCanvas.SetActive(true);
    }

    /// <summary>
    /// Outside trick games, makes each Button that GetComponentsInChildren finds under
    /// settingCanvas non-interactable. EnableBlackboard, called from SettingsTap, undoes this.
    /// </summary>
    void DisableBlackboard()
    {
        if (TrickGame.isTrickGame == false)
        {
            List<Button> activeButtons = new List<Button>(settingCanvas.transform.GetComponentsInChildren<Button>());
            activeButtons.ForEach((Button b) => b.interactable = false);
        }
    }
    void EnableBlackboard()
    {
        List<Button> activeButtons = new List<Button>(settingCanvas.transform.GetComponentsInChildren<Button>());
        activeButtons.ForEach((Button b) => b.interactable = true);
    }

    /// <summary>
    /// some tap methonds for changing canvases, changing scenes and doing another stuff
    /// </summary>
    public void BallTap()
    {
        // Tapping the ball leaves the menu view, turns the camera to the blackboard and shows the
        // play options together with the daily quest.
        HideBall();
        DailyQuest.Show();
        this.GetComponent<CameraPositionController>().CameraModeToSettings();

        HideAllCanvasesOnBlackbloard();
        playCanvas.SetActive(true);
    }
    public void SettingsTap()
    {
        // Tapping the chalkboard leaves the menu view, makes its buttons usable and opens
        // mainMenuCanvas on it.
        HideBall();
        EnableBlackboard();

        this.GetComponent<CameraPositionController>().CameraModeToSettings();

        HideAllCanvasesOnBlackbloard();
        mainMenuCanvas.SetActive(true);
        DailyQuest.Show();
    }
    public void BackToSetings()
    {
        HideAllCanvasesOnBlackbloard();
        mainMenuCanvas.SetActive(true);
    }
    public void DoorTap()
    {
        // ExitGame runs only if the player confirms the popup.
        this.GetComponent<Popup>().OpenPopup("Are you sure you want exit game?", ExitGame);
    }
    public void RulesLocalMatchTap()
    {
        HideAllCanvasesOnBlackbloard();
        rulesLocalMatch.SetActive(true);
    }
    public void RulesPracticeTap()
    {
        HideAllCanvasesOnBlackbloard();
        rulesPracticeCanvas.SetActive(true);
    }

    public void RulesAIMatchTap()
    {
        HideAllCanvasesOnBlackbloard();
        rulesAIMatch.SetActive(true);
    }

    public void SettingsPreviousTap()
    {
        HideAllCanvasesOnBlackbloard();
        settingCanvas.SetActive(true);
    }
    public void SettingsGeneralTap()
    {
        HideAllCanvasesOnBlackbloard();
        settingGeneralCanvas.SetActive(true);
    }
    public void SettingsSoundTap()
    {
        HideAllCanvasesOnBlackbloard();
        settingSoundCanvas.SetActive(true);
    }
    public void SettingsAdvancedTap()
    {
        HideAllCanvasesOnBlackbloard();
        settingAdvancedCanvas.SetActive(true);
    }
    public void SettingsExitTap()
    {
        // Reverses BallTap and SettingsTap: the ball comes back, the camera returns to the menu
        // and only menuCanvas stays active. isInMenu turns true later in UserInput, once the
        // camera arrives.
        ShowBall();
        ShowBackButton();
        this.GetComponent<CameraPositionController>().CameraModeToMenu();
        HideAllCanvasesOnBlackbloard();
        menuCanvas.SetActive(true);
    }

    public void DisableChangeAngleButton()
    {
        // Treats the first Button under rightSide as the change-angle button; PlayMatch enables it
        // again.
        rightSide.GetComponentInChildren<Button>().interactable = false;
    }

    public void EnableChangeAngleButton()
    {
        rightSide.GetComponentInChildren<Button>().interactable = true;
    }

    public void CustomizeTap()
    {
        // Opens customization: menu input off, cups rebuilt, customize bar and dropdown shown,
        // camera moved and mode label set. QuitGame hides the dropdown again.
        HideBall();
        HideAllCanvasesOnBlackbloard();
        menuCanvas.SetActive(true);
        DailyQuest.Hide();
        //Restart three cup
        this.GetComponent<Cups>().MakeCups(10);

        bottomBarCustomize.GetComponent<MoveBackAndForth>().Show();
        this.GetComponent<CameraPositionController>().CameraModeToCustomize();
        this.GetComponent<CustomizeController>().ShowDropDown();
        this.GetComponent<UIController>().textCurrentMode.text = "CUSTOMIZATION";
    }
    public void ResetAll()
    {
        // Nothing is deleted unless the popup is confirmed. Then saved data is deleted, lootbox
        // values are reloaded, scene 0 is opened and PlayerPrefs are cleared, which also resets
        // "First Time".
        this.GetComponent<Popup>().OpenPopup("Resetting all data will make game restart. Continue?", () =>
        {
            Data.DeleteAllData();
            LootBoxManager.LoadValues();
            this.GetComponent<SceneController>().OpenScene(0);
            PlayerPrefs.DeleteAll();
        });
    }
    public void TrickGameTap()
    {
        HideAllCanvasesOnBlackbloard();
    }
    public void PauseTap()
    {
        // QuitGame runs only after the player confirms.
        this.GetComponent<Popup>().OpenPopup("Are you sure you want go back to menu?", QuitGame);
    }
    public void GetDailyCaps()
    {
        // On confirm, ShowViedeo starts a rewarded video and passes GetDailyReward as its
        // callback, which adds the 20 caps named in the popup.
        this.GetComponent<Popup>().OpenPopup("Watch an add and gain 20 Caps?", ShowViedeo);
    }

    public void ShowViedeo()
    {
        Ads.instance.ShowRewardedViedo(GetDailyReward);
    }

    public void GetDailyReward()
    {
        Currency.instance.AddCaps(20);
    }

    public void BackButtonPress()
    {
        // Escape and the on-screen back button share the QuitGame path.
        QuitGame();
    }

    public void HideBackButton()
    {
        backButton.GetComponent<MoveBackAndForth>().Show();
    }

    public void ShowBackButton()
    {
        backButton.GetComponent<MoveBackAndForth>().Hide();
    }


}
