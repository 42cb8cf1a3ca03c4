/*
 * Handles UI actions for web pages, scene changes, tips and instructions. Pages open in the system
 * browser in the Windows editor and in an Android web view elsewhere, while back and instruction
 * requests are passed to the Home component.
 */
using System.Collections;
using UnityEngine;

public class webview : MonoBehaviour
{

	public string url;

	public GameObject UIobj;
	private GameObject UI_loading;
	public Home HomeCS;
	public GameObject tip;
	public GameObject UI_login;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


	public void OpenWeb()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			Application.OpenURL(url);
		}
		else
		{
			EtceteraAndroid.showWebView(url);
		}
	}

	public void OpenWeb2()
	{
		EtceteraAndroid.showWebView("http://www.broadcaster.example/Program/XKO_mobile/cast.html");
	}

	public void CloseWeb()
	{
		EtceteraAndroid.inlineWebViewClose();
	}


	/// <summary>
	/// Shows a loading overlay at once and loads the AR scene one second later; ToVR does the same
	/// for the VR scene after 1.5 seconds.
	/// </summary>
	public void ToAR()
	{
		StartCoroutine (StartAR());
		Instantiate(Resources.Load("UIObj/UI_loading"));
	}
	private IEnumerator StartAR()
	{
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("AR");
	}
	
	public void ToVR()
	{
		StartCoroutine (StartVR());
		Instantiate(Resources.Load("UIObj/UI_loading"));
	}
	private IEnumerator StartVR()
	{
		yield return new WaitForSeconds(1.5f);
		Application.LoadLevel("VR");
	}

	public void Back()
	{
		HomeCS.Back();
	}

	public void OpenTip()
	{
		tip.SetActive(true);
	}

	public void CloseTip()
	{
		tip.SetActive(false);
	}

	public void ToARInstruction ()
	{
		HomeCS.ToARInstruction();
	}
	
	public void ToVRInstruction ()
	{
		HomeCS.ToVRInstruction();
	}

}
