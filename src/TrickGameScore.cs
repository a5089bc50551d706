/*
 * Tracks per-level objectives for a trick-shot mode. Scene settings choose which objectives apply,
 * static flags record how the current attempt is going, and CheckStarts turns them into a star
 * count plus a string of star and dash marks. Update detects new throws by comparing
 * Touch.throwCount with the last seen value and resets the per-throw hit and avoid flags. Retry
 * clears the shared static state between attempts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrickGameScore : MonoBehaviour {

	[Header("Info")]
	public int numberOfThrows;
	public int rewardCaps;
	public static int numberOfCups;
	
	[Header("Stars")]
	public GameObject objectToAvoid;
	public GameObject objectToHit;
	public int streak;
	public static bool isObjectAvoidSucces = true;
	public static bool isObjectHitSucces;
	public int throws;
	public static string order = string.Empty;
	public static int stars = 1;
	public static int reward;
	public static bool wasLastSucces;
	public static bool wasStreakSucces;
	static int lastThrowCount;
	public static int currentStreak;

	public static int succesThrowId = -1;
	public int minAngle = -1;
	public int maxAngle = -1;
	void OnEnable () {
		// Stars start at 1, so a level where no objective is met still earns one.
		stars = 1;
		reward = rewardCaps;
		TrickPopup.throwCount = numberOfThrows;
	}

	void Start () {
		if (objectToAvoid != null) {
			objectToAvoid.AddComponent<CollsioinDetection> ().Avoid ();
		}

		if (objectToHit != null) {
			objectToHit.AddComponent<CollsioinDetection> ().Hit ();
		}


	}
	
	void Update () {
		// Each new throw resets avoid to success and hit to failure, so collisions during that
		// throw must decide both again.
		if (Touch.throwCount > lastThrowCount) {
			TrickGame.currentThrows++;

			if(TrickGame.currentThrows>= 50){
				TrickGame.showAd = true;
			}

			isObjectAvoidSucces = true;
			isObjectHitSucces = false;
			lastThrowCount = Touch.throwCount;
		}
		
		if (streak != 0 && currentStreak >= streak) {
			wasStreakSucces = true;
		}
	}
	
	/// <summary>
	/// Each configured objective appends one mark, in the same order GetObjectiveTexts lists them.
	/// Unset objectives (null, 0 or -1) add no mark and no star.
	/// </summary>
	public void CheckStarts() {
		if (objectToAvoid != null) {
			if(isObjectAvoidSucces){
				stars++;
				order += "*";
			} else {
				order += "-";
			}
		}
		
		if (objectToHit != null) {
			if(isObjectHitSucces){
				stars++;
				order += "*";
			}else {
				order += "-";
			}
			
		}
		
		if (throws != 0) {
			// Touch.throwCount counts throws in this attempt. For example, with throws set to 3,
			// scoring on the third throw earns the star.
			if(Touch.throwCount <= throws) {
				stars++;
				order += "*";
			}else {
				order += "-";
			}
		}

		if (minAngle != -1) {
			if (Touch.angle > minAngle) {
				stars++;
				order += "*";
			} else {
				order += "-";
			}
		}

		if (maxAngle != -1) {
			if (Touch.angle < maxAngle) {
				stars++;
				order += "*";
			} else {
				order += "-";
			}
		}

		if (streak != 0) {
			// wasStreakSucces latches until Retry, so a streak reached earlier in the attempt still
			// counts after it breaks.
			if(currentStreak >= streak || wasStreakSucces){		
				stars++;
				order += "*";
			}else {
				order += "-";
			}
		}
	}
	
	public string[] GetObjectiveTexts() {
		List<string> texts = new List<string> ();
		if (objectToAvoid != null) {
			texts.Add("Don't hit " + objectToAvoid.name + " while scoring!");
			
		} 
		
		if (objectToHit != null) {
			texts.Add("Hit " + objectToHit.name + " while scoring!");
			
		} 
		
		if (throws != 0) {
			texts.Add("Score with " + throws + " throws or less");
		} 

		if (minAngle != -1) {
			texts.Add("Score with angle over " + minAngle + "!");
		}

		if (maxAngle != -1) {
			texts.Add("Score with angle below " + maxAngle + "!");
		}

		if (streak != 0) {
			texts.Add("Score " + streak + " cups in a row!");
		}
		
		return texts.ToArray ();

	}

	public static void Retry() {
		isObjectAvoidSucces = true;
		isObjectHitSucces = false;
		wasLastSucces = false;
		wasStreakSucces = false;
		currentStreak = 0;
		succesThrowId = -1;
		numberOfCups = 0;
		lastThrowCount = 0;
		stars = 1;
		order = string.Empty;
	}

}
