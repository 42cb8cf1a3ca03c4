/*
 * Checks two rules on components made in code with no scene loaded: VideoMain.CheckStorage keeps
 * nineteen storage slots in PlayerPrefs and reuses them from slot 0, and Menu.CheckLock turns the
 * login string into VRMain.unlockGoods.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CoreRulesTests : GameTest
{
    [Fact]
    public void CheckStorageKeepsARingOf19AndEvictsTheOldest()
    {
        VideoMain video = new GameObject("videoMain").AddComponent<VideoMain>();
        video.bundleID = 3;
        string folder = Path.Combine(Application.persistentDataPath, "AssetBundle");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "old1.assetBundle"), "old1");
        PlayerPrefs.SetInt("downloadFinishIDB3", 1);

        // Slot 0 goes to old1 under tag B; eighteen more calls fill slots to 18, leaving
        // storageCount and storageTag at 19 and old1's file in place.
        video.CheckStorage(new[] { "old1" }, "B");
        for (int i = 1; i < 19; i++) video.CheckStorage(new[] { "v" + i }, "A");
        Assert.Equal(19, PlayerPrefs.GetInt("storageCount"));
        Assert.Equal(19, PlayerPrefs.GetInt("storageTag"));
        Assert.True(File.Exists(Path.Combine(folder, "old1.assetBundle")));

        // The twentieth call wraps storageTag to 0: slot 0 is evicted, deleting old1's file and
        // clearing downloadFinishIDB3, then the new names take it.
        video.CheckStorage(new[] { "new1", "new2" }, "C");
        Assert.Equal(0, PlayerPrefs.GetInt("storageTag"));
        Assert.Equal(0, PlayerPrefs.GetInt("downloadFinishIDB3"));
        Assert.False(File.Exists(Path.Combine(folder, "old1.assetBundle")));
        Assert.Equal(new[] { "C", "3", "new1", "new2" }, PlayerPrefsX.GetStringArray("storage0"));

        video.CheckStorage(new[] { "new3" }, "A");
        Assert.Equal(1, PlayerPrefs.GetInt("storageTag"));
        Assert.Equal(new[] { "A", "3", "new3" }, PlayerPrefsX.GetStringArray("storage1"));
    }

    [Fact]
    public void CheckLockReadsTheLoginStringWithMaps4And5Swapped()
    {
        Menu menu = new GameObject("Convas_menu").AddComponent<Menu>();
        PlayerPrefs.SetString("login", "0*-2*0*-1&5*0*3&4");
        menu.CheckLock();
        // Maps 4 and 5 come out swapped; an empty string leaves all six false.
        Assert.Equal(new[] { false, true, false, false, true, true }, VRMain.unlockGoods);

        PlayerPrefs.SetString("login", string.Empty);
        menu.CheckLock();
        Assert.Equal(new bool[6], VRMain.unlockGoods);
    }
}
