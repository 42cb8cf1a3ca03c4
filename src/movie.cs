/*
 * Sorts its textures by name and plays them at 10 frames per second. It then replaces itself with
 * the Resources prefab named by nextMovie under the same parent, or holds the last frame when
 * nextMovie is "end".
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class movie : MonoBehaviour
{
	public List<Texture2D> movieImages = new List<Texture2D>();
	public string nextMovie;

	private float timer;

	// Use this for initialization
	void Start ()
	{
		movieImages = movieImages.OrderBy(tex => tex.name).ToList();
	}
	
	// Update is called once per frame
	void Update ()
	{
	if (timer < movieImages.Count - 1)
		{
			timer += 10 * Time.deltaTime;
			GetComponent<Renderer>().material.mainTexture = movieImages[Mathf.Min(Mathf.FloorToInt(timer), movieImages.Count - 1)];
		}
		else
		{
			if (nextMovie != "end")
			{
				GameObject movie = (GameObject)Instantiate(Resources.Load(nextMovie));
				movie.transform.parent = transform.parent.transform;
				Destroy(gameObject);
			}
		}
	}
}
