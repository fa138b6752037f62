/*
 * Keeps one TimeTools object alive across scenes and provides a coroutine wait that adds up frame
 * time. It can hold still while the level is paused and can scale by game speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeTools : MonoBehaviour {
    public static TimeTools instance;

	private void Awake() {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	public static IEnumerator WaitForSeconds_FramerateIndependent(
		float s, bool willPause = false, bool scaleGameSpeed = false) 
	{
		float curTime = Time.time;
		float endTime = curTime + s;

		// The counter starts at Time.time. With s = 0.5 at 60 fps it gains about 0.0167 per frame,
		// so it runs roughly 31 frames.
		while (curTime <= endTime) {
			while (willPause && LevelManager.levelPaused) yield return null;
			if (!scaleGameSpeed) {
				curTime += Time.deltaTime;
			}
			else {
				curTime += 
					Time.deltaTime * GlobalGameSettings.gameSpeedMultiplier;
			}
			yield return null;
		}
		
		yield return null;
	}
}
