/*
 * Runs a book page of six cards. Each OpenCardN loads a card prefab from the bundle named by its
 * cardNName field and instantiates it. It hands the card the VRMain and VRMap references, sets
 * VRMain.backPause and hides the back button. VRCard.Transfer or VRCard.Cancel later closes the
 * card and clears backPause. cardObj holds only the most recent card opened.
 */
using UnityEngine;

public class VRBook : MonoBehaviour {
    public VRMain VRMainCS;
    public VRMap VRMapCS;
    public string card1Name;
    public string card2Name;
    public string card3Name;
    public string card4Name;
    public string card5Name;
    public string card6Name;
    private GameObject cardObj;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OpenCard1()
    {
        // backPause stays true until VRCard's Transfer or Cancel clears it.
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        // The bundle and the asset share one name: card1Name "c1" loads asset "c1" from
        // "c1.assetBundle".
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card1Name + ".assetBundle").assetBundle.LoadAsset<Object>(card1Name)) as GameObject;
        // The new card is not wired in the Inspector, so it gets both references here. Without
        // them its Transfer and Cancel have no VRMain or VRMap to call.
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        // VRCard.Cancel shows the back button again; VRCard.Transfer does not.
        VRMainCS.UI_backButton.SetActive(false);
    }

    public void OpenCard2()
    {
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card2Name + ".assetBundle").assetBundle.LoadAsset<Object>(card2Name)) as GameObject;
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        VRMainCS.UI_backButton.SetActive(false);
    }

    public void OpenCard3()
    {
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card3Name + ".assetBundle").assetBundle.LoadAsset<Object>(card3Name)) as GameObject;
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        VRMainCS.UI_backButton.SetActive(false);
    }

    public void OpenCard4()
    {
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card4Name + ".assetBundle").assetBundle.LoadAsset<Object>(card4Name)) as GameObject;
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        VRMainCS.UI_backButton.SetActive(false);
    }

    public void OpenCard5()
    {
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card5Name + ".assetBundle").assetBundle.LoadAsset<Object>(card5Name)) as GameObject;
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        VRMainCS.UI_backButton.SetActive(false);
    }

    public void OpenCard6()
    {
        VRMain.backPause = true;
        VRMainCS.ShowChangePageEffect();
        cardObj = Instantiate(DownloadManager.Instance.GetWWW(card6Name + ".assetBundle").assetBundle.LoadAsset<Object>(card6Name)) as GameObject;
        cardObj.GetComponent<VRCard>().VRMainCS = VRMainCS;
        cardObj.GetComponent<VRCard>().VRMapCS = VRMapCS;
        VRMainCS.UI_backButton.SetActive(false);
    }
}
