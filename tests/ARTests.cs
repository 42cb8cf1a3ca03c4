// The AR scene's jobs (A1-A8, S1, VideoDownload) from the example's start, then the rules they rest on.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>
/// Each test gets a fresh phone and reset game statics from GameTest, so ARMain.trackCount starts
/// from its first value; steps are Driver commands run by Do, and Until fails after twenty seconds.
/// </summary>
public class ARTests : GameTest
{
    /// <summary>From the start, logged in (with an AR authority for series 0 when digits are given), through
    /// Home's AR page to the AR scene with its bundles loaded; skips the tutorial when asked.</summary>
    static void ToAR(bool skip = true, string digits = null)
    {
        // A non-null digits string makes StartLoggedIn grant the series 0 authority before login;
        // A3 is the one test here that passes it.
        StartLoggedIn(arDigits: digits);
        Do("call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToAR", "wait 1.1");
        // Checking both conditions keeps a test from starting while UI_loading(Clone) is still up.
        Until(() => Application.loadedLevelName == "AR" && Find("UI_loading(Clone)") == null);
        if (skip) Do("call UI_ARInstruction(Clone) UI_instruction.Skip", "wait 0.1");
    }

    /// <summary>Frames at the phone's pace (30 a second in real time) while VideoMain downloads: its last slot's
    /// completion starts loading while other downloads may still be in flight.</summary>
    static void PhoneUntil(Func<bool> condition) { Until(() => { Thread.Sleep(33); return condition(); }); }

    /// <summary>
    /// On reads the Renderer's enabled flag, not activeness, so it answers a different question
    /// from Shown.
    /// </summary>
    static bool On(string path) { return Part<Renderer>(path).enabled; }
    /// <summary>
    /// Texture names carry a frame suffix, so tests compare prefixes such as c1v1f0_.
    /// </summary>
    static string Tex(string path) { return Part<Renderer>(path).material.mainTexture.name; }
    static VideoMain Video(string path) { return Part<VideoMain>(path); }

    [Fact]
    public void A1_FirstVisitShowsTheSkippableTutorialThenTheARUIAndBackGoesHome()
    {
        ToAR(false);
        Assert.True(Shown("UI_ARInstruction(Clone)/BG"));
        Assert.False(Shown("UI_AR"));
        Do("call UI_ARInstruction(Clone) UI_instruction.Skip", "wait 0.1", "key t");
        Assert.True(Shown("UI_AR/UI_trackFrame"));
        Assert.Contains("cardHint1.assetBundle", Debug.Logs);
        Do("key Escape", "wait 1.1");
        Assert.Equal("Home", Application.loadedLevelName);
        // On the second visit no tutorial is made, so the AR UI shows at once; the on-screen back
        // button returns Home as Escape did.
        Do("call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToAR", "wait 2.2");
        Assert.True(Shown("UI_AR"));
        Assert.Null(Find("UI_ARInstruction(Clone)"));
        Do("call Main AR_goBack.Back", "wait 1.1");
        Assert.Equal("Home", Application.loadedLevelName);
    }

    [Fact]
    public void A2_MarkersShowAndHideWhatStandsOnThem()
    {
        ToAR();
        Do("track Card1 on", "wait 0.1");
        Assert.True(Part<DefaultTrackableEventHandler>("Card1").isTracked);
        Assert.Equal(1, ARMain.trackCount);
        // A tracked card turns on its video's renderer and collider, and the tracking frame hides
        // while a marker is tracked.
        Assert.True(On("Card1/videoMain") && Part<Collider>("Card1/videoMain").enabled);
        Assert.False(Shown("UI_AR/UI_trackFrame"));
        // Each marker is handled on its own: losing Card1 hides its video while gaining Map1 shows
        // the map scene.
        Do("track Card1 off", "track Map1 on", "wait 0.1");
        Assert.False(On("Card1/videoMain"));
        Assert.True(On("Map1/scene") && Part<Collider>("Map1/map").enabled);
        Do("track Map1 off", "wait 0.1");
        Assert.False(On("Map1/scene"));
        Assert.Equal(0, ARMain.trackCount);
        Assert.True(Shown("UI_AR/UI_trackFrame"));
    }

