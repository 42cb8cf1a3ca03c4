/*
 * Runs the home screen. On the first load in a run it leaves the splash in place and sets
 * splashFinish. On later loads it skips the splash and turns on the home objects and background
 * audio, and opens the login panel when no login is stored. A consent panel stays until Access
 * saves the "access" flag in PlayerPrefs. Page switches create prefabs from asset bundles fetched
 * by DownloadManager, keep the current page in the static thisPage and at most one earlier page in
 * lastPage, and Back unwinds them; each switch starts a white fade that Update drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home : MonoBehaviour {

	public Image UI_alpha;
	/// <summary>
	/// True only while the fade overlay is animating; ShowChangePageEffect sets it and Update
	/// clears it once alpha reaches zero.
	/// </summary>
	private bool showChangePageEffect = false;
	public float effectSpeed = 1;			//顯示換頁的播放速度
	private float startTime;

	public GameObject splash;
	/// <summary>
	/// Static, so when Home wakes again later in the same run, Awake takes the branch that removes
	/// the splash at once.
	/// </summary>
	public static bool splashFinish = false;
	public GameObject Tip_access;
	public Toggle UI_toggle;
	public GameObject homeObj;
	public GameObject audio_bg;
	public GameObject bundleMain;
	private GameObject UI_loading;
	public GameObject UI_bottom;
	public GameObject UI_login;

	public static GameObject thisPage = null;	//記錄現在顯示的介面（用於返回）
	/// <summary>
	/// Holds one level only; ToARInstruction and ToVRInstruction overwrite it and Back clears it.
	/// </summary>
	public static GameObject lastPage = null;	//記錄上一個顯示的介面

	public static bool doubleLogin = false;

	void Awake()
	{
		if (splashFinish) {
			Destroy (splash);
			audio_bg.SetActive (true);
			VoiceSetting.SetVoice ();
			homeObj.SetActive (true);
			UI_bottom.SetActive (true);
			bundleMain.SetActive (true);
			bundleMain.GetComponent<CheckDoubleLogin>().enabled = true;

			// The login panel opens only when neither a member login string nor a guest id is
			// stored.
			if (PlayerPrefs.GetString ("login") == string.Empty && PlayerPrefs.GetString ("guest") == string.Empty) {
				UI_login.SetActive (true);
			}
		} else {
			splashFinish = true;
		}

		// Consent was already given on an earlier run, so the consent panel is removed before it
		// shows.
		if (PlayerPrefs.GetInt ("access") == 1) {
			Destroy (Tip_access);
			Resources.UnloadUnusedAssets ();
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (showChangePageEffect) {
			// Mathf.Lerp clamps t to 0..1, so alpha falls from 1 to 0; with effectSpeed 1 it is
			// 0.5 half a second after startTime and exactly 0 from one second on, which lets the
			// equality check below end the fade.
			float interp = Mathf.Lerp (1.0f, 0.0f, (Time.time - startTime) * effectSpeed);
			UI_alpha.color = new Color (1.0f, 1.0f, 1.0f, interp);
			if (interp == 0f) {
				showChangePageEffect = false;
				UI_alpha.gameObject.SetActive (false);
			}
		}

		// Unity's == null also matches destroyed objects, so background audio starts once both the
		// splash and the consent panel have been destroyed.
		if (!audio_bg.activeSelf && splash == null && Tip_access == null) {
			audio_bg.SetActive (true);
			VoiceSetting.SetVoice ();
		}

		if (Input.GetKeyUp (KeyCode.Escape)) {
			Back ();
		}

		// Releasing D removes the stored consent flag, so the consent panel shows again on the
		// next load.
		if (Input.GetKeyUp (KeyCode.D)) {
			PlayerPrefs.DeleteKey ("access");
		}
	}

	//播放換頁效果
	public void ShowChangePageEffect()
	{
		UI_alpha.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		UI_alpha.gameObject.SetActive (true);
		showChangePageEffect = true;
		startTime = Time.time;
	}

	//拒絕告知並關閉
	public void Decline()
	{
		Application.Quit ();
	}

	//確定同意告知
	public void Access()
	{
		// Nothing happens unless the consent toggle is on.
		if (UI_toggle.isOn) {
			ShowChangePageEffect ();

			Destroy (Tip_access);
			Resources.UnloadUnusedAssets ();

			PlayerPrefs.SetInt ("access", 1);
			homeObj.SetActive (true);
			audio_bg.SetActive (true);
			VoiceSetting.SetVoice ();
			bundleMain.SetActive (true);
			UI_login.SetActive (true);
		}
	}
	
	//切到經典版
	public void ToClassic()
	{
		ShowChangePageEffect ();

		// The page is created from a bundle fetched by DownloadManager, and its webview gets this
		// Home so the page can reach it.
		thisPage = Instantiate (DownloadManager.Instance.GetWWW("Home_classic.assetBundle").assetBundle.LoadAsset("Home_classic")) as GameObject;
		thisPage.GetComponent<webview> ().HomeCS = gameObject.GetComponent<Home> ();
		homeObj.SetActive (false);
	}

	//switch 到 VR或AR
	public void ToVRAR()
	{
		if (PlayerPrefs.GetString ("login") == string.Empty || PlayerPrefs.GetString ("login") == null) {
			UI_login.SetActive (true);
			UI_login.GetComponent<Member> ().nextFunction = 2;
		} else {
			ShowChangePageEffect ();

			thisPage = Instantiate (DownloadManager.Instance.GetWWW("Home_ARVR.assetBundle").assetBundle.LoadAsset("Home_ARVR")) as GameObject;
			thisPage.GetComponent<webview> ().HomeCS = gameObject.GetComponent<Home> ();
			homeObj.SetActive (false);
		}
	}

	//切到使用說明
	public void ToInstruction()
	{
		ShowChangePageEffect ();

		thisPage = Instantiate (DownloadManager.Instance.GetWWW("Home_instruction.assetBundle").assetBundle.LoadAsset("Home_instruction")) as GameObject;
		thisPage.GetComponent<webview> ().HomeCS = gameObject.GetComponent<Home> ();

		homeObj.SetActive (false);
	}

	//切到AR使用說明
	public void ToARInstruction()
	{
		ShowChangePageEffect ();
		// The current page is hidden and kept so Back can restore it; thisPage must already hold a
		// page here.
		lastPage = thisPage;
		lastPage.SetActive (false);

		thisPage = Instantiate (DownloadManager.Instance.GetWWW("UI_ARInstruction.assetBundle").assetBundle.LoadAsset("UI_ARInstruction")) as GameObject;
		thisPage.GetComponent<UI_instruction> ().HomeCS = gameObject.GetComponent<Home> ();
	}

	//切到VR使用說明
	public void ToVRInstruction()
	{
		ShowChangePageEffect ();

		lastPage = thisPage;
		lastPage.SetActive (false);

		thisPage = Instantiate (DownloadManager.Instance.GetWWW("UI_VRInstruction.assetBundle").assetBundle.LoadAsset("UI_VRInstruction")) as GameObject;
		thisPage.GetComponent<UI_instruction> ().HomeCS = gameObject.GetComponent<Home> ();
	}

	//每一個介面的返回
	public void Back()
	{
		if (thisPage != null) {
			ShowChangePageEffect ();

			// The current page is destroyed; the kept earlier page comes back if there is one,
			// otherwise the home objects are shown again.
			Destroy (thisPage);

			if (lastPage != null) {
				thisPage = lastPage;
				thisPage.SetActive (true);
				lastPage = null;
			} else {
				homeObj.SetActive (true);
			}

			// Frees assets the destroyed page was holding.
			Resources.UnloadUnusedAssets ();
		}
	}


}
