/*
 * Times one bundle download: Update adds elapsed seconds while downloading is true, and the
 * coroutine clears that flag and logs the seconds on success, or logs the error and keeps
 * counting.
 */
using System.Collections;
using UnityEngine;

public class testdownload : MonoBehaviour
{
	public bool downloading;
	public float sec;

	// Use this for initialization
	void Start ()
	{
		downloading = true;
		StartCoroutine(download());
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (downloading)
			sec += Time.deltaTime;
	}

	private IEnumerator download()
	{
		WWW www = new WWW("http://www.bundlehost.example/XKO/AssetBundle/iOS/1.0.0/UI_ARInstruction.assetBundle");
		yield return www;
		if (www.error == null)
		{
			downloading = false;

			Debug.Log(sec);
		}
		else
		{
			Debug.Log(www.error);
		}
	}
}
