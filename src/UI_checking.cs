/*
 * Shows progress as count/totalCount on bar. After ShowChangePageEffect, it fades UI_alpha from
 * opaque to clear and then deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_checking : MonoBehaviour 
{
	public Image bar;
	public GameObject UI_check;
	public GameObject UI_downloading;
	public float totalCount;
	public float count;

	bool showChangePageEffect;
	float startTime;

	public Image UI_alpha;

	void Start()
	{

	}

	void Update()
	{
		bar.fillAmount = count / totalCount;

		if(showChangePageEffect)
		{
			// Lerp clamps t at 1, so alpha reaches exactly 0 one second after the start, which
			// ends the effect.
			float alpha = Mathf.Lerp(1, 0, Time.time - startTime);
			UI_alpha.color = new Color(1, 1, 1, alpha);

			if(alpha == 0)
			{
				showChangePageEffect = false;
				UI_alpha.gameObject.SetActive(false);
			}
		}
	}

	public void ShowChangePageEffect()
	{
		UI_alpha.color = new Color(1, 1, 1, 1);
		showChangePageEffect = true;
		startTime = Time.time;
	}
}
