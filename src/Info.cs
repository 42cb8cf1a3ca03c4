/*
 * Runs one map's detail page. Start shows the lock or unlock marker. Enter swaps the current page
 * for the map scene from its asset bundle. The buy path (Buy, BuyMapN, EnterBuy, DBBuy) spends one
 * coin, posts the purchase and stores the server reply as the "login" string, then GetAuthority
 * reloads the static AuthorityTimer arrays from a second request. ToDrawCard works out which of
 * the twelve card numbers are not in "login" yet and opens the draw-card UI. The steps share the
 * static VRMain fields and the PlayerPrefs keys "coin", "account" and "login".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Info : MonoBehaviour {
    public string sceneName;
    public VRMain VRMainCS;
    public bool isPurchase;
    public GameObject lockObj;
    public GameObject unlockObj;
    public GameObject UITip_checkBuy;
    public GameObject UITip_finishBuy;
    public int ca;
    public Sprite[] sprites_time;
    public UnityEngine.UI.Image[] UIs_time;
    private GameObject UIObj;

    public List<string> hideCard = new List<string>();

    // Use this for initialization
    void Start () {
        // Menu.OpenMapN sets isPurchase right after Instantiate, and Start runs after that, so
        // true means the map still has to be bought and the lock marker is shown.
        if (isPurchase)
        {
            lockObj.SetActive(true);
        }
        else
        {
            unlockObj.SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void Enter()
    {
        // The page being left is recorded before thisPage is destroyed and replaced.
        VRMain.lastPage = VRMain.thisPage;

        VRMainCS.ShowChangePageEffect();
        Destroy(VRMain.thisPage);
        Resources.UnloadUnusedAssets();
        // The bundle and the prefab share one name: sceneName "map1" loads asset "map1" from
        // "map1.assetBundle". DownloadManager must already hold that bundle.
        VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW(sceneName + ".assetBundle").assetBundle.LoadAsset<Object>(sceneName)) as GameObject;
        VRMainCS.UI_BG.SetActive(false);

        // The new instance is not wired in the Inspector, so its VRMap gets the VRMain reference
        // here.
        VRMain.thisPage.GetComponent<VRMap>().VRMainCS = VRMainCS;
    }

    public void Buy()
    {
        UITip_checkBuy.SetActive(true);
    }

    /// <summary>
    /// All six BuyMapN methods do the same thing. Which map is bought comes from sceneName, not
    /// from the method that was called.
    /// </summary>
    public void BuyMap1()
    {
        EnterBuy();
    }
    public void BuyMap2()
    {
        EnterBuy();
    }
    public void BuyMap3()
    {
        EnterBuy();
    }
    public void BuyMap4()
    {
        EnterBuy();
    }
    public void BuyMap5()
    {
        EnterBuy();
    }
    public void BuyMap6()
    {
        EnterBuy();
    }

    public void EnterBuy()
    {
        // The back button stays hidden while the request runs, and nothing in this class shows it
        // again.
        UITip_checkBuy.SetActive(false);
        VRMainCS.UI_backButton.SetActive(false);

        Debug.Log("IAP finish");

        StartCoroutine(DBBuy());
    }

    IEnumerator DBBuy()
    {
        // The local balance drops before the request is sent, and the lowered value is posted. On
        // a network error nothing after the yield runs, so the lowered balance stays.
        int coin = PlayerPrefs.GetInt("coin");
        coin -= 1;
        PlayerPrefs.SetInt("coin", coin);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("account", PlayerPrefs.GetString("account"));
        wwwForm.AddField("scene", sceneName);
        wwwForm.AddField("coin", coin);
        WWW www = new WWW("http://www.dormelor.org/BRIBEVIA/app/buy.php", wwwForm);
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            // The reply replaces the '*'-separated "login" string that Menu.CheckLock, ToDrawCard
            // and VRHideArea parse.
            PlayerPrefs.SetString("login", www.text);

            // The menu becomes the current page for later navigation.
            VRMain.thisPage = VRMainCS.UI_menu;
            VRMain.drawCardRound = 1;
            UITip_finishBuy.SetActive(true);
            VRMain.purchasing = false;
            StartCoroutine(GetAuthority());
        }
    }

    IEnumerator GetAuthority()
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("account", PlayerPrefs.GetString("account"));
        WWW www = new WWW("http://www.dormelor.org/BRIBEVIA/app/getAuthority.php", wwwForm);
        yield return www;
        if (www.error == null)
        {
            int count = 0;
            Debug.Log(www.text);

            // Each loop step reads two fields, because the header and the ++a inside both advance
            // a. A "0" field marks the slot off and skips its partner. Any other value is parsed
            // as seconds, and the next field is stored as the end text. The first ten fields fill
            // five authorityCa slots. For example, "0*0*3600*t" gives slot 0 off and slot 1 on
            // with 3600 seconds and end "t".
            string[] authorityStatus = www.text.Split('*');
            for (int a = 0; a < 10; a++)
            {
                if (authorityStatus[a] != "0")
                {
                    AuthorityTimer.authorityCa[count] = true;
                    AuthorityTimer.authoritySec[count] = float.Parse(authorityStatus[a]);
                    ++a;
                    AuthorityTimer.authorityEnd[count] = authorityStatus[a];
                }
                else
                {
                    AuthorityTimer.authorityCa[count] = false;
                    ++a;
                }
                ++count;
            }

            count = 0;
            // The VR slots are filled the same way from field 10 onward, so their number depends
            // on how long the reply is.
            for (int a = 10; a < authorityStatus.Length; a++)
            {
                if (authorityStatus[a] != "0")
                {
                    AuthorityTimer.authorityVR[count] = true;
                    AuthorityTimer.authorityVRSec[count] = float.Parse(authorityStatus[a]);
                    ++a;
                    AuthorityTimer.authorityVREnd[count] = authorityStatus[a];
                }
                else
                {
                    AuthorityTimer.authorityVR[count] = false;
                    ++a;
                }
                ++count;
            }
        }
        else
        {
            Debug.Log(www.error);
        }
    }

    public void Cancel()
    {
        UITip_checkBuy.SetActive(false);
        VRMain.purchasing = false;
    }

    /// <summary>
    /// The list starts as "1" to "12". Each "login" field longer than one character and not "-2"
    /// has the form "x&amp;y". Its y is always removed, and its x is removed unless it is "-1". For
    /// example, "3&amp;7" removes 3 and 7, while "-1&amp;5" removes only 5.
    /// </summary>
    public void ToDrawCard()
    {
        for (int a = 1; a <= 12; a++)
        {
            hideCard.Add(a.ToString());
        }

        string[] hideCardAccount = PlayerPrefs.GetString("login").Split('*');
        for (int a = 0; a < hideCardAccount.Length; a++)
        {
            if (hideCardAccount[a].Length > 1 && hideCardAccount[a] != "-2")
            {
                string[] hideNum = hideCardAccount[a].Split('&');
                if (hideNum[0] != "-1")
                {
                    hideCard.Remove(hideNum[0]);
                }

                hideCard.Remove(hideNum[1]);
            }
        }

        VRMainCS.ShowChangePageEffect();
        VRMain.drawCardObj = Instantiate(Resources.Load("UIObj/UI_drawCard")) as GameObject;
        VRMain.drawCardRound = 1;
        VRMain.drawCardScene = sceneName;

        // The cards still missing are handed to the scroll view as an array sized to their count.
        VRMain.drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName = new string[hideCard.Count];

        for (int a = 0; a < hideCard.Count; a++)
        {
            VRMain.drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName[a] = hideCard[a];
        }

        // The info page removes itself once the draw-card UI exists.
        Destroy(gameObject);
    }
}
