/*
 * Opens a card overlay or swaps the current VR page for the hide map, passing along the stored
 * card and map IDs. Both paths start VRMain's page-change effect first and load their prefab from
 * a DownloadManager asset bundle. VRMainCS must be set before either is called.
 */
using UnityEngine;

public class HideTransfer : MonoBehaviour 
{
	public int hide_cardID;
	public int hide_mapID;
	public VRMain VRMainCS;
		
	void Start()
	{
	}

	void Update()
	{
	}
	
	public void OpenCard()
	{
		VRMainCS.ShowChangePageEffect();

		// The bundle and the asset share one name, with 37 added to the card ID. For example,
		// hide_cardID 3 loads UI_VRCard40 from UI_VRCard40.assetBundle.
		string name = "UI_VRCard" + (hide_cardID + 37).ToString();
		Debug.Log(name);
		
		GameObject tempObj = Instantiate(DownloadManager.Instance.GetWWW(name + ".assetBundle").assetBundle.LoadAsset(name)) as GameObject;
		tempObj.GetComponent<VRCard_Hide>().VRMainCS = VRMainCS;
		tempObj.GetComponent<VRCard_Hide>().HideTransferCS = GetComponent<HideTransfer>();
		
		VRMain.backPause = true;
	}

	public void Transfer()
	{
		VRMain.lastPage = VRMain.thisPage;
		VRMainCS.ShowChangePageEffect();

		Destroy(VRMain.thisPage);

		Resources.UnloadUnusedAssets();

		VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_VRMap_Hide.assetBundle").assetBundle.LoadAsset("UI_VRMap_Hide")) as GameObject;
		VRMain.thisPage.GetComponent<VRMapHide>().mapID = hide_mapID;
		VRMain.thisPage.GetComponent<VRMapHide>().cardID = hide_cardID;
		VRMain.thisPage.GetComponent<VRMapHide>().VRMainCS = VRMainCS;
		
		VRMainCS.UI_BG.SetActive(false);
	}
}
