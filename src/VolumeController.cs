/*
 * Fades two camera audio sources down to silence and back over a number of frames, optionally
 * restoring volume after a timed mute. Update drives the fades from flags that the public mute and
 * unmute calls set.
 */
using UnityEngine;

public class VolumeController : MonoBehaviour {

	float desiredVolume;
	float oldVolume;
	float oldVolumeAS;
	bool isMuting;
	bool isTimerMuted;
	bool isUnMuting;

	float time;

	public static VolumeController instance;
	Timeri t;
	AudioSource audioSource, backGroundAS;
	float scale = 20;
	// Use this for initialization

	void Start () {
		if (instance != null) {
			Destroy (instance.gameObject);
		}
		instance = this;
		// Index 0 is faded against the music setting and index 1 against the background setting,
		// so the camera needs at least two sources.
		audioSource = Camera.main.GetComponents<AudioSource> () [0];
		backGroundAS = Camera.main.GetComponents<AudioSource> () [1];
		t = new Timeri ();
	}
	
	// Update is called once per frame
	void Update () {
		if (isMuting) {
			Mute();
		} else if (isUnMuting) {
			UnMute();
		}

		if (isTimerMuted && t.IsTime(time)) {
			isUnMuting = true;
			isTimerMuted = false;
		}
	}

	public void MuteVolume() {
		desiredVolume = 0;
		oldVolume = audioSource.volume;
		oldVolumeAS = backGroundAS.volume;
		isMuting = true;
	}

	public void MuteVolume(float time) {
		this.time = time;
		desiredVolume = 0;
		oldVolume = audioSource.volume;
		oldVolumeAS = backGroundAS.volume;
		isTimerMuted = true;
		isMuting = true;
	}

	public void UnMuteVolume() {
		isUnMuting = true;
	}

	void Mute() {
		if (audioSource.volume > desiredVolume) {		
			// Each frame removes a twentieth of the starting volume. For example, 0.8 drops by
			// 0.04, so muting takes about 20 frames whatever the frame time.
			audioSource.volume -= oldVolume/scale;
			backGroundAS.volume -= oldVolumeAS/scale;
		} else {
			isMuting = false;
		}
	}

	void UnMute() {
		if(audioSource.volume < AudioSettings.musicVolume) {
			audioSource.volume += AudioSettings.musicVolume/scale;
			backGroundAS.volume += AudioSettings.backgroundVolume/scale;

		} else {
			isUnMuting = false;
			isTimerMuted = false;
		}
	}
}
