// The start's prefabs, built in code with the fields a designer sets on them.
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Each method builds a prefab's objects in code, wires the built parts into the fields of the
/// component it adds, and returns the object passed through Engine.MakePrefab.
/// </summary>
public static class Prefabs
{
    public static GameObject LincolnTeaser()
    {
        GameObject root = Obj("LincolnTeaser", null, 0, 0, 1280, 720);
        Image stage = Img("LincolnStage", root.transform, 0, 0, 1280, 720, "LincolnStage");
        Anim(stage.gameObject);
        // The teaser is placed at (640, 360), so its portrait shows at (150, 250).
        GameObject leftPortrait = Obj("LeftPortrait2", root.transform, 150 - 640, 250 - 360, 200, 300);
        // The portrait rig gets a silhouette: the Lincoln sprite tinted solid black, sized to fill
        // its 200 by 300 parent.
        leftPortrait.AddComponent<PortraitRig>().portraitImg = Img("LincolnSilhouette", leftPortrait.transform, 0, 0, 200, 300, "Lincoln", 1, Color.black);
        MoviePrefab_LincolnTeaser teaser = root.AddComponent<MoviePrefab_LincolnTeaser>();
        // These timings are in seconds: the lights come on after 1, ringing starts 1 later, and
        // ringing lasts 4.
        teaser.timeBeforeLightsOn = 1f;
        teaser.timeBeforeRingingStarts = 1f;
        teaser.ringingDuration = 4f;
        // The board's black screen plays one clip, as long as the teaser's prefab event, then removes itself.
        teaser.blackScreenPrefab = Effect(Img("TeaserBlackScreen", null, 0, 0, 1280, 720, null, 1, Color.black), 10f);
        return Engine.MakePrefab(root);
    }

    public static GameObject MelvinNews()
    {
        GameObject root = Obj("MelvinNews", null, 0, 0, 1280, 720);
        MoviePrefab_MelvinNews news = root.AddComponent<MoviePrefab_MelvinNews>();
        // Everything on the TV screen is parented under this object: the banner,
        // picture-in-picture, newscaster and text.
        news.tvObjsParent = Obj("TVObjects", root.transform);
        news.breakingObj = Img("BreakingNews", news.tvObjsParent.transform, 0, -200, 600, 80, "BreakingNews").gameObject;
        news.pip = Img("PictureInPicture", news.tvObjsParent.transform, 300, 150, 300, 200, "PipNews");
        // The picture-in-picture frames are made here by name and kept on the component.
        news.pipRocket1 = new Sprite("PipRocket1");
        news.pipKnock1 = new Sprite("PipKnock1");
        news.pipKnock2 = new Sprite("PipKnock2");
        news.pipShrug = new Sprite("PipShrug");
        news.pipRocket2 = new Sprite("PipRocket2");
        news.pipNews = new Sprite("PipNews");
        Image newscaster = Img("Newscaster", news.tvObjsParent.transform, -200, 0, 300, 400, "Newscaster");
        news.newscasterAnim = Anim(newscaster.gameObject);
        // The mouth is a child of the newscaster, 50 units above its centre, so it moves with the
        // body.
        news.mouthAnim = Anim(Img("NewscasterMouth", newscaster.transform, 0, 50, 60, 30, "Mouth").gameObject);
        news.textBox = Typed("NewsText", news.tvObjsParent.transform, 0, -280, 1000, 80);
        news.metalHit = Clip("MetalHit", 0.3f);
        return Engine.MakePrefab(root);
    }

    public static GameObject OverlayText()
    {
        // The root keeps the name CutsceneManager loads from "Prefabs/OverlayTextPrefab_Small".
        Image frame = Img("OverlayTextPrefab_Small", null, 0, 0, 300, 120, "SpeechBubble");
        OverlayTextOneOff bubble = frame.gameObject.AddComponent<OverlayTextOneOff>();
        bubble.frame = frame;
        bubble.scale = Vector3.one;
        bubble.textBox = Typed("BubbleText", frame.transform, 0, 0, 280, 100);
        return Engine.MakePrefab(frame.gameObject);
    }

    public static GameObject CallDot()
    {
        Image img = Img("CallDot", null, 0, 0, 24, 24, "CallDot");
        CallDot dot = img.gameObject.AddComponent<CallDot>();
        dot.img = img;
        // A speed of 300 here replaces the component's default of 150.
        dot.speed = 300f;
        // CallDot.ShowDistortion lights particle i while i is below the distortion, so three slots
        // show levels one to three.
        dot.distortionParticles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The particles sit in a row 14 above the dot's centre, at x = 14, 0 and -14 for i =
            // 0, 1 and 2.
            dot.distortionParticles[i] = Img("DistortionParticle" + (i + 1), img.transform, 14 - 14 * i, 14, 8, 8, "Particle").gameObject;
        }
        return Engine.MakePrefab(img.gameObject);
    }
}
