// Stand-in for the Home scene and its prefabs (Unity's editor data can't be had): the objects,
// names, tags and wired fields that the scripts use, with blank art.
using UnityEngine;
using UnityEngine.UI;

public static class HomeScene
{
    /// <summary>The bundles the Home scene loads (BundleMain.HomeBundleName).</summary>
    public static readonly string[] Bundles = { "UI_login", "UI_VoiceSetting", "Home_classic", "Home_ARVR", "Home_instruction", "UI_ARInstruction", "UI_VRInstruction" };

    public static void Register()
    {
        Host.RegisterScene("Home", Make);
        Build.Prefab("UIObj/UI_loading", Loading);
        Build.Prefab("UIObj/UI_checking", Checking);
        Build.Prefab("UIObj/UI_networkError", () => Dialog<UI_networkError>("UI_networkError"));
        Build.Prefab("UIObj/Tip_networkError", () => Dialog<UI_networkError>("Tip_networkError"));
        Build.Prefab("UIObj/Tip_doubleLogin", () => Dialog<UI_doubleLogin>("Tip_doubleLogin"));
        Build.Prefab("UIObj/Tip_checkDoubleLogin", () => Dialog<UI_doubleLogin>("Tip_checkDoubleLogin"));
        Build.Prefab("UIObj/UI_Personal", Personal);
        Build.Prefab("UI_login", () => Login(null).gameObject);
        Build.Prefab("UI_VoiceSetting", Voice);
        Build.Prefab("Home_classic", () => Page("Home_classic", "http://app-server.example/classic.html", true));
        Build.Prefab("Home_ARVR", () => Page("Home_ARVR", "http://app-server.example/arvr.html", false));
        Build.Prefab("Home_instruction", () => Page("Home_instruction", "http://app-server.example/instruction.html", false));
        Build.Prefab("UI_ARInstruction", () => Instruction("UI_ARInstruction"));
        Build.Prefab("UI_VRInstruction", () => Instruction("UI_VRInstruction"));
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Build.Obj(name, parent, active).AddComponent<T>();
    }

    static GameObject Dialog<T>(string name) where T : Component, new()
    {
        GameObject go = Add<T>(name, null).gameObject;
        Build.Img("Enter", go);
        return go;
    }

    static void Make()
    {
        Home home = Add<Home>("Home", null);
        home.UI_alpha = Build.Img("UI_alpha", null, false);
        home.Tip_access = Build.Obj("Tip_access");
        home.UI_toggle = Add<Toggle>("Toggle", home.Tip_access);
        Build.Img("Access", home.Tip_access);
        Build.Img("Decline", home.Tip_access);

        UI_Splash splash = Add<UI_Splash>("splash", null);
        splash.HomeCS = home;
        splash.speed = 2;
        splash.UI_splash = new Image[9];
        for (int i = 0; i < 9; i++) splash.UI_splash[i] = Build.Img("splash" + i, splash.gameObject);
        home.splash = splash.gameObject;

        home.homeObj = Build.Obj("homeObj", null, false);
        home.homeObj.AddComponent<UI_scale>();
        foreach (string b in new[] { "ToClassic", "ToVRAR", "ToInstruction" }) Build.Img(b, home.homeObj);

        home.audio_bg = Build.Obj("audio_bg", null, false, "Audio_BG");
        home.audio_bg.AddComponent<AudioSource>();
        Build.Obj("audio_button", null, true, "Audio_Button").AddComponent<AudioSource>();

        home.bundleMain = Build.Obj("bundleMain", null, false, "BundleMain");
        BundleMain bm = home.bundleMain.AddComponent<BundleMain>();
        bm.HomeBundleName = Bundles;
        bm.ARBundleName = ARScene.Bundles;
        bm.VRBundleName = VRScene.Bundles;
        bm.HomeCS = home;
        home.bundleMain.AddComponent<CheckDoubleLogin>().enabled = false;

        home.UI_bottom = Build.Obj("UI_bottom", null, false);
        BottomMenu bottom = home.UI_bottom.AddComponent<BottomMenu>();
        foreach (string b in new[] { "button_setting", "button_personal" })
        {
            Image img = Build.Img(b, home.UI_bottom);
            img.gameObject.AddComponent<PlayButtonAudio>();
            img.gameObject.AddComponent<UI_pressButtonEffect>().realButton = img;
        }

        Member member = Login(home);
        member.BottomMenuCS = bottom;
        bottom.UI_login = home.UI_login = member.gameObject;
        home.UI_login.SetActive(false);

        Add<AuthorityTimer>("AuthorityTimer", null);
        Add<testdownload>("testdownload", null);
    }

