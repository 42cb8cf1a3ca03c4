/*
 * Plays a splash sequence, fading each image from opaque to clear over 1/speed seconds. Images at
 * even indices hold for 1.5 s through WaitSec before advancing; odd ones advance at once. At index
 * 8, ReadyToHome shows the Home objects selected by PlayerPrefs and BundleMain, then destroys the
 * splash.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class UI_Splash : MonoBehaviour 
{
	public Home HomeCS;
	public Image[] UI_splash;
	public float speed;

	float startTime;
	int id;
	bool waiting;

	void Start()
	{
		startTime = Time.time;
	}

	void Update()
	{
		float changeAlpha = Mathf.Lerp(1f, 0, (Time.time - startTime) * speed);
		UI_splash[id].color = new Color(1, 1, 1, changeAlpha);

		if(changeAlpha == 0 && id < UI_splash.Length)
		{
			if(id % 2 == 0)
			{
				if(id != 8)
				{
					// waiting stops later frames from starting another WaitSec while alpha stays
					// at 0.
					if(!waiting)
						StartCoroutine(WaitSec());
				}
				else
				{
					StartCoroutine(ReadyToHome());
				}
			}
			else
			{
				startTime = Time.time;
				id ++;
			}
		}
	}

	IEnumerator WaitSec()
	{
		waiting = true;

		yield return new WaitForSeconds(1.5f);
		startTime = Time.time;
		id ++;

		waiting = false;
	}

	IEnumerator ReadyToHome()
	{
		yield return new WaitForSeconds(1.5f);
		HomeCS.ShowChangePageEffect();

		if(PlayerPrefs.GetInt("access") == 1)
		{
			HomeCS.homeObj.SetActive(true);
			HomeCS.bundleMain.SetActive(true);
		}

		if(BundleMain.loadHomeBundleFinish)
		{
			HomeCS.UI_login.SetActive(true);
		}

		Destroy(this.gameObject);
	}
}
