/*
 * Sets the volume and mute state of the two audio sources found by the Audio_BG and Audio_Button
 * tags. Values are kept in PlayerPrefs and mirrored in static fields. Start loads them into the
 * sliders and toggles, and each handler writes a change to both the AudioSource and PlayerPrefs.
 * The static SetVoice applies the stored values without the panel, and Update fades out an overlay
 * image and then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VoiceSetting : MonoBehaviour
{
	public static float maxVoice_button;
	public static float maxVoice_bg;

	public Slider sliderObj_button;
	public Slider sliderObj_bg;
	public Toggle toggle_button;
	public Toggle toggle_bg;
	public Image alpha;
	private float startTime;
	private bool show;

	void Start()
	{
		// Only the button key is checked; when it is missing, both volumes default to 1 and are
		// saved.
		if(PlayerPrefs.HasKey("maxVoice_button")){
			maxVoice_button = PlayerPrefs.GetFloat("maxVoice_button");
			maxVoice_bg = PlayerPrefs.GetFloat("maxVoice_bg");
		}else{
			maxVoice_button = 1;
			maxVoice_bg = 1;
			PlayerPrefs.SetFloat("maxVoice_button", 1);
			PlayerPrefs.SetFloat("maxVoice_bg", 1);
		}

		sliderObj_button.value = maxVoice_button;
		sliderObj_bg.value = maxVoice_bg;

		// GetInt returns 0 for a missing key, so the toggles keep their scene state unless a mute
		// flag of 1 is stored.
		if(PlayerPrefs.GetInt("mute_button") == 1){
			toggle_button.isOn = true;
		}
		if(PlayerPrefs.GetInt("mute_bg") == 1){
			toggle_bg.isOn = true;
		}

		show = true;
		startTime = Time.time;
	}

	void Update()
	{
		if(show){
			// Lerp clamps its parameter, and elapsed time times 0.5 reaches exactly 0 after two
			// seconds, so the equality check below succeeds. After one second alpha is 0.5.
			float a = Mathf.Lerp(1, 0, (Time.time - startTime) * 0.5f);
			alpha.color = new Color(1, 1, 1, a);
			if(a == 0){
				// Only the Image component is destroyed; its GameObject stays.
				Object.Destroy(alpha);
				Resources.UnloadUnusedAssets();
				show = false;
			}
		}
	}

	public static void SetVoice()
	{
		if(PlayerPrefs.HasKey("maxVoice_button")){
			maxVoice_button = PlayerPrefs.GetFloat("maxVoice_button");
			maxVoice_bg = PlayerPrefs.GetFloat("maxVoice_bg");
		}else{
			maxVoice_button = 1;
			maxVoice_bg = 1;
			PlayerPrefs.SetFloat("maxVoice_button", 1);
			PlayerPrefs.SetFloat("maxVoice_bg", 1);
		}

		// Volumes are always applied, but mute is only ever set to true here and never cleared.
		GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().volume = maxVoice_bg;
		GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().volume = maxVoice_button;

		// When the button mute key is missing, both mute flags are stored as 0 and neither source
		// is changed.
		if(PlayerPrefs.HasKey("mute_button")){
			if(PlayerPrefs.GetInt("mute_button") == 1){
				GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().mute = true;
			}
			if(PlayerPrefs.GetInt("mute_bg") == 1){
				GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().mute = true;
			}
		}else{
			PlayerPrefs.SetInt("mute_button", 0);
			PlayerPrefs.SetInt("mute_bg", 0);
		}
	}

	public void SetBGVoice()
	{
		GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().volume = sliderObj_bg.value;
		PlayerPrefs.SetFloat("maxVoice_bg", sliderObj_bg.value);
		maxVoice_bg = sliderObj_bg.value;
	}

	public void SetButtonVoice()
	{
		GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().volume = sliderObj_button.value;
		PlayerPrefs.SetFloat("maxVoice_button", sliderObj_button.value);
		maxVoice_button = sliderObj_button.value;
	}

	public void SetBGMute()
	{
		if(toggle_bg.isOn == true){
			PlayerPrefs.SetInt("mute_bg", 1);
			GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().mute = true;
		}else{
			PlayerPrefs.SetInt("mute_bg", 0);
			GameObject.FindWithTag("Audio_BG").GetComponent<AudioSource>().mute = false;
		}
	}

	public void SetButtonMute()
	{
		if(toggle_button.isOn == true){
			PlayerPrefs.SetInt("mute_button", 1);
			GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().mute = true;
		}else{
			PlayerPrefs.SetInt("mute_button", 0);
			GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().mute = false;
		}
	}

	public void Close()
	{
		Object.Destroy(this.gameObject);
	}
}
