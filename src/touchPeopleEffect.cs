/*
 * Cycles the texs frames at ten per second while the renderer is enabled, looping back to the
 * start. When the renderer is disabled under a videoMain object, it re-parents itself to the
 * Main-tagged object.
 */
using UnityEngine;

public class touchPeopleEffect : MonoBehaviour
{
	public Texture2D[] texs;
	private float timer;

	void Start()
	{
	
	}

	void Update()
	{
		if(this.GetComponent<Renderer>().enabled){
			timer += 10 * Time.deltaTime;

			if(timer < texs.Length){
				this.GetComponent<Renderer>().material.mainTexture = texs[Mathf.FloorToInt(timer)];
			}else{
				timer = 0;
			}
		}else{
			if(this.transform.parent.name == "videoMain"){
				this.transform.parent = GameObject.FindWithTag("Main").transform;
			}
		}
	}
}
