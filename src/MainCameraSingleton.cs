/*
 * Keeps one camera alive across scene loads by destroying duplicates in Awake, and assigns it as a
 * canvas's world camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainCameraSingleton : MonoBehaviour {
    public static MainCameraSingleton instance;

	// Use this for initialization
	void Awake () {
        if (!instance) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
        }
    }

    public static void RegisterAsEventCamera(Canvas canvas) {
        canvas.worldCamera = instance.GetComponent<Camera>();
    }
}
