/*
 * Runs the hidden-card map page created by VRMain.JumpToMap, which sets mapID as an index into
 * scenes and cardID before Start. Start shows that scene and hides every card object except
 * cardID. The play, clean and photo methods all act on cardObj[cardID]'s VideoMain.
 */
using UnityEngine;
using System.Collections;

public class VRMapHide : MonoBehaviour {
	public GameObject[] scenes;
	public GameObject[] cardObj;
	public int mapID;
	public int cardID;
	public VRMain VRMainCS;
	GameObject UIObj;

	void Start(){
		GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().enabled = false;
		scenes[mapID].SetActive(true);
		scenes[mapID].GetComponent<VideoMain>().CheckScene();
		Debug.Log(cardID);

		for(int i=0; i<cardObj.Length; i++) {
			if(i != cardID){
				cardObj[i].SetActive(false);
			}
		}
	}

	void Update () {

	}

	public void PlayVideo1(){
		cardObj[cardID].GetComponent<VideoMain>().StartPlayVideo1();
	}

	public void PlayVideo2(){
		cardObj[cardID].GetComponent<VideoMain>().StartPlayVideo2();
	}

	public void PlayVideo3(){
		cardObj[cardID].GetComponent<VideoMain>().StartPlayVideo3();
	}

	public void ToPhoto(){
		// Stored one higher because JumpToMap subtracts one; isHide makes it rebuild this page.
		VRMain.mapId = mapID + 1; 
		VRMain.cardId = cardID;
		VRMain.isHide = true;
		CleanLastVideo();
		StartCoroutine(StartToPhoto());
	}

	IEnumerator StartToPhoto(){
		UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("Photo");
	}

	/// <summary>
	/// Unlike VRMap, it destroys itself and sets lastPage to the menu, so Back from the hidden area
	/// returns to the menu.
	/// </summary>
	public void OpenBook(){
		VRMainCS.ShowChangePageEffect();
		CleanLastVideo();
		VRMain.lastPage = VRMainCS.UI_menu;

		VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_hideArea.assetBundle").assetBundle.LoadAsset("UI_hideArea")) as GameObject;
		VRMain.thisPage.GetComponent<VRHideArea>().VRMainCS = VRMainCS;

		VRMainCS.UI_BG.SetActive(true);

		Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}

	public void CleanLastVideo(){
		cardObj[cardID].GetComponent<VideoMain>().playing = false;
		if(cardObj[cardID].GetComponent<VideoMain>().videoObj != null){
			Destroy(cardObj[cardID].GetComponent<VideoMain>().videoObj);
		}
		if(cardObj[cardID].GetComponent<VideoMain>().audioObj != null){
			Destroy(cardObj[cardID].GetComponent<VideoMain>().audioObj);
		}
		Resources.UnloadUnusedAssets();
	}
}
