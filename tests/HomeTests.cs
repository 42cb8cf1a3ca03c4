// Home scene jobs H1-H16 and the small parts of S2, driven as a user does, on the server stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the scene with command strings given to Do: "call &lt;object&gt;
/// &lt;Component&gt;.&lt;Method&gt;", "set &lt;object&gt; &lt;Component&gt;.&lt;property&gt;
/// &lt;value&gt;", "wait &lt;seconds&gt;", "key", "swipe" and "tap". Until waits for a condition,
/// and Shown, Find and Part read the scene back.
/// </summary>
public class HomeTests : GameTest
{
    /// <summary>
    /// These prefixes are joined to a member or child name at each use. For example, M + "Login"
    /// gives "call UI_login Member.Login", and L + "tip" gives "UI_login/tip".
    /// </summary>
    const string Pw = "abc123", L = "UI_login/", M = "call UI_login Member.", S = "set UI_login/";
    const string B = "call UI_bottom BottomMenu.", H = "call Home Home.";
    const string Enc = "UI_Personal(Clone)/UI_personalSetting/UI_encryption";

    /// <summary>
    /// Builds a new address on each call: "h", then the first 12 hex digits of a GUID (the "N"
    /// format has no dashes), then a fixed mail domain. Registrations in different tests therefore
    /// do not reuse an address.
    /// </summary>
    static string NewName() { return "h" + Guid.NewGuid().ToString("N").Substring(0, 12) + "@mail.example"; }
    /// <summary>
    /// The text goes after "InputField.text " with a space. An empty text leaves that trailing
    /// space, and H14 relies on this to append the value later.
    /// </summary>
    static string T(string path, string text) { return "set " + path + " InputField.text " + text; }
    static string Pref(string key) { return PlayerPrefs.GetString(key); }
    static string Sprite(string path) { return Part<Image>(path).sprite.name; }
    /// <summary>
    /// Login tips are told apart by their image's sprite name, such as "text1" or "text4", not by a
    /// Text component.
    /// </summary>
    static string Tip() { return Sprite(L + "tip"); }
    /// <summary>
    /// Counts mails whose first line is exactly "To: &lt;account&gt;". The newline in the prefix
    /// stops a longer address that merely begins with account from counting.
    /// </summary>
    static int MailsTo(string account) { return Server.Mails.Count(m => m.StartsWith("To: " + account + "\n")); }
    static BundleMain Bundles() { return Part<BundleMain>("bundleMain"); }
    /// <summary>
    /// Registered leaves the account unverified, which LoginRefusals and H7 depend on. Verified
    /// also runs Verify, so the account can log in.
    /// </summary>
    static string Registered() { string a = NewName(); Register(a, Pw); return a; }
    static string Verified() { string a = Registered(); Verify(a); return a; }

    /// <summary>
    /// Returns once any of three results is shown: a tip, the panel an unverified account gets (see
    /// LoginRefusals), or the double-login prompt (see H10).
    /// </summary>
    static void TryLogin(string account, string password)
    {
        Do(M + "ToLogin", T(L + "login_input/input_account", account),
            T(L + "login_input/input_password", password), M + "Login");
        Until(() => Shown(L + "tip") || Shown(L + "UI_tipNotyet") || Shown("Tip_checkDoubleLogin(Clone)"));
    }

    /// <summary>
    /// Fill waits for nothing, so each caller waits or asserts on its own. The terms toggle is set
    /// on every call, so one case's state does not carry into the next.
    /// </summary>
    static void Fill(string account, string password, string check, bool terms)
    {
        Do(M + "ToLogin", M + "NewMember",
            T(L + "register_input/input_registerAccount", account),
            T(L + "register_input/input_registerPassword", password),
            T(L + "register_input/input_checkPassword", check),
            S + "register_input/UI_toggle Toggle.isOn " + (terms ? "on" : "off"), M + "Register");
    }

    /// <summary>
    /// Waits only for the tip, so callers can read its sprite straight away.
    /// </summary>
    static void Forgot(string account)
    {
        Do(M + "ToLogin", M + "ForgotPassword",
            T(L + "forgotPW_input/input_forgotPWAccount", account), M + "Enter_GetPassword");
        Until(() => Shown(L + "tip"));
    }

