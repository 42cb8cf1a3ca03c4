/*
 * Works from the camera while ARMain.trackCount is positive. Each frame it casts a ray from the
 * screen centre and shows the energy bar while it hits a "map" object. On a button release it
 * casts from the pointer, and a hit on "videoMain" records that VideoMain and the tracking
 * handler, places a touch effect, shows the video button and posts a log. The button handlers
 * forward to the recorded VideoMain, and losing tracking hides the button again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrackMarker : MonoBehaviour
{
	private Vector2 pos;
	public GameObject UI_energyBar;
	public Image UI_energy;
	private GameObject effect;

	public GameObject videoButton;
	public VideoMain videoMainCS;
	private Vuforia.DefaultTrackableEventHandler DefaultTrackableEventHandlerCS;

	void Start()
	{
		// The centre is computed once, so later screen size changes are not picked up.
		pos = new Vector2(Screen.width / 2, Screen.height / 2);
	}

	void Update()
	{
		if(ARMain.trackCount > 0){
			Ray ray = GetComponent<Camera>().ScreenPointToRay(pos);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit)){
				if(hit.transform.name == "map"){
					if(!UI_energyBar.activeSelf){
						UI_energyBar.SetActive(true);
					}
					// Uses the same 0.17 per energy scale as MapInfo.
					UI_energy.fillAmount = 0.17f * hit.transform.parent.GetComponent<MapInfo>().totalEnergy;
				}else{
					if(UI_energyBar.activeSelf){
						UI_energyBar.SetActive(false);
					}
				}
			}else{
				if(UI_energyBar.activeSelf){
					UI_energyBar.SetActive(false);
				}
			}

			ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			if(Input.GetMouseButtonUp(0) && Physics.Raycast(ray, out hit)){
				if(hit.transform.name == "videoMain"){
					videoMainCS = hit.transform.GetComponent<VideoMain>();
					DefaultTrackableEventHandlerCS = hit.transform.parent.GetComponent<Vuforia.DefaultTrackableEventHandler>();

					if(effect == null){
						// The effect is created once and then re-parented to each tapped object.
						effect = Instantiate(Resources.Load("UIObj/effect_touchPeople")) as GameObject;
					}

					effect.transform.parent = hit.transform.transform;
					
					// Dividing by the hit object's scale keeps the effect's world size constant; a
					// parent x scale of 2 gives 0.0316.
					effect.transform.localScale = new Vector3(0.06321999f/hit.transform.localScale.x, 1, 0.09701002f/hit.transform.localScale.z);
					effect.transform.localPosition = new Vector3(-0.22f, 0, 0.15f);
					effect.transform.localRotation = Quaternion.Euler(0, 0, 0);
					effect.GetComponent<Renderer>().enabled = true;

					if(!videoButton.activeSelf){
						videoButton.SetActive(true);
					}

					// The handler's ca value indexes the static authorityCa array, so it must fall
					// within that array.
					if(AuthorityTimer.authorityCa[DefaultTrackableEventHandlerCS.ca]){
						GameObject.FindWithTag("Main").GetComponent<ARMain>().ShowAuthorityTime(DefaultTrackableEventHandlerCS.ca);
					}

					StartCoroutine(ARLog(videoMainCS.bundleID));
				}
			}

			// Only the tracking handler is cleared; videoMainCS keeps the last tapped card for the
			// button handlers.
			if(DefaultTrackableEventHandlerCS != null){
				if(!DefaultTrackableEventHandlerCS.isTracked){
					DefaultTrackableEventHandlerCS = null;
					videoButton.SetActive(false);
				}
			}
		}else{
			if(DefaultTrackableEventHandlerCS != null){
				DefaultTrackableEventHandlerCS = null;
			}
			if(UI_energyBar.activeSelf){
				UI_energyBar.SetActive(false);
			}
			if(videoButton.activeSelf){
				videoButton.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Posts the card ID and a platform name; other platforms send no platform field, and the reply
	/// is ignored.
	/// </summary>
	IEnumerator ARLog(int cardID)
	{
		WWWForm form = new WWWForm();
		form.AddField("card", cardID);
		if(Application.platform == RuntimePlatform.Android){
			form.AddField("platform", "android");
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			form.AddField("platform", "ios");
		}

		WWW www = new WWW("http://www.arcards.example/app/arlog.php", form);
		yield return www;
	}

	/// <summary>
	/// Relies on an earlier tap having set videoMainCS.
	/// </summary>
	public void ClickButton1(){
		videoMainCS.StartPlayVideo1();
	}

	public void ClickButton2(){
		videoMainCS.StartPlayVideo2();
	}

	public void ClickButton3(){
		videoMainCS.StartPlayVideo3();
	}
}
