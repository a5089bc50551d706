using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Tools{
	


	/// <summary>
	/// Moves the passed transform itself by a fraction of speed * deltaTime each call. This eases
	/// toward the target without ever landing exactly on it, and Lerp clamps fractions above 1.
	/// </summary>
	public static Transform MoveSmoothlyTo(Transform startPos, Transform to, float speed)
	{
		Transform t = startPos;
		t.transform.position = Vector3.Lerp(startPos.transform.position, to.transform.position, speed * Time.deltaTime);
		t.transform.rotation  = Quaternion.Lerp(startPos.transform.rotation, to.transform.rotation, speed * Time.deltaTime);
		t.transform.localScale = Vector3.Lerp (startPos.transform.localScale, to.transform.localScale, speed * Time.deltaTime);
		return t;
	}

	public static Vector3 MoveSmoothlyToVector(Vector3 startPos, Vector3 to, float speed)
	{
		Vector3 t = startPos;
		// Here speed is the lerp fraction itself and is not scaled by frame time.
		t = Vector3.Lerp (startPos, to, speed);
		return t;
	}

	public static string SecondsToTime(long seconds)
	{
		string time = string.Empty;
		long total = seconds;
		// Example: 3725 seconds gives hours 1, minutes 2 and seconds 5, shown as "01:02:05".
		long hours = total / 3600;
		long minutes = total % 3600 / 60;
		long seconds_dbg = total % 60;
		time = string.Format ("{0:00}:{1:00}:{2:00}", hours, minutes, seconds_dbg);
		return time;
	}

	public static Vector3 StringToVector3(string sVector)
	{
		// Remove the parentheses
		if (sVector.StartsWith ("(") && sVector.EndsWith (")")) {
			// Expects three comma-separated numbers, such as "(1, 2, 3)". Fewer parts or
			// non-numeric text throws.
			sVector = sVector.Substring(1, sVector.Length-2);
		}
		
		// split the items
		string[] sArray = sVector.Split(',');
		
		// store as a Vector3
		Vector3 result = new Vector3(
			float.Parse(sArray[0]),
			float.Parse(sArray[1]),
			float.Parse(sArray[2]));
		
		return result;
	}

	public static long TimeNowInSeconds()
	{
		long ticks = System.DateTime.Now.Ticks;
		// Ticks are 100 ns each, so dividing by 10,000,000 gives whole seconds of local time.
		long seconds = ticks / 10000000;

		return seconds;
	}

	public static float TimeSecondsToHours(int seconds)
	{
		return seconds / 3600f;
	}

	public static int TimeLeft(long endTime)
	{
		// Negative once endTime has passed.
		return (int)(endTime - Tools.TimeNowInSeconds());
	}

	public static void OpenScene(int id)
	{
		SceneManager.LoadScene (id);
	}

}