    [Fact]
    public void A3_AimAtTheMapAndTapACardsVideo()
    {
        ToAR(true, "20271231");
        Do("track Map1 on", "wait 0.1");
        Assert.True(Shown("UI_AR/UI_energyBar"));
        Do("track Map1 off", "track Card1 on", "wait 0.1");
        Assert.False(Shown("UI_AR/UI_energyBar"));
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // The synchronized writer guards the log in case the tap's line is written off the test
        // thread; finally restores the console so later tests do not write into this log.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            // Here a tap at 90,300 hits Card1, and 270,300 hits Card2.
            Do("tap 90 300");
            Until(() => log.ToString().Contains("arlog card=1 platform=android"));
        }
        finally { Console.SetOut(console); }
        Assert.True(Shown("UI_AR/videoButton"));
        Assert.True(On("Card1/videoMain/effect_touchPeople(Clone)"));
        Assert.True(Shown("UI_AR/UI_authority/UI_authorityTime"));
        Assert.Equal("time2", Part<Image>("UI_AR/UI_authority/UI_authorityTime/time0").sprite.name);
        Assert.Equal("time1", Part<Image>("UI_AR/UI_authority/UI_authorityTime/time7").sprite.name);
        Do("track Card1 off", "wait 0.1");
        Assert.False(Shown("UI_AR/videoButton"));
        Assert.False(Shown("UI_AR/UI_authority/UI_authorityTime"));
        // Losing the card hides the button and timer, but the touch effect stays in the scene
        // under Main.
        Assert.NotNull(Find("Main/effect_touchPeople(Clone)"));
    }

    [Fact]
    public void A4_ACardVideoDownloadsLoadsAndPlaysWithItsAudioAndStopsWhenLost()
    {
        ToAR();
        Do("track Card1 on", "wait 0.1", "tap 90 300");
        // The first click runs with the server unreachable; once the overlay goes, neither
        // downloading nor backPause may stay set.
        Offline(() => { Do("call ARCamera TrackMarker.ClickButton1"); Until(() => Find("UI_downloading(Clone)") == null); });
        Assert.False(ARMain.downloading || VRMain.backPause);
        Do("call ARCamera TrackMarker.ClickButton1");
        Assert.True(Shown("UI_downloading(Clone)"));
        PhoneUntil(() => Video("Card1/videoMain").playing);
        Assert.Equal(1, PlayerPrefs.GetInt("downloadFinishIDA1"));
        // A storage slot holds the tag, the bundle id, then the frame bundle names in order.
        Assert.Equal(new[] { "A", "1", "c1v1f0", "c1v1f1" }, PlayerPrefsX.GetStringArray("storage0"));
        Assert.True(Part<AudioSource>("c1a1(Clone)").isPlaying);
        Do("wait 0.1");
        // About 0.1 s in, c1v1f0 shows; by 2.5 s c1v1f1; by 4.5 s the texture is default and the
        // audio clone is gone.
        Assert.StartsWith("c1v1f0_", Tex("Card1/videoMain"));
        Do("wait 2.4");
        Assert.StartsWith("c1v1f1_", Tex("Card1/videoMain"));
        Do("wait 2");
        Assert.Equal("default", Tex("Card1/videoMain"));
        Assert.Null(Find("c1a1(Clone)"));

        // With the files stored, a second click shows UI_loading instead of UI_downloading.
        Do("call ARCamera TrackMarker.ClickButton1");
        Assert.True(Shown("UI_loading(Clone)"));
        PhoneUntil(() => Video("Card1/videoMain").playing);
        // Losing the card does not stop playback at once: it still plays 2.9 s later and has
        // stopped by 3.1 s.
        Do("track Card1 off", "wait 2.9");
        Assert.True(Video("Card1/videoMain").playing);
        Do("wait 0.2");
        Assert.False(Video("Card1/videoMain").playing);
        Assert.Equal("default", Tex("Card1/videoMain"));
        Assert.Null(Find("c1a1(Clone)"));
    }

    [Fact]
    public void A5_SixEnergiesPlayTheGroupShowAndVideoThenTheMapResets()
    {
        ToAR();
        // Map and card together start card0's single show; after 1.5 s one energy is counted and
        // the bar fill is 0.17 to three decimals.
        Do("track Map1 on", "track Card1 on", "wait 0.1");
        Assert.True(On("Map1/card0/singleShow"));
        Assert.Equal("ShowCard", Part<AudioSource>("Map1").clip.name);
        Do("wait 1.5");
        MapInfo map = Part<MapInfo>("Map1");
        Assert.Equal(1, map.totalEnergy);
        Assert.True(On("Map1/card0"));
        Assert.Equal(0.17f, Part<Image>("UI_AR/UI_energyBar/UI_energy").fillAmount, 3);
        // Cards 2 to 6 join while the map stays tracked; after 8 s all six energies are in and
        // ShowGroup plays.
        for (int n = 2; n <= 6; n++) Do("track Card" + n + " on");
        Do("wait 8");
        Assert.Equal(6, map.totalEnergy);
        Assert.Equal("ShowGroup", Part<AudioSource>("Map1").clip.name);
        PhoneUntil(() => Video("Map1/group").playing);
        Assert.True(On("Map1/group") && !On("Map1/card0"));
        Assert.NotNull(Find("Map1/scene/pos0/sceneA1(Clone)"));
        // After 15 more seconds sceneA2 sits at pos1 and the map is reset: no energy, no group
        // show, the sixth flag cleared, an empty bar.
        Do("wait 15");
        Assert.NotNull(Find("Map1/scene/pos1/sceneA2(Clone)"));
        Assert.Equal(0, map.totalEnergy);
        Assert.False(On("Map1/group") || map.isShowGroup || map.getEnergy[5]);
        Assert.Equal(0, Part<Image>("UI_AR/UI_energyBar/UI_energy").fillAmount);
    }

    [Fact]
    public void A6_TheCardHintLoopsItsFramesOnATrackedCard()
    {
        ToAR();
        // The hint switches frames about once a second, back to cardHint1 after two seconds;
        // tracking the map hides it.
        Do("track Card1 on", "wait 0.5");
        Assert.True(On("Card1/cardHint"));
        Assert.StartsWith("cardHint1_", Tex("Card1/cardHint"));
        Do("wait 1");
        Assert.StartsWith("cardHint2_", Tex("Card1/cardHint"));
        Do("wait 1");
        Assert.StartsWith("cardHint1_", Tex("Card1/cardHint"));
        Do("track Map1 on", "wait 0.1");
        Assert.False(On("Card1/cardHint"));
    }

    [Fact]
    public void A7_TapToFocusAsksTheCameraForOneAutofocus()
    {
        ToAR();
        // One touch sets both the component's stored mode and the camera device's focus.
        Do("touch UI_AR/focus");
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, Part<autoFocus>("UI_AR/focus").mFocusMode);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO, CameraDevice.Instance.Focus);
    }

    [Fact]
    public void A8_MovingPartsFlipTheirFramesAndTurn()
    {
        ToAR();
        string star = Part<Image>("UI_AR/UI_cardStar").sprite.name;
        // One step taps the card and tilts the gyro, then 0.35 s of frames move every part checked
        // below.
        Do("track Card1 on", "tap 90 300", "gyro 0 -10 0", "wait 0.35");
        Assert.NotEqual(star, Part<Image>("UI_AR/UI_cardStar").sprite.name);
        Assert.Equal(90, Find("Card1/videoMain").transform.eulerAngles.x);
        Assert.NotEqual(0, Find("Card1/center").transform.eulerAngles.x);
        Assert.Equal("touchPeople3", Tex("Card1/videoMain/effect_touchPeople(Clone)"));
        Assert.StartsWith("VideoPlay_", Tex("Map1/scene/VideoPlay"));
        Assert.NotNull(Find("Map1/scene/movie2(Clone)"));
        Assert.Null(Find("Map1/scene/movie"));
        Assert.Equal(9, Find("Gyro").transform.eulerAngles.y, 3);
        Assert.Equal("30.00 FPS", Part<Text>("ARCamera/FPS").text);

        // A slow frame near the end holds the last frame.
        UnityEngine.Object.Instantiate(Find("Map1/scene/VideoPlay"));
        Do("wait 0.6");
        // Host.Frame runs one 0.3 s frame directly instead of the driver's frame time, giving the
        // slow frame.
        Host.Frame(0.3f);
        Assert.Equal("VideoPlay_7", Tex("VideoPlay(Clone)"));
    }

    [Fact]
    public void S1_PointerEventsAreRelayed()
    {
        ToAR();
        // TestEventListener logs all five pointer events for a touch, while touchCard logs down
        // but no up.
        Do("touch UI_AR/TestEventListener", "touch UI_AR/touchCard");
        foreach (string e in new[] { "enter", "down", "up", "click", "exit" }) Assert.Contains("TestEventListener " + e, Debug.Logs);
        Assert.Contains("touchCard down", Debug.Logs);
        Assert.DoesNotContain("touchCard up", Debug.Logs);
    }

    [Fact]
    public void VideoDownload_ThePromptsEnterDownloadsItsVideoAndCancelCloses()
    {
        ToAR();
        Assert.Equal("tip_download0", Part<Image>("UI_AR/UITip_VideoDownload/text").sprite.name);
        Do("call UI_AR/UITip_VideoDownload VideoDownload.EnterDownload", "wait 0.1");
        Assert.Null(Find("UI_AR/UITip_VideoDownload"));
        // Entering the download fetches video A1 with no card tracked; the wait ends when its flag
        // is set and downloading is clear.
        PhoneUntil(() => PlayerPrefs.GetInt("downloadFinishIDA1") == 1 && !ARMain.downloading);
        Assert.True(File.Exists(Path.Combine(Data, "AssetBundle", "c1v1f1.assetBundle")));

        // On a return to AR the prompt shows again, and cancelling closes it without a download.
        Do("call Main AR_goBack.Back", "wait 1.1", "call Home Home.ToVRAR", "call Home_ARVR(Clone) webview.ToAR", "wait 1.2",
            "call UI_AR/UITip_VideoDownload VideoDownload.CancelDownload", "wait 0.1");
        Assert.Null(Find("UI_AR/UITip_VideoDownload"));
        Assert.False(ARMain.downloading);
    }

    [Fact]
    public void MarkersCountOnceAndLosingTheCardOrMapCancelsTheTransfer()
    {
        ToAR();
        // Tracking one marker twice counts once; losing it twice later leaves the count at zero.
        Do("track Card1 on", "track Card1 on");
        Assert.Equal(1, ARMain.trackCount);
        Do("track Map1 on", "wait 0.1");
        Assert.True(ARMain.transferring && On("Map1/card0/singleShow") && !On("Card1/videoMain"));
        // Losing the card cancels the transfer; regaining it starts one again.
        Do("track Card1 off", "wait 0.1");
        Assert.False(ARMain.transferring || On("Map1/card0/singleShow"));
        Do("track Card1 on", "wait 0.1");
        Assert.True(ARMain.transferring);
        // Losing the map cancels it too: after 2 s show and scene are off, energy is zero and the
        // card's video is back.
        Do("track Map1 off", "wait 2");
        Assert.False(ARMain.transferring || On("Map1/card0/singleShow") || On("Map1/scene"));
        Assert.Equal(0, Part<MapInfo>("Map1").totalEnergy);
        Assert.True(On("Card1/videoMain"));
        Do("track Card1 off", "track Card1 off", "wait 0.1");
        Assert.Equal(0, ARMain.trackCount);
    }

    [Fact]
    public void DownloadsKeepFiveSlotsFinishOnceAndEachVideoHasItsFlagRingSlotAndFrames()
    {
        ToAR();
        // Startup already logs downloads, so finish lines are counted before and after, proving
        // exactly one more even after an extra half second.
        int finished = Debug.Logs.FindAll(l => l.StartsWith("download finish")).Count;
        Do("call Map1/group VideoMain.StartPlayVideo1");
        // Starting the group video sets downloadCount to 5, and the downloading animation counts
        // 14 frames.
        Assert.Equal(5, Video("Map1/group").downloadCount);
        Assert.Equal(14, Part<UI_animation>("UI_downloading(Clone)").totalCount);
        PhoneUntil(() => !ARMain.downloading);
        Do("wait 0.5");
        Assert.Equal(finished + 1, Debug.Logs.FindAll(l => l.StartsWith("download finish")).Count);
        Assert.Equal(1, PlayerPrefs.GetInt("downloadFinishIDA7"));
        // Slot 0 holds nine entries and the last group bundle is on disk; the group downloads here
        // but does not play.
        Assert.Equal(9, PlayerPrefsX.GetStringArray("storage0").Length);
        Assert.True(File.Exists(Path.Combine(Data, "AssetBundle", "groupf6.assetBundle")));
        Assert.False(Video("Map1/group").playing);

        Do("track Card2 on", "wait 0.1", "tap 270 300", "call ARCamera TrackMarker.ClickButton2");
        PhoneUntil(() => Video("Card2/videoMain").playing);
        Assert.Equal(1, PlayerPrefs.GetInt("downloadFinishIDB2"));
        // Card2's video takes the next ring slot, storage1.
        Assert.Equal(new[] { "B", "2", "c2v2f0", "c2v2f1" }, PlayerPrefsX.GetStringArray("storage1"));
        Assert.True(BundleMain.bundle2FinishLoad[2]);
        // Setting the timer picks the frame: 6.5 shows c2v2f0_6, 18.9 the first frame of c2v2f1.
        Do("set Card2/videoMain VideoMain.timer 6.5", "wait 0.03");
        Assert.Equal("c2v2f0_6", Tex("Card2/videoMain"));
        Do("set Card2/videoMain VideoMain.timer 18.9", "wait 0.06");
        Assert.Equal("c2v2f1_0", Tex("Card2/videoMain"));
    }
}
