/*
 * While the Vuforia target is tracked, and no transfer or download is running and totalEnergy is
 * not 6, plays a frame video on this renderer. Frames come from VideoFragment objects loaded from
 * the cardHint1 and cardHint2 bundles. Losing tracking, or any blocking state, hides the renderer,
 * destroys the clip and unloads unused assets.
 */
using UnityEngine;
using Vuforia;

public class UI_cardHint : MonoBehaviour 
{
	public DefaultTrackableEventHandler DefaultTrackableEventHandlerCS;
	public MapInfo MapInfoCS;

	float timer;
	bool playing;
	GameObject videoObj;

	void Start()
	{
	}

	void Update()
	{
		if(DefaultTrackableEventHandlerCS.isTracked)
		{
			if(!ARMain.transferring && !ARMain.downloading && MapInfoCS.totalEnergy != 6)
			{
				if(!playing)
				{
					GetComponent<Renderer>().enabled = true;
					playing = true;
					videoObj = Instantiate(DownloadManager.Instance.GetWWW("cardHint1.assetBundle").assetBundle.LoadAsset("cardHint1")) as GameObject;
				}
			}
			else
			{
				playing = false;
				
				if(videoObj != null)
				{
					GetComponent<Renderer>().enabled = false;
					Destroy(videoObj);
					Resources.UnloadUnusedAssets();
				}
			}
		}
		else
		{
			playing = false;

			if(videoObj != null)
			{
				GetComponent<Renderer>().enabled = false;

				Destroy(videoObj);
				Resources.UnloadUnusedAssets();
			}
		}

		if(playing)
		{
			// Ten frames at 10 per second, so each clip lasts one second before the next one is
			// chosen.
			timer += 10f * Time.deltaTime;
			
			if(timer < 10)
			{
				GetComponent<Renderer>().material.mainTexture = videoObj.GetComponent<VideoFragment>().videoImages[Mathf.FloorToInt(timer)];
			}
			else
			{
				bool isEnd = videoObj.GetComponent<VideoFragment>().isEnd;
				
				Destroy(videoObj);
				Resources.UnloadUnusedAssets();
				
				// The finished clip's isEnd picks the next clip: true returns to cardHint1, and
				// false moves on to cardHint2.
				if(isEnd)
				{
					videoObj = Instantiate(DownloadManager.Instance.GetWWW("cardHint1.assetBundle").assetBundle.LoadAsset("cardHint1")) as GameObject;
				}
				else
				{
					videoObj = Instantiate(DownloadManager.Instance.GetWWW("cardHint2.assetBundle").assetBundle.LoadAsset("cardHint2")) as GameObject;
				}
				
				timer = 0;
			}
		}
	}
}
