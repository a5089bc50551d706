// Plays the Unity host's part: the build's two scenes, made in code as the editor's scene files
// would hold them. 0: the loading screen, 1: "Main Scene" (room, table, camera rig, boards and UI).
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static SceneKit;

public static class Scenes
{
    /// <summary>
    /// Register pairs these names with build indexes 0 and 1.
    /// </summary>
    public const string Loading = "Loading Screen", Main = "Main Scene";

    public static void Register()
    {
        // Game.Boot registers these builders and then loads index 0.
        UnityEngine.SceneManagement.SceneManager.AddToBuild(0, Loading, BuildLoading);
        UnityEngine.SceneManagement.SceneManager.AddToBuild(1, Main, BuildMain);
    }

    static void BuildLoading()
    {
        var root = Obj("LoadingScreen");
        var l = Add<LoadingScreenManager>(root);
        l.progressBar = Img(root, "progress_bar", "bar");
        l.progressBarOverlay = Img(root, "progress_overlay", "bar_fill");
        // The overlay starts empty; Game prints the loading progress from the percentage and
        // loading texts below.
        l.progressBarOverlay.fillAmount = 0;
        l.precentage = Label(root, "text_percentage", "0%");
        l.loading_text = Label(root, "text_loading", "");
        l.loadingTexts = new[] { "Racking the cups", "Chilling the drinks", "Wiping the table" };
    }

