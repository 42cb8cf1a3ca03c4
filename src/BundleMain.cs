/// <summary>
/// 整個遊戲會用到的各Bundle讀取
/// </summary>

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Unity component that, for the loaded scene, decides which asset bundles must be fetched into
/// persistentDataPath/AssetBundle and then hands each name to DownloadManager.WaitDownload, driving
/// a progress object instantiated from Resources. Start picks a branch by scene name.
/// DownloadBundle keeps a small pool of parallel downloads running, each one refilling itself from
/// downloadList. LoadBundle walks a name list in order and tears the progress UI down when it ends.
/// The static flags outlive scene loads, so a second visit to Home or AR skips the work.
/// </summary>
public class BundleMain : MonoBehaviour
{
    /// <summary>
    /// Base host for every bundle URL. Start sets it from the server's reply, or from a fixed host
    /// when that request fails, and does so before any DownloadBundle starts.
    /// </summary>
    public static string domainName;

    /// <summary>
    /// Used as a path segment in every download URL and stored under the bundleVersion PlayerPrefs
    /// key.
    /// </summary>
    public string bundleVersion = "1.0.1";
    /// <summary>
    /// Holds the version file split on '*'. Element 0 is the version tag; every later element is a
    /// bundle name whose cached file is deleted when that tag changes.
    /// </summary>
    public string[] editBundleName;
    /// <summary>
    /// These flags are static, so they persist across scene loads. Start sets each one as soon as
    /// it begins loading that scene's bundles, not when loading ends. A failed DownloadBundle
    /// clears loadHomeBundleFinish, so the next Home visit runs the full check again.
    /// </summary>
    public static bool loadHomeBundleFinish = false;
    public static bool loadARBundleFinish = false;
    public static bool loadVRbundleFinish = false;
    public static bool BMError = false;

    public static bool[] bundleFinishDownload = new bool[7];
    public static bool[] bundle1FinishLoad = new bool[55];
    public static bool[] bundle2FinishLoad = new bool[55];
    public static bool[] bundle3FinishLoad = new bool[55];
    public static bool[] bundleVRCardFinishLoad = new bool[7];
    
    //---------------------------------------------

    public string[] preUIBundleName;
    /// <summary>
    /// Progress object for the current scene: a UI_checking in Home and a UI_animation in AR and
    /// VR. LoadBundle reads it with the component type that matches the scene name and destroys it
    /// at the end.
    /// </summary>
    public GameObject UIObj;

    public string[] HomeBundleName;
    public string[] ARBundleName;
    public string[] VRBundleName;

    /// <summary>
    /// Home, AR and VR bundles whose file is missing on disk, in that order. DownloadBundle
    /// consumes the list by index through downloadCount.
    /// </summary>
    public List<string> downloadList = new List<string>();

    float sec = 0;

    /// <summary>
    /// Serves both as the index of the next downloadList entry to start and, once loading begins,
    /// as the progress value pushed to UIObj. LoadBundle adds one per loaded bundle.
    /// </summary>
    public int downloadCount = 0;
    /// <summary>
    /// Counts bundles written to disk in this pass. DownloadBundle switches to loading when this
    /// reaches downloadList.Count.
    /// </summary>
    int savedCount = 0;

    GameObject photo;

    public Home HomeCS;
    public Text logText2;

    public static Text log;
    /// <summary>
    /// Set to 1024*1024*1024 bytes (1 GiB) on the first Start while still zero.
    /// </summary>
    public static int cachSize = 0;

    public Text bugtext2;

    public Text logText;

