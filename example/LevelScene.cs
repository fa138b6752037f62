// The start's MainLevel scene: the switchboard, its console, the clock, the tutorials and the
// cutscene canvas, wired as a designer wires them in the editor.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class LevelScene
{
    /// <summary>
    /// Passed to every WireEnd as maxDistanceBetween, in the same units as the positions below.
    /// </summary>
    public const float WireReach = 700f;

    /// <summary>
    /// Callers get INITIALHOLE jacks on the left and recipients get ENDHOLE jacks on the right;
    /// together, callers then recipients, they make up the OrderManager's charactersInLevel.
    /// </summary>
    public static readonly CharacterEnum[] Callers = { CharacterEnum.LINCOLN, CharacterEnum.NIXON, CharacterEnum.REAGAN, CharacterEnum.ROOSEVELT };
    public static readonly CharacterEnum[] Recipients =
        { CharacterEnum.JFK, CharacterEnum.STALIN, CharacterEnum.LENIN, CharacterEnum.PUTIN, CharacterEnum.RASPUTIN, CharacterEnum.GORBACHEV };

    /// <summary>
    /// Common runs first, so the camera and shared managers are in the scene before the level's own
    /// objects, which are all built and cross-assigned here.
    /// </summary>
    public static void MainLevel()
    {
        Common();
        // The overlay text and alarm light prefabs are registered under the resource paths given.
        Resources.Register("Prefabs/OverlayTextPrefab_Small", Prefabs.OverlayText());
        Resources.Register("Prefabs/AlarmLight", Effect("AlarmLight", 2f));

        // Tagged LevelManager by role, as the order manager and cutscene manager objects are
        // below.
        GameObject lmObj = new GameObject("LevelManager") { tag = "LevelManager" };
        LevelManager lm = lmObj.AddComponent<LevelManager>();
        lm.levelToLoad = "World2Level1";
        lm.maxHP = 3;
        lm.clockEffect = Effect("ClockEffect", 1f);
        lm.clockEffectHand = Effect("ClockEffectHand", 1f);

        Canvas gameplay = CanvasObj("GameplayCanvas", 0);
        Transform g = gameplay.transform;
        lm.gameplayCanvas = gameplay;
        Img("Switchboard", g, 640, 400, 1280, 600, "Switchboard");

        // Jacks: callers on the left, recipients on the right, board jacks in partner pairs between.
        var holes = new List<ConnectorHole>();
        for (int i = 0; i < Callers.Length; i++)
        {
            // Callers stack down from y 600 in steps of 100: LINCOLN at (100, 600), NIXON at 500,
            // REAGAN at 400 and ROOSEVELT at 300.
            holes.Add(Hole("Caller_" + Callers[i], g, 100, 600 - 100 * i, ConnectorHoleType.INITIALHOLE, Callers[i]));
        }
        for (int i = 0; i < Recipients.Length; i++)
        {
            // Recipients start 50 higher and run from JFK at (1100, 650) down to GORBACHEV at
            // (1100, 150).
            holes.Add(Hole("Recipient_" + Recipients[i], g, 1100, 650 - 100 * i, ConnectorHoleType.ENDHOLE, Recipients[i]));
        }
        // A1 and A2 form the board pair outside any layout group, and the first tutorial's first
        // wire spans them.
        ConnectorHole a1 = Hole("HoleA1", g, 500, 600), a2 = Hole("HoleA2", g, 700, 600);
        Partners(a1, a2);
        GameObject extra = Obj("ExtraJacks", g, 0, 0, 0, 0);
        // The B pair sits under ExtraJacks, whose LevelSpecificObject lists LAYOUT_3 and LAYOUT_4.
        extra.AddComponent<LevelSpecificObject>().activeLayouts = new List<LevelLayout> { LevelLayout.LAYOUT_3, LevelLayout.LAYOUT_4 };
        Partners(Hole("HoleB1", extra.transform, 500, 500), Hole("HoleB2", extra.transform, 700, 500));
        // Transistor1 sits at y 400 with 3 charges and Transistor2 at y 200 with 2; each brings
        // its own partnered in and out holes at x 500 and 700.
        Transistor t1 = MakeTransistor("Transistor1", g, 400, 3), t2 = MakeTransistor("Transistor2", g, 200, 2);

        GameObject clickEffect = Effect("ClickEffect", 0.5f);
        // One click effect prefab is shared by both ends of all three wires.
        Wire w1 = MakeWire("Wire1", g, a1, a2, clickEffect);
        // Each wire starts with its ends on a partnered pair: Wire1 across A1 and A2, and Wire2
        // and Wire3 across each transistor's in and out holes.
        Wire w2 = MakeWire("Wire2", g, t1.connectorHole1, t1.connectorHole2, clickEffect);
        // Wire3's reference is not kept here; the distortion tutorial finds it by name further
        // down.
        MakeWire("Wire3", g, t2.connectorHole1, t2.connectorHole2, clickEffect);

        // Console.
        lm.magentaButton = ConsoleButton<ModifierButton>("MagentaButton", g, 300, 60);
        // ConsoleButton fills in the hover image and the up and down sprites, and the speed
        // multiplier is set here afterwards.
        lm.speedButton = ConsoleButton<SpeedButton>("SpeedButton", g, 500, 60);
        lm.speedButton.pressedSpeedMult = 3f;
        Image cyan = Img("CyanSwitch", g, 700, 60, 60, 80, "CyanSwitch");
        // The collider matches the 60 by 80 image.
        cyan.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 80);
        cyan.gameObject.AddComponent<ModifierSwitch>().selectionIndicatorImg = Img("CyanSwitchHover", cyan.transform, 0, 0, 70, 90, "Hover", 0);

        // Doomsday clock.
        lm.damageClock = Img("DamageClock", g, 1000, 60, 100, 100, "Clock").gameObject;
        // The minute hand is a child of the clock, so its (0, 0) is the clock's centre.
        lm.minuteHand = Img("MinuteHand", lm.damageClock.transform, 0, 0, 10, 45, "MinuteHand").gameObject;

        // Orders: three display slots, and the spawner of call dots.
        GameObject omObj = Obj("OrderManager", g, 640, 690, 0, 0);
        // This zero-sized holder at the top edge carries the OrderDisplayManager, the OrderManager
        // and the DotSpawner together.
        omObj.tag = "OrderManager";
        OrderDisplayManager odm = omObj.AddComponent<OrderDisplayManager>();
        odm.characterSlotPairs = new List<CharacterSlotPair>();
        for (int i = 0; i < 3; i++)
        {
            // The slots sit at x 400, 640 and 880 along y 690.
            odm.characterSlotPairs.Add(Slot("Slot" + (i + 1), g, 400 + 240 * i, 690));
        }
        OrderManager om = omObj.AddComponent<OrderManager>();
        om.debugText = Txt("OrderDebugText", g, 100, 700, "", 200, 80);
        // Ten characters: the four callers followed by the six recipients.
        om.charactersInLevel = Callers.Concat(Recipients).ToArray();
        DotSpawner spawner = omObj.AddComponent<DotSpawner>();
        spawner.callDotPrefab = Prefabs.CallDot();
        spawner.dotParent = g;
        // The same spawner is handed to both the order manager and the level manager.
        om.dotSpawner = spawner;
        lm.dotSpawner = spawner;

        // Tutorials: the arrow, finger and message box they share, and one object each per layout.
        Image arrow = Img("TutorialArrow", g, 0, 0, 10, 30, "Arrow", 0);
        // The arrow, finger and text box are single objects that both tutorials share; the arrow
        // starts at alpha 0.
        Image finger = Img("TutorialFinger", g, 0, 0, 40, 40, "Finger");
        AutoPointer pointer = finger.gameObject.AddComponent<AutoPointer>();
        GameObject textBox = Img("TutorialTextBox", g, 640, 500, 700, 120, "TextBox").gameObject;
        // The message is a TextMeshProUGUI child of the box, and the box starts inactive.
        Obj("TutorialText", textBox.transform, 0, 0, 680, 100).AddComponent<TMPro.TextMeshProUGUI>().raycastTarget = false;
        textBox.SetActive(false);

        // The first-call tutorial is tied to LAYOUT_1 and runs LINCOLN to JFK over Wire1 and
        // Wire2.
        TutorialFirstCall first = Tutorial<TutorialFirstCall>("TutorialFirstCall", g, LevelLayout.LAYOUT_1, arrow, pointer, lm);
        first.firstWire = w1;
        first.secondWire = w2;
        // HoleOf returns the first match in holes, which holds only caller and recipient jacks, so
        // board and transistor holes are never returned.
        first.initialHole = HoleOf(holes, CharacterEnum.LINCOLN);
        first.recipHole = HoleOf(holes, CharacterEnum.JFK);
        first.firstWireHole = a1;
        first.secondWireHole = a2;
        first.speedButton = lm.speedButton;
        first.fingerImg = finger;
        first.textBox = textBox;
        om.tutorialFirstCall = first;

        TutorialDistortion distortion = Tutorial<TutorialDistortion>("TutorialDistortion", g, LevelLayout.LAYOUT_2, arrow, pointer, lm);
        distortion.firstWire = w2;
        // GameObject.Find returns only active objects, so this relies on Wire3 being active at
        // this point.
        distortion.secondWire = GameObject.Find("Wire3").GetComponent<Wire>();
        // The distortion tutorial is tied to LAYOUT_2 and uses NIXON to STALIN, Transistor1's
        // holes and its first charge light.
        distortion.initialHole = HoleOf(holes, CharacterEnum.NIXON);
        distortion.recipHole = HoleOf(holes, CharacterEnum.STALIN);
        distortion.firstTransistorHole = t1.connectorHole1;
        distortion.secondTransistorHole = t1.connectorHole2;
        distortion.transistorLight = t1.chargeLights[0].GetComponent<RectTransform>();
        distortion.fingerImg = finger;
        // A full-screen transparent image; like every Img, it starts with raycastTarget off.
        distortion.touchShield = Img("TouchShield", g, 640, 360, 1280, 720, null, 0);
        distortion.textBox = textBox;
        om.tutorialDistortion = distortion;

        Img("Satellite", g, 1200, 100, 40, 40, "Satellite").gameObject.AddComponent<MoveUpLeft>();

        // Pause: the button, the dim layer and the menu, on top of the board.
        lm.pauseDimBG = Img("PauseDim", g, 640, 360, 1280, 720, null, 0, Color.black);
        // The pause button and resume both call TogglePause and then TogglePauseMenuActive, in
        // that order.
        Button pause = Btn("PauseButton", g, 1220, 690, () => { lm.TogglePause(); lm.TogglePauseMenuActive(); }, 80);
        lm.pauseButton = pause;
        lm.pauseMenu = Img("PauseMenu", g, 640, 360, 400, 300, "PauseMenu").gameObject;
        // Resume is a TouchButton rather than a Btn, so its image is made a raycast target by hand
        // and given a new UnityEvent before the listener is added.
        Image resume = Img("ResumeButton", lm.pauseMenu.transform, 0, 50, 160, 40, "Button");
        resume.raycastTarget = true;
        TouchButton resumeTouch = resume.gameObject.AddComponent<TouchButton>();
        resumeTouch.onTapEvent = new UnityEngine.Events.UnityEvent();
        resumeTouch.onTapEvent.AddListener(() => { lm.TogglePause(); lm.TogglePauseMenuActive(); });
        Btn("ExitButton", lm.pauseMenu.transform, 0, -50, lm.ExitLevel);
        // The menu is deactivated after its children are built, so they exist but stay hidden.
        lm.pauseMenu.SetActive(false);

        Text debugText = Txt("DebugPanelText", g, 1100, 20, "", 300, 60);
        debugText.gameObject.AddComponent<DebugPanel>().debugText = debugText;
        // Starts as an opaque black cover over the whole board.
        lm.blackScreenImg = Img("LevelBlackScreen", g, 640, 360, 1280, 720, null, 1, Color.black);

        // Cutscenes.
        GameObject csParent = Obj("CutsceneCanvasParent", null, 0, 0, 0, 0);
        // Sorting order 50 puts cutscenes over the gameplay canvas at 0 and under the movie canvas
        // at 100.
        Canvas cs = CanvasObj("CutsceneCanvas", 50, csParent.transform);
        lm.cutsceneCanvas = cs;
        Image photo = Img("PhotoPanel", cs.transform, -400, 400, 400, 300, null);
        PhotographPanel photoPanel = photo.gameObject.AddComponent<PhotographPanel>();
        photoPanel.img = photo;
        // The panel is built at (-400, 400), the same value as offscreenPos, and carries a
        // rotation of -20 for offscreen and 5 for onscreen.
        photoPanel.offscreenPos = new Vector2(-400, 400);
        photoPanel.onscreenPos = new Vector2(640, 420);
        photoPanel.offscreenRotZ = -20f;
        photoPanel.onscreenRotZ = 5f;
        GameObject dialogueBox = Img("DialogueBox", cs.transform, 640, 120, 1000, 160, "DialogueBox").gameObject;
        TextBox dialogueText = Typed("DialogueText", dialogueBox.transform, 0, 0, 960, 140);
        // Dialogue is set to 60 characters per line.
        dialogueText.charsPerLine = 60;
        dialogueBox.SetActive(false);

        // The cutscene, dialogue, photograph and TV managers share one object tagged
        // CutsceneManager.
        GameObject csm = new GameObject("CutsceneManagerObj") { tag = "CutsceneManager" };
        csm.AddComponent<CutsceneManager>();
        DialogueManager dm = csm.AddComponent<DialogueManager>();
        dm.dialogueBox = dialogueBox;
        dm.textBox = dialogueText;
        csm.AddComponent<PhotographManager>().photoPanel = photoPanel;
        csm.AddComponent<TVScreenManager>();

        // This runs last, so every Rigidbody2D built above, on each wire link and wire end, gets a
        // RigidBodyPauser; FindObjectsOfType skips inactive objects.
        foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
        {
            rb.gameObject.AddComponent<RigidBodyPauser>();
        }
    }

    /// <summary>
    /// NORMAL holes use the plain Jack sprite, and any other type uses Jack_ plus the character,
    /// such as Jack_LINCOLN. The trigger collider lets other colliders overlap the hole without
    /// being pushed away.
    /// </summary>
    static ConnectorHole Hole(string name, Transform parent, float x, float y, ConnectorHoleType type = ConnectorHoleType.NORMAL, CharacterEnum who = CharacterEnum.NULL)
    {
        Image img = Img(name, parent, x, y, 40, 40, type == ConnectorHoleType.NORMAL ? "Jack" : "Jack_" + who);
        img.gameObject.tag = "Connector_Hole";
        BoxCollider2D col = img.gameObject.AddComponent<BoxCollider2D>();
        col.size = new Vector2(40, 40);
        col.isTrigger = true;
        ConnectorHole hole = img.gameObject.AddComponent<ConnectorHole>();
        hole.holeType = type;
        hole.character = who;
        return hole;
    }

    /// <summary>
    /// Sets the link both ways, so each hole of a pair refers to the other.
    /// </summary>
    static void Partners(ConnectorHole a, ConnectorHole b)
    {
        a.partnerHole = b;
        b.partnerHole = a;
    }

    /// <summary>
    /// First throws InvalidOperationException if no hole has that character.
    /// </summary>
    static ConnectorHole HoleOf(List<ConnectorHole> holes, CharacterEnum who) => holes.First(h => h.character == who);

    static Transistor MakeTransistor(string name, Transform parent, float y, int charges)
    {
        // The body is centred at x 600, between its in hole at 500 and its out hole at 700 on the
        // same y.
        Transistor t = Img(name, parent, 600, y, 260, 80, "Transistor").gameObject.AddComponent<Transistor>();
        t.connectorHole1 = Hole(name + "_In", parent, 500, y);
        t.connectorHole2 = Hole(name + "_Out", parent, 700, y);
        Partners(t.connectorHole1, t.connectorHole2);
        t.maxCharges = charges;
        t.fullRechargeTime = 10f;
        t.chargeLights = new Animator[charges];
        for (int i = 0; i < charges; i++)
        {
            // Lights sit 30 apart starting at x -30, so three charges put them at -30, 0 and 30 on
            // the body.
            GameObject light = Img(name + "_Light" + (i + 1), t.transform, -30 + 30 * i, 25, 16, 16, "ChargeLight").gameObject;
            t.chargeLights[i] = Anim(light);
            light.AddComponent<AnimPauser>();
        }
        t.debugText = Txt(name + "_Status", t.transform, 0, -30, "", 200, 20);
        return t;
    }

    /// <summary>A wire with an end at each hole and a chain of links between them.</summary>
    static Wire MakeWire(string name, Transform parent, ConnectorHole at1, ConnectorHole at2, GameObject clickEffect)
    {
        // Three links are spread along the line between the two holes' positions.
        Wire wire = Obj(name, parent, 0, 0, 0, 0).AddComponent<Wire>();
        wire.wireWidth = 8;
        Vector2 p1 = at1.transform.position, p2 = at2.transform.position;
        var links = new WireLink[3];
        for (int i = 0; i < links.Length; i++)
        {
            // Each link sits at the middle of its third, at fractions 1/6, 1/2 and 5/6; for ends
            // 200 apart along x, the links fall about 33, 100 and 167 from the first end.
            Vector2 p = Vector2.Lerp(p1, p2, (i + 0.5f) / links.Length);
            GameObject seg = Img(name + "_Link" + (i + 1), wire.transform, p.x, p.y, 20, 8, "WireSegment").gameObject;
            seg.AddComponent<Rigidbody2D>();
            seg.AddComponent<WireNode>();
            links[i] = seg.AddComponent<WireLink>();
            // From the second link on, each link is doubly linked with the one before and hinged
            // to its body, which forms a chain.
            if (i > 0)
            {
                links[i].prevLink = links[i - 1].GetComponent<RectTransform>();
                links[i - 1].nextLink = links[i].GetComponent<RectTransform>();
                seg.AddComponent<HingeJoint2D>().connectedBody = links[i - 1].GetComponent<Rigidbody2D>();
            }
        }
        // The first end hinges to the first link and the second end to the last, so the chain runs
        // from hole to hole.
        wire.end1 = End(name + "End1", parent, p1, wire, links[0], clickEffect);
        wire.end2 = End(name + "End2", parent, p2, wire, links[links.Length - 1], clickEffect);
        wire.end1.otherEnd = wire.end2;
        wire.end2.otherEnd = wire.end1;
        return wire;
    }

    static WireEnd End(string name, Transform parent, Vector2 p, Wire wire, WireLink link, GameObject clickEffect)
    {
        GameObject go = Obj(name, parent, p.x, p.y, 30, 30);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(30, 30);
        go.AddComponent<HingeJoint2D>().connectedBody = link.GetComponent<Rigidbody2D>();
        go.AddComponent<DotNode>();
        WireEnd end = go.AddComponent<WireEnd>();
        end.myWire = wire;
        end.maxDistanceBetween = WireReach;
        end.clickEffectPrefab = clickEffect;
        end.unpluggedSprite = new Sprite("PlugLoose");
        end.pluggedInSprite = new Sprite("PlugIn");
        end.selectionIndicatorImg = Img(name + "Hover", go.transform, 0, 0, 44, 44, "Hover", 0);
        // The nearest-hole marker is parented to parent, not to the end, so it does not move with
        // the plug; like the hover, it starts at alpha 0.
        end.nearestHoleIndicatorImg = Img(name + "NearestHole", parent, 0, 0, 50, 50, "NearestHole", 0);
        end.wireEndImg = Img(name + "Plug", go.transform, 0, 0, 40, 40, "PlugIn");
        // Of the end's images, only the plug takes pointer hits.
        end.wireEndImg.raycastTarget = true;
        // The end and its link hold each other's RectTransforms, as neighbouring links do within
        // the chain.
        end.connectedRT = link.GetComponent<RectTransform>();
        link.connectedWireEnd = go.GetComponent<RectTransform>();
        return end;
    }

    /// <summary>
    /// The hover image and the sprites are assigned only when T is a ModifierButton or a
    /// SpeedButton. Sprites are the name plus Up or Down, such as SpeedButtonDown.
    /// </summary>
    static T ConsoleButton<T>(string name, Transform parent, float x, float y) where T : MonoBehaviour
    {
        Image img = Img(name, parent, x, y, 80, 80, name + "Up");
        img.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
        T button = img.gameObject.AddComponent<T>();
        Image hover = Img(name + "Hover", img.transform, 0, 0, 90, 90, "Hover", 0);
        if (button is ModifierButton mb)
        {
            mb.selectionIndicatorImg = hover;
            mb.upSpr = new Sprite(name + "Up");
            mb.downSpr = new Sprite(name + "Down");
        }
        else if (button is SpeedButton sb)
        {
            sb.selectionIndicatorImg = hover;
            sb.upSpr = new Sprite(name + "Up");
            sb.downSpr = new Sprite(name + "Down");
        }
        return button;
    }

    static CharacterSlotPair Slot(string name, Transform parent, float x, float y)
    {
        // Each slot holds an animated order panel with the caller portrait on the left at x -60
        // and the recipient on the right at x 60.
        GameObject slot = Obj(name, parent, x, y, 220, 60);
        CharacterSlotPair csp = slot.AddComponent<CharacterSlotPair>();
        GameObject panelObj = Img(name + "Panel", slot.transform, 0, 0, 220, 60, "OrderPanel").gameObject;
        Anim(panelObj);
        panelObj.AddComponent<AnimPauser>();
        OrderPanel panel = panelObj.AddComponent<OrderPanel>();
        panel.callerImg = Img(name + "Caller", panelObj.transform, -60, 0, 50, 50);
        panel.recipImg = Img(name + "Recipient", panelObj.transform, 60, 0, 50, 50);
        // In the order OrderPanel.SetImages indexes them.
        panel.callerSprites = new[] { "NIXON", "REAGAN", "LINCOLN", "ROOSEVELT", "JFK" }.Select(n => new Sprite("Portrait_" + n)).ToArray();
        panel.recipSprites = new[] { "STALIN", "LENIN", "PUTIN", "RASPUTIN", "GORBACHEV", "JFK" }.Select(n => new Sprite("Portrait_" + n)).ToArray();
        csp.orderPanel = panel;
        return csp;
    }

    static T Tutorial<T>(string name, Transform parent, LevelLayout layout, Image arrow, AutoPointer pointer, LevelManager lm) where T : TutorialBase
    {
        GameObject go = Obj(name, parent, 0, 0, 0, 0);
        go.AddComponent<LevelSpecificObject>().activeLayouts = new List<LevelLayout> { layout };
        T tutorial = go.AddComponent<T>();
        tutorial.arrowImg = arrow;
        tutorial.pointer = pointer;
        tutorial.levelManager = lm;
        return tutorial;
    }
}