    /// <summary>The login dialog: login, register, forgotten password, tips, guest login.</summary>
    static Member Login(Home home)
    {
        Member m = Add<Member>("UI_login", null);
        GameObject go = m.gameObject;
        m.HomeCS = home;
        m.alpha = Build.Img("alpha", go);
        m.sprite_text = Build.Sprites("text", 14);
        m.login_input = Build.Obj("login_input", go);
        m.input_account = Add<InputField>("input_account", m.login_input);
        m.input_password = Add<InputField>("input_password", m.login_input);
        m.toggle_autoLogin = Add<Toggle>("toggle_autoLogin", m.login_input);
        m.toggle_autoLogin.isOn = true;
        m.login_UI = Build.Obj("login_UI", go);
        m.button_personal = Add<Button>("button_personal", m.login_UI);
        m.register_input = Build.Obj("register_input", go, false);
        m.input_registerAccount = Add<InputField>("input_registerAccount", m.register_input);
        m.input_registerPassword = Add<InputField>("input_registerPassword", m.register_input);
        m.input_checkPassword = Add<InputField>("input_checkPassword", m.register_input);
        m.UI_toggle = Add<Toggle>("UI_toggle", m.register_input);
        m.register_UI = Build.Obj("register_UI", go, false);
        m.forgotPW_input = Build.Obj("forgotPW_input", go, false);
        m.input_forgotPWAccount = Add<InputField>("input_forgotPWAccount", m.forgotPW_input);
        m.forgotPw_UI = Build.Obj("forgotPw_UI", go, false);
        m.image_text = Build.Img("tip", go, false);
        m.tip = m.image_text.gameObject;
        m.tip_text = Build.Obj("tip_text", go, false);
        m.text_email = Add<Text>("text_email", m.tip_text);
        m.UI_tipNotyet = Build.Obj("UI_tipNotyet", go, false);
        m.UI_resend = Build.Img("UI_resend", m.UI_tipNotyet).gameObject;
        m.UI_guestLogin = Build.Img("UI_guestLogin", go).gameObject;
        m.UI_tipGuestLogin = Build.Obj("UI_tipGuestLogin", go, false);
        m.UI_tipReplace = Build.Obj("UI_tipReplace", go, false);
        m.backButton = Build.Img("backButton", go, false).gameObject;
        return m;
    }

    static GameObject Loading()
    {
        UI_animation a = Add<UI_animation>("UI_loading", null);
        a.UI_Obj = Build.Img("animation", a.gameObject).gameObject;
        a.fragmentName = Build.Sprites("loading", 8);
        a.speed = 10;
        a.barObj = Build.Obj("barObj", a.gameObject, false);
        a.bar = Build.Img("bar", a.barObj);
        return a.gameObject;
    }

    static GameObject Checking()
    {
        UI_checking c = Add<UI_checking>("UI_checking", null);
        c.bar = Build.Img("bar", c.gameObject);
        c.UI_check = Build.Obj("UI_check", c.gameObject);
        c.UI_downloading = Build.Obj("UI_downloading", c.gameObject, false);
        c.UI_alpha = Build.Img("UI_alpha", c.gameObject);
        return c.gameObject;
    }

    /// <summary>The logged-in member's page: its settings with the serial-code dialog, and a login dialog
    /// (a guest's way to an account) whose Back returns to the settings.</summary>
    static GameObject Personal()
    {
        GameObject page = Build.Obj("UI_Personal");
        page.AddComponent<BottomMenu>().myParent = page;
        GameObject settings = Build.Obj("UI_personalSetting", page);
        Build.Img("button_encryption", settings);
        Encryption e = Add<Encryption>("UI_encryption", settings, false);
        e.UIs = Build.Sprites("encryption", 6);
        e.UI_text = Build.Obj("UI_text", e.gameObject);
        e.UI_tip = Build.Img("UI_tip", e.gameObject, false);
        e.UIObj_input = Build.Obj("UIObj_input", e.gameObject);
        e.input1 = Add<InputField>("input1", e.UIObj_input);
        e.input2 = Add<InputField>("input2", e.UIObj_input);
        e.UIObj_cancel = Build.Img("UIObj_cancel", e.gameObject).gameObject;
        e.UIObj_enter = Build.Img("UIObj_enter", e.gameObject).gameObject;
        Member login = Login(null);
        login.transform.parent = page.transform;
        login.gameObject.SetActive(false);
        login.needBack = true;
        login.UI_personalSetting = settings;
        return page;
    }

    static GameObject Voice()
    {
        VoiceSetting v = Add<VoiceSetting>("UI_VoiceSetting", null);
        v.sliderObj_button = Add<Slider>("slider_button", v.gameObject);
        v.sliderObj_bg = Add<Slider>("slider_bg", v.gameObject);
        v.toggle_button = Add<Toggle>("toggle_button", v.gameObject);
        v.toggle_bg = Add<Toggle>("toggle_bg", v.gameObject);
        v.alpha = Build.Img("alpha", v.gameObject);
        return v.gameObject;
    }

    /// <summary>A home page with its web links, tip and buttons; the classic page opens with a not-yet notice.</summary>
    static GameObject Page(string name, string url, bool notice)
    {
        webview w = Add<webview>(name, null);
        w.url = url;
        w.tip = Build.Img("tip", w.gameObject, false).gameObject;
        foreach (string b in new[] { "Back", "OpenWeb", "OpenTip" }) Build.Img(b, w.gameObject);
        if (notice) Add<notyet>("notyet", w.gameObject);
        return w.gameObject;
    }

    static GameObject Instruction(string name)
    {
        UI_instruction u = Add<UI_instruction>(name, null);
        Build.Img("BG", u.gameObject, false);
        u.maxPage = 4;
        u.scroll = Add<ScrollRect>("scroll", u.gameObject);
        u.dots = new GameObject[4];
        for (int i = 0; i < 4; i++) u.dots[i] = Build.Img("dot" + i, u.gameObject, i == 0).gameObject;
        u.button_back = Build.Img("button_back", u.gameObject).gameObject;
        u.button_skip = Build.Img("button_skip", u.gameObject).gameObject;
        return u.gameObject;
    }
}
