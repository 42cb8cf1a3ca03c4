// VR and Photo scenes: jobs V1-V8 from Home, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class VRTests : GameTest
{
    /// <summary>
    /// Set by EnterVR and read by tests that check goods and coins on the server.
    /// </summary>
    string account;

    /// <summary>From the start, logged in with these goods and coins, into VR past its loading (and tutorial).</summary>
    void EnterVR(string login, int coin = 0)
    {
        // login and coin go to StartLoggedIn as in the Home tests. The tutorial is skipped only
        // when present, since V1 shows it appears on the first VR entry alone.
        account = StartLoggedIn(login, coin);
        ToVR();
        if (Find("UI_VRInstruction(Clone)") != null) Do("call UI_VRInstruction(Clone) UI_instruction.Skip", "wait 1.1");
    }

    static void ToVR()
    {
        // Waits 1.6 seconds for the scene change, then until the loading overlay is gone.
        Do("call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToVR", "wait 1.6");
        Until(() => Find("UI_loading(Clone)") == null);
    }

    /// <summary>Pulls the middle card down, waits for drawCard.php, then plays its show to the end.</summary>
    static string Draw()
    {
        // The login pref is saved first, because the draw's answer is known to be stored once the
        // pref changes.
        string before = PlayerPrefs.GetString("login");
        // A 300-pixel vertical pull at x=540, the middle. DrawRounds shows that pulls off the
        // middle or only 5 pixels long draw nothing.
        Do("swipe 540 1000 540 700", "wait 1");
        // The card is read before the answer arrives. In round 2 it comes from drawCard1,
        // otherwise from drawCard2.
        string card = VRMain.drawCardRound == 2 ? VRMain.drawCard1 : VRMain.drawCard2;
        Until(() => PlayerPrefs.GetString("login") != before);
        Do("call hideCard" + card + "(Clone)/show UI_showDrawCard.NextAnimation", "wait 3.5");
        return card;
    }

    /// <summary>
    /// Video frames are checked through the name of the material's main texture.
    /// </summary>
    static string Texture(string path) { return Part<Renderer>(path).material.mainTexture.name; }

    [Fact]
    public void V1_StartLoadsTheBundlesShowsTheTutorialOnceAndEscapeGoesBackToHome()
    {
        StartLoggedIn();
        Do("call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToVR", "wait 1.6");
        Assert.Equal("VR", Application.loadedLevelName);
        Assert.True(Shown("UI_loading(Clone)/barObj"));
        // A swipe made while loading still leaves the tutorial on dot0. The same swipe after
        // loading moves it to dot1.
        Do("swipe 800 1000 300 1000");
        Assert.True(Shown("UI_VRInstruction(Clone)/dot0"));
        Until(() => Find("UI_loading(Clone)") == null);
        Do("wait 0.1", "swipe 800 1000 300 1000");
        Assert.True(Shown("UI_VRInstruction(Clone)/dot1"));
        // After VR loading, both the VR and the AR bundles have a download entry.
        Assert.All(VRScene.Bundles.Concat(ARScene.Bundles), b => Assert.NotNull(DownloadManager.Instance.GetWWW(b + ".assetBundle")));
        Assert.True(Shown("UI_VRInstruction(Clone)"));
        // The menu and the back button stay hidden until the tutorial is skipped.
        Assert.False(Shown("Convas_menu") || Shown("UI_backButton"));

        Do("call UI_VRInstruction(Clone) UI_instruction.Skip", "wait 0.1");
        Assert.True(Shown("Convas_menu") && Shown("UI_backButton"));
        Do("call Convas_menu Menu.OpenFree", "wait 0.1");
        Assert.True(Shown("UI_infoFree(Clone)/unlock"));
        Do("key Escape", "wait 0.1");
        Assert.Null(Find("UI_infoFree(Clone)"));
        Assert.True(Shown("Convas_menu"));
        // With the info page closed, the next Escape leaves VR for Home.
        Do("key Escape", "wait 1.6");
        Assert.Equal("Home", Application.loadedLevelName);

        ToVR();
        Assert.Null(Find("UI_VRInstruction(Clone)"));
        Assert.True(Shown("Convas_menu"));
    }

    [Fact]
    public void V2_MenuOpensBoughtFreeAndHiddenPagesAndTipsWhenNoCoin()
    {
        EnterVR("3&4*0*0*0*0*0");
        // Only field 0 is non-zero, so only the first goods entry is unlocked.
        Assert.Equal(new[] { true, false, false, false, false, false }, VRMain.unlockGoods);
        // Map 2 is not bought and there are no coins, so the no-coin tip shows and no info page
        // opens.
        Do("call Convas_menu Menu.OpenMap2");
        Assert.True(Shown("Convas_menu/UITip_noCoin"));
        Assert.Null(Find("UI_info2(Clone)"));
        Do("call Convas_menu Menu.CloseTip_NoCoin", "call Convas_menu Menu.OpenMap1", "wait 0.1");
        Assert.False(Shown("Convas_menu/UITip_noCoin") || Shown("Convas_menu"));
        Assert.True(Shown("UI_info1(Clone)/unlock"));
        Assert.False(Shown("UI_info1(Clone)/lock"));
        Do("key Escape", "call Convas_menu Menu.OpenFree", "wait 0.1");
        Assert.True(Shown("UI_infoFree(Clone)/unlock"));
        Do("key Escape", "call Convas_menu Menu.OpenHideArea", "wait 0.1");
        Assert.True(Shown("UI_hideArea(Clone)"));
        Do("key Escape");

        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured to count web pages opened. The finally block restores the
        // console.
        Console.SetOut(output);
        try { Do("call Convas_menu Menu.ToBuy", "call Convas_menu Menu.ToActivity"); }
        finally { Console.SetOut(console); }
        // The two calls together print two lines starting with "webview: http".
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.StartsWith("webview: http")));
    }

    [Fact]
    public void V3_BuyingCoinsThroughBillingThatIsNeverPaidLeavesTheCoins()
    {
        EnterVR("0*0*0*0*0*0", 2);
        Assert.Equal("coin2", Part<Image>("Convas_menu/coin").sprite.name);
        Do("call Convas_menu Menu.BuyCoin", "call Convas_menu Menu.CancelBuyCoin");
        Assert.False(Shown("Convas_menu/tip_buyCoin"));
        // Finishing shows the finish tip, yet nothing was paid, so the coins stay at 2 in both the
        // prefs and the server.
        Do("call Convas_menu Menu.BuyCoin", "call Convas_menu Menu.FinishBuyCoin");
        Until(() => Shown("Convas_menu/tip_buyCoinFinish"));
        Assert.False(Shown("Convas_menu/tip_buyCoin"));
        Assert.Equal(2, PlayerPrefs.GetInt("coin"));
        Assert.Equal(2, Server.Find(account).Coin);
        Do("call Convas_menu Menu.BuyCoinFinishEnter", "wait 0.1");
        Assert.False(Shown("Convas_menu/tip_buyCoinFinish"));
        Assert.Equal("coin2", Part<Image>("Convas_menu/coin").sprite.name);
    }

    [Fact]
    public void V4_BuyingAMapSpendsACoinReloadsAuthorityAndLeadsToTheDraw()
    {
        EnterVR("0*0*0*0*0*0", 1);
        // These rights are granted on the server only. The arrays checked after the purchase
        // therefore show what the purchase's authority reload brought in.
        Server.Grant(account, false, 0, 300, "1111");
        Server.Grant(account, false, 4, 300, "5555");
        Server.Grant(account, true, 1, 600, "2222");
        Server.Grant(account, true, 5, 900, "6666");
        Do("call Convas_menu Menu.OpenMap2", "wait 0.1");
        Assert.True(Shown("UI_info2(Clone)/lock"));
        // Cancelling the buy prompt spends nothing.
        Do("call UI_info2(Clone) Info.Buy", "call UI_info2(Clone) Info.Cancel");
        Assert.False(Shown("UI_info2(Clone)/UITip_checkBuy"));
        Assert.Equal(1, PlayerPrefs.GetInt("coin"));

        Do("call UI_info2(Clone) Info.Buy", "call UI_info2(Clone) Info.BuyMap2");
        // Waits for both the finish tip and the reloaded VR right at index 1.
        Until(() => Shown("UI_info2(Clone)/UITip_finishBuy") && AuthorityTimer.authorityVR[1]);
        Assert.False(Shown("UI_backButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, Server.Find(account).Coin);
        // The two "-2" fields, 1 and 5, match the true entries of authorityVR. The coin field is
        // not part of this string.
        Assert.Equal("0*-2*0*0*0*-2", PlayerPrefs.GetString("login"));
        // getAuthority's answer: five AR pairs, then six VR pairs.
        Assert.Equal(new[] { true, false, false, false, true }, AuthorityTimer.authorityCa);
        Assert.Equal(new[] { "1111", "5555" }, new[] { AuthorityTimer.authorityEnd[0], AuthorityTimer.authorityEnd[4] });
        Assert.Equal(new[] { false, true, false, false, false, true }, AuthorityTimer.authorityVR);
        Assert.Equal(new[] { "2222", "6666" }, new[] { AuthorityTimer.authorityVREnd[1], AuthorityTimer.authorityVREnd[5] });
        // Granted for 900 seconds. The range allows for time passing before the check.
        Assert.InRange(AuthorityTimer.authorityVRSec[5], 850, 900);

        Do("call UI_info2(Clone) Info.ToDrawCard", "wait 0.1");
        Assert.Null(Find("UI_info2(Clone)"));
        Assert.True(Shown("UI_drawCard(Clone)/scrollView"));
        // The draw page opens for map 2, as drawCardScene records.
        Assert.Equal("UI_VRMap2", VRMain.drawCardScene);
    }

    [Fact]
    public void V5_ABoughtMapDrawsTwoHiddenCardsOnVRStartThenShowsItsEffect()
    {
        // Field 1 is "-2", a bought map with nothing drawn yet.
        EnterVR("3&4*-2*0*0*0*0");
        string login = PlayerPrefs.GetString("login");
        // A pull without network ends in the network tip. Enter goes Home, and the login string is
        // unchanged because nothing was drawn.
        Offline(() => { Do("swipe 540 1000 540 700"); Until(() => Shown("Tip_networkError(Clone)")); });
        Do("call Tip_networkError(Clone) UI_networkError.Enter", "wait 1.1");
        Assert.Equal("Home", Application.loadedLevelName);
        Assert.Equal(login, PlayerPrefs.GetString("login"));
        ToVR();
        // Back in VR, nothing has been drawn yet, so the round is 1.
        Assert.Equal(1, VRMain.drawCardRound);
        // Escape does not leave VR while the draw page is open.
        Do("key Escape", "wait 2");
        Assert.Equal("VR", Application.loadedLevelName);
        ScrollRect view = Part<ScrollRect>("UI_drawCard(Clone)/scrollView");
        Do("swipe 800 1000 500 1000");
        // A swipe to the left scrolls to the end (1). Two swipes to the right bring the view to
        // 0.5.
        Assert.Equal(1f, view.horizontalNormalizedPosition);
        Do("swipe 300 1000 600 1000", "swipe 300 1000 600 1000");
        Assert.Equal(0.5f, view.horizontalNormalizedPosition);

        string first = Draw();
        // After the first draw, the server field is "-1&<card>". After the second it is
        // "<first>&<second>", two different cards.
        Assert.Equal("-1&" + first, Server.Find(account).Goods[1]);
        Assert.True(Shown("UI_drawCard(Clone)/scrollView"));
        string second = Draw();
        Assert.NotEqual(first, second);
        Assert.Equal(first + "&" + second, Server.Find(account).Goods[1]);
        Assert.StartsWith("3&4*" + first + "&" + second + "*", PlayerPrefs.GetString("login"));
        Assert.Null(Find("UI_drawCard(Clone)"));
        // With both maps' cards drawn, the draw page is gone, and effects 0 and 2 show while
        // effect 1 does not.
        Assert.True(Shown("Convas_menu/UI_effect0") && Shown("Convas_menu/UI_effect2") && Shown("UI_backButton"));
        Assert.False(Shown("Convas_menu/UI_effect1"));
        Do("key Escape", "wait 1.6");
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void V6_AMapOpensItsBookAndCardsAndPlaysTheCardsVideos()
    {
        // Map 2 holds cards 9 and 8, so its book and the hidden area have cards to open.
        EnterVR("0*9&8*0*0*0*0");
        Do("call Convas_menu Menu.OpenMap2", "call UI_info2(Clone) Info.Enter", "wait 0.1");
        Assert.NotNull(Find("UI_VRMap2(Clone)/BG/VRScene2(Clone)"));
        Assert.False(Shown("UI_BG") || Shown("UI_VRMap2(Clone)/video1"));
        Do("call UI_VRMap2(Clone) VRMap.OpenBook", "wait 0.1");
        Assert.True(Shown("UI_book2(Clone)") && Shown("UI_BG"));
        Assert.False(Shown("UI_VRMap2(Clone)"));
        // OpenCard3 in book 2 opens the page for card 9. Cancel closes only that page.
        Do("call UI_book2(Clone) VRBook.OpenCard3", "wait 0.1");
        Assert.True(Shown("UI_VRCard9(Clone)"));
        Do("call UI_VRCard9(Clone) VRCard.Cancel", "wait 0.1");
        Assert.Null(Find("UI_VRCard9(Clone)"));
        Assert.True(Shown("UI_backButton"));
        // Transfer closes the book and shows the map at video3 with button_video1. video1, the
        // book button and the frame are hidden.
        Do("call UI_book2(Clone) VRBook.OpenCard3", "call UI_VRCard9(Clone) VRCard.Transfer", "wait 0.1");
        Assert.Null(Find("UI_book2(Clone)"));
        Assert.True(Shown("UI_VRMap2(Clone)/video3") && Shown("UI_VRMap2(Clone)/button_video1"));
        Assert.False(Shown("UI_VRMap2(Clone)/video1") || Shown("UI_VRMap2(Clone)/button_book") || Shown("UI_VRMap2(Clone)/UI_frame"));

        // The first play of a video shows the downloading overlay.
        Do("call UI_VRMap2(Clone) VRMap.PlayVideo1", "wait 0.1");
        Assert.True(Shown("UI_downloading(Clone)"));
        Until(() => Find("UI_downloading(Clone)") == null);
        Do("wait 0.1");
        // While playing, frames are named "c9v1f0_…" and c9a exists. One second later the texture
        // is back to default9 and c9a is gone.
        Assert.StartsWith("c9v1f0_", Texture("UI_VRMap2(Clone)/video3"));
        Assert.NotNull(Find("c9a(Clone)"));
        Do("wait 1");
        Assert.Equal("default9", Texture("UI_VRMap2(Clone)/video3"));
        Assert.Null(Find("c9a(Clone)"));
        // The second play shows the loading bar without the downloading overlay, since the video
        // was already fetched.
        Do("call UI_VRMap2(Clone) VRMap.PlayVideo1");
        Assert.True(Part<UI_animation>("UI_loading(Clone)").needBar);
        Assert.Null(Find("UI_downloading(Clone)"));
        Until(() => Find("UI_loading(Clone)") == null);
        Do("wait 0.1");
        Assert.StartsWith("c9v1f0_", Texture("UI_VRMap2(Clone)/video3"));

        // Escape closes the map and c9a, and the menu, background and Audio_BG come back.
        Do("key Escape", "wait 0.1");
        Assert.Null(Find("UI_VRMap2(Clone)"));
        Assert.Null(Find("c9a(Clone)"));
        Assert.True(Shown("Convas_menu") && Shown("UI_BG"));
        Assert.True(Part<AudioSource>("Audio_BG").enabled);
    }

    [Fact]
    public void V7_TheHiddenAreaPlacesDrawnCardsAndTransfersIntoTheHiddenMap()
    {
        EnterVR("0*9&8*0*0*0*0");
        Do("call Convas_menu Menu.OpenHideArea", "wait 0.1");
        // Cards 9 and 8 from field 1 are placed at pos2 and pos8. GetComponentsInChildren(false)
        // counts only active HideTransfer parts: two.
        Assert.True(Shown("UI_hideArea(Clone)/scrollView/pos2/card9") && Shown("UI_hideArea(Clone)/scrollView/pos8/card8"));
        Assert.Equal(2, Find("UI_hideArea(Clone)").GetComponentsInChildren<HideTransfer>(false).Length);
        // Scrolling left to the end shows page marker p2. Scrolling right shows p1.
        Do("swipe 800 1000 300 1000");
        Assert.True(Shown("UI_hideArea(Clone)/p2"));
        Assert.Equal(1f, Part<ScrollRect>("UI_hideArea(Clone)/scrollView").horizontalNormalizedPosition);
        Do("swipe 300 1000 800 1000");
        Assert.True(Shown("UI_hideArea(Clone)/p1"));
        Do("call UI_hideArea(Clone) VRHideArea.NoCard");
        Assert.True(Shown("UI_hideArea(Clone)/UITip"));
        Do("call UI_hideArea(Clone) VRHideArea.CloseTip");
        Assert.False(Shown("UI_hideArea(Clone)/UITip"));

        string card = "UI_hideArea(Clone)/scrollView/pos2/card9";
        // card9's OpenCard opens the UI_VRCard45 page. Cancel closes it, and Transfer moves into
        // the hidden map.
        Do("call " + card + " HideTransfer.OpenCard", "call UI_VRCard45(Clone) VRCard_Hide.Cancel", "wait 0.1");
        Assert.Null(Find("UI_VRCard45(Clone)"));
        Do("call " + card + " HideTransfer.OpenCard", "call UI_VRCard45(Clone) VRCard_Hide.Transfer", "wait 0.1");
        Assert.Null(Find("UI_hideArea(Clone)"));
        // The hidden map shows scene 2 and card 9, not scene 1, card 8 or the background.
        Assert.True(Shown("UI_VRMap_Hide(Clone)/scene2/VRScene2(Clone)") && Shown("UI_VRMap_Hide(Clone)/card9"));
        Assert.False(Shown("UI_VRMap_Hide(Clone)/scene1") || Shown("UI_VRMap_Hide(Clone)/card8") || Shown("UI_BG"));
        // PlayVideo2 starts frames named "c45v2f0_…" once c45a exists.
        Do("call UI_VRMap_Hide(Clone) VRMapHide.PlayVideo2");
        Until(() => Find("c45a(Clone)") != null);
        Do("wait 0.1");
        Assert.StartsWith("c45v2f0_", Texture("UI_VRMap_Hide(Clone)/card9"));

        // OpenBook from the hidden map closes it and c45a and returns to the hidden area.
        Do("call UI_VRMap_Hide(Clone) VRMapHide.OpenBook", "wait 0.1");
        Assert.Null(Find("UI_VRMap_Hide(Clone)"));
        Assert.Null(Find("c45a(Clone)"));
        Assert.True(Shown("UI_hideArea(Clone)/scrollView/pos2/card9") && Shown("UI_BG"));
        Do("key Escape", "wait 0.1");
        Assert.True(Shown("Convas_menu"));

        // An undrawn map (-2) and a half-drawn one (-1&5), as the draw leaves them.
        PlayerPrefs.SetString("login", "0*9&8*-2*-1&5*0*0");
        // "-2" adds no card, and "-1&5" adds card 5 at pos10, so three cards are active.
        Do("call Convas_menu Menu.OpenHideArea", "wait 0.1");
        Assert.True(Shown("UI_hideArea(Clone)/scrollView/pos2/card9") && Shown("UI_hideArea(Clone)/scrollView/pos10/card5"));
        Assert.Equal(3, Find("UI_hideArea(Clone)").GetComponentsInChildren<HideTransfer>(false).Length);
    }

    [Fact]
    public void V8_PhotoShowsTheMapsSetSavesPicturesAndReturnsIntoTheMap()
    {
        EnterVR("0*9&8*0*0*0*0");
        // Goes to map 2 at video3 through its book and card 9, then moves to the Photo scene.
        Do("call Convas_menu Menu.OpenMap2", "call UI_info2(Clone) Info.Enter", "wait 0.1", "call UI_VRMap2(Clone) VRMap.OpenBook",
            "call UI_book2(Clone) VRBook.OpenCard3", "call UI_VRCard9(Clone) VRCard.Transfer", "call UI_VRMap2(Clone) VRMap.ToPhoto", "wait 1.1");
        Assert.Equal("Photo", Application.loadedLevelName);
        Assert.NotNull(Find("photoB(Clone)"));
        Assert.True(Shown("PhotoMain/frame4"));

        Do("call PhotoMain PhotoMain.TakePicture");
        // The take button is hidden while a picture is being taken.
        Assert.False(Shown("PhotoMain/button_take"));
        Do("wait 0.1");
        Assert.True(Shown("PhotoMain/Tip"));
        Assert.True(Part<AudioSource>("PhotoMain").isPlaying);
        // Exactly one .png is in the photo folder. Its first four bytes are the start of the PNG
        // signature, 137 followed by "PNG".
        string photo = Directory.GetFiles(Path.Combine(Data, "photo"), "*.png").Single();
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(photo).Take(4));
        // One copy with the same file name exists somewhere under Gallery.
        Assert.Single(Directory.GetFiles(Path.Combine(Data, "Gallery"), Path.GetFileName(photo), SearchOption.AllDirectories));
        // After another second the tip hides and the take button returns.
        Do("wait 1");
        Assert.True(Shown("PhotoMain/button_take"));
        Assert.False(Shown("PhotoMain/Tip"));

        // ChangeCam switches to the front camera and back again, and the camera is left running.
        Do("call PhotoMain PhotoMain.ChangeCam");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
        Do("call PhotoMain PhotoMain.ChangeCam");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.Direction);
        Assert.True(CameraDevice.Instance.Started);

        // Back returns to VR and reopens map 2 at video3 with its photo button, without the menu
        // or the background.
        Do("call PhotoMain PhotoMain.Back", "wait 1.1");
        Assert.Equal("VR", Application.loadedLevelName);
        Until(() => Find("UI_loading(Clone)") == null);
        Assert.True(Shown("UI_VRMap2(Clone)/video3") && Shown("UI_VRMap2(Clone)/button_photo"));
        Assert.False(Shown("UI_VRMap2(Clone)/video1") || Shown("UI_BG") || Shown("Convas_menu"));

        // Card 8 in the hidden area opens UI_VRCard44. Its hidden map then goes to Photo.
        Do("key Escape", "call Convas_menu Menu.OpenHideArea", "wait 0.1", "call UI_hideArea(Clone)/scrollView/pos8/card8 HideTransfer.OpenCard",
            "call UI_VRCard44(Clone) VRCard_Hide.Transfer", "call UI_VRMap_Hide(Clone) VRMapHide.ToPhoto", "wait 1.1");
        Assert.NotNull(Find("photoB(Clone)"));
        // Escape from Photo returns into the hidden map with card 8 and scene 2, not card 9.
        Do("key Escape", "wait 1.1");
        Until(() => Find("UI_loading(Clone)") == null);
        Assert.True(Shown("UI_VRMap_Hide(Clone)/card8") && Shown("UI_VRMap_Hide(Clone)/scene2"));
        Assert.False(Shown("UI_VRMap_Hide(Clone)/card9"));
    }

    [Fact]
    public void BackGoesPageByPageAndWaitsWhileACardPageOrAVideoDownloadIsOpen()
    {
        EnterVR("0*9&8*0*0*0*0");
        // Escape with a card page open closes nothing: both the card page and the book stay.
        Do("call Convas_menu Menu.OpenMap2", "call UI_info2(Clone) Info.Enter", "wait 0.1", "call UI_VRMap2(Clone) VRMap.OpenBook",
            "call UI_book2(Clone) VRBook.OpenCard3", "key Escape", "wait 0.1");
        Assert.True(Shown("UI_VRCard9(Clone)") && Shown("UI_book2(Clone)"));
        // After Cancel, Escape closes the book back to the map, with the background still hidden.
        Do("call UI_VRCard9(Clone) VRCard.Cancel", "key Escape", "wait 0.1");
        Assert.Null(Find("UI_book2(Clone)"));
        Assert.True(Shown("UI_VRMap2(Clone)"));
        Assert.False(Shown("UI_BG"));

        // Escape during a video download is ignored. Once the download ends, Escape closes the
        // map.
        Do("call UI_VRMap2(Clone) VRMap.OpenBook", "call UI_book2(Clone) VRBook.OpenCard3", "call UI_VRCard9(Clone) VRCard.Transfer",
            "call UI_VRMap2(Clone) VRMap.PlayVideo2", "key Escape", "wait 0.1");
        Assert.True(Shown("UI_VRMap2(Clone)/video3"));
        Until(() => Find("UI_downloading(Clone)") == null);
        Do("key Escape", "wait 0.1");
        Assert.Null(Find("UI_VRMap2(Clone)"));
        Assert.True(Shown("Convas_menu") && Shown("UI_BG"));
    }

    [Fact]
    public void DrawRoundsFollowTheLoginStringAndOnlyAMiddlePullDraws()
    {
        // Map 4 (the login string's fourth field) has one card drawn: one round; its menu effect is the sixth
        // (maps 4 and 5 swap places in the menu).
        EnterVR("1&2*0*0*-1&5*0*0");
        // One card is drawn for map 4, so one round is left and the round is 2.
        Assert.Equal(2, VRMain.drawCardRound);
        Assert.Equal("UI_VRMap4", VRMain.drawCardScene);
        ScrollViewMove move = Part<ScrollViewMove>("UI_drawCard(Clone)/scrollView");
        // The hidden-card names run 3 to 12 without 5. Cards 1 and 2 (field 0) and 5 (field 3) are
        // already owned.
        Assert.Equal(new[] { "3", "4", "6", "7", "8", "9", "10", "11", "12" }, move.hideCardName);

        // Two swipes to the left select position 4.
        Do("swipe 800 1000 500 1000", "swipe 800 1000 500 1000");
        Assert.Equal(4, move.id);
        // Three pulls draw nothing: one off the middle at x=100, one starting at y=1500, and one
        // only 5 pixels long. The scroll view stays enabled with no shown card.
        Do("swipe 100 1000 100 600", "swipe 540 1500 540 1000", "swipe 540 1000 540 995", "wait 1");
        Assert.True(move.enabled);
        Assert.Null(move.showObj);

        string card = Draw();
        // The draw replaces "-1" in field 3, giving "5&<card>".
        Assert.Equal("5&" + card, Server.Find(account).Goods[3]);
        Assert.Null(Find("UI_drawCard(Clone)"));
        Assert.True(Shown("Convas_menu/UI_effect5"));
        Assert.False(Shown("Convas_menu/UI_effect4"));
    }

    [Fact]
    public void PhotoFrameFollowsTheScreensAspectRatio()
    {
        // Each height gets its own frame. heights[i] should show frame i+1 only.
        int[] heights = { 1400, 1500, 1700, 1920 };
        for (int i = 0; i < 4; i++)
        {
            Screen.height = heights[i];
            Host.LoadScene("Photo");
            Do("wait 0.1");
            // Exactly one of the four frames is shown: the one matching the current height.
            for (int f = 0; f < 4; f++) Assert.Equal(f == i, Shown("PhotoMain/frame" + (f + 1)));
        }
    }
}
