/*
 * Loops the sprites on this Image at 10 frames per second, returning to frame 0 after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_cardStar : MonoBehaviour 
{
	public Sprite[] sprites;
	public float timer;

	void Start()
	{

	}

	void Update()
	{
		timer += 10f * Time.deltaTime;

		if(timer < sprites.Length)
		{
			GetComponent<Image>().sprite = sprites[Mathf.FloorToInt(timer)];
		}
		else
		{
			timer = 0;
		}
	}
}
