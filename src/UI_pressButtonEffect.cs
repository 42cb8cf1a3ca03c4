/*
 * Greys realButton when ClickDown is called, and restores it to white on the next mouse release
 * anywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_pressButtonEffect : MonoBehaviour 
{
	public Image realButton;

	bool isClick;

	void Start()
	{
	}

	void Update()
	{
		if(isClick && Input.GetMouseButtonUp(0))
		{
			realButton.color = Color.white;
			isClick = false;
		}
	}

	public void ClickDown()
	{
		isClick = true;
		realButton.color = Color.gray;
	}
}
