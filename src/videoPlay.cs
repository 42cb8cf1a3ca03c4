/*
 * Steps its texture list across this object's renderer at speed frames per second, and after
 * reaching the last frame index it destroys itself unless isEnd is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

public class VideoPlay : MonoBehaviour
{
	public List<Texture2D> videoImages = new List<Texture2D>();
	
	public int speed=10;

	private float timer;
	public bool isEnd;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer>().material.mainTexture = videoImages[0];
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (timer < videoImages.Count - 1)
		{
			timer += speed * Time.deltaTime;
			GetComponent<Renderer>().material.mainTexture = videoImages[Mathf.Min(Mathf.FloorToInt(timer), videoImages.Count - 1)];
		}
		else
		{
			if (!isEnd)
			{
				Destroy(gameObject);
				Resources.UnloadUnusedAssets();
			}
		}
	}
}