    /// <summary>
    /// Branches on the active scene name. Home runs the check-and-download sequence once per app
    /// run, AR loads its bundles once, VR loads VR then AR bundles on every visit, and Photo
    /// instantiates one prefab chosen by VRMain.mapId. Each network request is yielded on before
    /// the next step, so the steps below run strictly in order.
    /// </summary>
    IEnumerator Start()
    {
        if (cachSize == 0)
        {
            cachSize = 1024 * 1024 * 1024;
        }
        Debug.Log(PlayerPrefs.GetString("guest"));
        if (Application.loadedLevelName == "Home")
        {

            if (!loadHomeBundleFinish)
            {
                UIObj = Instantiate(Resources.Load("UIObj/UI_checking")) as GameObject;
                UIObj.GetComponent<UI_checking>().ShowChangePageEffect();
                // totalCount covers two passes over the Home bundles (the existence check and the
                // later load) plus one check each for AR and VR. For example, 3 Home, 2 AR and 2
                // VR bundles give 3*2+2+2 = 10.
                UIObj.GetComponent<UI_checking>().totalCount = HomeBundleName.Length * 2 + ARBundleName.Length + VRBundleName.Length;

                WWW www = new WWW("http://app-server.example/XKO/app/androidVersion.html");
                yield return www;

                if (www.error == null)
                {
                    editBundleName = www.text.Split('*');
                    // GetString returns an empty string when the key is absent, so on first run
                    // any non-empty tag counts as changed. On a change the new tag is saved, then
                    // the Unity cache, BM.data and each listed bundle file are removed so they are
                    // fetched again below.
                    if (PlayerPrefs.GetString("updateVersion") != editBundleName[0].Trim())
                    {
                        PlayerPrefs.SetString("updateVersion", editBundleName[0].Trim());
                        Caching.CleanCache();
                        if (File.Exists(Application.persistentDataPath + "/AssetBundle/BM.data"))
                        {
                            File.Delete(Application.persistentDataPath + "/AssetBundle/BM.data");
                        }


                        for (int i = 1; i < editBundleName.Length; i++)
                        {
                            if (File.Exists(Application.persistentDataPath + "/AssetBundle/" + editBundleName[i].Trim() + ".assetBundle"))
                            {
                                File.Delete(Application.persistentDataPath + "/AssetBundle/" + editBundleName[i].Trim() + ".assetBundle");
                            }

                        }

                    }
                }
                else
                {
                    // A failed version request with no stored tag means no check has ever
                    // succeeded, so the error panel is instantiated and stored in UIObj.
                    if (!PlayerPrefs.HasKey("updateVersion"))
                        UIObj = Instantiate(Resources.Load("UIObj/UI_networkError")) as GameObject;
                }

                // With autoLogin at 0 nothing is fetched here; otherwise the account's permissions
                // are loaded into AuthorityTimer.
                if (PlayerPrefs.GetInt("autoLogin")== 0)
                {
                    

                }
                else
                {
                    WWWForm form = new WWWForm();
                    form.AddField("account",PlayerPrefs.GetString("account"));

                    www = new WWW("http://app-server.example/XKO/app/getAuthority.php", form);
                    yield return www;

                    if (www.error == null)
                    {
                        int count = 0;
                        // The reply is '*'-separated. Entries 0-9 form five pairs for the ca
                        // slots, and entries from 10 on form pairs for the VR slots. A pair is
                        // either a seconds value followed by an end string, or "0" followed by an
                        // entry that is skipped. For example, "0*x*120*e" sets authorityCa[0]
                        // false, then authorityCa[1] true with authoritySec[1] 120 and
                        // authorityEnd[1] "e".
                        string[] authorityStatus = www.text.Split('*');

                        Debug.Log(www.text);
                        // The body advances i a second time, so each iteration consumes one pair
                        // and count runs from 0 to 4.
                        for (int i = 0; i < 10; i++)
                        {
                            if (authorityStatus[i] != "0")
                            {
                                AuthorityTimer.authorityCa[count] = true;
                                AuthorityTimer.authoritySec[count] = float.Parse(authorityStatus[i]);

                                i++;

                                AuthorityTimer.authorityEnd[count] = authorityStatus[i];
                            }
                            else
                            {
                                AuthorityTimer.authorityCa[count] = false;

                                i++;
                            }
                            count++;
                        }


                        count = 0;
                        // Uses the same pair layout for every remaining entry, with count
                        // restarting at 0 for the VR slots.
                        for (int i = 10; i < authorityStatus.Length; i++)
                        {
                            if (authorityStatus[i] != "0")
                            {
                                AuthorityTimer.authorityVR[count] = true;
                                AuthorityTimer.authorityVRSec[count] = float.Parse(authorityStatus[i]);
                                i++;
                                AuthorityTimer.authorityVREnd[count] = authorityStatus[i];
                            }
                            else
                            {
                                AuthorityTimer.authorityVR[count] = false;

                                i++;
                            }
                            count++;
                        }
                    }
                    else
                    {
                        Debug.Log(www.error);
                    }
                }


                PlayerPrefs.SetString("bundleVersion", bundleVersion);

                // The server supplies the download host; on failure a built-in host is used
                // instead.
                www = new WWW("http://app-server.example/XKO/app/downloadPath.php");
                yield return www;

                if (www.error == null)
                {
                    domainName = www.text;
                }
                else
                {
                    domainName = "http://cdn-server.example";

                }

                

                // Created before BM.data or any bundle file is written into it.
                if (!Directory.Exists(Application.persistentDataPath + "/AssetBundle"))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/AssetBundle");
                }

                // BM.data is fetched only when missing, which is always the case right after a
                // version change because it was deleted above. A failed fetch is only logged and
                // the sequence continues.
                if (!File.Exists(Application.persistentDataPath + "/AssetBundle/BM.data"))
                {
                    // Built from the host, a fixed path, bundleVersion and the file name;
                    // DownloadBundle builds bundle URLs the same way.
                    string url = domainName + "/XKO/AssetBundle/Android/" + bundleVersion + "/BM.data";

                    Debug.Log(url);
                    www = new WWW(url);
                   yield return www;

                    if (www.error == null)
                    {
                        File.WriteAllBytes(Application.persistentDataPath + "/AssetBundle/BM.data", www.bytes);
                        Debug.Log("BM.data download finish");

                    }
                    else
                    {
                        Debug.Log(www.error);
                    }
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                }

                // With auto-login off, any stored login value is cleared. LoadBundle later shows
                // the login panel when both login and guest are empty.
                if (PlayerPrefs.GetInt("autoLogin") == 0&&PlayerPrefs.GetString("login")!=string.Empty)
                {
                    PlayerPrefs.SetString("login", string.Empty);                 
                }


                yield return new WaitForSeconds(0.7f);

                // Each of the three loops queues the bundles whose file is missing and advances
                // the checking count once per name, pausing 0.7 s between groups.
                for (int i = 0; i < HomeBundleName.Length; i++)
                {
                    if (!File.Exists(Application.persistentDataPath + "/AssetBundle/" + HomeBundleName[i] + ".assetBundle"))
                    {

                        downloadList.Add(HomeBundleName[i]);

                    }
                    UIObj.GetComponent<UI_checking>().count += 1;
                }

                yield return new WaitForSeconds(0.7f);

                for (int i = 0; i < ARBundleName.Length; i++)
                {
                    if (!File.Exists(Application.persistentDataPath + "/AssetBundle/" + ARBundleName[i] + ".assetBundle"))
                    {

                        downloadList.Add(ARBundleName[i]);

                    }
                    UIObj.GetComponent<UI_checking>().count += 1;
                }

                yield return new WaitForSeconds(0.7f);

                for (int i = 0; i < VRBundleName.Length; i++)
                {
                    if (!File.Exists(Application.persistentDataPath + "/AssetBundle/" + VRBundleName[i] + ".assetBundle"))
                    {

                        downloadList.Add(VRBundleName[i]);
                    }
                    UIObj.GetComponent<UI_checking>().count += 1;
                }





                // When some bundles are missing, the panel switches to download mode with
                // totalCount set to the missing count plus the Home bundle count, because the Home
                // bundles are loaded after downloading. For example, 4 missing and 3 Home bundles
                // give 7.
                if (downloadList.Count != 0)
                {
                    yield return new WaitForSeconds(0.7f);

                    UIObj.GetComponent<UI_checking>().UI_check.SetActive(false);
                    UIObj.GetComponent<UI_checking>().UI_downloading.SetActive(true);
                    UIObj.GetComponent<UI_checking>().count = 0;

                    UIObj.GetComponent<UI_checking>().totalCount = downloadList.Count + HomeBundleName.Length;


                    downloadCount = 0;
                    savedCount = 0;

                    // Starts 5 parallel downloads, or 2 when the device reports under 1024 MB of
                    // memory, and never more than the queue length. For example, 3 missing bundles
                    // start 3 downloads on a 2048 MB device and 2 on a 512 MB device.
                    int maxI = 5;
                    if(SystemInfo.systemMemorySize < 1024)
                    {
                        maxI = 2;
                        if(downloadList.Count<2)
                        {
                            maxI = downloadList.Count;
                        }
                    }
                    else if (downloadList.Count < 5)
                    {
                        maxI = downloadList.Count;
                    }

                    
                    // After this loop downloadCount equals maxI, the index of the first entry not
                    // yet started, which DownloadBundle uses to refill the pool.
                    for (int i = 0; i < maxI; i++)
                    {
                        StartCoroutine(DownloadBundle(downloadList[i]));
                        downloadCount++;
                    }


                }
                else
                {
                    // With nothing to download, downloadCount is set to the number of names
                    // already checked. LoadBundle then adds one per Home bundle, which brings it
                    // exactly to the totalCount set earlier: H+A+V+H = 2H+A+V.
                    downloadCount = HomeBundleName.Length + ARBundleName.Length + VRBundleName.Length;
                    yield return new WaitForSeconds(0.7f);
                    StartCoroutine(LoadBundle(HomeBundleName));

                }
                // Set as soon as the work starts rather than when it ends, so a later Home visit
                // takes the else branch.
                loadHomeBundleFinish = true;
            }
            else
            {
                // On a later Home visit no bundles are loaded; the double-login check is enabled
                // after one second.
                yield return new WaitForSeconds(1f);

                GetComponent<CheckDoubleLogin>().enabled = true;
                Destroy(UIObj);

                Resources.UnloadUnusedAssets();

            }

            // Reached on every Home path, even while downloads or loads are still running.
            HomeCS.UI_bottom.SetActive(true);
        }
        else if (Application.loadedLevelName == "AR")
        {
            if (!loadARBundleFinish)
            {
                UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
                UIObj.GetComponent<UI_animation>().needBar = true;

                UIObj.GetComponent<UI_animation>().totalCount = ARBundleName.Length;

                StartCoroutine(LoadBundle(ARBundleName));
                loadARBundleFinish = true;
            }
            else
            {
                // On later AR visits the loading panel is only shown for one second.
                UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;

                yield return new WaitForSeconds(1f);

                Destroy(UIObj);

                Resources.UnloadUnusedAssets();

            }
        }
        else if (Application.loadedLevelName == "VR")
        {           
            UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
            UIObj.GetComponent<UI_animation>().needBar = true;

            // VR bundles come first, then AR bundles. The whole list is loaded on every VR visit
            // because loadVRbundleFinish is not consulted here.
            string[] VRSceneBundleName = new string[VRBundleName.Length + ARBundleName.Length];
            VRBundleName.CopyTo(VRSceneBundleName,0);
            ARBundleName.CopyTo(VRSceneBundleName,VRBundleName.Length);

            UIObj.GetComponent<UI_animation>().totalCount = VRBundleName.Length + ARBundleName.Length;

            StartCoroutine(LoadBundle(VRSceneBundleName));
            loadVRbundleFinish = true;
        }
        else if (Application.loadedLevelName == "Photo")
        {
            UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
            // mapId 1 to 6 selects photoA to photoF from bundles already held by DownloadManager;
            // any other id instantiates nothing.
            if (VRMain.mapId == 1)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoA.assetBundle").assetBundle.LoadAsset("photoA")) as GameObject;
            else if (VRMain.mapId == 2)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoB.assetBundle").assetBundle.LoadAsset("photoB")) as GameObject;
            else if (VRMain.mapId == 3)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoC.assetBundle").assetBundle.LoadAsset("photoC")) as GameObject;
            else if (VRMain.mapId == 4)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoD.assetBundle").assetBundle.LoadAsset("photoD")) as GameObject;
            else if (VRMain.mapId == 5)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoE.assetBundle").assetBundle.LoadAsset("photoE")) as GameObject;
            else if (VRMain.mapId == 6)
                photo = Instantiate(DownloadManager.Instance.GetWWW("photoF.assetBundle").assetBundle.LoadAsset("photoF")) as GameObject;

            yield return new WaitForSeconds(1f);

            Destroy(UIObj);

            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 下載Bundle
    /// </summary>

    IEnumerator DownloadBundle(string bundleName)
    {
        // Fetches one bundle and writes it to persistentDataPath/AssetBundle. Each success starts
        // the next queued name, which keeps maxI downloads in flight until the queue runs out. The
        // success that brings savedCount up to downloadList.Count starts LoadBundle on the Home
        // bundles.
        string url = domainName + "/XKO/AssetBundle/Android/" + bundleVersion + "/" + bundleName + ".assetBundle";
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            File.WriteAllBytes(Application.persistentDataPath + "/AssetBundle/" + bundleName + ".assetBundle", www.bytes);

            if (UIObj != null)
            {
                // The bar shows downloadCount, which counts downloads started, not downloads
                // finished.
                UIObj.GetComponent<UI_checking>().count = downloadCount;
            }
            savedCount++;
            // Refills the pool by starting the entry at downloadCount and moving the index on.
            // With 3 queued and maxI 2, the first success starts entry 2 and sets downloadCount to
            // 3. The second success does nothing further, and the third makes savedCount 3, which
            // starts LoadBundle.
            if (downloadCount < downloadList.Count)
            {

                StartCoroutine(DownloadBundle(downloadList[downloadCount]));

                if (downloadCount != downloadList.Count)
                {
                    downloadCount++;
                }
            }
            else if (savedCount == downloadList.Count)
            {
                downloadCount++;
                Debug.Log("download finish");
                StartCoroutine(LoadBundle(HomeBundleName));

            }

            www = null;
            Resources.UnloadUnusedAssets();

        }
        else
        {
            // A failed download clears loadHomeBundleFinish and shows the error panel. Because
            // savedCount can then no longer reach downloadList.Count, this pass never moves on to
            // LoadBundle.
            Debug.Log(www.error);
            loadHomeBundleFinish = false;
            Instantiate(Resources.Load("UIObj/UI_networkError"));
        }
    }

