/*
 * Sets this RectTransform's width once, from the height/width ratio: 850 below 1.35, 768 below
 * 1.7, and left as authored otherwise. For example, 1920 by 1080 in portrait gives 1.78 and keeps
 * the width.
 */
using UnityEngine;

public class UI_scale : MonoBehaviour
{
	void Start()
	{
		float width = Screen.width;
		float height = Screen.height;

		if(height / width < 1.35f)
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(850 , GetComponent<RectTransform>().sizeDelta.y);
		}
		else if (height / width < 1.55f)
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(768 , GetComponent<RectTransform>().sizeDelta.y);
		}
		else if (height / width < 1.7f)
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(768 , GetComponent<RectTransform>().sizeDelta.y);
		}
	}

	void Update ()
	{
	}
}
