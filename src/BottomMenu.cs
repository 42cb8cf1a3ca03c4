/*
 * Two button handlers replace the current panel with another and do nothing while
 * VRMain.purchasing is true. Each destroys the panel it created before, instantiates the new one,
 * then destroys myParent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomMenu : MonoBehaviour
{
	private GameObject UIObj;
	public GameObject myParent;
	public GameObject UI_login;

	void Start()
	{
	
	}

	void Update()
	{
	
	}

	public void ToSetting()
	{
		if(VRMain.purchasing == false){
			if(UIObj != null){
				Destroy(UIObj);
				Resources.UnloadUnusedAssets();
			}
			
			UIObj = Instantiate(DownloadManager.Instance.GetWWW("UI_VoiceSetting.assetBundle").assetBundle.LoadAsset("UI_VoiceSetting")) as GameObject;
			
			// The new panel is instantiated without a parent, so destroying myParent here does not
			// remove it.
			if(myParent != null){
				Destroy(myParent);
				Resources.UnloadUnusedAssets();
			}
		}
	}

	public void ToPersonal()
	{
		if(VRMain.purchasing == false){
			if(UIObj != null){
				Destroy(UIObj);
				Resources.UnloadUnusedAssets();
			}
			
			// With no stored login value, the login panel comes from a downloaded asset bundle;
			// otherwise the personal panel loads from Resources.
			if(PlayerPrefs.GetString("login") == string.Empty || PlayerPrefs.GetString("login") == null){
				UIObj = Instantiate(DownloadManager.Instance.GetWWW("UI_login.assetBundle").assetBundle.LoadAsset("UI_login")) as GameObject;
			}else{
				UIObj = Instantiate(Resources.Load("UIObj/UI_Personal")) as GameObject;
			}
			
			if(myParent != null){
				Destroy(myParent);
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
