/*
 * Runs the account panel: member login, guest login, registration, password reset, resending the
 * verification mail and clearing a login held on another device. Each action is a coroutine that
 * posts a WWWForm and shows a UI_loading object while it waits. It then maps the server reply to a
 * sprite from sprite_text on the tip panel. Successful member logins store the purchase string,
 * account, autoLogin flag and coin count in PlayerPrefs and set VRMain.unlockGoods. Every
 * successful login path, guest included, ends in GetAuthority, which fills AuthorityTimer's arrays
 * and destroys this panel. Passwords are sent as lowercase hex MD5 digests.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;

public class Member : MonoBehaviour {

	public InputField input_account;			//登入時的輸入框
	public InputField input_password;
	public Toggle toggle_autoLogin;
	public InputField input_registerAccount;	//註冊時的輸入框
	public InputField input_registerPassword;
	public InputField input_checkPassword;
	public InputField input_forgotPWAccount;	//忘記密碼時的輸入框
	public Text text_email;						//顯示email（忘記密碼或註冊時）
	public Image image_text;
	public Toggle UI_toggle;
	public Sprite[] sprite_text;				//提示文字的圖片
	/// <summary>
	/// VerifyEmailAddress sets this as a side effect instead of returning it; Register reads it
	/// right after the call.
	/// </summary>
	private bool isEmail;				//是否為信箱帳號

	public GameObject login_input;				//登入時介面
	public GameObject login_UI;
	public GameObject register_input;			//註冊時介面
	public GameObject register_UI;
	public GameObject forgotPW_input;			//忘記密碼時介面
	public GameObject forgotPw_UI;
	public GameObject tip;						//文字提示
	public GameObject tip_text;
	public bool showError = false;				//用於輸入框直接顯示tip的狀態轉換

	private GameObject UI_loading;

	public Button button_personal;
	public VRMain VRMainCS;
	private bool show = false;
	private float startTime;
	public Image alpha;
	public GameObject backButton;
	public GameObject UI_personalSetting;

	// Use this for initialization
	void Start () {

		// needBack is read only here, so changing it after Start does not change the back button.
		if (needBack) {
			backButton.SetActive (true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (show) {
			// With the 0.5 factor, alpha reaches 0 two seconds after startTime, and then the whole
			// panel is destroyed.
			float interp = Mathf.Lerp (1.0f, 0.0f, ((Time.time - startTime) * 0.5f));
			alpha.color = new Color (1f, 1f, 1f, interp);

			if (interp == 0f) {
				Destroy (gameObject);
			}
		}
	}

	public void Back()
	{
		if (UI_personalSetting != null) {
			UI_personalSetting.SetActive (true);
		}

		Destroy (gameObject);
	}

	//執行登入程序
	public void Login()
	{
		// An empty account or password field shows sprite 4 and sends no request.
		if (input_account.text == string.Empty || input_password.text == string.Empty) {
			Debug.Log ("has null field");
			image_text.sprite = sprite_text[4];	//缺輸入資料的提示
			tip.SetActive (true);
		} else {
			Debug.Log (PlayerPrefs.GetString("guest"));

			// When a guest id is stored, UI_tipReplace asks for confirmation first;
			// GuestReplaceEnter then logs in with guestReplace set, so GetAuthority also sends the
			// guest id with the account.
			if (PlayerPrefs.GetString ("guest") != string.Empty) {
				UI_tipReplace.SetActive (true);
			} else {
				guestReplace = false;
				StartCoroutine (CheckLogin ());
			}
		}
	}

	public void GuestReplaceEnter()
	{
		// Set before the coroutine starts, because GetAuthority reads it only at the end of
		// CheckLogin.
		guestReplace = true;
		StartCoroutine (CheckLogin ());
	}

	public void GuestReplaceCancel()
	{
		UI_tipReplace.SetActive (false);
	}


	public GameObject UI_guestLogin;	//訪客登入程序
	public GameObject UI_tipGuestLogin;
	public GameObject UI_tipReplace;
	public void GuestLogin()
	{
		UI_tipGuestLogin.SetActive (true);
	}

	public void GuestLoginEnter()
	{
		StartCoroutine(GuestRegisterDB ());
	}

	public void GuestLoginCancel()
	{
		UI_tipGuestLogin.SetActive (false);
	}

	public GameObject UI_tipNotyet;		//直接登入時未驗證的提示
	public GameObject UI_resend;

	//重送認證郵件
	public void Resend()
	{
		StartCoroutine (ResendPermissionMail ());
	}

	//重送認證郵件的DB
	private IEnumerator ResendPermissionMail()
	{
		// Uses the account typed on the login screen. Only an exact "success" reply shows the
		// mail-sent tip (sprite 2). A network error shows sprite 11, and any other reply shows
		// nothing, but the not-verified tip and the loading object are closed in every case.
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		form.AddField("account" , input_account.text);													

		WWW www = new WWW("http://app-server.example/app/sendPermissionMail.php" , form);							
		yield return www;																				

		if( www.error == null && www.text == "success" )												
		{																								
			text_email.text = input_account.text;
			image_text.sprite = sprite_text [2];												
			register_input.SetActive (false);
			tip.SetActive (true);
			tip_text.SetActive (true);
		}																								
		else if( www.error != null )
		{
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}

		UI_tipNotyet.SetActive (false);
		Destroy (UI_loading);
	}

	//訪客登入DB
	private IEnumerator GuestRegisterDB()
	{
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		// The device identifier is the only value sent, so the guest account is tied to this
		// device.
		form.AddField("deviceCode" , SystemInfo.deviceUniqueIdentifier);													

		WWW www = new WWW("http://app-server.example/app/guestRegister.php" , form);							
		yield return www;																				

		if( www.error == null )																			
		{																								
			Debug.Log( www.text );
			// The reply is stored as both the guest id and the account, so GetAuthority later
			// looks up the guest by it. "login" gets six zero entries, meaning no goods bought,
			// and coins start at 0.
			PlayerPrefs.SetString ("guest", www.text);
			PlayerPrefs.SetString ("account", www.text);
			PlayerPrefs.SetInt ("autoLogin", 1);
			PlayerPrefs.SetString ("login", "0*0*0*0*0*0");
			PlayerPrefs.SetInt ("coin", 0);

			StartCoroutine(GetAuthority ());
		}																								
		else																							
		{
			Debug.Log (www.error);
			Destroy (UI_loading);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}	
	}

	public bool needBack = false;
	private GameObject UIObj;
	/// <summary>
	/// Keeps the whole "double..." reply so ToSetDeviceCode can apply it after the device is
	/// switched.
	/// </summary>
	private string tempDoubleLogin;
	private bool guestReplace = false;
	/// <summary>
	/// In a login reply, index 0 is the status word, 1 to 6 are the goods and 7 is the coin count.
	/// </summary>
	public string[] goodsStatus;	//登入後回傳之購買商品資訊（六項）
	public Home HomeCS;

	//登入DB
	private IEnumerator CheckLogin()
	{
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		form.AddField("account" , input_account.text);													
		form.AddField("password" , Md5Sum (input_password.text));										
		form.AddField("deviceCode" , SystemInfo.deviceUniqueIdentifier);								

		WWW www = new WWW("https://app-server.example/app/login.php" , form);							
		yield return www;																				

		if( www.error == null )																			
		{																								
			Debug.Log( www.text );
			// Replies are matched by prefix in this order: "fail" or exact "no account", "full",
			// "notyet", "success", "double".
			if (www.text.Substring (0, 4) == "fail" || www.text == "no account") {
				Debug.Log ("account or password error");
				image_text.sprite = sprite_text [1];										//帳號或密碼有誤
				tip.SetActive (true);
				Destroy (UI_loading);
				Resources.UnloadUnusedAssets ();
			} else if (www.text.Substring (0, 4) == "full") {
				Destroy (UI_loading);
				image_text.sprite = sprite_text [12];
				tip.SetActive (true);
				Debug.Log ("full");
			} else if (www.text.Substring (0, 6) == "notyet") {								//尚未認證
				Debug.Log ("accout not verify");
				Destroy (UI_loading);
				text_email.text = input_account.text;
				UI_tipNotyet.SetActive (true);
				tip_text.SetActive (true);
			} else if (www.text.Substring (0, 7) == "success") {							//成功
				goodsStatus = null;																
				// Example: "success*1*0*0*0*0*0*25" splits into eight fields. "login" stores
				// "1*0*0*0*0*0*25", because the first eight characters "success*" are cut off.
				// unlockGoods[0] becomes true and coin becomes 25.
				goodsStatus = www.text.Split ('*');												

				PlayerPrefs.SetString ("login", www.text.Substring (8, www.text.Length - 8));	//於本地端記錄購買商品記錄
				PlayerPrefs.SetString ("account", input_account.text);							//依記錄是否自動登入
				if (toggle_autoLogin.isOn) {
					PlayerPrefs.SetInt ("autoLogin", 1);
				} else {
					PlayerPrefs.SetInt ("autoLogin", 0);
				}

				// Fields 1 to 6 map to unlockGoods 0 to 5. A "0" leaves the entry as it was, so
				// goods are only ever unlocked here.
				for (int j = 1; j < 7; j++) {													//於VRMain設置購買或未購買之狀態
					if (goodsStatus [j] != "0") {
						VRMain.unlockGoods [j - 1] = true;
					}
				}
				PlayerPrefs.SetInt ("coin", int.Parse (goodsStatus [7]));

				if (HomeCS != null) {
					HomeCS.ShowChangePageEffect ();
				}
				StartCoroutine(GetAuthority ());
			} else if (www.text.Substring (0, 6) == "double") {						//雙重登入(可以進行解除雙重登入)

				// The seventh character picks RDCode: "double2" gives 2, "double3" gives 3, and
				// any other "double" reply gives 0. ToSetDeviceCode sends it back as RDCodeNo.
				if (www.text.Substring (0, 7) == "double2") {
					RDCode = 2;
				} else if (www.text.Substring (0, 7) == "double3") {
					RDCode = 3;
				} else {
					RDCode = 0;
				}

				// ToSetDeviceCode later cuts the first eight characters of this reply, as the
				// success branch does.
				tempDoubleLogin = www.text;
				goodsStatus = null;																
				goodsStatus = www.text.Split ('*');		
				Destroy (UI_loading);

				UIObj = Instantiate (Resources.Load ("UIObj/Tip_checkDoubleLogin")) as GameObject;
				UIObj.GetComponent<UI_doubleLogin> ().MemberCS = GetComponent<Member> ();	//將自身傳給對話框
			}
		}																								
		else																							
		{
			Debug.Log (www.error);
			Destroy (UI_loading);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}	
	}

	/// <summary>
	/// Home.ToVRAR sets this to 2 when it opens the login panel.
	/// </summary>
	public int nextFunction;
	public void SetDeviceCode()
	{
		StartCoroutine (ToSetDeviceCode ());
	}
	public webview webviewCS;
	public BottomMenu BottomMenuCS;
	private int RDCode;
	/// <summary>
	/// After a network error it stops with sprite 11. Otherwise it does not inspect the reply and
	/// applies the saved tempDoubleLogin just as a "success" reply would.
	/// </summary>
	private IEnumerator ToSetDeviceCode()
	{
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		form.AddField("account" , input_account.text);													
		form.AddField("deviceCode" , SystemInfo.deviceUniqueIdentifier);
		if (RDCode == 2) {
			form.AddField ("RDCodeNo", 2);
		} else if (RDCode == 3) {
			form.AddField ("RDCodeNo", 3);
		} else {
			form.AddField ("RDCodeNo", 0);
		}

		WWW www = new WWW("http://app-server.example/app/doubleLogin.php" , form);							
		yield return www;

		if( www.error != null )
		{
			Debug.Log (www.error);
			Destroy (UI_loading);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
			yield break;
		}

		goodsStatus = null;																
		goodsStatus = tempDoubleLogin.Split ('*');												

		PlayerPrefs.SetString ("login", tempDoubleLogin.Substring(8,tempDoubleLogin.Length-8));	
		PlayerPrefs.SetString ("account", input_account.text);

		for (int j = 1; j < 7; j++) {													
			if (goodsStatus [j] != "0") {
				VRMain.unlockGoods [j - 1] = true;
			}
		}
		PlayerPrefs.SetInt ("coin", int.Parse (goodsStatus [7]));

		if (toggle_autoLogin.isOn) {
			PlayerPrefs.SetInt ("autoLogin", 1);
		} else {
			PlayerPrefs.SetInt ("autoLogin", 0);
		}

		if (HomeCS != null) {
			HomeCS.ShowChangePageEffect ();
		}

		StartCoroutine (GetAuthority ());
	}

	public void NewMember()
	{
		login_input.SetActive (false);
		login_UI.SetActive (false);
		register_input.SetActive (true);
		register_UI.SetActive (true);
	}

	public void ForgotPassword()
	{
		login_input.SetActive (false);
		login_UI.SetActive (false);
		forgotPW_input.SetActive (true);
		forgotPw_UI.SetActive (true);
	}

	public void ToLogin()
	{
		// showError means the tip is covering a registration error, so this returns to the
		// register form instead of the login form.
		if (showError) {						//於註冊時缺少資料的轉換
			tip.SetActive (false);
			tip_text.SetActive (false);
			register_input.SetActive (true);
			showError = false;
		} else {
			login_input.SetActive (true);
			login_UI.SetActive (true);
			register_input.SetActive (false);
			register_UI.SetActive (false);
			forgotPW_input.SetActive (false);
			forgotPw_UI.SetActive (false);
			tip.SetActive (false);
			tip_text.SetActive (false);
			UI_tipNotyet.SetActive (false);
		}
	}

	//切換隱私說明
	public void ToPrivacy()
	{
		EtceteraAndroid.showWebView ("http://app-server.example/privacy.html");
	}

	//註冊
	public void Register()
	{
		// Each check runs only if all earlier ones passed, so only the first failure is shown:
		// empty fields (sprite 4), not an email (5), fewer than 6 characters (6), missing a letter
		// or digit (7), mismatched confirmation (8), terms toggle off (13). For example, "abc12"
		// stops at the length check.
		bool boolShowError=false;
		if (input_registerAccount.text == string.Empty || input_registerPassword.text == string.Empty || input_checkPassword.text == string.Empty) {
			Debug.Log ("has null field");
			showError = true;
			image_text.sprite = sprite_text [4];
			tip.SetActive (true);
			register_input.SetActive (false);
			boolShowError = true;
		}
		if (!boolShowError) {
			VerifyEmailAddress (input_registerAccount.text);
			if (!isEmail) {
				Debug.Log ("not email type");
				showError = true;
				image_text.sprite = sprite_text [5];
				tip.SetActive (true);
				register_input.SetActive (false);
				boolShowError = true;
			}
		}

		if (!boolShowError && input_registerPassword.text.Length < 6) {
			Debug.Log ("password length not enough");
			showError = true;
			image_text.sprite = sprite_text [6];
			tip.SetActive (true);
			register_input.SetActive (false);
			boolShowError = true;
		}

		if (!boolShowError && !IsPWType (input_registerPassword.text)) {
			Debug.Log ("password need english and number");
			showError = true;
			image_text.sprite = sprite_text [7];
			tip.SetActive (true);
			register_input.SetActive (false);
			boolShowError = true;
		}

		if (!boolShowError && input_registerPassword.text != input_checkPassword.text) {
			Debug.Log ("duble-check password not correct");
			showError = true;
			image_text.sprite = sprite_text [8];
			tip.SetActive (true);
			register_input.SetActive (false);
			boolShowError = true;
		}

		if (!boolShowError && !UI_toggle.isOn) {
			boolShowError = true;
			showError = true;
			image_text.sprite = sprite_text [13];
			tip.SetActive (true);
			register_input.SetActive (false);
		}

		if (!boolShowError) {
			Debug.Log ("start register");
			StartCoroutine (RegisterDB ());
		}

	}

	//註冊之DB
	private IEnumerator RegisterDB()
	{
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		form.AddField("account" , input_registerAccount.text);
		form.AddField("password" , Md5Sum (input_registerPassword.text));
		form.AddField("deviceCode" , SystemInfo.deviceUniqueIdentifier);

		WWW www = new WWW("https://app-server.example/app/register.php" , form);							
		yield return www;

		Destroy (UI_loading);
		Resources.UnloadUnusedAssets ();

		if( www.error == null )																			
		{																								
			// Replies are compared exactly; anything other than "repeat" or "success" leaves no
			// tip.
			if (www.text == "repeat") {
				Debug.Log ("accout is exist");
				image_text.sprite = sprite_text [9];
				register_input.SetActive(false);
				tip.SetActive (true);
			} else if (www.text == "success") {
				Debug.Log ("success");
				text_email.text = input_registerAccount.text;
				image_text.sprite = sprite_text [2];											//已送出認證信
				register_input.SetActive (false);
				tip.SetActive (true);
				tip_text.SetActive (true);
			}
		} else {
			Debug.Log (www.error);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}

	}

	//送出忘記密碼到DB
	public void Enter_GetPassword()
	{
		// An empty account only logs and sends nothing.
		if (input_forgotPWAccount.text == string.Empty) {
			Debug.Log ("has null field");
		} else {
			StartCoroutine (GetNewPassword ());
		}
	}

	//忘記密碼之DB
	private IEnumerator GetNewPassword()
	{
		UI_loading = Instantiate (Resources.Load ("UIObj/UI_loading")) as GameObject;

		WWWForm form = new WWWForm();																	
		form.AddField("account" , input_forgotPWAccount.text);													

		WWW www = new WWW("http://app-server.example/app/newPW.php" , form);							
		yield return www;																				

		Destroy (UI_loading);
		Resources.UnloadUnusedAssets ();

		if( www.error == null )																			
		{																								
			// Matched by prefix: "success" shows sprite 3, "noVerify" sprite 0, "noAccount" sprite
			// 10.
			if (www.text.Substring (0, 7) == "success") {
				Debug.Log ("success");
				text_email.text = input_forgotPWAccount.text;
				image_text.sprite = sprite_text [3];											//已重發密碼至信箱郵件
				tip.SetActive (true);
				tip_text.SetActive (true);

			} else if (www.text.Substring (0, 8) == "noVerify") {
				Debug.Log ("no verify");
				text_email.text = input_forgotPWAccount.text;
				image_text.sprite = sprite_text [0];											//信箱尚未認證
				tip.SetActive (true);
				tip_text.SetActive (true);

			} else if (www.text.Substring (0, 9) == "noAccount") {
				Debug.Log ("no account");
				image_text.sprite = sprite_text [10];											//本服務無提供此帳號
				forgotPW_input.SetActive (false);
				tip.SetActive (true);
			}
		} else {
			Debug.Log (www.error);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}

	}

	//獲取會員之權限
	private IEnumerator GetAuthority()
	{
		// This runs first when a guest login is being replaced. The reply has no status word:
		// fields 0 to 5 are goods and field 6 is coins. Unlike a login, a "0" here locks the good
		// again. If the request fails, the error is only logged and the authority request below
		// still runs.
		if (guestReplace) {
			WWWForm form_guestReplace = new WWWForm ();
			form_guestReplace.AddField ("account", input_account.text);
			form_guestReplace.AddField ("guest", PlayerPrefs.GetString ("guest"));
			form_guestReplace.AddField ("password", Md5Sum(input_password.text));
			WWW www_guestReplace = new WWW ("https://app-server.example/app/guestReplace.php", form_guestReplace);							
			yield return www_guestReplace;																				
			if (www_guestReplace.error == null) {										
				Debug.Log (www_guestReplace.text); 
				PlayerPrefs.SetString ("guest", string.Empty);
				goodsStatus = null;																
				goodsStatus = www_guestReplace.text.Split ('*');												
				PlayerPrefs.SetString ("login", www_guestReplace.text);
				for (int j = 0; j < 6; j++) {													
					if (goodsStatus [j] != "0") {
						VRMain.unlockGoods [j] = true;
					} else {
						VRMain.unlockGoods [j] = false;
					}
				}
				PlayerPrefs.SetInt ("coin", int.Parse (goodsStatus [6]));			
			} else {																						
				Debug.Log (www_guestReplace.error);
			}
		}

		WWWForm form = new WWWForm();	
		// The account comes from PlayerPrefs, so the same request works after member logins and
		// after guest registration, which stored the guest id as the account.
		form.AddField("account" , PlayerPrefs.GetString("account"));													

		WWW www = new WWW("http://app-server.example/app/getAuthority.php" , form);							
		yield return www;																				

		if( www.error == null )																			
		{
			int count = 0;
			// Each slot takes two fields. A nonzero first field gives the seconds and the next
			// field the end value; a "0" marks the slot off and skips the next field. The first
			// ten fields fill five ca slots. For example, "3600", x, "0", "0" sets slot 0 on with
			// 3600 seconds and end x, and slot 1 off.
			string[] authorityStatus = www.text.Split ('*');

			//ca
			for (int i = 0; i < 10; i++) {
				if (authorityStatus [i] != "0") {
					AuthorityTimer.authorityCa [count] = true;
					AuthorityTimer.authoritySec [count] = float.Parse (authorityStatus [i]);
					i++;
					AuthorityTimer.authorityEnd [count] = authorityStatus [i];
				} else {
					AuthorityTimer.authorityCa [count] = false;
					i++;
				}
				count++;
			}

			//vr
			count = 0;
			// The remaining fields fill VR slots in the same two-field way, so there are as many
			// VR slots as pairs after index 10.
			for (int i = 10; i < authorityStatus.Length; i++) {
				if (authorityStatus [i] != "0") {
					AuthorityTimer.authorityVR [count] = true;
					AuthorityTimer.authorityVRSec [count] = float.Parse (authorityStatus [i]);
					i++;
					AuthorityTimer.authorityVREnd [count] = authorityStatus [i];

				} else {
					AuthorityTimer.authorityVR [count] = false;
					i++;
				}
				count++;
			}

			Destroy (UI_loading);
			Resources.UnloadUnusedAssets ();

			// Destroying the panel is the last step of every successful login path.
			Destroy (gameObject);
		}																								
		else																							
		{
			Debug.Log (www.error);
			Destroy (UI_loading);
			image_text.sprite = sprite_text [11];
			tip.SetActive (true);
		}	
	}

	//檢查signup email
	private void VerifyEmailAddress(string address)
	{   
		string[] firstSplitString = address.Split(new Char[] { '@' });
		if (firstSplitString.Length == 2)
		{
			string[] secondSplitString = firstSplitString[1].Split(new Char[] { '.' });
			if (secondSplitString.Length >= 2)
			{
				if (secondSplitString[secondSplitString.Length - 1].Length == 0)
				{
					isEmail=false;
				}
				else
				{
					isEmail=true;
				}
			}
			else
			{
				isEmail=false;
			}
		}
		else
		{
			isEmail=false;
		}
	}

	//檢查pw（至少含有數字與英文）
	private bool IsPWType(string text)
	{
		// Needs at least one ASCII digit and one ASCII letter: "abc123" passes, but "abcdef" and
		// "123456" fail.
		System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[0-9]"); 
		bool containNumber = r.IsMatch (text);

		r = new System.Text.RegularExpressions.Regex("[a-zA-Z]");
		bool containEnglish = r.IsMatch (text);

		if (containNumber && containEnglish) {
			return true;
		}
		return false;
	}

	//密碼md5雜湊
	private string Md5Sum(string strToEncrypt)
	{
		// The UTF-8 bytes are hashed to 16 MD5 bytes. Each byte becomes two lowercase hex digits,
		// padded so 0x0a gives "0a", for 32 characters in all, so the final PadLeft adds nothing.
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}
}
