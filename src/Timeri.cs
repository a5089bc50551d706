using UnityEngine;

public class Timeri {

	public float elapsed;

	/// <summary>
	/// Call once per frame. Returns true once the given seconds have built up, then restarts at
	/// zero and drops any overshoot.
	/// </summary>
	public bool IsTime(float seconds)
	{
		elapsed += Time.deltaTime;
		if (elapsed >= seconds)
		{
			elapsed = 0;
			return true;
		}
		return false;
	}
}
