// Stand-in for the AR scene and its prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class ARScene
{
    /// <summary>Cards on the map (Card1..Card6), each with three videos of two fragments ("c1v1f0", "c1v1f1").</summary>
    public const int Cards = 6;
    /// <summary>The group video's fragments ("groupf0".."groupf6"), more than VideoMain's five download slots.</summary>
    public const int GroupFragments = 7;
    static readonly string[] SceneNames = { "sceneA1", "sceneA2" };

    /// <summary>The bundles the AR scene loads (BundleMain.ARBundleName): card hints, video audio, group scenes.</summary>
    public static readonly string[] Bundles = MakeBundles();

    static string[] MakeBundles()
    {
        List<string> names = new List<string> { "cardHint1", "cardHint2", "groupAudio" };
        for (int c = 1; c <= Cards; c++)
            for (int v = 1; v <= 3; v++) names.Add(AudioName(c, v));
        names.AddRange(SceneNames);
        return names.ToArray();
    }

    static string AudioName(int card, int video) { return "c" + card + "a" + video; }

    static string[] Fragments(string prefix, int count)
    {
        string[] names = new string[count];
        for (int i = 0; i < count; i++) names[i] = prefix + "f" + i;
        return names;
    }

    public static void Register()
    {
        Host.RegisterScene("AR", Make);

        Fragment("SingleShowAssets", 15, true);
        Fragment("cardHint1", 12, false);
        Fragment("cardHint2", 12, true);
        foreach (string f in Fragments("group", GroupFragments)) Fragment(f, 20, f.EndsWith("f" + (GroupFragments - 1)));
        AudioPrefab("groupAudio");
        for (int c = 1; c <= Cards; c++)
            for (int v = 1; v <= 3; v++)
            {
                string[] names = Fragments("c" + c + "v" + v, 2);
                Fragment(names[0], 20, false);
                Fragment(names[1], 20, true);
                AudioPrefab(AudioName(c, v));
            }
        foreach (string s in SceneNames)
            Build.Prefab(s, () => { GameObject go = Build.Obj(s); go.AddComponent<Renderer>(); return go; });
        Host.RegisterAsset("Audio/Effect/ShowCard", new AudioClip { name = "ShowCard" });
        Host.RegisterAsset("Audio/Effect/ShowGroup", new AudioClip { name = "ShowGroup" });

        Build.Prefab("UIObj/effect_touchPeople", () =>
        {
            GameObject go = Build.Obj("effect_touchPeople");
            go.AddComponent<Renderer>();
            go.AddComponent<touchPeopleEffect>().texs = Build.Frames("touchPeople", 5).ToArray();
            return go;
        });
        Build.Prefab("UIObj/UI_downloading", () =>
        {
            GameObject go = Build.Obj("UI_downloading");
            UI_animation anim = go.AddComponent<UI_animation>();
            anim.UI_Obj = Build.Img("animation", go).gameObject;
            anim.fragmentName = Build.Sprites("downloading", 4);
            anim.speed = 10;
            anim.barObj = Build.Obj("barObj", go, false);
            anim.bar = Build.Img("bar", anim.barObj);
            return go;
        });
        Build.Prefab("Movie/movie2", () => { GameObject go = Movie("movie2", "end"); go.GetComponent<Renderer>().enabled = false; return go; });
    }

    /// <summary>A video fragment prefab, registered under its name (as a bundle asset or a Resources path).</summary>
    public static void Fragment(string name, int frames, bool isEnd)
    {
        Build.Prefab(name, () =>
        {
            VideoFragment f = Build.Obj(name).AddComponent<VideoFragment>();
            f.videoImages = Build.Frames(name + "_", frames);
            f.isEnd = isEnd;
            return f.gameObject;
        });
    }

    /// <summary>A video's audio: an AudioSource that plays on awake.</summary>
    public static void AudioPrefab(string name)
    {
        Build.Prefab(name, () =>
        {
            AudioSource a = Build.Obj(name).AddComponent<AudioSource>();
            a.clip = new AudioClip { name = name };
            // Unity's AudioSource.isPlaying is read-only and turns true only once the source
            // actually plays. This stub lets it be set directly, so each audio prefab counts as
            // playing from the moment it is made.
            a.isPlaying = true;
            return a.gameObject;
        });
    }

    static GameObject Movie(string name, string next, GameObject parent = null)
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<Renderer>();
        movie m = go.AddComponent<movie>();
        m.movieImages = Build.Frames(name + "_", 8);
        m.nextMovie = next;
        return go;
    }

    static GameObject Marker(string name, float x, float y)
    {
        GameObject go = Build.Obj(name);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.AddComponent<CylinderTargetBehaviour>();
        go.AddComponent<DefaultTrackableEventHandler>();
        return go;
    }

    /// <summary>What stands on a marker is hidden until the camera finds it.</summary>
    static void Hide(GameObject marker)
    {
        foreach (Renderer r in marker.GetComponentsInChildren<Renderer>(true)) r.enabled = false;
        foreach (Collider c in marker.GetComponentsInChildren<Collider>(true)) c.enabled = false;
    }

    static GameObject Shown(string name, GameObject parent)
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<Renderer>();
        return go;
    }

    static void Make()
    {
        // Vuforia's ARCamera opens and starts the phone's camera when the scene starts.
        CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
        CameraDevice.Instance.Start();

        // ---- the AR interface ----
        GameObject ui = Build.Obj("UI_AR");
        GameObject trackFrame = Build.Img("UI_trackFrame", ui).gameObject;
        GameObject energyBar = Build.Obj("UI_energyBar", ui, false);
        Image energy = Build.Img("UI_energy", energyBar);
        energy.fillAmount = 0;
        GameObject videoButton = Build.Obj("videoButton", ui, false);
        for (int i = 1; i <= 3; i++) Build.Img("button" + i, videoButton);
        GameObject authority = Build.Obj("UI_authority", ui);
        GameObject authorityTime = Build.Obj("UI_authorityTime", authority, false);
        Image[] digits = new Image[8];
        for (int i = 0; i < digits.Length; i++) digits[i] = Build.Img("time" + i, authorityTime);
        Build.Img("focus", ui).gameObject.AddComponent<autoFocus>();
        Image star = Build.Img("UI_cardStar", ui);
        star.gameObject.AddComponent<UI_cardStar>().sprites = Build.Sprites("star", 6);

        // ---- the AR camera ----
        GameObject cam = Build.Obj("ARCamera", null, true, "MainCamera");
        cam.transform.localPosition = new Vector3(540, 960, -1000);
        cam.AddComponent<Camera>();
        TrackMarker track = cam.AddComponent<TrackMarker>();
        track.UI_energyBar = energyBar;
        track.UI_energy = energy;
        track.videoButton = videoButton;
        GameObject fps = Build.Obj("FPS", cam);
        fps.AddComponent<Text>();
        fps.AddComponent<HUDFPS>();

        GameObject main = Build.Obj("Main", null, true, "Main");
        ARMain ar = main.AddComponent<ARMain>();
        ar.UI_AR = ui;
        ar.UI_trackFrame = trackFrame;
        ar.UI_authority = authority;
        ar.UI_authorityTime = authorityTime;
        ar.UIs_time = digits;
        ar.sprites_time = Build.Sprites("time", 10);
        main.AddComponent<AR_goBack>();

        Build.Obj("BundleMain", null, true, "BundleMain").AddComponent<BundleMain>().ARBundleName = Bundles;

        // ---- the map: its energy cards, scene and group video ----
        GameObject map = Marker("Map1", 540, 960);
        map.AddComponent<AudioSource>();
        MapInfo info = map.AddComponent<MapInfo>();
        // Unity's Collider base class has no size; only subclasses such as BoxCollider carry one.
        // The stub Collider takes the size directly, here an area of 600 by 600 on the map.
        Build.Obj("map", map).AddComponent<Collider>().size = new Vector3(600, 600, 1);
        info.scene = Shown("scene", map);
        Movie("movie", "Movie/movie2", info.scene);
        VideoPlay play = Shown("VideoPlay", info.scene).AddComponent<VideoPlay>();
        play.videoImages = Build.Frames("VideoPlay_", 8);
        play.isEnd = true;
        GameObject[] scenePos = { Build.Obj("pos0", info.scene), Build.Obj("pos1", info.scene) };
        info.cardObj = new GameObject[Cards];
        for (int i = 0; i < Cards; i++)
        {
            info.cardObj[i] = Shown("card" + i, map);
            Shown("singleShow", info.cardObj[i]).AddComponent<ShowCard>();
        }
        info.group = Shown("group", map);
        VideoMain groupVideo = Video(info.group, 7, Fragments("group", GroupFragments), null, null, "groupAudio", null, null);
        groupVideo.scenePos = scenePos;
        groupVideo.sceneName = SceneNames;
        groupVideo.sceneObj = new GameObject[SceneNames.Length];
        info.showGroupCS = Shown("showGroup", info.group).AddComponent<ShowGruop>();
        info.getEnergy = new bool[Cards];
        info.UI_energyBar = energyBar;
        info.UI_energy = energy;
        Hide(map);

        // ---- the six cards ----
        info.assignCard = new GameObject[Cards];
        VideoMain firstVideo = null;
        for (int i = 0; i < Cards; i++)
        {
            int n = i + 1;
            GameObject card = info.assignCard[i] = Marker("Card" + n, 90 + 180 * i, 300);
            CardInfo cardInfo = card.AddComponent<CardInfo>();
            cardInfo.energyId = i;
            cardInfo.assingMap = map;
            GameObject video = Shown("videoMain", card);
            video.AddComponent<Collider>().size = new Vector3(150, 150, 1);
            VideoMain vm = Video(video, n, Fragments("c" + n + "v1", 2), Fragments("c" + n + "v2", 2), Fragments("c" + n + "v3", 2),
                AudioName(n, 1), AudioName(n, 2), AudioName(n, 3));
            if (firstVideo == null) firstVideo = vm;
            video.AddComponent<VideoLookAt>().center = Build.Obj("center", card);
            UI_cardHint hint = Shown("cardHint", card).AddComponent<UI_cardHint>();
            hint.DefaultTrackableEventHandlerCS = card.GetComponent<DefaultTrackableEventHandler>();
            hint.MapInfoCS = info;
            Hide(card);
        }

        // ---- the download prompt of the first card's first video ----
        GameObject tip = Build.Obj("UITip_VideoDownload", ui);
        VideoDownload prompt = tip.AddComponent<VideoDownload>();
        prompt.videoMainCS = firstVideo;
        firstVideo.downloadName = firstVideo.video1Name;
        firstVideo.buttonId = 1;
        prompt.UI_text = Build.Img("text", tip);
        prompt.texs = Build.Sprites("tip_download", 2);
        Build.Img("enter", tip);
        Build.Img("cancel", tip);

        // ---- small parts ----
        Build.Img("TestEventListener", ui).gameObject.AddComponent<TestEventListener>();
        Build.Img("touchCard", ui).gameObject.AddComponent<touchCard>();
        GameObject gyro = Build.Obj("Gyro");
        gyro.AddComponent<GyroController>().targetRotation = Build.Obj("target", gyro).transform;
        Build.Obj("BG", gyro);
    }

    public static VideoMain Video(GameObject go, int bundleID, string[] v1, string[] v2, string[] v3, string a1, string a2, string a3)
    {
        VideoMain vm = go.AddComponent<VideoMain>();
        vm.bundleID = bundleID;
        vm.video1Name = v1; vm.video2Name = v2; vm.video3Name = v3;
        vm.audioName1 = a1; vm.audioName2 = a2; vm.audioName3 = a3;
        vm.defaultTex = new Texture2D(1, 1) { name = "default" };
        return vm;
    }
}
