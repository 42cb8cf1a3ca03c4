/*
 * Runs a map page that holds one video object per card, opens a book page from the map and leads
 * on to the Photo scene. VRMain sets VRMainCS and may call Transfer and set jumpToMap right after
 * instantiation, before Start runs. playID selects the card whose VideoMain the play and clean
 * methods use. DownloadBundle and LoadUIBundle count bundles into a loading animation.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class VRMap : MonoBehaviour {
	public VRMain VRMainCS;
	public string bookName = string.Empty;
	public int mapID = 0;
	public int VRCardSId = 0;
	public GameObject[] UIButtons;
	public GameObject[] buttons;
	public GameObject UI_frame;
	public GameObject[] videoObj;
	public int playID = 0;
	GameObject book;
	GameObject UIObj;
	public int downloadCount = 0;
	public string[] UIBundleName;
	public VideoMain VideoMainCS;
	public bool jumpToMap = false;

	void Start(){
		GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().enabled = false;
		VideoMainCS.CheckScene();

		// On non-free maps every video starts hidden, and jumpToMap then re-shows the card chosen
		// by Transfer.
		if(name != "UI_VRMapFree(Clone)") {
			for(int i=0; i<videoObj.Length; i++){
				videoObj[i].SetActive(false);
			}
		}else {
			UI_frame.SetActive(false);
		}

		if(jumpToMap){
			videoObj[playID].SetActive(true);
		}
	}

	void Update () {
	}


	/// <summary>
	/// Builds the URL from the platform and the stored bundle version, then saves a successful
	/// download under persistentDataPath/AssetBundle. Failed downloads are not counted. Once the
	/// count equals the number of UI bundles, it records the set as downloaded and loads the
	/// bundles.
	/// </summary>
	IEnumerator DownloadBundle(string bundleName) {
		string url = string.Empty;
		string version = PlayerPrefs.GetString("bundleVersion");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			url = "http://bundles.example/XKO/AssetBundle/iOS/" + version + "/" + bundleName + ".assetBundle";
		}else {
			url = "http://bundles.example/XKO/AssetBundle/Android/" + version + "/" + bundleName + ".assetBundle";
		}
		

		WWW www = new WWW(url);
		yield return www;
		if(www.error == null) {
			File.WriteAllBytes(Application.persistentDataPath + "/AssetBundle/" + bundleName + ".assetBundle" , www.bytes);
			
			downloadCount++;
			
			if(UIObj != null){
				UIObj.GetComponent<UI_animation>().count = downloadCount;
			}
			if(downloadCount == UIBundleName.Length){
				PlayerPrefs.SetInt("downloadFinishVRCardS" + VRCardSId, 1);
				StartCoroutine(LoadUIBundle());
			}
		}
	}

	/// <summary>
	/// Keeps raising downloadCount past the bundle total, so with 3 bundles the animation count
	/// goes 1 to 3 while downloading and 4 to 6 while loading.
	/// </summary>
	IEnumerator LoadUIBundle() {
		Debug.Log("load UI bundle");
		for(int i=0; i<UIBundleName.Length; i++) {
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(UIBundleName[i] + ".assetBundle"));
			downloadCount++;
			UIObj.GetComponent<UI_animation>().count = downloadCount;
		}
		Destroy(UIObj);
		Resources.UnloadUnusedAssets();
		BundleMain.bundleVRCardFinishLoad[VRCardSId] = true;
	}

	/// <summary>
	/// Moves the current page into lastPage and only deactivates this map, so Back can reactivate
	/// it when the book closes.
	/// </summary>
	public void OpenBook(){
		VRMainCS.ShowChangePageEffect();
		VRMain.lastPage = VRMain.thisPage;

		CleanLastVideo();
		gameObject.SetActive(false);

		VRMain.thisPage = Instantiate(DownloadManager.Instance.GetWWW(bookName + ".assetBundle").assetBundle.LoadAsset(bookName)) as GameObject;
		VRMain.thisPage.GetComponent<VRBook>().VRMainCS = VRMainCS;

		book = VRMain.thisPage;
		VRMain.thisPage.GetComponent<VRBook>().VRMapCS = GetComponent<VRMap>();

		VRMainCS.UI_BG.SetActive(true);
	}

	/// <summary>
	/// Called with a card index. It makes this map the current page, destroys the book, keeps only
	/// that card's video object and destroys the others' video, then swaps UIButtons for buttons.
	/// </summary>
	public void Transfer(int ID){
		VRMainCS.UI_BG.SetActive(false);
		VRMain.thisPage = gameObject;
		VRMainCS.UI_backButton.SetActive(true);
		Destroy(book);
		Resources.UnloadUnusedAssets();
		playID = ID;

		for (int i=0; i<videoObj.Length; i++) {
			if(i == ID){
				videoObj[i].SetActive(true);
				Debug.Log("transfer");
			}else {
				Destroy(videoObj[i].GetComponent<VideoMain>().videoObj);
				videoObj[i].SetActive(false);
			}
		}
		for (int i=0; i<UIButtons.Length; i++) {
			UIButtons[i].SetActive(false);
		}
		for (int i=0; i<buttons.Length; i++) {
			buttons[i].SetActive(true);
		}
		UI_frame.SetActive(false);
	}

	public void PlayVideo1(){
		videoObj[playID].GetComponent<VideoMain>().StartPlayVideo1();
	}

	public void PlayVideo2(){
		videoObj[playID].GetComponent<VideoMain>().StartPlayVideo2();
	}

	public void PlayVideo3(){
		videoObj[playID].GetComponent<VideoMain>().StartPlayVideo3();
	}

	/// <summary>
	/// Stops the current card's VideoMain and destroys its video and audio objects.
	/// </summary>
	public void CleanLastVideo(){
		videoObj[playID].GetComponent<VideoMain>().playing = false;
		if(videoObj[playID].GetComponent<VideoMain>().videoObj != null){
			Destroy(videoObj[playID].GetComponent<VideoMain>().videoObj);
		}
		if(videoObj[playID].GetComponent<VideoMain>().audioObj != null){
			Destroy(videoObj[playID].GetComponent<VideoMain>().audioObj);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Stores the map and card in VRMain's statics so JumpToMap reopens this map at this card after
	/// Photo.
	/// </summary>
	public void ToPhoto(){
		VRMain.mapId = mapID;
		VRMain.cardId = playID;
		if(name == "UI_VRMapFree(Clone)"){
			VRMain.isFree = true;
		}
		CleanLastVideo();
		StartCoroutine(StartToPhoto());
	}

	IEnumerator StartToPhoto(){
		UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
		// The one-second wait lets the loading overlay appear before Photo loads.
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("Photo");
	}
}
