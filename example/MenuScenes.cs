// The start's title, start and game over scenes, wired as a designer wires them in the editor.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class MenuScenes
{
    public static void MainMenu()
    {
        Common();
        // The canvas has sort order 0, so Common's movie canvas at 100 draws over it.
        Transform canvas = CanvasObj("MainMenuCanvas", 0).transform;
        MainMenuManager menu = new GameObject("MainMenuManager").AddComponent<MainMenuManager>();

        GameObject levelSelect = Obj("LevelSelectView", canvas, 0, 0, 0, 0);
        LevelSelectManager lsm = levelSelect.AddComponent<LevelSelectManager>();
        for (int i = 1; i <= 4; i++)
        {
            // The loop's i is one variable shared by every lambda, so it is copied into id on each
            // pass; without the copy, every button would pass 25. Buttons W2_1 to W2_4 enter
            // levels 21 to 24 at y 480, 400, 320 and 240.
            int id = 20 + i;
            Btn("W2_" + i, levelSelect.transform, 640, 560 - 80 * i, () => lsm.EnterLevel(id));
        }

        GameObject options = Obj("OptionsView", canvas, 0, 0, 0, 0);
        // The panel is built at (0, -800), the same value as offscreenPosition.
        Image panel = Img("OptionsPanel", options.transform, 0, -800, 600, 500, "OptionsPanel");
        OptionsScreenManager osm = panel.gameObject.AddComponent<OptionsScreenManager>();
        osm.offscreenPosition = new Vector2(0, -800);
        osm.onscreenPosition = new Vector2(0, 0);
        osm.textSpeedIncrementAmount = 0.5f;
        osm.sfxVolumeIncrementAmount = 0.1f;
        osm.musicVolumeIncrementAmount = 0.1f;
        osm.gameSpeedIncrementAmount = 0.5f;
        // Each row sits 80 below the one before, from y 560 down to 320.
        osm.textSpeedValueText = Setting("TextSpeed", panel.transform, 560, osm.TextSpeedDownButton, osm.TextSpeedUpButton);
        osm.sfxVolumeText = Setting("SFXVolume", panel.transform, 480, osm.SFXVolumeDownButton, osm.SFXVolumeUpButton);
        osm.musicVolumeText = Setting("MusicVolume", panel.transform, 400, osm.MusicVolumeDownButton, osm.MusicVolumeUpButton);
        osm.gameSpeedText = Setting("GameSpeed", panel.transform, 320, osm.GameSpeedDownButton, osm.GameSpeedUpButton);
        Image toggleImg = Img("NoDamageToggle", panel.transform, 640, 240, 200, 40, "Toggle");
        toggleImg.raycastTarget = true;
        osm.noDamageModeToggle = toggleImg.gameObject.AddComponent<Toggle>();
        // The toggle passes its new value to SetNoDamageMode.
        osm.noDamageModeToggle.onValueChanged.AddListener(osm.SetNoDamageMode);
        Btn("SlideOptions", options.transform, 1150, 660, osm.ToggleOnscreen);

        GameObject title = Obj("TitleView", canvas, 0, 0, 0, 0);
        Img("TitleLogo", title.transform, 640, 560, 500, 150, "TitleLogo");
        Btn("OpenLevelSelect", title.transform, 640, 400, () => menu.SetCanvasView(levelSelect));
        Btn("OpenOptions", title.transform, 640, 340, () => menu.SetCanvasView(options));
        Btn("Credits", title.transform, 640, 280, menu.ToggleCreditsMessage);
        Btn("Quit", title.transform, 640, 220, menu.QuitGame);
        GameObject next = null;
        // Pages are built from Page3 down, so each page's next is the page built just before it:
        // Page1 leads to Page2, Page2 leads to Page3, and Page3 has none.
        for (int i = 3; i >= 1; i--)
        {
            Image page = Img("Page" + i, title.transform, 200, 150, 200, 150, "ComicPage" + i);
            page.raycastTarget = true;
            page.gameObject.AddComponent<AudioSource>().clip = Clip("PageTurn");
            PageTurn turn = page.gameObject.AddComponent<PageTurn>();
            turn.next = next;
            // A click forwards to MyMouseDown with argument 0.
            page.gameObject.AddComponent<Button>().onClick.AddListener(() => turn.MyMouseDown(0));
            // Only Page1 starts active.
            page.gameObject.SetActive(i == 1);
            // In Unity's UI, later siblings draw over earlier ones, so Page1, which is made last,
            // ends on top.
            page.transform.SetAsLastSibling();
            next = page.gameObject;
        }
        Btn("BackToTitle", canvas, 100, 680, () => menu.SetCanvasView(title));

        menu.creditsMessage = Txt("CreditsMessage", canvas, 640, 120, "Made by the switchboard team.").gameObject;
        menu.creditsMessage.SetActive(false);
        menu.blackScreen = Img("BlackScreen", canvas, 640, 360, 1280, 720, null, 1, Color.black);
        // The three views in the order level select, options, title.
        menu.canvasses = new[] { levelSelect, options, title };
    }

    /// <summary>One row of the options panel: the setting's value text between its down and up buttons.</summary>
    static Text Setting(string name, Transform panel, float y, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
    {
        // The down button sits at x 500 and the up button at 780, with the value text centred at
        // 640 between them.
        Btn(name + "Down", panel, 500, y, down, 80);
        Btn(name + "Up", panel, 780, y, up, 80);
        return Txt(name + "Value", panel, 640, y, "", 80);
    }

    public static void StartScreen()
    {
        Common();
        Transform canvas = CanvasObj("StartCanvas", 0).transform;
        StartScreenManager ssm = new GameObject("StartScreenManager").AddComponent<StartScreenManager>();
        Btn("OpenLevelSelect", canvas, 200, 400, ssm.OpenLevelSelect);
        Btn("ShowCredits", canvas, 200, 340, ssm.ShowCredits);
        Btn("Quit", canvas, 200, 280, ssm.QuitGame);
        ssm.levelSelectPanel = Img("LevelSelectPanel", canvas, 640, 360, 500, 400, "Panel").gameObject;
        // Btn needs an action before LevelSelectButton exists, so it gets an empty one, and
        // OnButtonPress is added as a listener afterward.
        LevelSelectButton play = Btn("PlayMainLevel", ssm.levelSelectPanel.transform, 0, 50, () => { }).gameObject.AddComponent<LevelSelectButton>();
        play.levelFilename = "MainLevel";
        play.GetComponent<Button>().onClick.AddListener(play.OnButtonPress);
        Btn("CloseLevelSelect", ssm.levelSelectPanel.transform, 0, -50, ssm.CloseLevelSelect);
        ssm.levelSelectPanel.SetActive(false);
        ssm.demoThankYou = Txt("ThankYouMessage", canvas, 640, 600, "Thank you for playing the demo!").gameObject;
        ssm.demoThankYou.SetActive(false);
        ssm.creditsMessage = Txt("CreditsMessage", canvas, 640, 120, "Made by the switchboard team.").gameObject;
        ssm.creditsMessage.SetActive(false);
        ssm.blackScreen = Img("BlackScreen", canvas, 640, 360, 1280, 720, null, 1, Color.black).gameObject;
    }

    public static void GameOver()
    {
        Common();
        Transform canvas = CanvasObj("GameOverCanvas", 0).transform;
        Img("MushroomCloud", canvas, 640, 400, 400, 400, "MushroomCloud");
        Txt("GameOverText", canvas, 640, 150, "Midnight. The clock has struck.");
    }
}
