/*
 * Static helpers for per-frame easing between transforms, clock and duration formatting, parsing
 * vectors from text, and loading scenes by build index.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Tools{
	


	public static Transform MoveSmoothlyTo(Transform startPos, Transform to, float speed)
	{
		// Each call covers speed times frame time of the remaining gap. For example, speed 4 at
		// 0.02 s closes 8% per frame, so the target is approached but never reached exactly.
		startPos.position = Vector3.Lerp(startPos.position, to.position, speed * Time.deltaTime);
		startPos.rotation  = Quaternion.Lerp(startPos.rotation, to.rotation, speed * Time.deltaTime);
		startPos.localScale = Vector3.Lerp (startPos.localScale, to.localScale, speed * Time.deltaTime);
		return startPos;
	}

	public static Vector3 MoveSmoothlyToVector(Vector3 startPos, Vector3 to, float speed)
	{
		// Unlike MoveSmoothlyTo, speed here is the raw interpolation fraction and is not scaled by
		// frame time.
		return Vector3.Lerp (startPos, to, speed);
	}

	public static string SecondsToTime(long seconds)
	{
		long hours = seconds / 3600;
		// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, formatted as 01:02:05.
		long minutes = seconds % 3600 / 60;
		return string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds % 60);
	}

	public static Vector3 StringToVector3(string sVector)
	{
		// Remove the parentheses
		if (sVector.StartsWith ("(") && sVector.EndsWith (")")) {
			sVector = sVector.Substring(1, sVector.Length-2);
		}
		
		// split the items
		string[] sArray = sVector.Split(',');
		
		// store as a Vector3
		return new Vector3(
			float.Parse(sArray[0]),
			float.Parse(sArray[1]),
			float.Parse(sArray[2]));
	}

	public static long TimeNowInSeconds()
	{
		// Ticks are 100 ns each, so dividing by TicksPerSecond gives whole seconds of local time.
		return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
	}

	public static float TimeSecondsToHours(int seconds)
	{
		return seconds / 3600f;
	}

	public static int TimeLeft(long endTime)
	{
		return (int)(endTime - Tools.TimeNowInSeconds());
	}

	public static void OpenScene(int id)
	{
		SceneManager.LoadScene (id);
	}

}
