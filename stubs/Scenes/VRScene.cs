// Stand-in for the VR and Photo scenes and their prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class VRScene
{
    /// <summary>The bundles the VR scene loads (BundleMain.VRBundleName).</summary>
    public static readonly string[] Bundles = Names();

    const int MapCards = 36, HiddenCards = 12;

    static string[] Names()
    {
        List<string> n = new List<string> { "UI_infoFree", "UI_VRMapFree", "UI_VRMap_Hide", "UI_hideArea", "drawCardEffect1", "drawCardEffect2" };
        for (int m = 1; m <= 6; m++) n.AddRange(new[] { "UI_info" + m, "UI_VRMap" + m, "UI_book" + m, "VRScene" + m, Photo(m) });
        for (int h = 1; h <= HiddenCards; h++) n.Add("hideCard" + h);
        for (int k = 1; k <= MapCards + HiddenCards; k++)
        {
            n.Add("UI_VRCard" + k);
            if (k > ARScene.Cards) n.Add(Audio(k, 1));
        }
        return n.ToArray();
    }

    static string Photo(int map) { return "photo" + (char)('A' + map - 1); }
    // Card k's video v is named as in the AR scene, whose cards 1-6 are cards 1-6 here (their bundles
    // are the AR stand-in's, which VR loads too); its two fragments are downloaded by VideoMain on first
    // play. Cards 1-6 have an audio a video (AR's), the others one for their three videos. VideoMain's
    // ids are the AR cards' (1-6), then after the AR group's 7.
    static string Audio(int card, int v) { return "c" + card + "a" + (card <= ARScene.Cards ? v.ToString() : ""); }
    static string[] Video(int card, int v) { return new[] { "c" + card + "v" + v + "f0", "c" + card + "v" + v + "f1" }; }
    static int VideoID(int card) { return card <= ARScene.Cards ? card : card + 1; }

    public static void Register()
    {
        Host.RegisterScene("VR", MakeVR);
        Host.RegisterScene("Photo", MakePhoto);

        Build.Prefab("UIObj/UI_drawCard", DrawCard);
        Build.Prefab("UI_infoFree", () => Info("UI_infoFree", "UI_VRMapFree"));
        Build.Prefab("UI_VRMapFree", () => Map("UI_VRMapFree", 1)); // map 1's cards, book, scene and photos
        Build.Prefab("UI_VRMap_Hide", MapHide);
        Build.Prefab("UI_hideArea", HideArea);
        Build.Prefab("drawCardEffect1", () => Effect("drawCardEffect1", 5, false));
        Build.Prefab("drawCardEffect2", () => Effect("drawCardEffect2", 6, true));
        for (int m = 1; m <= 6; m++)
        {
            Build.Prefab("UI_info" + m, () => Info("UI_info" + m, "UI_VRMap" + m));
            Build.Prefab("UI_VRMap" + m, () => Map("UI_VRMap" + m, m));
            Build.Prefab("UI_book" + m, () => Book(m));
            Build.Prefab("VRScene" + m, () => Build.Obj("VRScene" + m));
            Build.Prefab(Photo(m), () => Build.Img(Photo(m)).gameObject);
        }
        for (int h = 1; h <= HiddenCards; h++) Build.Prefab("hideCard" + h, () => ShowDrawCard("hideCard" + h));
        for (int k = 1; k <= MapCards + HiddenCards; k++)
        {
            Build.Prefab("UI_VRCard" + k, () => Card(k));
            if (k <= ARScene.Cards) continue;
            ARScene.AudioPrefab(Audio(k, 1));
            for (int v = 1; v <= 3; v++)
            {
                string[] names = Video(k, v);
                for (int f = 0; f < names.Length; f++) ARScene.Fragment(names[f], 4, f == names.Length - 1);
            }
        }
    }

    // ---- the VR scene ----

    static void MakeVR()
    {
        Build.Obj("Audio_BG", null, true, "Audio_BG").AddComponent<AudioSource>();
        Build.Obj("Audio_Button", null, true, "Audio_Button").AddComponent<AudioSource>();
        BundleMain bundleMain = Build.Obj("BundleMain", null, true, "BundleMain").AddComponent<BundleMain>();
        bundleMain.VRBundleName = Bundles;
        bundleMain.ARBundleName = ARScene.Bundles;

        GameObject bg = Build.Img("UI_BG").gameObject;
        GameObject menuObj = Build.Obj("Convas_menu");
        GameObject back = Build.Img("UI_backButton").gameObject;
        Image alpha = Build.Img("UI_alpha", null, false);

        VRMain main = Build.Obj("VRMain", null, true, "VRMain").AddComponent<VRMain>();
        main.UI_menu = menuObj;
        main.UI_backButton = back;
        main.UI_BG = bg;
        main.UI_alpha = alpha;

        Menu menu = menuObj.AddComponent<Menu>();
        menu.VRMainCS = main;
        menu.UI_menu = menuObj;
        menu.UI_lock = new GameObject[6];
        // Wired but set by no script (Info's lock and unlock looks show a map's state): left hidden.
        for (int i = 0; i < 6; i++) menu.UI_lock[i] = Build.Img("UI_lock" + (i + 1), menuObj, false).gameObject;
        menu.UI_effect = new GameObject[7];
        for (int i = 0; i < 7; i++) menu.UI_effect[i] = Build.Obj("UI_effect" + i, menuObj, false);
        Image digit = Build.Img("coin", menuObj);
        ShowCoin coin = digit.gameObject.AddComponent<ShowCoin>();
        coin.sprites = Build.Sprites("coin", 10);
        digit.sprite = coin.sprites[0];
        menu.UITip_noCoin = Build.Obj("UITip_noCoin", menuObj, false);
        menu.tip_buyCoin = Build.Obj("tip_buyCoin", menuObj, false);
        menu.tip_buyCoinFinish = Build.Obj("tip_buyCoinFinish", menuObj, false);

        Build.Obj("AuthorityTimer").AddComponent<AuthorityTimer>().MenuCS = menu;
    }

    /// <summary>A map's info page: locked or unlocked look, buy and finish tips.</summary>
    static GameObject Info(string name, string scene)
    {
        GameObject root = Build.Obj(name);
        Info info = root.AddComponent<Info>();
        info.sceneName = scene;
        info.lockObj = Build.Obj("lock", root, false);
        info.unlockObj = Build.Obj("unlock", root, false);
        info.UITip_checkBuy = Build.Obj("UITip_checkBuy", root, false);
        info.UITip_finishBuy = Build.Obj("UITip_finishBuy", root, false);
        return root;
    }

    /// <summary>A card's video screen: VideoMain with its three videos and audio, and a Renderer.</summary>
    static GameObject CardVideo(string name, GameObject parent, int card)
    {
        GameObject go = Build.Obj(name, parent);
        go.AddComponent<Renderer>();
        VideoMain v = ARScene.Video(go, VideoID(card), Video(card, 1), Video(card, 2), Video(card, 3), Audio(card, 1), Audio(card, 2), Audio(card, 3));
        v.defaultTex.name = "default" + card;
        return go;
    }

    /// <summary>An object whose VideoMain places the map's scene object (LoadScene).</summary>
    static VideoMain Scenery(string name, GameObject parent, int map, bool active)
    {
        GameObject go = Build.Obj(name, parent, active);
        VideoMain v = go.AddComponent<VideoMain>();
        v.sceneName = new[] { "VRScene" + map };
        v.scenePos = new[] { go };
        v.sceneObj = new GameObject[1];
        return v;
    }

    static GameObject Map(string name, int map)
    {
        GameObject root = Build.Obj(name);
        VRMap m = root.AddComponent<VRMap>();
        m.mapID = map;
        m.bookName = "UI_book" + map;
        m.videoObj = new GameObject[6];
        for (int i = 0; i < 6; i++) m.videoObj[i] = CardVideo("video" + (i + 1), root, (map - 1) * 6 + i + 1);
        m.UIButtons = new[] { Build.Img("button_book", root).gameObject };
        m.buttons = new GameObject[4];
        string[] buttons = { "button_video1", "button_video2", "button_video3", "button_photo" };
        for (int i = 0; i < 4; i++) m.buttons[i] = Build.Img(buttons[i], root, false).gameObject;
        m.UI_frame = Build.Img("UI_frame", root).gameObject;
        m.VideoMainCS = Scenery("BG", root, map, true);
        return root;
    }

    static GameObject Book(int map)
    {
        GameObject root = Build.Obj("UI_book" + map);
        VRBook book = root.AddComponent<VRBook>();
        string[] n = new string[6];
        for (int i = 0; i < 6; i++) n[i] = "UI_VRCard" + ((map - 1) * 6 + i + 1);
        book.card1Name = n[0]; book.card2Name = n[1]; book.card3Name = n[2];
        book.card4Name = n[3]; book.card5Name = n[4]; book.card6Name = n[5];
        return root;
    }

    /// <summary>A card page: map cards go to their map's video (VRCard), hidden cards to VRMapHide (VRCard_Hide).</summary>
    static GameObject Card(int card)
    {
        GameObject root = Build.Img("UI_VRCard" + card).gameObject;
        if (card <= MapCards) root.AddComponent<VRCard>().ID = (card - 1) % 6;
        else root.AddComponent<VRCard_Hide>();
        return root;
    }

    static GameObject MapHide()
    {
        GameObject root = Build.Obj("UI_VRMap_Hide");
        VRMapHide m = root.AddComponent<VRMapHide>();
        m.scenes = new GameObject[6];
        for (int i = 0; i < 6; i++) m.scenes[i] = Scenery("scene" + (i + 1), root, i + 1, false).gameObject;
        m.cardObj = new GameObject[HiddenCards];
        for (int i = 0; i < HiddenCards; i++) m.cardObj[i] = CardVideo("card" + (i + 1), root, MapCards + i + 1);
        return root;
    }

    static GameObject HideArea()
    {
        GameObject root = Build.Obj("UI_hideArea");
        VRHideArea area = root.AddComponent<VRHideArea>();
        area.scrollView = Build.Obj("scrollView", root).AddComponent<ScrollRect>();
        area.pos = new GameObject[12];
        for (int i = 0; i < 12; i++) area.pos[i] = Build.Img("pos" + (i + 1), area.scrollView.gameObject).gameObject;
        area.hideCard = new GameObject[HiddenCards];
        for (int i = 0; i < HiddenCards; i++)
        {
            area.hideCard[i] = Build.Img("card" + (i + 1), root, false).gameObject;
            area.hideCard[i].AddComponent<HideTransfer>().hide_cardID = i;
        }
        area.p1 = Build.Obj("p1", root);
        area.p2 = Build.Obj("p2", root, false);
        area.UITip = Build.Obj("UITip", root, false);
        return root;
    }

    // ---- drawing hidden cards ----

    static GameObject DrawCard()
    {
        GameObject root = Build.Obj("UI_drawCard");
        GameObject view = Build.Obj("scrollView", root);
        view.AddComponent<ScrollRect>().horizontalNormalizedPosition = 0.75f;
        ScrollViewMove move = view.AddComponent<ScrollViewMove>();
        move.card = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            move.card[i] = Build.Img("card" + (i + 1), view).gameObject;
            move.card[i].AddComponent<Button>();
        }
        return root;
    }

    /// <summary>hideCardN: the drawn card's show (its animation ends in NextAnimation), light and card.</summary>
    static GameObject ShowDrawCard(string name)
    {
        GameObject root = Build.Obj(name);
        GameObject show = Build.Obj("show", root);
        show.AddComponent<Animator>();
        UI_showDrawCard s = show.AddComponent<UI_showDrawCard>();
        s.lightObj = Build.Img("light", show, false);
        s.lightObj.enabled = false;
        s.cardObj = Build.Img("card", show, false).gameObject;
        return root;
    }

    static GameObject Effect(string name, int frames, bool end)
    {
        GameObject root = Build.Obj(name);
        SpriteFragment f = root.AddComponent<SpriteFragment>();
        f.sprites.AddRange(Build.Sprites(name, frames));
        f.isEnd = end;
        return root;
    }

    // ---- the Photo scene ----

    static void MakePhoto()
    {
        Build.Obj("BundleMain", null, true, "BundleMain").AddComponent<BundleMain>();
        GameObject root = Build.Obj("PhotoMain");
        root.AddComponent<AudioSource>();
        PhotoMain photo = root.AddComponent<PhotoMain>();
        string[] buttons = { "button_back", "button_take", "button_change" };
        photo.notPhotoObj = new GameObject[3];
        for (int i = 0; i < 3; i++) photo.notPhotoObj[i] = Build.Img(buttons[i], root).gameObject;
        photo.Tip = Build.Obj("Tip", root, false);
        photo.frameObj = new GameObject[4];
        for (int i = 0; i < 4; i++) photo.frameObj[i] = Build.Img("frame" + (i + 1), root, false).gameObject;
    }
}