    [Fact]
    public void H1_SplashFadesThenShowsHomeAndLogin()
    {
        StartHome();
        Restart();
        Host.LoadScene("Home");
        // Traces the splash timing. At 6 seconds the splash is still up, its first image has faded
        // to alpha 0, and home is hidden. After 12.5 seconds in total, the splash object is gone.
        Do("wait 6");
        Assert.True(Shown("splash"));
        Assert.Equal(0, Part<Image>("splash/splash0").color.a);
        Assert.False(Shown("homeObj"));
        Do("wait 6.5");
        Assert.Null(Find("splash"));
        Assert.True(Shown("homeObj") && Shown("audio_bg"));
        Until(() => Shown("UI_login"));
    }

    [Fact]
    public void H2_ConsentAccessDeclineAndForget()
    {
        Host.LoadScene("Home");
        // 12.5 seconds matches H1's total wait, so the splash is gone before Access is called.
        // With the toggle still unticked, Access leaves the consent tip up and home hidden.
        Do("wait 12.5", H + "Access");
        Assert.True(Shown("Tip_access"));
        Assert.False(Shown("homeObj"));
        // Ticking the toggle and then calling Access again accepts the consent and brings up home,
        // login and the bundle loader.
        Do("set Tip_access/Toggle Toggle.isOn true", H + "Access", "wait 0.1");
        Assert.Null(Find("Tip_access"));
        Assert.True(Shown("homeObj") && Shown("audio_bg") && Shown("UI_login") && Shown("bundleMain"));
        // After a restart the consent is remembered, so the tip does not come back.
        Restart();
        Host.LoadScene("Home");
        Do("wait 0.1");
        Assert.Null(Find("Tip_access"));
        // Key D removes the stored "access" key, as the next assertion checks. Decline then asks
        // the host to quit.
        Do("key D");
        Assert.False(PlayerPrefs.HasKey("access"));
        Do(H + "Decline");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void H3_FirstStartDownloadsSecondDownloadsNothing()
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // The capture is wrapped in TextWriter.Synchronized so that writes from several threads do
        // not interleave. The finally block puts the real console back even when StartHome throws.
        Console.SetOut(TextWriter.Synchronized(log));
        try { StartHome(); }
        finally { Console.SetOut(console); }
        // The expected list is the Home bundles, then the AR bundles, then the VR bundles, in that
        // order.
        Assert.Equal(HomeScene.Bundles.Concat(ARScene.Bundles).Concat(VRScene.Bundles), Bundles().downloadList);
        // Each successful bundle fetch logs ".assetBundle -> 200". The test expects exactly one
        // such line beyond the entries of the download list.
        Assert.Equal(Bundles().downloadList.Count + 1, log.ToString().Split('\n').Count(l => l.Contains(".assetBundle -> 200")));
        // Only the Home bundles are checked as loaded asset bundles at this point.
        Assert.All(HomeScene.Bundles, b => Assert.NotNull(DownloadManager.Instance.GetWWW(b + ".assetBundle").assetBundle));
        Assert.Null(Find("UI_checking(Clone)"));
        Assert.True(Shown("UI_login") && Shown("UI_bottom"));
        Restart();
        // On the second start everything is already stored, so the download list stays empty.
        StartHome();
        Assert.Empty(Bundles().downloadList);
    }

    [Fact]
    public void NewVersionClearsOnlyTheNamedBundles()
    {
        StartHome();
        try
        {
            // Raises the server version and names two changed bundles, so the next start sees an
            // update.
            Server.Version = "2.0";
            Server.ChangedBundles = new[] { "Home_classic", "UI_login" };
            Restart();
            StartHome();
            // Only the two named bundles are fetched again. They come in download-list order,
            // UI_login first, not in the order given to ChangedBundles.
            Assert.Equal(new[] { "UI_login", "Home_classic" }, Bundles().downloadList);
            Assert.Contains("BM.data download finish", Debug.Logs);
            Restart();
            // Once the update has been stored, a further start downloads nothing.
            StartHome();
            Assert.Empty(Bundles().downloadList);
        }
        finally { Server.Version = "1.0.1"; Server.ChangedBundles = new string[0]; }
    }

