/*
 * Sets up the main menu: it fades the black cover away, shows the third canvas, and either plays
 * the opening titles movie on first startup when playIntro is set or starts looping title music.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {
    public Image blackScreen;

    public GameObject[] canvasses;

    public GameObject creditsMessage;

    public bool playIntro = true;

	// Use this for initialization
	void Start () {
        blackScreen.gameObject.SetActive(true);
        StartCoroutine(ImageUtils.FadeImageAlpha(blackScreen, 2f, 1f, 0));

        SetCanvasView(canvasses[2]);

        if (GameManager.IsInitialTitleStartup() && playIntro) {
            MovieManager.PlayMovie("OpeningTitlesMovieData");
        }
        else {
            MusicManager.PlayMusic("TitleScreen", true);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Every canvas in the array is deactivated before the given one is activated, so only one of
    /// them is shown.
    /// </summary>
    public void SetCanvasView(GameObject canvas) {
        foreach(GameObject cv in canvasses) {
            cv.SetActive(false);
        }
        canvas.SetActive(true);
    }

    public void ToggleCreditsMessage() {
        creditsMessage.SetActive(!creditsMessage.activeInHierarchy);
    }

    public void QuitGame() {
        Application.Quit();
    }
}
