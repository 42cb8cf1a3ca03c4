/*
 * Runs the AR screen. Start resets the transfer flags and, on a first visit, hides the AR
 * interface and spawns a skippable tutorial from an asset bundle. Update polls every frame: once
 * the tutorial object is gone, it reveals the AR interface and records that the tutorial was seen.
 * The object named "Main" shows the tracking hint whenever the shared trackCount is zero.
 * ShowAuthorityTime turns a countdown string into digit images.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ARMain : MonoBehaviour {
    public static bool transferring;
    public static bool downloading;
    public static bool[] downloadFinish = new bool[6];
    public static bool loadBundleFinish;
    public static string transferMapName;
    public static GameObject UITip_VideoDownload;
    public string[] downloadNameS1;
    public string[] downloadNameS2;
    public string[] downloadNameS3;
    public string[] downloadNameS4;
    public string[] downloadNameS5;
    public string[] downloadNameS6;

    /// <summary>
    /// Static, so it keeps its value across scene loads; once true, later visits skip the tutorial.
    /// </summary>
    public static bool watchInstruction;
    GameObject instructionObj;
    public GameObject UI_AR;
    public GameObject UI_trackFrame;
    /// <summary>
    /// Update only reads this shared count, treating any value above zero as a detected marker.
    /// </summary>
    public static int trackCount;
    public GameObject UI_authority;
    public GameObject UI_authorityTime;
    public Sprite[] sprites_time;
    public Image[] UIs_time;

    public GameObject test;

    void Start () {
        trackCount = 0;

        transferring = false;
        downloading = false;

        if( !watchInstruction ) {
            UI_AR.SetActive(false);

            // The tutorial prefab comes from a bundle held by DownloadManager instead of from
            // Resources.
            instructionObj = Instantiate(DownloadManager.Instance.GetWWW("UI_ARInstruction.assetBundle").assetBundle.LoadAsset("UI_ARInstruction")) as GameObject;   // 教學圖示
            instructionObj.GetComponent<UI_instruction>().haveSkip = true;
            instructionObj.transform.FindChild("BG").gameObject.SetActive(true);
        }
    }

    void Update() {
        if (Input.GetKeyDown("t")) {
            #region 檢查下載資料夾中已請求的資料
            DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath + "/AssetBundle");     // 資料夾位置
            FileInfo[] file = directoryInfo.GetFiles("*.assetBundle");
            // On the debug key "t", logs each downloaded .assetBundle file that DownloadManager
            // reports as already requested.
            for (int i = 0; i < file.Length; ++i) {
                if (DownloadManager.Instance.IsUrlRequested(file[i].Name)) {
                    Debug.Log(file[i].Name);
                }
            }
            #endregion
        }
        /// UI_instruction 跳過狀態中被刪除 開啟AR UI
        if (!watchInstruction && instructionObj == null) {
            // Unity compares a destroyed object as equal to null. Setting the flag makes this run
            // only once.
            UI_AR.SetActive(true);
            watchInstruction = true;
        }

        /// 只有main影響到數量標籤 若偵測不到Marker 把該標籤關閉
        if (name == "Main") {
            if (trackCount > 0) {
                UI_trackFrame.SetActive(false);
            }
            else {
                UI_trackFrame.SetActive(true);
                // The countdown is hidden while no marker is tracked, so ShowAuthorityTime must
                // turn it back on.
                UI_authorityTime.SetActive(false);
            }
        }
    }

    public void ShowAuthorityTime(int ca) {
        if (!UI_authorityTime.activeSelf) {
            UI_authorityTime.SetActive(true);
        }
        for (int i = 0; i < AuthorityTimer.authorityEnd[ca].Length; i++) {
            // Each character must be a digit from 0 to 9 that indexes sprites_time. For example,
            // "0512" sets four images to sprites 0, 5, 1 and 2. UIs_time needs at least as many
            // entries as the string has characters.
            UIs_time[i].sprite = sprites_time[int.Parse(AuthorityTimer.authorityEnd[ca].Substring(i, 1))];
        }
    }
}