    [Fact]
    public void H4_LoginStoresTheAccountAndCloses()
    {
        // Logs in with that goods string and 3 coins. The stored login is the goods string with
        // the coin count appended as a seventh field.
        string account = StartLoggedIn("-2*0*0*0*0*0", 3);
        Assert.Null(Find("UI_login"));
        Assert.Equal("-2*0*0*0*0*0*3", Pref("login"));
        Assert.Equal(account, Pref("account"));
        Assert.Equal(1, PlayerPrefs.GetInt("autoLogin"));
        Assert.Equal(3, PlayerPrefs.GetInt("coin"));
        // Only the first field is non-zero, and only the first entry of unlockGoods is true.
        Assert.Equal("True False False False False False", string.Join(" ", VRMain.unlockGoods));
    }

    [Fact]
    public void LoginRefusals()
    {
        StartHome();
        string a = Registered();
        // Logging in with both fields empty gives text4, the same tip Register gives for an empty
        // account.
        Do(M + "Login");
        Assert.Equal("text4", Tip());
        TryLogin(a, "wrong1");
        Assert.Equal("text1", Tip());
        // Without network the tip is text11, and no loading overlay is left behind.
        Offline(() => TryLogin(a, Pw));
        Assert.Equal("text11", Tip());
        Assert.Null(Find("UI_loading(Clone)"));
        // An unknown account gets text1, the same tip as a wrong password.
        TryLogin(NewName(), Pw);
        Assert.Equal("text1", Tip());
        TryLogin(a, Pw);
        Assert.True(Shown(L + "UI_tipNotyet"));
        // The unverified login leaves the "login" pref empty.
        Assert.Empty(Pref("login"));
    }

    [Fact]
    public void H5_RegisterSendsMailOrSaysTaken()
    {
        StartHome();
        string a = NewName();
        Fill(a, Pw, Pw, true);
        Until(() => Shown(L + "tip_text"));
        Assert.Equal("text2", Tip());
        Assert.Equal(a, Part<Text>(L + "tip_text/text_email").text);
        Assert.Equal(1, MailsTo(a));
        // Registering the same address again gives text9. The wait also requires tip_text to be
        // gone, so the earlier success tip is not read by mistake.
        Fill(a, Pw, Pw, true);
        Until(() => Shown(L + "tip") && !Shown(L + "tip_text"));
        Assert.Equal("text9", Tip());
    }

    [Fact]
    public void RegisterChecksFieldsEmailAndPassword()
    {
        StartHome();
        string ok = NewName();
        // Each case is account, password and expected tip. The cases are: empty account, three
        // malformed addresses, a 3-character password, a letters-only and a digits-only password,
        // then the two cases described at the Fill call.
        var cases = new[] { ("", Pw, "text4"), ("a@b", Pw, "text5"), ("a@b.", Pw, "text5"), ("a@@b.c", Pw, "text5"),
            (ok, "ab1", "text6"), (ok, "abcdef", "text7"), (ok, "123456", "text7"), (ok, Pw + "!", "text8"), (ok, Pw, "text13") };
        foreach (var (account, password, tip) in cases)
        {
            // The confirmation is the password with a trailing "!" removed, so only the Pw + "!"
            // case has a confirmation that differs. Terms stay ticked except in the text13 case,
            // which is otherwise valid.
            Fill(account, password, password.TrimEnd('!'), tip != "text13");
            Assert.Equal(tip, Tip());
            // Each refusal hides the register form, and ToLogin brings it back before the next
            // case.
            Assert.False(Shown(L + "register_input"));
            Do(M + "ToLogin");
            Assert.True(Shown(L + "register_input"));
        }
        // None of the cases registered an account, not even the valid address refused only for the
        // terms.
        Assert.Null(Server.Find(ok));
    }

    [Fact]
    public void H6_ResendThenVerifyLinkLetsLogin()
    {
        StartHome();
        string a = Registered();
        TryLogin(a, Pw);
        Do(M + "Resend");
        Until(() => !Shown(L + "UI_tipNotyet"));
        // Two mails: one from registering and one from Resend.
        Assert.Equal(2, MailsTo(a));
        Do(M + "ToLogin");
        Verify(a);
        LogIn(a, Pw);
        Assert.Equal(a, Pref("account"));
    }

