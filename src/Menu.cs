/*
 * Controls the main menu. CheckLock turns the first six '*' fields of the "login" string into
 * VRMain.unlockGoods. Each OpenMapN opens that map's info page from an asset bundle unless the map
 * is locked and the coin balance is zero. It also tells the page whether it is in buy mode.
 * OpenFree and OpenHideArea open pages with no check. BuyCoinDB stores the coin balance the server
 * returns. The menu object is deactivated rather than destroyed and kept as VRMain.lastPage.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
    public VRMain VRMainCS;
    public GameObject UI_menu;
    public GameObject UI_info;
    public GameObject[] UI_lock;
    public GameObject[] UI_effect;
    private GameObject UIObj;
    public GameObject UITip_noCoin;
    public GameObject tip_buyCoin;
    public GameObject tip_buyCoinFinish;

    void Start () {
        CheckLock();
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void CheckLock()
    {
        // With no stored login, the else branch marks every good as locked.
        if (PlayerPrefs.GetString("login") != string.Empty && PlayerPrefs.GetString("login") != null)
        {
            string[] cardLock = PlayerPrefs.GetString("login").Split('*');
            // Only the first six fields are read, so the string must have at least six. A field of
            // "0" means locked, and any other value means unlocked.
            for (int a = 0; a < 6; a++)
            {
                if (cardLock[a] != "0")
                {
                    // Fields 3 and 4 go to each other's slot: field 3 sets unlockGoods[4] and
                    // field 4 sets unlockGoods[3]. OpenMap4 reads [4] and OpenMap5 reads [3], so
                    // map N always follows field N-1.
                    if(a == 3)
                    {
                        VRMain.unlockGoods[4] = true;
                    }
                    else if(a == 4)
                    {
                        VRMain.unlockGoods[3] = true;
                    }
                    else
                    {
                        VRMain.unlockGoods[a] = true;
                    }
                }
                else
                {
                    if (a == 3)
                    {
                        VRMain.unlockGoods[4] = false;
                    }
                    else if (a == 4)
                    {
                        VRMain.unlockGoods[3] = false;
                    }
                    else
                    {
                        VRMain.unlockGoods[a] = false;
                    }
                }
            }
        }
        else
        {
            // This clears every slot, not just the first six.
            for (int a = 0; a < VRMain.unlockGoods.Length; a++)
            {
                VRMain.unlockGoods[a] = false;
            }
        }
    }

    /// <summary>
    /// The free page opens without any lock or coin check, and isPurchase is left as the prefab has
    /// it.
    /// </summary>
    public void OpenFree()
    {
        VRMainCS.ShowChangePageEffect();
        // The menu is only hidden so it can be shown again from lastPage.
        gameObject.SetActive(false);
        VRMain.lastPage = gameObject;
        VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_infoFree" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_infoFree")) as GameObject;
        VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;
    }

    public void OpenMap1()
    {
        // The no-coin tip shows only when the map is locked and the balance is exactly 0. A locked
        // map with coins still opens, in buy mode. For example, unlockGoods[0] false and coin 2
        // opens UI_info1 with isPurchase true.
        if (VRMain.unlockGoods[0] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info1" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info1")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            // This must be set now, before the new Info's Start reads it to choose between lock
            // and unlock markers.
            if (VRMain.unlockGoods[0])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void OpenMap2()
    {
        if (VRMain.unlockGoods[1] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info2" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info2")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            if (VRMain.unlockGoods[1])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void OpenMap3()
    {
        if (VRMain.unlockGoods[2] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info3" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info3")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            if (VRMain.unlockGoods[2])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void OpenMap4()
    {
        // Map 4 reads unlockGoods[4], which CheckLock fills from login field 3.
        if (VRMain.unlockGoods[4] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info4" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info4")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            if (VRMain.unlockGoods[4])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void OpenMap5()
    {
        // Map 5 reads unlockGoods[3], which CheckLock fills from login field 4.
        if (VRMain.unlockGoods[3] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info5" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info5")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            if (VRMain.unlockGoods[3])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void OpenMap6()
    {
        if (VRMain.unlockGoods[5] == false && PlayerPrefs.GetInt("coin") == 0)
        {
            UITip_noCoin.SetActive(true);
        }
        else
        {
            VRMainCS.ShowChangePageEffect();
            gameObject.SetActive(false);
            VRMain.lastPage = gameObject;
            VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_info6" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_info6")) as GameObject;
            VRMain.thisPage.GetComponent<Info>().VRMainCS = VRMainCS;

            if (VRMain.unlockGoods[5])
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = false;
            }
            else
            {
                VRMain.thisPage.GetComponent<Info>().isPurchase = true;
            }
        }
    }

    public void CloseTip_NoCoin()
    {
        UITip_noCoin.SetActive(false);
    }

    /// <summary>
    /// The hide-area page gets the VRMain reference through its VRHideArea component.
    /// </summary>
    public void OpenHideArea()
    {
        VRMainCS.ShowChangePageEffect();
        gameObject.SetActive(false);
        VRMain.lastPage = gameObject;
        VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_hideArea" + ".assetBundle").assetBundle.LoadAsset<Object>("UI_hideArea")) as GameObject;
        VRMain.thisPage.GetComponent<VRHideArea>().VRMainCS = VRMainCS;
    }

    public void BuyCoin()
    {
        tip_buyCoin.SetActive(true);
    }

    public void EnterBuyCoin()
    {
    }

    /// <summary>
    /// This closes the coin-purchase tip and removes UIObj if it is set.
    /// </summary>
    public void CancelBuyCoin()
    {
        tip_buyCoin.SetActive(false);

        if (UIObj != null)
        {
            Destroy(UIObj);
            Resources.UnloadUnusedAssets();
        }
    }

    public void FinishBuyCoin()
    {
        StartCoroutine(BuyCoinDB());
    }

    /// <summary>
    /// The account is posted, and the reply is read as the new whole balance, not as an amount to
    /// add.
    /// </summary>
    IEnumerator BuyCoinDB()
    {
        WWWForm wwwForm = new WWWForm();
        wwwForm.AddField("account", PlayerPrefs.GetString("account"));
        WWW www = new WWW("http://www.dormelor.org/BRIBEVIA/app/buyCoin.php", wwwForm);
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            // int.Parse throws if the reply is not an integer, which ends the coroutine before the
            // tips change. VRMain.purchasing is cleared only on success.
            PlayerPrefs.SetInt("coin", int.Parse(www.text));
            VRMain.purchasing = false;
        }

        if (UIObj != null)
        {
            Destroy(UIObj);
            Resources.UnloadUnusedAssets();
        }

        // The finish tip is shown whether or not the request returned an error.
        tip_buyCoin.SetActive(false);
        tip_buyCoinFinish.SetActive(true);
    }

    public void BuyCoinFinishEnter()
    {
        tip_buyCoinFinish.SetActive(false);
    }

    /// <summary>
    /// Opens an external store page in an Android web view through EtceteraAndroid.
    /// </summary>
    public void ToBuy()
    {
        EtceteraAndroid.showWebView("https://world.taobao.com/item/525731206618.htm?fromSite=main&spm=a1z10.3-c.w4002-9062967755.11.0Vl6Yv");
    }

    /// <summary>
    /// Opens an external event page in the same kind of web view.
    /// </summary>
    public void ToActivity()
    {
        EtceteraAndroid.showWebView("http://www.callania.com.tw/Program/B051520160627U/");
    }
}
