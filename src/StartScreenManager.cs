using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Title-screen flow: a short black fade-in, then either the opening movie or the level select with
/// its music and the thank-you message.
/// </summary>
public class StartScreenManager : MonoBehaviour
{
	//---------------------------------------------
	//// SHOW/HIDE PANELS ---------
	public GameObject levelSelectPanel;
	public GameObject demoThankYou;
	public GameObject creditsMessage;

	//(Fade-out / black screen stuff)
	public GameObject blackScreen;

	//// MOVIES ---------------------
	public bool playIntro = true;

	//---------------------------------------------
	//Use this for initialization
	private void Start() {
		//Start off black
		blackScreen.SetActive(true);
		// The fade-in runs on both branches below. The black screen clears after 0.5 s of summed
		// frame time.
		StartCoroutine(WaitThenRemoveBlackScreen());

		//BEHAVIOR DEPENDS ON NECESSITY OF TITLE STUFF
		if (GameManager.IsInitialTitleStartup() && playIntro) {
			// Only the first title startup with playIntro set plays the movie. Level select, music
			// and the thank-you message are not started on this path.
			MovieManager.PlayMovie("OpeningTitlesMovieData");
		}
		else {
			OpenLevelSelect();
			MusicManager.PlayMusic("TitleScreen", true, 1f);
			StartCoroutine(ShowThankYouMessage());
		}
	}

	private void Update() {}

	// COMMON FUNCTIONS ====================================
	//Open/close panels 
	public void OpenLevelSelect() {
		levelSelectPanel.SetActive(true);
	}

	public void CloseLevelSelect() {
		levelSelectPanel.SetActive(false);
	}

	//Fading in 
	private IEnumerator WaitThenRemoveBlackScreen() {
		yield return TimeTools.WaitForSeconds_FramerateIndependent(0.5f);
		blackScreen.SetActive(false);

		yield return null;
	}

	//Demo stuff
	private IEnumerator ShowThankYouMessage() {

		//Show the message
		demoThankYou.SetActive(true);

		//Wait for any initial messages to finish quickly.
		while (Input.touchCount > 0 || Input.anyKeyDown) {
			// Drain any touch or key still held from earlier, so the press that led here does not
			// also dismiss the message.
			yield return null;
		}

		//Wait for a new touch/press
		while (Input.touchCount < 1 ||
		       Input.touches[0].phase != TouchPhase.Began) {
			// Only the first touch's phase is checked. A key press, which Unity's anyKeyDown also
			// reports for mouse buttons, dismisses as well.
			if (Input.anyKeyDown) break;
			yield return null;
		}

		//Hide the message
		demoThankYou.SetActive(false);

		yield return null;
	}
	
	// NICE HELPER STUFFS ----------------------------------
	public void ShowCredits() { StartCoroutine(ShowCredits_Coroutine()); }

	/// <summary>
	/// This uses the same two-stage wait as ShowThankYouMessage.
	/// </summary>
	private IEnumerator ShowCredits_Coroutine() {
		//Show the message
		creditsMessage.SetActive(true);

		//Wait for any initial messages to finish quickly.
		while (Input.touchCount > 0 || Input.anyKeyDown) {
			yield return null;
		}

		//Wait for a new touch/press
		while (Input.touchCount < 1 ||
		       Input.touches[0].phase != TouchPhase.Began) {
			if (Input.anyKeyDown) break;
			yield return null;
		}

		//Hide the message
		creditsMessage.SetActive(false);

		yield return null;
	}

	public void QuitGame() {
		Application.Quit();
	}

	// -------------------------------------------------------

	[System.Serializable]
	public struct StringButtonPair {
		public string levelName;
		public Button button;
	}
}