    [Fact]
    public void H7_ForgotPassword()
    {
        StartHome();
        string a = Registered();
        // With the account field empty, nothing happens within a second: no tip and no loading
        // overlay.
        Do(M + "ForgotPassword", M + "Enter_GetPassword", "wait 1");
        Assert.False(Shown(L + "tip") || Find("UI_loading(Clone)") != null);
        // An unverified account gets text0, an unknown one gets text10, and a verified one gets
        // text3 plus a new mail.
        Forgot(a);
        Assert.Equal("text0", Tip());
        Forgot(NewName());
        Assert.Equal("text10", Tip());
        Verify(a);
        Forgot(a);
        Assert.Equal("text3", Tip());
        string mail = Server.Mails.Last(m => m.StartsWith("To: " + a + "\n"));
        Do(M + "ToLogin");
        // The new password is the rest of the latest mail after "is: ", trimmed. Logging in with
        // it proves the mailed password works.
        LogIn(a, mail.Substring(mail.IndexOf("is: ") + 4).Trim());
    }

    [Fact]
    public void H8_GuestLogin()
    {
        StartHome();
        Do(M + "GuestLogin");
        Assert.True(Shown(L + "UI_tipGuestLogin"));
        Do(M + "GuestLoginCancel");
        Assert.False(Shown(L + "UI_tipGuestLogin"));
        // Without network the guest login gives text11 and leaves no loading overlay.
        Offline(() => { Do(M + "GuestLogin", M + "GuestLoginEnter"); Until(() => Shown(L + "tip")); });
        Assert.Equal("text11", Tip());
        Assert.Null(Find("UI_loading(Clone)"));
        Do(M + "GuestLogin", M + "GuestLoginEnter");
        Until(() => Find("UI_login") == null);
        // The guest pref holds the new guest account, which also becomes the current account. It
        // starts with all-zero goods and 0 coins.
        string guest = Pref("guest");
        Assert.Equal(guest, Pref("account"));
        Assert.Equal("0*0*0*0*0*0", Pref("login"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void H9_GuestReplaceMovesGoodsToTheAccount()
    {
        StartHome();
        string a = Verified();
        Do(M + "GuestLogin", M + "GuestLoginEnter");
        Until(() => Find("UI_login") == null);
        string guest = Pref("guest");
        // Gives the guest goods and coins on the server directly, so the replace has something to
        // carry over.
        Server.Find(guest).Goods[2] = "-2";
        Server.Find(guest).Coin = 2;
        string d = "UI_Personal(Clone)/UI_login";
        // Opens the personal page, hides its settings panel and shows its own login panel by hand.
        Do(B + "ToPersonal", "call UI_Personal(Clone)/UI_personalSetting GameObject.SetActive false",
            "call " + d + " GameObject.SetActive true", "wait 0.1");
        Assert.True(Shown(d + "/backButton"));
        string login = "call " + d + " Member.Login";
        // The first Login brings up the replace prompt and Cancel closes it. The second Login
        // brings it up again, which is what the next assertion checks.
        Do(T(d + "/login_input/input_account", a), T(d + "/login_input/input_password", Pw),
            login, "call " + d + " Member.GuestReplaceCancel", login);
        Assert.True(Shown(d + "/UI_tipReplace"));
        Do("call " + d + " Member.GuestReplaceEnter");
        Until(() => Find(d) == null);
        // The account now holds the guest's "-2" in field 2 and its 2 coins appended. The guest is
        // removed from both the prefs and the server.
        Assert.Equal("0*0*-2*0*0*0*2", Pref("login"));
        Assert.Empty(Pref("guest"));
        Assert.Null(Server.Find(guest));
        Assert.True(VRMain.unlockGoods[2]);
        Assert.Equal(2, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void H10_DoubleLoginMovesTheAccountAndLogsTheFirstPhoneOut()
    {
        string a = StartLoggedIn();
        // Keeps the first phone's data folder so the test can return to it later.
        string first = Data;
        Phone("phone2");
        StartHome();
        TryLogin(a, Pw);
        Do("call Tip_checkDoubleLogin(Clone) UI_doubleLogin.DoubleLogin");
        Until(() => Find("UI_login") == null);
        // After DoubleLogin confirms the move, the server records phone2 as the account's device.
        Assert.Equal("phone2", Server.Find(a).Device);
        Assert.Equal(a, Pref("account"));
        // Restarting as phone1 with its own data shows the logged-out tip and clears its stored
        // login. Enter then starts over from the splash.
        Restart("phone1", first);
        StartHome();
        Until(() => Shown("Tip_doubleLogin(Clone)"));
        Assert.Empty(Pref("login"));
        Do("call Tip_doubleLogin(Clone) UI_doubleLogin.Enter", "wait 0.1");
        Assert.Null(Find("Tip_doubleLogin(Clone)"));
        Assert.True(Shown("splash"));
    }

    [Fact]
    public void H11_HomePages()
    {
        StartLoggedIn();
        Do(H + "ToClassic");
        Assert.True(Shown("Home_classic(Clone)") && Shown("UI_alpha"));
        Assert.False(Shown("homeObj"));
        string w = "call Home_classic(Clone) webview.";
        // OpenWeb, OpenWeb2, CloseWeb and OpenTip run in that order. Afterwards UI_alpha is hidden
        // and the page's tip is shown.
        Do("wait 1.1", w + "OpenWeb", w + "OpenWeb2", w + "CloseWeb", w + "OpenTip");
        Assert.False(Shown("UI_alpha"));
        Assert.True(Shown("Home_classic(Clone)/tip"));
        Do(w + "CloseTip");
        Assert.False(Shown("Home_classic(Clone)/tip"));
        Do(w + "Back", "wait 0.1");
        Assert.Null(Find("Home_classic(Clone)"));
        Assert.True(Shown("homeObj"));
        // A swipe from x=800 to x=200 moves the AR instruction to its second page. It also hides
        // its skip button and the instruction page under it.
        Do(H + "ToInstruction", "call Home_instruction(Clone) webview.ToARInstruction", "wait 0.1", "swipe 800 900 200 900");
        Assert.False(Shown("Home_instruction(Clone)") || Shown("UI_ARInstruction(Clone)/button_skip"));
        Assert.True(Shown("UI_ARInstruction(Clone)/dot1") && Part<ScrollRect>("UI_ARInstruction(Clone)/scroll").horizontalNormalizedPosition > 0.3);
        Do("call UI_ARInstruction(Clone) UI_instruction.Back", "wait 0.1", "call Home_instruction(Clone) webview.ToVRInstruction");
        Assert.Null(Find("UI_ARInstruction(Clone)"));
        Assert.True(Shown("UI_VRInstruction(Clone)"));
        // Each Escape backs out one level: VR instruction to the instruction page, then to home.
        Do("key Escape", "wait 0.1");
        Assert.True(Shown("Home_instruction(Clone)"));
        Do("key Escape", "wait 0.1");
        Assert.True(Shown("homeObj"));
        // ToAR shows the loading overlay until the "AR" scene is loaded.
        Do(H + "ToVRAR", "call Home_ARVR(Clone) webview.ToAR");
        Assert.True(Shown("UI_loading(Clone)"));
        Until(() => Application.loadedLevelName == "AR");
    }

    [Fact]
    public void H12_BottomMenu()
    {
        StartHome();
        // Without a login, ToVRAR shows the login panel instead of the AR/VR page and records 2 in
        // nextFunction.
        Do(H + "ToVRAR");
        Assert.True(Shown("UI_login") && Find("Home_ARVR(Clone)") == null);
        Assert.Equal(2, Part<Member>("UI_login").nextFunction);
        Do(B + "ToSetting");
        Assert.True(Shown("UI_VoiceSetting(Clone)"));
        // ToPersonal closes the sound settings and, with no login, opens a login clone.
        Do(B + "ToPersonal", "wait 0.1");
        Assert.Null(Find("UI_VoiceSetting(Clone)"));
        Assert.True(Shown("UI_login(Clone)"));
    }

    [Fact]
    public void H13_SoundSettingsAreKeptAndApplied()
    {
        StartHome();
        string v = "UI_VoiceSetting(Clone)";
        // Each control is set first and then its handler is called. The assertions check what the
        // handlers applied to the two audio sources.
        Do(B + "ToSetting", "set " + v + "/slider_bg Slider.value 0.3",
            "call " + v + " VoiceSetting.SetBGVoice", "set " + v + "/toggle_button Toggle.isOn true",
            "call " + v + " VoiceSetting.SetButtonMute");
        Assert.Equal(0.3f, Part<AudioSource>("audio_bg").volume);
        Assert.True(Part<AudioSource>("audio_button").mute);
        Do("call " + v + " VoiceSetting.Close", "wait 0.1");
        Assert.Null(Find(v));
        Restart();
        // After a restart, the stored volume and mute are applied at start and shown again in the
        // slider and toggle.
        StartHome();
        Assert.Equal(0.3f, Part<AudioSource>("audio_bg").volume);
        Assert.True(Part<AudioSource>("audio_button").mute);
        Do(B + "ToSetting", "wait 0.1");
        Assert.Equal(0.3f, Part<Slider>(v + "/slider_bg").value);
        Assert.True(Part<Toggle>(v + "/toggle_button").isOn);
    }

    [Fact]
    public void H14_SerialCodeTipsAndLicenceRefusal()
    {
        StartLoggedIn();
        // in1 ends in "InputField.text " with a trailing space, and each use appends the code to
        // enter.
        string to = "call " + Enc + " Encryption.ToEncryption", in1 = T(Enc + "/UIObj_input/input1", "");
        string in2 = "set " + Enc + "/UIObj_input/input2 InputField.text ABCD1234";
        Do(B + "ToPersonal", "call " + Enc + " GameObject.SetActive true", to);
        // The first ToEncryption shows tip encryption3 with no input. The second opens the input
        // and hides the tip.
        Assert.Equal("encryption3", Sprite(Enc + "/UI_tip"));
        Assert.False(Shown(Enc + "/UIObj_input"));
        Do(to);
        Assert.True(Shown(Enc + "/UI_text") && Shown(Enc + "/UIObj_input") && !Shown(Enc + "/UI_tip"));
        // Code "201" gets encryption5 without any wait.
        Do(in1 + "201", in2, to);
        Assert.Equal("encryption5", Sprite(Enc + "/UI_tip"));
        // The leading ToEncryption comes before the new input. The "101" result only shows after a
        // wait, which Until covers.
        Do(to, in1 + "101", in2, to);
        Until(() => Shown(Enc + "/UI_tip"));
        Assert.Equal("encryption2", Sprite(Enc + "/UI_tip"));
        Do("wait 0.1", "call " + Enc + " Encryption.Cancel");
        Assert.Null(Find("UI_loading(Clone)"));
        Assert.False(Shown(Enc));
        // Cancel closes the panel with no loading overlay left, and authorityCa[0] is still false.
        Assert.False(AuthorityTimer.authorityCa[0]);
    }

    [Fact]
    public void H15_AuthorityCountsDownAndIsCancelled()
    {
        StartHome();
        string a = Verified();
        // The bool picks VR (true) or AR (false), then come the index, the seconds (20 here) and
        // the end code.
        Server.Grant(a, false, 2, 20, "2222");
        Server.Grant(a, true, 1, 20, "1111");
        LogIn(a, Pw);
        // The VR grant at index 1 shows as "-2" in login field 1. The AR grant changes no field.
        Assert.Equal("0*-2*0*0*0*0*0", Pref("login"));
        // After Space, each right is logged as "<AR|VR><index>:" with its end code last.
        Do("key Space");
        Assert.Contains(Debug.Logs, l => l.StartsWith("AR2:") && l.EndsWith("/2222"));
        Assert.Contains(Debug.Logs, l => l.StartsWith("VR1:") && l.EndsWith("/1111"));
        // Waits past the 20-second grants until the server has cleared both and "map2 cancel" is
        // logged. The flags and the login string then fall back.
        Do("wait 21");
        Until(() => Server.Find(a).ARUntil[2] == default && Server.Find(a).VRUntil[1] == default && Debug.Logs.Contains("map2 cancel"));
        Assert.False(AuthorityTimer.authorityCa[2] || AuthorityTimer.authorityVR[1]);
        Assert.Equal("0*0*0*0*0*0", Pref("login"));
    }

    [Fact]
    public void H16_NetworkErrorEnterReloadsHome()
    {
        Offline(() =>
        {
            Host.LoadScene("Home");
            Do("wait 12.5", "set Tip_access/Toggle Toggle.isOn true", H + "Access");
            Until(() => Shown("UI_networkError(Clone)") && Host.Errors.Count > 0);
        });
        // The check stops there: it counts on UI_checking in the object that now holds the error tip.
        Assert.Contains("NullReferenceException", Assert.Single(Host.Errors));
        // Clears the one expected error so the rest of the test starts from none.
        Host.Errors.Clear();
        Do("call UI_networkError(Clone) UI_networkError.Enter", "wait 0.1");
        Assert.Null(Find("UI_networkError(Clone)"));
        // CheckDoubleLogin being enabled on bundleMain marks the end of the reload started by
        // Enter.
        Until(() => Part<CheckDoubleLogin>("bundleMain").enabled);
        Assert.True(Shown("UI_login"));

        // The network goes after BM.data, before the bundles: the tip's Enter checks them again.
        Phone("phone2");
        Host.LoadScene("Home");
        Do("wait 12.5", "set Tip_access/Toggle Toggle.isOn true", H + "Access");
        // The existence of BM.data under the data folder marks the moment to cut the network,
        // before the bundles are fetched.
        Until(() => File.Exists(Path.Combine(Data, "AssetBundle", "BM.data")));
        Offline(() => Until(() => Shown("UI_networkError(Clone)")));
        Do("call UI_networkError(Clone) UI_networkError.Enter", "wait 0.1");
        // After Enter, checking runs again to the end and the Home bundles are loaded.
        Until(() => Find("UI_checking(Clone)") == null);
        Assert.All(HomeScene.Bundles, b => Assert.NotNull(DownloadManager.Instance.GetWWW(b + ".assetBundle").assetBundle));
        Assert.True(Shown("UI_login"));
    }

    [Fact]
    public void S2_TestdownloadLogsSeconds()
    {
        StartHome();
        testdownload t = Part<testdownload>("testdownload");
        Until(() => !t.downloading);
        // Once downloading is false, the component's sec value has been written to the log.
        Assert.Contains(t.sec.ToString(), Debug.Logs);
    }

    [Fact]
    public void S2_NotyetEnterClosesItsDialog()
    {
        StartHome();
        Do(H + "ToClassic");
        Assert.True(Shown("Home_classic(Clone)/notyet"));
        Do("call Home_classic(Clone)/notyet notyet.Enter", "wait 0.1");
        Assert.Null(Find("Home_classic(Clone)/notyet"));
    }

    [Fact]
    public void S2_ButtonAudioAndPressEffect()
    {
        StartHome();
        Do("call UI_bottom/button_setting PlayButtonAudio.Play", "call UI_bottom/button_setting UI_pressButtonEffect.ClickDown");
        Assert.True(Part<AudioSource>("audio_button").isPlaying);
        // ClickDown tints the button gray, and a tap elsewhere at (10, 10) brings it back to
        // white.
        Assert.Equal(Color.gray, Part<Image>("UI_bottom/button_setting").color);
        Do("tap 10 10");
        Assert.Equal(Color.white, Part<Image>("UI_bottom/button_setting").color);
    }

    [Fact]
    public void S2_ScaleFitsWidthToAspect()
    {
        // Each pair is a screen height and the expected homeObj width. Restart comes before
        // setting Screen.height so that StartHome lays homeObj out anew for that height.
        foreach (var (height, width) in new[] { (1400, 850f), (1620, 768f), (1800, 768f), (1920, 100f) })
        {
            Restart();
            Screen.height = height;
            StartHome();
            Assert.Equal(width, Part<RectTransform>("homeObj").sizeDelta.x);
        }
    }
}