    /// <summary>
    /// 讀取Bundle
    /// </summary>

    IEnumerator LoadBundle(string[] bundleName)
    {

        // Waits on DownloadManager for each name in turn, one at a time, and advances the scene's
        // progress counter after each. It then destroys the progress object and runs the scene's
        // follow-up. In Home it enables the double-login check and shows the login panel. In VR,
        // when the login value contains '-', it asks VRMain to check card draws.
        for (int i = 0; i < bundleName.Length; i++)
        {
            yield return StartCoroutine(DownloadManager.Instance.WaitDownload(bundleName[i] + ".assetBundle"));
            downloadCount++;

            // UIObj holds a UI_checking in Home and a UI_animation in AR and VR, matching what
            // Start created.
            if (Application.loadedLevelName == "Home")
            {

                UIObj.GetComponent<UI_checking>().count = downloadCount;
            }
            else
            {
                UIObj.GetComponent<UI_animation>().count = downloadCount;
            }
        }

        Destroy(UIObj);

        Resources.UnloadUnusedAssets();
        if (Application.loadedLevelName == "Home")
        {

            GetComponent<CheckDoubleLogin>().enabled = true;
            if (PlayerPrefs.GetString("login") == string.Empty && PlayerPrefs.GetString("guest") ==string.Empty)
            {
                HomeCS.UI_login.SetActive(true);
            }

        }
        else if (Application.loadedLevelName == "VR" && PlayerPrefs.GetString("login").Contains("-"))
        {
            GameObject.FindWithTag("VRMain").GetComponent<VRMain>().CheckDrawCard();

        }

    }

    void Update()
    {


        if (logText != null)
        {
            // Shows Unity's remaining cache space whenever a text field is assigned.
            logText.text = Caching.spaceFree.ToString();
        }

    }




}
