/*
 * Runs the VR page flow: a menu canvas, map pages instantiated from downloaded asset bundles, and
 * returning through Back. Static fields keep state across scene loads. Map pages set mapId,
 * cardId, isHide and isFree before loading the Photo scene, and JumpToMap reads them when this
 * scene wakes again with watchInstruction true. thisPage and lastPage track the page on screen and
 * the page Back restores; VRMap and VRMapHide also reassign them. On the first visit an
 * instruction object covers the hidden menu until Update sees it destroyed, and each page change
 * plays a fade on an overlay image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VRMain : MonoBehaviour {
	public GameObject UI_menu;
	public GameObject UI_backButton;
	public GameObject UI_BG;

	public Image UI_alpha;
	/// <summary>
	/// Gates the fade in Update; startTime records when the current fade began.
	/// </summary>
	private bool showChangePageEffect = false;
	/// <summary>
	/// The fade lasts 1/effectSpeed seconds, so 1 gives one second and 2 gives half a second.
	/// </summary>
	public float effectSpeed = 1.0f;
	private float startTime = 0f;

	/// <summary>
	/// Pool of card numbers "1" to "12" still available to draw, filled by CheckDrawCard; each call
	/// appends, it does not clear.
	/// </summary>
	public List<string> hideCard = new List<string>();
	public static bool[] unlockGoods = new bool[6];

	public static GameObject thisPage = null;
	public static GameObject lastPage = null;

	/// <summary>
	/// Set by CheckDrawCard: 1 when a saved entry is "-2", 2 when an entry starts with "-1".
	/// </summary>
	public static int drawCardRound = 0;

	public static string hideCardName = string.Empty;
	public static string drawCardScene = string.Empty;
	public static string drawCard1 = string.Empty;
	public static string drawCard2 = string.Empty;
	public static GameObject drawCardObj = null;

	/// <summary>
	/// While true, the Escape key does not call Back; CheckDrawCard sets it.
	/// </summary>
	public static bool purchasing = false;
	public static bool isIAP = false;
	public static bool watchInstruction = false;
	/// <summary>
	/// While true, Back does nothing.
	/// </summary>
	public static bool backPause = false;
	private GameObject instructionObj;

	/// <summary>
	/// Map and card requested for JumpToMap; reset to 0 and -1 after each jump.
	/// </summary>
	public static int mapId = 0;
	public static int cardId = 0;

	/// <summary>
	/// Choose the hidden-card page or the free map page in JumpToMap; each is cleared once used.
	/// </summary>
	public static bool isHide = false;
	public static bool isFree = false;

	private GameObject UI_loading;

	/// <summary>
	/// watchInstruction is static, so after the first instruction is finished, later loads of this
	/// scene go straight to the menu and, if a map was requested, on to that map.
	/// </summary>
	void Awake() {
		isIAP = true;
		purchasing = false;

		if (watchInstruction) {
			thisPage = UI_menu;
			if (mapId != 0) {
				JumpToMap();
			}
		} else {
			// Menu and back button stay hidden until Update detects that this instance has been
			// destroyed.
			instructionObj = Instantiate(DownloadManager.Instance.GetWWW("UI_VRInstruction.assetBundle").assetBundle.LoadAsset("UI_VRInstruction")) as GameObject;
			instructionObj.GetComponent<UI_instruction>().haveSkip = true;
			UI_menu.SetActive(false );
			UI_backButton.SetActive(false);
		}
		VoiceSetting.SetVoice();
	}
	
	void Start () {
	}
	
	void Update () {
		if(showChangePageEffect){
			// Lerp clamps its t, so alpha falls linearly and stays exactly 0 after 1/effectSpeed
			// seconds, which lets the equality check end the fade; with effectSpeed 2, at 0.25 s
			// alpha is 0.5.
			float proc = Mathf.Lerp(1.0f, 0.0f, (Time.time - startTime) * effectSpeed);
			UI_alpha.color = new Color(UI_alpha.color.r, UI_alpha.color.g, UI_alpha.color.b, proc);
			if(proc == 0){
				showChangePageEffect = false;
				UI_alpha.gameObject.SetActive(false);
			}
		}
		// Escape is the Android back key; the Windows editor is included as well.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor){
			if(Input.GetKeyUp(KeyCode.Escape) && !purchasing){
				Back();
			}
		}


		// A destroyed instruction compares equal to null, so this block runs once, then
		// watchInstruction latches it off.
		if(!watchInstruction && instructionObj == null){
			ShowChangePageEffect();
			watchInstruction = true;
			UI_menu.SetActive(true);
			UI_backButton.SetActive(true);
			thisPage = UI_menu;
		}
	}

	public void ShowChangePageEffect(){
		UI_alpha.color = new Color(UI_alpha.color.r, UI_alpha.color.g, UI_alpha.color.b, 1.0f);
		UI_alpha.gameObject.SetActive(true);
		showChangePageEffect = true;
		startTime = Time.time;
	}

	public void OpenMenu(){
		ShowChangePageEffect();
		UI_menu.SetActive(true);
		UI_menu.GetComponent<Menu>().CheckLock();
		thisPage = UI_menu;
	}

	public void JumpToMap(){
		string bundle = string.Empty;
		
		// mapId 0 selects the free map through isFree, and bundle is then unused; 1 to 6 select
		// UI_VRMap1 to UI_VRMap6; any other value leaves bundle empty.
		if(mapId == 0) {
			isFree = true;
			bundle = "UI_VRMap1";
		}else if(mapId == 1) {
			bundle = "UI_VRMap1";
		}else if(mapId == 2) {
			bundle = "UI_VRMap2";
		}else if(mapId == 3) {
			bundle = "UI_VRMap3";
		}else if(mapId == 4) {
			bundle = "UI_VRMap4";
		}else if(mapId == 5) {
			bundle = "UI_VRMap5";
		}else if(mapId == 6) {
			bundle = "UI_VRMap6";
		}

		// Only pages other than the menu canvas are destroyed; the menu lives in the scene and is
		// only hidden.
		if(lastPage != null && lastPage.name != "Convas_menu"){
			Destroy(lastPage);
		}
		if(thisPage != null && thisPage.name != "Convas_menu"){
			Destroy(thisPage);
		}
		Resources.UnloadUnusedAssets();

		UI_menu.SetActive(false);
		lastPage = UI_menu;
		if(isHide) {
			thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_VRMap_Hide.assetBundle").assetBundle.LoadAsset("UI_VRMap_Hide")) as GameObject;
			// VRMapHide.ToPhoto stored mapID + 1, so subtracting one restores its scene index:
			// mapID 2 is stored as 3 and restored to 2.
			thisPage.GetComponent<VRMapHide>().mapID = mapId - 1;
			thisPage.GetComponent<VRMapHide>().cardID = cardId;
			thisPage.GetComponent<VRMapHide>().VRMainCS = GetComponent<VRMain>();
			isHide = false;
		}else {
			if(isFree){
				thisPage = Instantiate(DownloadManager.Instance.GetWWW("UI_VRMapFree.assetBundle").assetBundle.LoadAsset("UI_VRMapFree")) as GameObject;
				thisPage.GetComponent<VRMap>().VRMainCS = GetComponent<VRMain>();
				isFree = false;
			}else {
				thisPage = Instantiate(DownloadManager.Instance.GetWWW(bundle + ".assetBundle").assetBundle.LoadAsset(bundle)) as GameObject;
				thisPage.GetComponent<VRMap>().VRMainCS = GetComponent<VRMain>();
			}
			// cardId -1 means no card. Otherwise Transfer shows that card, and jumpToMap makes
			// VRMap.Start keep it visible, since Start runs after this call.
			if(cardId != -1) {
				thisPage.GetComponent<VRMap>().Transfer(cardId);
				thisPage.GetComponent<VRMap>().jumpToMap = true;
			}
		}
		UI_BG.SetActive(false);
		// Cleared so a later Awake does not jump again.
		mapId = 0;
		cardId = -1;
	}

	/// <summary>
	/// Chooses by the current page's name. Map pages return to the menu, the menu canvas and the
	/// login input go to the Home scene behind a loading overlay, the login page otherwise returns
	/// to its input, and any other page restores lastPage. Instantiated pages carry a "(Clone)"
	/// suffix.
	/// </summary>
	public void Back(){
		if(!backPause) {
			Debug.Log(thisPage.name);
			// The "UI_VRMap" prefix also matches UI_VRMapFree and UI_VRMap_Hide clones.
			if(thisPage.name.Substring(0, 8) == "UI_VRMap"){
				ShowChangePageEffect();
				if(thisPage.name == "UI_VRMap_Hide(Clone)") {
					thisPage.GetComponent<VRMapHide>().CleanLastVideo();
				}else {
					thisPage.GetComponent<VRMap>().CleanLastVideo();
				}
				Destroy(thisPage);
				UI_menu.SetActive(true);
				UI_BG.SetActive(true);
				Resources.UnloadUnusedAssets();
				thisPage = UI_menu;
				// Background music comes back on here; map pages switch it off in Start.
				GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().enabled = true;
			}else if(thisPage.name == "Convas_menu"){
				UI_loading = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
				StartCoroutine(ToHome());
			}else if(thisPage.name == "UI_login(Clone)"){
				if(thisPage.transform.FindChild("login_input").gameObject.activeSelf){
					UI_loading = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
					StartCoroutine(ToHome());
				}else {
					thisPage.GetComponent<Member>().ToLogin();
				}
			}else if(thisPage.name != "UI_menu"){
				ShowChangePageEffect();
				Destroy(thisPage);
				lastPage.SetActive(true);
				Resources.UnloadUnusedAssets();
				// Destroy takes effect at the end of the frame, so thisPage's name can still be
				// read here.
				if(thisPage.name.Substring(0, 7) == "UI_book") {
					UI_BG.SetActive(false);
				}
				thisPage = lastPage;
			}
		}
	}

	/// <summary>
	/// The 1.5 s wait lets the loading overlay appear before Home loads.
	/// </summary>
	IEnumerator ToHome(){
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("Home");
	}

	/// <summary>
	/// Reads the "login" preference as a '*'-separated list, one entry per map. For an "a&amp;b"
	/// entry, both card numbers leave the pool; if a is "-1", that map is the draw map in round 2
	/// and b becomes drawCard1. An entry "-2" marks the draw map in round 1. Entries of length one
	/// or less are skipped. For example, "3&amp;5*-2" removes 3 and 5, gives round 1 and sets
	/// drawCardScene to "UI_VRMap2".
	/// </summary>
	public void CheckDrawCard(){
		for(int i=1; i<=12; i++){
			hideCard.Add(i.ToString());
		}

		string[] hideCardAccount = PlayerPrefs.GetString("login").Split('*');

		int drawMapIndex = 0;

		for(int i=0; i<hideCardAccount.Length; i++){
			Debug.Log(hideCardAccount[i]);
			if(hideCardAccount[i].Length > 1 && hideCardAccount[i] != "-2"){
				string[] hideNum = hideCardAccount[i].Split('&');

				if(hideNum[0] != "-1"){
					hideCard.Remove(hideNum[0]);
				}else {
					drawMapIndex = i;
					drawCardRound = 2;
					drawCard1 = hideNum[1];
				}
				hideCard.Remove(hideNum[1]);
			}else if(hideCardAccount[i] == "-2"){
				drawMapIndex = i;
				drawCardRound = 1;
			}
		}

		ShowChangePageEffect();

		drawCardObj = Instantiate(Resources.Load("UIObj/UI_drawCard")) as GameObject;
		drawCardScene = "UI_VRMap" + (drawMapIndex + 1).ToString();
		// The cards still in the pool are copied into the scroll view's name array.
		drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName = new string[hideCard.Count];
		for(int i=0; i<hideCard.Count; i++) {
			drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName[i] = hideCard[i];
		}
		
		// Blocks Escape-driven Back while the draw screen is open.
		purchasing = true;
		UI_menu.SetActive(false);
		UI_backButton.SetActive(false);
	}
}
