/*
 * Plays a frame animation on this object's renderer. Show instantiates the frame source from
 * Resources, shows frame 0 and plays a sound on the grandparent's AudioSource. Update advances ten
 * frames per second and enables the parent's renderer from frame 10. At the end it destroys the
 * source, which MapInfo treats as a finished transfer; DisShow does the same early.
 */
using UnityEngine;

public class ShowCard : MonoBehaviour
{
	public GameObject animationAssets;
	private float timer;

	void Start()
	{
	
	}

	void Update()
	{
		if(animationAssets != null){
			timer += 10 * Time.deltaTime;

			// With 30 images, indices 0 to 28 are shown and the sequence ends after about 2.9
			// seconds.
			if(timer < animationAssets.GetComponent<VideoFragment>().videoImages.Count - 1){
				this.GetComponent<Renderer>().material.mainTexture = animationAssets.GetComponent<VideoFragment>().videoImages[Mathf.FloorToInt(timer)];

				if(timer >= 10 && this.transform.parent.GetComponent<Renderer>().enabled == false){
					this.transform.parent.GetComponent<Renderer>().enabled = true;
				}
			}else{
				Object.Destroy(animationAssets);
				Resources.UnloadUnusedAssets();
				this.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public void Show()
	{
		animationAssets = Instantiate(Resources.Load("SingleShowAssets")) as GameObject;
		timer = 0;
		this.GetComponent<Renderer>().material.mainTexture = animationAssets.GetComponent<VideoFragment>().videoImages[0];
		this.GetComponent<Renderer>().enabled = true;
		this.transform.parent.parent.GetComponent<AudioSource>().clip = Resources.Load("Audio/Effect/ShowCard") as AudioClip;
		this.transform.parent.parent.GetComponent<AudioSource>().Play();
	}

	public void DisShow()
	{
		Object.Destroy(animationAssets);
		Resources.UnloadUnusedAssets();
		this.GetComponent<Renderer>().enabled = false;
	}
}
