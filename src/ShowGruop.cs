/*
 * Plays the group reveal animation that MapInfo starts at six energies, using the same frame
 * source as ShowCard. Between timer values 10 and 11 it hides the map's card objects and sets
 * isShowGroup, so later DisableCard calls show the group object instead. From 11 on, the parent's
 * renderer is enabled. When the frames run out, it destroys the source and starts the parent
 * VideoMain's first video.
 */
using UnityEngine;

public class ShowGruop : MonoBehaviour
{
	private GameObject animationAssets;
	private float timer;
	private bool hideObj;

	void Start()
	{
		// Starting true keeps the hiding step from running before the first Show.
		hideObj = true;
	}

	void Update()
	{
		if(animationAssets != null){
			if(timer < animationAssets.GetComponent<VideoFragment>().videoImages.Count - 1){
				timer += 10 * Time.deltaTime;

				// The index is clamped with Mathf.Min because the increment follows the check, so
				// timer can pass the last index on the final frame.
				this.GetComponent<Renderer>().material.mainTexture = animationAssets.GetComponent<VideoFragment>().videoImages[Mathf.Min(Mathf.FloorToInt(timer), animationAssets.GetComponent<VideoFragment>().videoImages.Count - 1)];

				if(timer >= 11){
					if(this.transform.parent.GetComponent<Renderer>().enabled == false){
					this.transform.parent.GetComponent<Renderer>().enabled = true;
					}
				}else if(timer >= 10){
					// hideObj lets the hiding run only once per Show.
					if(!hideObj){
						hideObj = true;
						this.transform.parent.parent.GetComponent<MapInfo>().HideCardObj();
						this.transform.parent.parent.GetComponent<MapInfo>().isShowGroup = true;
					}
				}
			}else{
				Object.Destroy(animationAssets);
				Resources.UnloadUnusedAssets();
				this.GetComponent<Renderer>().enabled = false;
				this.transform.parent.GetComponent<VideoMain>().StartPlayVideo1();
			}
		}
	}

	public void Show()
	{
		animationAssets = Instantiate(Resources.Load("SingleShowAssets")) as GameObject;
		timer = 0;
		this.GetComponent<Renderer>().material.mainTexture = animationAssets.GetComponent<VideoFragment>().videoImages[0];
		this.GetComponent<Renderer>().enabled = true;
		this.transform.parent.parent.GetComponent<AudioSource>().clip = Resources.Load("Audio/Effect/ShowGroup") as AudioClip;
		this.transform.parent.parent.GetComponent<AudioSource>().Play();
		hideObj = false;
	}
}
