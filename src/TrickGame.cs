/*
 * Runs the trick-game mode: StartScene hides the previous scene's first child, shows the chosen
 * one's and saves its index, and Update eases the camera toward that child's own first child, or
 * toward ChangeAnglePosition while change-angle mode is on. Start keeps one instance and restores
 * the saved scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrickGame : MonoBehaviour{
	
	public static TrickGame instance;

	[System.Serializable]
	public class StarData {
		public int starCount;
	}

	public static StarData starData = new StarData();
	public static int currentThrows;
	public static bool showAd;
	
	public GameObject ChangeAnglePosition;
	public GameObject changeAngleArrow;
	public Text ChangeAngleText;
	
	public GameObject cam;
	public GameObject[] scenes;
	/// <summary>
	/// -1 means no scene is chosen; any other value indexes scenes, so it must stay below
	/// scenes.Length.
	/// </summary>
	private static int sceneId = -1;
	public Touch touch;
	public Menu menu;
	
	public static bool isTrickGame;
	private bool isChangeAngle = false;



	void Start(){

		//To avoid any multiple instance of this in the game
		if(instance != null){
			Destroy(this);
			return;
		}
		instance = this;
		
		// Defaults to -1 when the key was never saved, which skips both branches below.
		sceneId = PlayerPrefs.GetInt("scene_id", -1);
		
		if(sceneId > -1){
			scenes[sceneId].transform.GetChild(0).gameObject.SetActive(true);
		}

		// A reload by TrickUI.TryAgain resumes the level; the room's AI stays out of it.
		if(isTrickGame && sceneId > -1){
			AI.isAITurn = false;
			StartScene(sceneId);
		}
		
		changeAngleArrow.SetActive(false);
		ChangeAngleText.gameObject.SetActive(false);
	}

	void Update(){
		if(isTrickGame && sceneId > -1 && !isChangeAngle){
			// Each frame covers 7% of the remaining gap, so a 10-unit distance shrinks to 9.3,
			// then about 8.65; the speed depends on frame rate.
			cam.transform.position = Vector3.Lerp(cam.transform.position, scenes[sceneId].transform.GetChild(0).GetChild(0).position, 0.07f);
			
			cam.transform.rotation = Quaternion.Lerp(cam.transform.rotation, scenes[sceneId].transform.GetChild(0).GetChild(0).rotation, 0.07f);
			
			cam.transform.GetChild(0).localPosition = Vector3.Lerp(cam.transform.GetChild(0).localPosition, Vector3.zero, 0.07f);
			cam.transform.GetChild(0).localRotation = Quaternion.Lerp(cam.transform.GetChild(0).localRotation, Quaternion.identity, 0.07f);
		}
		
		if(isTrickGame && sceneId > -1 && isChangeAngle){
			// Only the camera's child moves here; toggling back lets the branch above ease it to
			// zero local offset again.
			cam.transform.GetChild(0).position = Vector3.Lerp(cam.transform.GetChild(0).position, ChangeAnglePosition.transform.position, 0.07f);
			cam.transform.GetChild(0).rotation = Quaternion.Lerp(cam.transform.GetChild(0).rotation, ChangeAnglePosition.transform.rotation, 0.07f);
		}
	}
	
	public void StartScene(int id){
		menu.ShowUI();
		menu.ShowBackButton();

		PlayerPrefs.SetInt("scene_id", id);

		// Runs before sceneId is overwritten, so it hides the old scene's child rather than the
		// new one's.
		if(sceneId > -1){
			scenes[sceneId].transform.GetChild(0).gameObject.SetActive(false);
		}

		Touch.isEnabled = true;
		Touch.throwCount = 0;

		DailyQuest.Hide();

		isTrickGame = true;

		sceneId = id;

		Touch.TouchModeToThrow();
		scenes[id].transform.GetChild(0).gameObject.SetActive(true);
		
		CameraPositionController.isEnabled = false;
	}
	
	public void ToggleChangeAngleMode(){
		isChangeAngle = !isChangeAngle;
		
		if(isChangeAngle){
			changeAngleArrow.SetActive(true);
			ChangeAngleText.gameObject.SetActive(true);
		}
		if(!isChangeAngle){
			changeAngleArrow.SetActive(false);
			ChangeAngleText.gameObject.SetActive(false);
		}
	}

	public static void ShowAd(){
		Ads.instance.ShowAd();
		showAd = false;
		currentThrows = 0;
	}
}
