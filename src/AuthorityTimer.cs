/*
 * Runs per-slot countdowns for two groups of static flags. When a slot's time runs out, it clears
 * the flag and posts a cancellation form with the stored account to the server. The static arrays
 * are shared state: TrackMarker reads authorityCa, and the timers only run while the stored login
 * value is non-empty. A successful VR cancellation replaces the stored login value with the server
 * reply and refreshes the menu, and pressing Space logs every active slot.
 */
using UnityEngine;
using System.Collections;

public class AuthorityTimer : MonoBehaviour
{
	public Menu MenuCS;

	/// <summary>
	/// Parallel arrays indexed by slot hold the active flag, the remaining seconds and the end
	/// text; the VR arrays follow the same layout.
	/// </summary>
	public static bool[] authorityCa = new bool[5];
	public static double[] authoritySec = new double[5];
	public static string[] authorityEnd = new string[6];
	public static bool[] authorityVR = new bool[6];
	public static double[] authorityVRSec = new double[6];
	public static string[] authorityVREnd = new string[6];

	void Start()
	{
	
	}

	void Update()
	{
		if(PlayerPrefs.GetString("login") != string.Empty){
			for(int i=0; i<authorityCa.Length; i++){
				if(authorityCa[i]){
					if(authoritySec[i] > 0){
						authoritySec[i] -= Time.deltaTime;
					}else{
						// Clearing the flag first means this branch runs once per expiry, so only
						// one cancel request starts; slot index 0 sends "ca101".
						authorityCa[i] = false;
						//send info
						StartCoroutine(CancelAuthority("ca" + (i + 1) + "01"));
					}
				}
			}
			for(int j=0; j<authorityVR.Length; j++){
				if(authorityVR[j]){
					if(authorityVRSec[j] > 0){
						authorityVRSec[j] -= Time.deltaTime;
					}else{
						authorityVR[j] = false;
						//send info
						StartCoroutine(CancelVRAuthority("map" + (j + 1)));
					}
				}
			}
		}

		//test
		if(Input.GetKeyDown(KeyCode.Space)){
			for(int n=0; n<authorityCa.Length; n++){
				if(authorityCa[n]){
					Debug.Log("AR" + n + ":" + authoritySec[n] + "/" + authorityEnd[n]);
				}
			}

			for(int m=0; m<authorityVR.Length; m++){
				if(authorityVR[m]){
					Debug.Log("VR" + m + ":" + authorityVRSec[m] + "/" + authorityVREnd[m]);
				}
			}
		}
	}

	IEnumerator CancelAuthority(string ca)
	{
		WWWForm form = new WWWForm();
		form.AddField("ca", ca);
		form.AddField("account", PlayerPrefs.GetString("account"));
		
		WWW www = new WWW("http://www.arcards.example/app/cancelAuthority.php", form);
		yield return www;

		Debug.Log(ca + " cancel");
	}
	
	IEnumerator CancelVRAuthority(string map)
	{
		WWWForm form = new WWWForm();
		form.AddField("map", map);
		form.AddField("account", PlayerPrefs.GetString("account"));
		
		WWW www = new WWW("http://www.arcards.example/app/cancelVRAuthority.php", form);
		yield return www;
		
		Debug.Log(map + " cancel");

		// The reply becomes the new login value, which both the Update guard and BottomMenu read.
		if(www.error == null){
			Debug.Log(www.text);
			PlayerPrefs.SetString("login", www.text);
			if(MenuCS != null){
				MenuCS.CheckLock();
				for(int i=0; i<MenuCS.UI_effect.Length; i++){
					MenuCS.UI_effect[i].SetActive(false);
				}
			}
		}else{
			Debug.Log(www.error);
		}
	}
}
