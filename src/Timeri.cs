using UnityEngine;

public class Timeri {

	public float _t;

	/// <summary>
	/// Call once per frame. Returns true once tt seconds have built up, then restarts at zero and
	/// drops any overshoot.
	/// </summary>
	public bool IsTime(float tt)
	{
		_t += Time.deltaTime;
		if (_t >= tt)
		{
			_t = 0;
			return true;
		}
		return false;
	}
}