    static void BuildMain()
    {
        // Game.Visible checks this set, so it is cleared at the start of each build of the main
        // scene.
        worldCanvases.Clear();

        // Prefabs, under an inactive root so they get no messages.
        var prefabs = Obj("Prefabs", null, 0, -50, 0);
        // The prefab root also sits 50 units below the room, out of the camera's way.
        prefabs.SetActive(false);
        // Player's ball: a 800 px swipe lands on the table, 1000-1150 px reach the cups' rows.
        var ballPrefab = BallPrefab("Ball", prefabs, 0.004f, 0.5f);
        // AI's ball: AI.cs force bands (0.9-1.14 over one 0.02 s step) land on the near cups.
        var aiBallPrefab = BallPrefab("AIBall", prefabs, 0.004f, 1f);
        var cupPrefab = Cup("cup", prefabs);
        var arrowPrefab = Obj("Arrow", prefabs);
        Add<MeshRenderer>(arrowPrefab);
        var handPrefab = Obj("Hand", prefabs);
        var briefcase = Obj("Briefcase", prefabs);
        Add<Briefcase>(briefcase);
        Add<LootboxShake>(briefcase);
        Add<Animator>(briefcase);
        Add<AudioSource>(briefcase);
        Add<MeshRenderer>(briefcase);
        Box(briefcase, 0.25f, 0.2f, 0.1f, 0.1f);
        Obj("item_place", briefcase, 0, 0.35f, 0);
        // Loot box item previews: active templates out of sight, since OpenLootbox sets their look
        // through GetComponentInChildren, which skips objects under the inactive prefab root.
        var itemTemplates = Obj("LootboxItems", null, 0, -60, 0);
        // Each item preview gets a "model" child holding its MeshRenderer.
        GameObject Item(string n) { var g = Obj(n, itemTemplates); Add<MeshRenderer>(Obj("model", g)); return g; }
        var addMoney = Obj("AddedMoney", prefabs);
        Add<Text>(addMoney);
        Add<Animation>(addMoney);
        var player = Obj("NetworkPlayer", prefabs);
        // The network player's ball is the same prefab the local player throws.
        Add<OnlineGameManager>(player).Ball = ballPrefab;

        // Room.
        var floor = Obj("floor", null, 0, -0.75f, 0);
        Add<MeshRenderer>(floor);
        var walls = Obj("walls", null, 0, 1, 3);
        Add<MeshRenderer>(walls);
        var table = Solid("table", null, 0, 0, 0, 1.2f, 0.1f, 2.8f, -0.05f);
        // The player's cups sit at the near end (z below 0), the opponent's at the far end.
        var ownCups = Obj("cups_own", null, 0, 0, -0.9f);
        var opponentCups = Obj("cups_opponent", null, 0, 0, 0.9f);
        var chalkboard = Obj("Chalkboard", null, -1.3f, 1.3f, 1.8f);
        Box(chalkboard, 1f, 0.7f, 0.05f);
        var door = Obj("door", null, 1f, 1f, 2.6f);
        Box(door, 0.8f, 2f, 0.05f);
        var roomBall = Obj("ball", null, 0.3f, 0.05f, -0.6f);
        Add<SphereCollider>(roomBall).radius = 0.05f;
        Add<MeshRenderer>(roomBall);
        // The room ball's end point lies 3 units below it; Game.Visible does not treat
        // MenuBallMovement as a sliding panel.
        Add<MenuBallMovement>(roomBall).endPoint = Obj("ball_away", null, 0.3f, -3f, -0.6f);
        // The three slots line up in x with the lootbox1 to lootbox3 camera anchors.
        var slots = new[] { Obj("lootbox_slot1", null, -0.35f, 0.5f, 2.2f), Obj("lootbox_slot2", null, 0, 0.5f, 2.2f), Obj("lootbox_slot3", null, 0.35f, 0.5f, 2.2f) };
        var aiThrow = Obj("ai_throw_position", null, 0, 0.5f, 0.8f);
        var organizeTable = Obj("organize_table", null, 2.5f, 0, 0);
        var cupStart = Obj("organize_cups", organizeTable, 0, 0, 0.3f);
        // Game prints the children of organize_cups as cup positions in the organize view; the
        // organize anchor above looks straight down.
        var cupStartOwn = Obj("organize_cups_own", organizeTable, 0, 0, -0.3f);

        // Camera anchors.
        var anchors = Obj("camera_positions");
        // Anchors are children of camera_positions, which Game.ShowWorld matches against the
        // camera to name the view.
        GameObject A(string n, float x, float y, float z, float pitch, float yaw = 0) => Obj(n, anchors, x, y, z, pitch, yaw);
        var menuPos = A("menu", 0, 1.2f, -2.8f, 12);
        var settingsPos = A("settings", -1.3f, 1.3f, 0.9f, 0);
        var customizePos = A("customize", 0, 1.2f, -2f, 30);
        var throwPos = A("throw", 0, 0.75f, -1.8f, 20);
        // The defence view is turned 37° in yaw and pitched more steeply than the throw view.
        var defencePos = A("defence", 0.9f, 0.9f, -1.2f, 31, -37);
        var anglePos = A("change_angle", -1f, 0.7f, -1.3f, 0, 90);
        var angleBallPos = A("change_angle_ball", 0, 0.7f, -1.3f, 0);
        var organizePos = A("organize", 2.5f, 0.96f, 0.4f, 90);
        var box1Pos = A("lootbox1", -0.35f, 0.9f, 1.4f, 20);
        var box2Pos = A("lootbox2", 0, 0.9f, 1.4f, 20);
        var box3Pos = A("lootbox3", 0.35f, 0.9f, 1.4f, 20);
        // Game.ShowWorld leaves out ball_customization and names ending in "_ball" when naming the
        // view.
        var ballCustomizePos = A("ball_customization", 0, 0.45f, -1.2f, 0);
        var angleCanvas = WorldCanvas("angle_canvas", null, 0, 0.85f, -1.3f, 90);
        var angleText = Label(angleCanvas, "text_angle", "0°");

        // Singletons, before the rig: their Awake/Start run first (creation order).
        var heartBeat = Obj("HearthBeat");
        Add<AudioSource>(heartBeat);
        // The object name is spelled as the component's name is.
        Add<HearthBeat>(heartBeat).beats = new[] { Clip("beat") };
        Add<ComboChecker>(Obj("ComboChecker"));
        Add<Ads>(Obj("Ads"));
        Add<Debugger>(Obj("Debugger"));
        Add<MusicController>(Obj("MusicController"));
        var network = Add<NetworkManager>(Obj("NetworkManager"));
        network.playerPrefab = player;
        var tutorialHolder = Obj("TutorialController");

        var caps = Obj("Currency");
        var currency = Add<Currency>(caps);
        currency.money = Add<AudioSource>(caps);
        currency.textCaps = Label(caps, "text_caps", "");
        currency.canvas = caps;
        currency.addMoney = addMoney;
        // Game's click command presses this button by name.
        var freeCaps = Btn(caps, "button_free_caps", "+20 CAPS");

        // Screen UI: panels slid in and out by MoveBackAndForth, popups switched on and off.
        var ui = Obj("Canvas", null, 0, 50, 0);
        var topBar = Panel("top_bar", ui);
        var textThrows = Label(topBar, "text_throws", "");
        Label(topBar, "text_player_name", "");
        var textMode = Label(topBar, "text_mode", "MENU");
        var pause = Btn(topBar, "button_pause", "||");
        var leftSide = Panel("left_side", ui);
        var menuButton = Btn(leftSide, "button_menu", "=");
        var dropdownPanel = Panel("dropdown", ui);
        var quit = Btn(dropdownPanel, "button_quit", "QUIT");
        var dropdownArrow = Panel("dropdown_arrow", ui);
        var rightSide = Panel("right_side", ui);
        var angleButton = Btn(rightSide, "button_angle", "ANGLE");
        var organizeButton = Btn(rightSide, "button_organize", "ORGANIZE");
        var corners = Obj("corners", ui);
        var back = SlidingBtn(ui, "button_back", "<");
        var open = SlidingBtn(ui, "button_open", "OPEN");

        var bottomBar = Panel("bottom_bar", ui);
        var infoBar = Obj("info_bar", bottomBar);
        Label(infoBar, "title", "");
        Label(infoBar, "rarity", "");
        Label(infoBar, "cost", "");
        // Both bottom_bar and item_info hold an "info_bar/Button", so a click needs a longer path
        // to tell them apart.
        var buy = Btn(infoBar, "Button", "Buy");
        var lockedIcon = Img(bottomBar, "locked_icon", "lock");
        // The lock icon starts off.
        lockedIcon.gameObject.SetActive(false);
        var dropdownCustomize = Panel("dropdown_customize", ui);
        var dropdown = Add<Dropdown>(dropdownCustomize);
        var leftButton = SlidingBtn(ui, "button_left", "<");
        var rightButton = SlidingBtn(ui, "button_right", ">");

        // Level select during a trick game: side panels that TrickUI slides in.
        var levelsLeft = Panel("levels_left", ui);
        Label(levelsLeft, "text_title", "TRICK SHOTS");
        var levelsRight = Panel("levels_right", ui);

        var record = Panel("record", ui);
        var textRecord = Label(record, "text_record", "");
        var notification = Panel("notification", ui);
        var note = Add<NotificationText>(notification);
        note.textHeader = Label(notification, "text_header", "");
        note.textNotification = Label(notification, "text_notification", "");
        var quest = Panel("daily_quest", ui);
        var questContent = Obj("content", quest);
        var dailyQuest = Add<DailyQuest>(quest);
        dailyQuest.headerText = Label(questContent, "text_title", "");
        Label(questContent, "text_activity", "");
        Label(questContent, "text_bottom", "");
        var boxesBoard = Obj("lootboxes", quest);
        GameObject BoxSlot(string n) { var s = Obj(n, boxesBoard); Img(s, "icon"); Label(s, "text_bottom", ""); return s; }
        var boxSlots = new[] { BoxSlot("slot1"), BoxSlot("slot2"), BoxSlot("slot3") };

        var itemInfo = Panel("item_info", ui);
        var itemBar = Obj("info_bar", itemInfo);
        Label(itemBar, "title", "");
        Label(itemBar, "rarity", "");
        Label(itemBar, "cost", "");
        Btn(itemBar, "Button", "SELECT");

        var winScreen = Obj("win_screen", ui);
        Label(winScreen, "text_winning", "");
        winScreen.SetActive(false);
        var confetti = Add<ParticleSystem>(Obj("confetti", winScreen));

        // The window and its inner box are both named "popup": Named("popup") matches both, while
        // "popup/popup" matches only the box.
        var popupWindow = Obj("popup", ui);
        var popupBox = Obj("popup", popupWindow);
        Label(popupBox, "text_prompt", "");
        Btn(popupBox, "button_yes", "YES");
        Btn(popupBox, "button_no", "NO");
        Btn(popupBox, "button_ok", "OK");

        var tutorial = Obj("tutorial", ui);
        // TutorialController gets this Animator as its popup (below).
        var tutorialAnimator = Add<Animator>(tutorial);
        Label(tutorial, "text_tutorial", "Swipe up to throw the ball into the cups!");
        // Its "Hide" clip ends with the popup switched off.
        Btn(tutorial, "button_tutorial_ok", "OK", () => TutorialController.instance.HidePopup(), () => tutorial.SetActive(false));
        Add<TutorialController>(tutorialHolder).popup = tutorialAnimator;

        var popupTextHolder = Obj("popup_text_animator", ui);
        Add<Animator>(popupTextHolder);
        // Game.Visible reads the "Show" state of the Animator on this holder for the popup text.
        var popupText = Obj("popup_text", popupTextHolder);
        Add<Text>(popupText);
        Add<PopupText>(popupText);

        var outOfThrows = Obj("trick_out_of_throws", ui);
        Label(outOfThrows, "text_title", "OUT OF THROWS!");
        // Both trick popups use the same button names, so a click picks whichever popup is
        // visible.
        var retry1 = Btn(outOfThrows, "button_try_again", "TRY AGAIN");
        var select1 = Btn(outOfThrows, "button_level_select", "LEVELS");
        // Both trick popups start switched off.
        outOfThrows.SetActive(false);
        var trickScore = Obj("trick_score", ui);
        Label(trickScore, "text_title", "LEVEL COMPLETE!");
        Label(trickScore, "text_objectives", "");
        var stars = Obj("stars", trickScore);
        Img(stars, "star1"); Img(stars, "star2"); Img(stars, "star3");
        var textReward = Label(trickScore, "text_reward", "");
        var retry2 = Btn(trickScore, "button_try_again", "TRY AGAIN");
        var select2 = Btn(trickScore, "button_level_select", "LEVELS");
        trickScore.SetActive(false);

        // Boards on the chalkboard (a world-space canvas).
        var boards = WorldCanvas("boards", chalkboard, 0, 0, -0.03f);
        // Each board gets a "title" label, which Game.Show prints when the board is visible.
        GameObject Board(string n, string title) { var b = Obj(n, boards); Label(b, "title", title); return b; }
        var bMenu = Board("board_menu", "MENU");
        var bMain = Board("board_main", "MAIN MENU");
        var bPlay = Board("board_play", "PLAY");
        var bAI = Board("board_ai_rules", "AI MATCH");
        var bLocal = Board("board_local_rules", "LOCAL MATCH");
        // Menu.PlayTraining shows it with the camera at the throw view: it stands over the table.
        var bPractice = Obj("board_practice_rules", WorldCanvas("practice_canvas", null, 0, 0.9f, 1f));
        Label(bPractice, "title", "PRACTICE");
        var bOnline = Board("board_online", "ONLINE");
        var bCreate = Board("board_online_create", "CREATE MATCH");
        var bList = Board("board_online_list", "FIND MATCH");
        var bWait = Board("board_online_wait", "WAITING FOR OPPONENT...");
        var bSettings = Board("board_settings", "SETTINGS");
        var bGeneral = Board("board_settings_general", "GENERAL");
        var bSound = Board("board_settings_sound", "SOUND");
        var bAdvanced = Board("board_settings_advanced", "ADVANCED");
        var bCredits = Board("board_credits", "CREDITS");
        Label(bCredits, "text_credits", "Made with Unity");
        // Trick level select: always on, behind the other boards (shown when Menu hides them all).
        var bLevels = Board("board_levels", "TRICK SHOTS");

        // The trick levels (TrickGame.scenes), on one table: child 0 is the level root, off until
        // started, and its child 0 is where the camera goes.
        var trickScene = Obj("trick_scene1", null, -5, 0, 0);
        var level = Obj("level", trickScene);
        // This camera_anchor is child 0 of the level, as the comment above requires; TrickCamera
        // also gets it as trhow_position.
        Obj("camera_anchor", level, 0, 0.75f, -1.8f, 20);
        Solid("trick_table", trickScene, 0, 0, 0, 1.2f, 0.1f, 2.6f, -0.05f);
        Cup("opponent_cup", level, 0, 0, 0.9f);
        // The vase is the first level's objectToAvoid.
        var vase = Solid("Vase", level, 0, 0, 0.35f, 0.08f, 0.25f, 0.08f, 0.125f);
        var trickScene2 = Obj("trick_scene2", null, -5, 0, 0);
        var level2 = Obj("level", trickScene2);
        Obj("camera_anchor", level2, 0, 0.75f, -1.5f, 20);
        Cup("opponent_cup", level2, 0, 0, 1.2f);
        // The second level has 3 throws, a 80-cap reward and a streak of 2.
        var score2 = Add<TrickGameScore>(level2);
        score2.numberOfThrows = 3;
        score2.rewardCaps = 80;
        score2.streak = 2;
        level2.SetActive(false);
        // The throws-left HUD and its buttons belong to the first trick scene only.
        var trickHud = WorldCanvas("trick_hud", trickScene, 0, 0.6f, -1.2f);
        Label(trickHud, "text_title", "THROWS LEFT");
        var textThrowsLeft = Label(trickHud, "text_throws_left", "");
        var home = Btn(trickHud, "button_home", "HOME");
        var trickAngle = Btn(trickHud, "button_trick_angle", "ANGLE");
        var swipeLock = Btn(trickHud, "button_swipe_lock", "SWIPE LOCK");
        var score = Add<TrickGameScore>(level);
        score.numberOfThrows = 5;
        score.rewardCaps = 50;
        score.objectToAvoid = vase;
        score.throws = 2;
        // Each level is switched off only after its score is set up.
        level.SetActive(false);
        // Game.ShowWorld counts trick_change_angle as an anchor when naming the view.
        var trickAnglePos = Obj("trick_change_angle", trickScene, -1f, 0.7f, -1.3f, 20, 90);
        var trickArrow = Obj("trick_angle_arrow", trickScene, 0, 0.7f, -1.3f);
        Add<MeshRenderer>(trickArrow);

        // The AI player.
        var ai = Add<AI>(Obj("AI"));
        ai.Ball = aiBallPrefab;
        // The AI throws its own ball prefab from a point above the far end of the table.
        ai.AIBallThrowPosition = aiThrow;

        // The camera rig: the controllers sit on it, the main camera is its child 0 at its origin.
        var rig = Obj("CameraRig", null, 0, 1.2f, -2.8f, 12);
        var camObj = Obj("Main Camera", rig);
        // Camera.main finds the camera by this tag; Game uses it for views, rays and screen
        // positions.
        camObj.tag = "MainCamera";
        var cam = Add<Camera>(camObj);
        // Game.ShowWorld reads the music clip from the first of these AudioSources.
        Add<AudioSource>(camObj); Add<AudioSource>(camObj); Add<AudioSource>(camObj);
        var drunk = new Material("drunk");   // the image effect's material, set by DrunkEffect
        // DrunkEffect gets this same material (below), and Game reads its "_Drunkness" value.
        Add<DrunkImageRender>(camObj).material = drunk;
        var camAnimator = Add<Animator>(camObj);

        var menu = Add<Menu>(rig);
        menu.playCanvas = bPlay; menu.settingCanvas = bSettings; menu.settingGeneralCanvas = bGeneral;
        menu.settingSoundCanvas = bSound; menu.settingAdvancedCanvas = bAdvanced; menu.rulesAIMatch = bAI;
        menu.onlineCanvas = bOnline; menu.onlineCreateMatchCanvas = bCreate; menu.rulesPracticeCanvas = bPractice;
        menu.menuCanvas = bMenu; menu.rulesLocalMatch = bLocal; menu.onlineListMatchesCanvas = bList;
        menu.onlineWaitOpponentCanvas = bWait; menu.credtisCanvas = bCredits; menu.popup = popupWindow;
        menu.mainMenuCanvas = bMain; menu.backButton = back.gameObject;
        menu.ball = roomBall; menu.rightSide = rightSide; menu.topBar = topBar; menu.leftSide = leftSide;
        menu.openButton = open.gameObject; menu.bottomBarCustomize = bottomBar; menu.cam = cam;

        var cpc = Add<CameraPositionController>(rig);
        cpc.changeAnglePosition = anglePos; cpc.throwPosition = throwPos; cpc.defencePosition = defencePos;
        cpc.organizeCupsPosition = organizePos; cpc.anglemodeBallPosition = angleBallPos; cpc.menuPosition = menuPos;
        cpc.settingsPosition = settingsPos; cpc.customizePosition = customizePos;
        // The fourth loot box position reuses the first slot's anchor.
        cpc.lootbox1Position = box1Pos; cpc.lootbox2Position = box2Pos; cpc.lootbox3Position = box3Pos; cpc.lootbox4Position = box1Pos;
        // The angle label is passed both as a Text and as its GameObject.
        cpc.corners = corners; cpc.angleText = angleText; cpc.angle_txt = angleText.gameObject; cpc.anim = camAnimator;

        var cups = Add<Cups>(rig);
        // A single cup prefab serves both the player's and the opponent's cup positions.
        cups.cup = cupPrefab; cups.cupPositionOwn = ownCups; cups.cupPositionOpponent = opponentCups; cups.BouncePopupColor = Color.red;
        var aiMatch = Add<AIMatch>(rig);
        aiMatch.canvas = bAI; aiMatch.topBar = topBar;
        var localMatch = Add<LocalMatch>(rig);
        localMatch.topBar = topBar;
        var practice = Add<Practice>(rig);
        practice.record = record;
        Add<OnlineGame>(rig).topBar = topBar;

        var customize = Add<CustomizeController>(rig);
        customize.pongBlack = new Material("pong_black");
        customize.dropdown = dropdown; customize.table = table; customize.ball = ballPrefab;
        customize.walls = walls; customize.floor = floor; customize.cup = cupPrefab;
        customize.lockedIcon = lockedIcon.gameObject; customize.ballCustomizationPosition = ballCustomizePos;
        customize.dropDownObject = dropdownCustomize; customize.bottomBar = bottomBar;
        customize.buttonLeft = leftButton.gameObject; customize.buttonRight = rightButton.gameObject; customize.cam = cam;
        // Six names, one for each kind of item the customize view cycles through.
        customize.objectNames = new[] { "TABLE", "BALL", "FLOOR", "WALL", "CUPS", "MUSIC" };

        var dropdownMenu = Add<DropdownMenu>(rig);
        dropdownMenu.dropDown = dropdownPanel; dropdownMenu.dropDownButton = dropdownArrow;
        var popup = Add<Popup>(rig);
        popup.popup = popupWindow;
        Add<DrunkEffect>(rig).material = drunk;
        Add<Animator>(rig);
        var win = Add<WinAnimationController>(rig);
        win.winnerCanvas = winScreen; win.confetti = confetti; win.victoryClip = Clip("victory", 3);
        Add<VolumeController>(rig);
        var uic = Add<UIController>(rig);
        uic.textThrows = textThrows; uic.textCurrentMode = textMode;

        var touch = Add<Touch>(rig);
        touch.Ball = ballPrefab; touch.Arrow = arrowPrefab; touch.cam = cam; touch.Hand = handPrefab;
        touch.angleText = angleText; touch.angleChangeBallPosition = angleBallPos;

        var lootBox = Add<LootBox>(rig);
        lootBox.briefcase = briefcase; lootBox.slots = slots;
        var lootboxMenu = Add<LootboxMenu>(rig);
        lootboxMenu.lootbox1 = boxSlots[0]; lootboxMenu.lootbox2 = boxSlots[1]; lootboxMenu.lootbox3 = boxSlots[2];
        // One sprite for each loot box rarity: common, rare and epic.
        lootboxMenu.sprites = new[] { new Sprite("box_common"), new Sprite("box_rare"), new Sprite("box_epic") };
        var openLootbox = Add<OpenLootbox>(rig);
        openLootbox.wallLootboxItem = Item("WallItem"); openLootbox.floorLootboxItem = Item("FloorItem");
        openLootbox.ballLootboxItem = Item("BallItem"); openLootbox.tableLootboxItem = Item("TableItem");
        openLootbox.musicLootboxItem = Item("MusicItem"); openLootbox.cupLootboxItem = Item("CupItem");
        openLootbox.commonClip = Clip("common"); openLootbox.rareClip = Clip("rare");
        openLootbox.epicClip = Clip("epic"); openLootbox.legeClip = Clip("legendary");
        openLootbox.itemInfo = itemInfo;

        var trickGame = Add<TrickGame>(rig);
        trickGame.ChangeAnglePosition = trickAnglePos; trickGame.changeAngleArrow = trickArrow;
        // The order of scenes sets the ids StartScene takes: 0 is trick_scene1 and 1 is
        // trick_scene2.
        trickGame.ChangeAngleText = angleText; trickGame.cam = rig; trickGame.scenes = new[] { trickScene, trickScene2 };
        trickGame.touch = touch; trickGame.menu = menu;
        var trickUI = Add<TrickUI>(rig);
        trickUI.throws = textThrowsLeft.gameObject; trickUI.UILeft = levelsLeft; trickUI.UIRight = levelsRight; trickUI.reward = textReward;
        Add<TrickPopup>(rig).popupWindow = outOfThrows;
        Add<TrickScorePopup>(rig).popupWindow = trickScore;
        var starsScript = Add<TricGameStars>(rig);
        starsScript.stars = stars; starsScript.glowStar = new Sprite("glow_star"); starsScript.noStar = new Sprite("no_star");
        // Left off: its Update would pull the rig against TrickGame's and CameraPositionController's moves.
        var trickCamera = Add<TrickCamera>(rig);
        trickCamera.camera_angle_position = trickAnglePos; trickCamera.trhow_position = level.transform.GetChild(0).gameObject;
        trickCamera.enabled = false;
        Add<CameraMovement>(rig);
        Add<TouchControl>(rig);
        var matchController = Add<MatchController>(rig);
        matchController.textRecord = textRecord;
        Add<SceneController>(rig).isSingleplayer = true;
        Add<LocalMatchController>(rig);
        var cupController = Add<CupController>(rig);
        // Cup and BlueCup are the same prefab.
        cupController.Cup = cupPrefab; cupController.BlueCup = cupPrefab;
        cupController.startPosition = cupStart; cupController.startPositionOwn = cupStartOwn;

        var audioSettings = Add<AudioSettings>(rig);

        // UI events, as the inspector wires them.
        freeCaps.onClick.AddPersistentListener(menu.GetDailyCaps);
        pause.onClick.AddPersistentListener(menu.PauseTap);
        menuButton.onClick.AddPersistentListener(dropdownMenu.ToggleDropdown);
        quit.onClick.AddPersistentListener(menu.PauseTap);
        angleButton.onClick.AddPersistentListener(cpc.ToggleChangeAngleMode);
        // The angle button drives both the camera controller and touch input.
        angleButton.onClick.AddPersistentListener(touch.ToggleChangeAngleMode);
        organizeButton.onClick.AddPersistentListener(cpc.ToggleOrganizeCupMode);
        // The organize button moves the camera and switches cup organizing together.
        organizeButton.onClick.AddPersistentListener(cupController.ChangeOrganizeMode);
        back.onClick.AddPersistentListener(menu.BackButtonPress);
        open.onClick.AddPersistentListener(lootBox.OpenButtonTap);
        buy.onClick.AddPersistentListener(customize.ShowPopup);
        leftButton.onClick.AddPersistentListener(customize.DownClick);
        rightButton.onClick.AddPersistentListener(customize.UpClick);
        // The daily-quest slots get Buttons here, so Game's click can press slot1 to slot3 by
        // name.
        boxSlots[0].AddComponent<Button>().onClick.AddPersistentListener(lootboxMenu.Lootbox1Tap);
        boxSlots[1].AddComponent<Button>().onClick.AddPersistentListener(lootboxMenu.Lootbox2Tap);
        boxSlots[2].AddComponent<Button>().onClick.AddPersistentListener(lootboxMenu.Lootbox3Tap);
        foreach (var b in new[] { retry1, retry2 }) b.onClick.AddPersistentListener(trickUI.TryAgainButton);
        foreach (var b in new[] { select1, select2 }) b.onClick.AddPersistentListener(trickUI.LevelSelectButtonPressed);
        home.onClick.AddPersistentListener(trickUI.HomeButtonPress);
        trickAngle.onClick.AddPersistentListener(trickCamera.ToggleChangeAngle);
        trickAngle.onClick.AddPersistentListener(trickGame.ToggleChangeAngleMode);
        swipeLock.onClick.AddPersistentListener(trickCamera.ToggleSwipeLock);

        // The main board's buttons are made here with their handlers; Game's click finds them by
        // name.
        Btn(bMain, "button_play", "PLAY", menu.PlayPrevious);
        Btn(bMain, "button_settings", "SETTINGS", menu.SettingsPrevius);
        Btn(bMain, "button_trick", "TRICK SHOTS", menu.TrickGameTap);
        Btn(bMain, "button_credits", "CREDITS", menu.CreditsTap);
        Btn(bMain, "button_exit", "EXIT", menu.SettingsExitTap);
        Btn(bPlay, "button_ai", "AI MATCH", menu.RulesAIMatchTap);
        Btn(bPlay, "button_local", "LOCAL MATCH", menu.RulesLocalMatchTap);
        Btn(bPlay, "button_practice", "PRACTICE", menu.PlayTraining);
        Btn(bPlay, "button_online", "ONLINE", menu.OnlineTap);
        Btn(bPlay, "button_previous", "BACK", menu.BackToSetings);
        Sldr(bAI, "slider_cups", "CUPS", 0, aiMatch.OnCupsValuesChange);
        Sldr(bAI, "slider_throws", "THROWS", 0, aiMatch.OnThrowsValueChange);
        Sldr(bAI, "slider_difficulty", "DIFFICULTY", 0, aiMatch.OnDifficultyValueChange);
        // The bounce slider starts at the AI rules' current bounceThrow value instead of 0.
        Sldr(bAI, "slider_bounce", "BOUNCE", AIMatch.Rules.bounceThrow, aiMatch.OnBounceThrowsValueChange);
        Btn(bAI, "button_play_ai", "PLAY", aiMatch.StartAIMatch);
        Btn(bAI, "button_previous", "BACK", menu.PlayPrevious);
        var settings = Add<LocalMatchSettings>(bLocal);
        settings.name1 = Field(bLocal, "input_player1", settings.OnInput1Edit);
        settings.name2 = Field(bLocal, "input_player2", settings.OnInput2Edit);
        settings.sliderNumberOfThrows = Sldr(bLocal, "slider_local_throws", "THROWS", 2, settings.OnNumberOfThrowsValueVhange);
        // The value label is found by its path under the slider, "header/value".
        settings.textNumberOfThrows = settings.sliderNumberOfThrows.transform.Find("header/value").GetComponent<Text>();
        // The cups slider holds the row count minus one (2: 6 cups), as the AI board's does.
        settings.sliderNumberOfCups = Sldr(bLocal, "slider_local_cups", "CUPS", 2, settings.OnNumberOfCupsValueChange);
        settings.textNumberOfCups = settings.sliderNumberOfCups.transform.Find("header/value").GetComponent<Text>();
        // The cups label starts with the current rules value, not the slider's.
        settings.textNumberOfCups.text = LocalMatch.Rules.cups.ToString();
        Btn(bLocal, "button_play_local", "PLAY", localMatch.PlayButtonTap);
        Btn(bLocal, "button_previous", "BACK", menu.PlayPrevious);
        Btn(bPractice, "button_play_practice", "PLAY", practice.PlayButtonTap);
        Btn(bPractice, "button_previous", "BACK", menu.BackButtonPress);
        Btn(bOnline, "button_create_match", "CREATE MATCH", menu.OnlineCreteMatchTap);
        Btn(bOnline, "button_find_match", "FIND MATCH", menu.OnlineListMatchesTap);
        Btn(bOnline, "button_previous", "BACK", menu.PlayPrevious);
        // CREATE runs two handlers: it starts hosting and moves to the wait board.
        Btn(bCreate, "button_create", "CREATE", network.StartHost, menu.OnlineWaitOpponentTap);
        Btn(bCreate, "button_previous", "BACK", menu.OnlineTap);
        Btn(bList, "button_join", "JOIN", network.StartClient);
        Btn(bList, "button_previous", "BACK", menu.OnlineTap);
        // CANCEL stops the host and goes back to the online board.
        Btn(bWait, "button_cancel", "CANCEL", network.StopHost, menu.OnlineTap);
        Btn(bSettings, "button_general", "GENERAL", menu.SettingsGeneralTap);
        Btn(bSettings, "button_sound", "SOUND", menu.SettingsSoundTap);
        Btn(bSettings, "button_advanced", "ADVANCED", menu.SettingsAdvancedTap);
        Btn(bSettings, "button_previous", "BACK", menu.BackToSetings);
        Btn(bGeneral, "button_previous", "BACK", menu.SettingsPreviousTap);
        audioSettings.sliderMusicVolume = Sldr(bSound, "slider_music", "MUSIC", 0, audioSettings.OnMusicSliderValueChange);
        audioSettings.sliderEffectVolume = Sldr(bSound, "slider_effects", "EFFECTS", 0, audioSettings.OnEffectSliderValueChanged);
        audioSettings.sliderBackgroundVolume = Sldr(bSound, "slider_background", "BACKGROUND", 0, audioSettings.OnBackgroundSliderValueChange);
        Btn(bSound, "button_previous", "BACK", menu.SettingsPreviousTap);
        Btn(bAdvanced, "button_reset_all", "RESET ALL DATA", menu.ResetAll);
        Btn(bAdvanced, "button_previous", "BACK", menu.SettingsPreviousTap);
        Btn(bCredits, "button_previous", "BACK", menu.BackToSetings);
        // Each level's button on the level select and on the side panel, which it slides out.
        foreach (int id in new[] { 0, 1 })
        {
            Btn(bLevels, "button_level" + (id + 1), "LEVEL " + (id + 1), () => trickGame.StartScene(id));
            // The side-panel button also hides both side panels after starting its level.
            Btn(levelsRight, "button_level" + (id + 1), "LEVEL " + (id + 1), () => trickGame.StartScene(id),
                levelsLeft.GetComponent<MoveBackAndForth>().Hide, levelsRight.GetComponent<MoveBackAndForth>().Hide);
        }
        // BACK from the level select goes through the same handler the settings and credits BACK
        // buttons use.
        Btn(bLevels, "button_previous", "BACK", menu.BackToSetings);
    }
}
