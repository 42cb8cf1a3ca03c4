/*
 * Plays a card's flipbook video as a chain of downloaded asset bundles, swapping frame textures
 * onto this object's renderer while a matching audio bundle plays alongside. Each StartPlayVideoN
 * call first checks a PlayerPrefs flag. If the bundles were never saved, it runs EnterDownload,
 * whose DownloadBundle coroutines fetch files in parallel and then hand the list to LoadBundle.
 * LoadBundle waits on every bundle through DownloadManager, sets loadFinish and calls
 * StartPlayVideoN again, which then takes the play branch. Update advances the timer and chains
 * fragments through PlayVideoN until one marked isEnd finishes, and it also stops playback once
 * the card has been lost for over three seconds.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
public class VideoMain : MonoBehaviour
{
	/// <summary>
	/// Suffix of the PlayerPrefs download flags and index into BundleMain's finish-load arrays.
	/// </summary>
	public int bundleID;
	/// <summary>
	/// Fragment bundle names played in array order; each name is both the file stem and the asset
	/// name inside its bundle.
	/// </summary>
	public string[]	video1Name;
	public string[] video2Name;
	public string[] video3Name;
	/// <summary>
	/// List currently being downloaded; EnterDownload and DownloadBundle read it, and it is passed
	/// to LoadBundle when the download completes.
	/// </summary>
	public string[]	downloadName;
	public bool forever;

	private int seriesNo;
	private GameObject UI_downloading;
	private GameObject UI_loading;
	private GameObject UIObj;
	/// <summary>
	/// Index of the next fragment to instantiate; each StartPlayVideoN resets it to 0 and each
	/// successful PlayVideoN increments it.
	/// </summary>
	public int videoId;
	/// <summary>
	/// Active video: 1 or 2, with any other value treated as 3 everywhere; it selects the
	/// PlayVideoN that Update chains into and the flag DownloadBundle sets.
	/// </summary>
	public int buttonId;

	public GameObject videoObj;
	public GameObject audioObj;

	public string audioName1;
	public string audioName2;
	public string audioName3;

	public float speed=9.3f;
	/// <summary>
	/// Fractional frame position within the current fragment, reset to 0 by PlayVideoN.
	/// </summary>
	public float timer;

	public bool playing;
	private int maxCount;
	/// <summary>
	/// Copied from the current fragment; when true, Update stops after it instead of loading the
	/// next name.
	/// </summary>
	private bool isEnd;

	public bool bundleExist;
	/// <summary>
	/// Shared counter: in EnterDownload and DownloadBundle it is the index of the next file to
	/// request, and in LoadBundle it is the number of bundles already waited on.
	/// </summary>
	public int downloadCount;
	/// <summary>
	/// Files DownloadBundle has saved since EnterDownload.
	/// </summary>
	private int savedCount;
	/// <summary>
	/// The LoadBundle coroutine last started, which a BundleMain error stops.
	/// </summary>
	private IEnumerator loadRoutine;
	public bool bundleLoading;

	// load scene
	public GameObject[] scenePos;
	/// <summary>
	/// Parallel to scenePos and sceneName: LoadScene fills entry i from bundle sceneName[i] and
	/// parents it under scenePos[i].
	/// </summary>
	public GameObject[] sceneObj;
	public string[] sceneName;
	public Texture2D defaultTex ;
	private int loadSceneID;

	private float sec;
	/// <summary>
	/// Seconds the parent target has gone untracked during playback in the AR scene.
	/// </summary>
	public float lostSec;

	/// <summary>
	/// Set by LoadBundle after every bundle of the list has been waited on; StartPlayVideoN only
	/// plays when it is set.
	/// </summary>
	private bool loadFinish;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (playing)
		{
			// Example: at speed 9.3, a 93-frame fragment runs until timer reaches 92, which takes
			// about 9.9 seconds.
			timer += speed * Time.deltaTime;
			if (timer < maxCount - 1)
			{
				// The frame index is the floor of the timer, so timer 4.7 shows videoImages[4].
				GetComponent<Renderer>().material.mainTexture = videoObj.GetComponent<VideoFragment>().videoImages[Mathf.FloorToInt(timer)];
			}
			else
			{
				// The finished fragment is destroyed and unused assets are released before the
				// next fragment is instantiated.
				Destroy(videoObj);
				Resources.UnloadUnusedAssets();
				if (!isEnd)
				{
					if (buttonId == 1)
					{
						PlayVideo1();
					}
					else if (buttonId == 2)
					{
						PlayVideo2();
					}
					else
					{
						PlayVideo3();
					}
				}
				
				else
				{
					// The last fragment has ended, so playback stops, the audio is removed and the
					// renderer returns to defaultTex.
					playing = false;
					if (audioObj != null)
					{
						Destroy(audioObj);
						Resources.UnloadUnusedAssets();
					}

					// An object named "group" also resets its parent's MapInfo and hides its
					// renderer.
					if (name == "group")
					{
						transform.parent.GetComponent<MapInfo>().Reset();
						GetComponent<Renderer>().enabled = false;
					}
					GetComponent<Renderer>().material.mainTexture = defaultTex;
				}
			}

			// Tracking is checked only in the AR scene, where the parent must carry a
			// DefaultTrackableEventHandler.
			if (Application.loadedLevelName == "AR")
			{
				if(transform.parent.GetComponent<DefaultTrackableEventHandler>().isTracked )
				{
					lostSec = 0;
				}
				else
				{
					// Any tracked frame resets the count; at 60 fps, playback stops after about
					// 180 consecutive untracked frames.
					lostSec += Time.deltaTime;
					if (lostSec > 3)
					{
						playing =false;
						Destroy(videoObj);
						if (audioObj != null)
						{
							Destroy(audioObj);
						}
						Resources.UnloadUnusedAssets();
						if (name == "group")
						{
							transform.parent.GetComponent<MapInfo>().Reset();
							GetComponent<Renderer>().enabled = false;
						}
						GetComponent<Renderer>().material.mainTexture = defaultTex;
					}
				}
			}

		}
		else
		{
			// Every non-playing frame clears loadFinish, so the play branch of StartPlayVideoN is
			// reached only in the same frame that LoadBundle set it; otherwise the bundles are
			// waited on again.
			loadFinish = false;
		}


		// A BundleMain error is handled by clearing the flag, stopping playback, removing the
		// progress UI and releasing VRMain.backPause.
		if (BundleMain.BMError)
		{
			StopCoroutine(loadRoutine);
			BundleMain.BMError = false;
			playing =false;
			loadFinish = false;
			Destroy(UIObj);
			Resources.UnloadUnusedAssets();
			VRMain.backPause = false;
		}
	}

	public void CheckScene()
	{
		// A non-null first entry means LoadScene has already run, so the scene objects are created
		// only once.
		if (sceneObj[0] == null)
		{
			loadSceneID = 0;
			StartCoroutine(LoadScene());
		}
	}

	/// <summary>
	/// Tears down any current video and audio, then plays if the bundles are saved and already
	/// waited on, waits on saved bundles behind a progress bar, or starts downloading them.
	/// StartPlayVideo2 and StartPlayVideo3 follow the same steps with their own list, audio and
	/// flag.
	/// </summary>
	public void StartPlayVideo1()
	{
		playing = false;
		if (audioObj != null)
		{
			Destroy(audioObj);
			Resources.UnloadUnusedAssets();
			loadFinish = false;
		}

		if (videoObj != null)
		{
			Destroy(videoObj);
		}


		videoId = 0;
		buttonId = 1;

		// check bundle exist
		if (PlayerPrefs.GetInt("downloadFinishIDA" + bundleID) == 1)
		{
			// The "downloadFinishIDA" flag becomes 1 only after DownloadBundle has saved the whole
			// list.
			if (loadFinish)
			{
				playing = true;
				PlayVideo1();

				// The audio bundle must already be held by DownloadManager; its instance lives
				// until playback stops or restarts.
				audioObj = Instantiate(DownloadManager.Instance.GetWWW(audioName1 + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(audioName1)) as GameObject;
			}
			else
			{
				UIObj = (GameObject)Instantiate(Resources.Load("UIObj/UI_loading"));
				UIObj.GetComponent<UI_animation>().needBar =true;
				// The bar total is the fragment count, and LoadBundle reports progress against it
				// after each wait.
				UIObj.GetComponent<UI_animation>().totalCount = video1Name.Length;
				downloadCount =0;
				StartCoroutine(loadRoutine = LoadBundle(video1Name,1));
			}
		}
		else
		{	
			// EnterDownload reads downloadName, so it must be set first.
			downloadName = video1Name;
			EnterDownload();
		}
	}

	/// <summary>
	/// Instantiates fragment videoId from its bundle, parents it here and copies its frame count
	/// and isEnd for Update, then advances videoId. If DownloadManager has no entry for the name,
	/// playback stops and the audio is removed instead.
	/// </summary>
	public void PlayVideo1()
	{

		if(DownloadManager.Instance.GetWWW(video1Name[videoId] + ".assetBundle") != null)
		{
			timer = 0;
			videoObj = Instantiate(DownloadManager.Instance.GetWWW(video1Name[videoId] + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(video1Name[videoId])) as GameObject;
			videoObj.transform.parent = transform;
			maxCount = videoObj.GetComponent<VideoFragment>().videoImages.Count;
			isEnd = videoObj.GetComponent<VideoFragment>().isEnd;
			videoId++;
		}
		else
		{
			playing = false;
			if (audioObj != null)
			{
				Destroy(audioObj);
				Resources.UnloadUnusedAssets();
			}
			Debug.Log("video null");
		}
	}

	public void StartPlayVideo2()
	{
		playing = false;
		if (audioObj != null)
		{
			Destroy(audioObj);
			Resources.UnloadUnusedAssets();
			loadFinish = false;
		}
		
		if (videoObj != null)
		{
			Destroy(videoObj);
		}
		
		videoId = 0;
		buttonId = 2;

		// check bundle exist
		if (PlayerPrefs.GetInt("downloadFinishIDB" + bundleID) == 1)
		{
			if (loadFinish)
			{
				playing = true;
			
				PlayVideo2();
				audioObj = Instantiate(DownloadManager.Instance.GetWWW(audioName2 + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(audioName2)) as GameObject;
			}
			else
			{
				// The body always breaks on its first pass, so it runs once for a non-empty list
				// and not at all for an empty one.
				for (int j = 0; j < video2Name.Length; j++)
				{
					UIObj = (GameObject)Instantiate(Resources.Load("UIObj/UI_loading"));
					UIObj.GetComponent<UI_animation>().needBar =true;
					UIObj.GetComponent<UI_animation>().totalCount = video2Name.Length;
					downloadCount =0;
					StartCoroutine(loadRoutine = LoadBundle(video2Name,2));
					break;
				}
			}
		}
		else
		{	
			downloadName = video2Name;
			EnterDownload();
		}
	}
	
	public void PlayVideo2()
	{		
		if(DownloadManager.Instance.GetWWW(video2Name[videoId] + ".assetBundle") != null)
		{
			timer = 0;
			videoObj = Instantiate(DownloadManager.Instance.GetWWW(video2Name[videoId] + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(video2Name[videoId])) as GameObject;
			videoObj.transform.parent = transform;
			maxCount = videoObj.GetComponent<VideoFragment>().videoImages.Count;
			isEnd = videoObj.GetComponent<VideoFragment>().isEnd;
			videoId++;
		}
		else
		{
			playing = false;
			if (audioObj != null)
			{
				Destroy(audioObj);
				Resources.UnloadUnusedAssets();
			}
		}
	}

	public void StartPlayVideo3()
	{
		playing = false;
		if (audioObj != null)
		{
			Destroy(audioObj);
			Resources.UnloadUnusedAssets();
			loadFinish = false;
		}
		
		if (videoObj != null)
		{
			Destroy(videoObj);
		}
		
		videoId = 0;
		buttonId = 3;

		// check bundle exist
		if (PlayerPrefs.GetInt("downloadFinishIDC" + bundleID) == 1)
		{
			if (loadFinish)
			{
				playing = true;
				PlayVideo3();
			
				audioObj = Instantiate(DownloadManager.Instance.GetWWW(audioName3 + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(audioName3)) as GameObject;
			}	
			else
			{
				// Runs at most once, as with video 2.
				for (int j = 0; j < video3Name.Length; j++)
				{
					UIObj = (GameObject)Instantiate(Resources.Load("UIObj/UI_loading"));
					UIObj.GetComponent<UI_animation>().needBar =true;
					UIObj.GetComponent<UI_animation>().totalCount = video3Name.Length;
					downloadCount =0;
					StartCoroutine(loadRoutine = LoadBundle(video3Name,3));
					break;
				}
			}
		}
		else
		{	
			downloadName = video3Name;
			EnterDownload();
		}
	}

	public void PlayVideo3()
	{			
		if(DownloadManager.Instance.GetWWW(video3Name[videoId] + ".assetBundle") != null)
		{
			timer = 0;
			videoObj = Instantiate(DownloadManager.Instance.GetWWW(video3Name[videoId] + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(video3Name[videoId])) as GameObject;
			videoObj.transform.parent = transform;
			maxCount = videoObj.GetComponent<VideoFragment>().videoImages.Count;
			isEnd = videoObj.GetComponent<VideoFragment>().isEnd;
			videoId++;
		}
		else
		{
			playing = false;
			if (audioObj != null)
			{
				Destroy(audioObj);
				Resources.UnloadUnusedAssets();
			}
		}
	}

	/// <summary>
	/// Waits for each bundle in order with VRMain.backPause held, then marks loadFinish and removes
	/// the progress UI. On a tracked card, "videoMain" refreshes CardInfo and replays the requested
	/// video if its renderer is enabled, while other objects disable the MapInfo card and play
	/// video 1 only at totalEnergy 6. Without a DefaultTrackableEventHandler on the parent, the
	/// requested video always replays.
	/// </summary>
	private IEnumerator LoadBundle(string[] bundleName,int videoNo)
	{
		VRMain.backPause = true;
		Resources.UnloadUnusedAssets();
		for (int i = 0; i < bundleName.Length; i++)
		{
			yield return StartCoroutine(DownloadManager.Instance.WaitDownload(bundleName[i] + ".assetBundle"));
			// The bar is set before incrementing, so for 3 bundles it shows 0, 1 and then 2.
			UIObj.GetComponent<UI_animation>().count = downloadCount;
			downloadCount++;
		}
		VRMain.backPause = false;

		if (name == "BG" || name == "group")
		{
			CheckScene();
		}
		
		loadFinish = true;
		
		Destroy(UIObj);

		if (transform.parent.GetComponent<DefaultTrackableEventHandler>() != null)
		{
			if(transform.parent.GetComponent<DefaultTrackableEventHandler>().isTracked )
			{
				if (name == "videoMain")
				{
					transform.parent.GetComponent<CardInfo>().CheckMap();
					
					if (GetComponent<Renderer>().enabled)
					{
						if (videoNo == 1)
						{
							// Records per bundleID that this list has finished loading.
							BundleMain.bundle1FinishLoad[bundleID] = true;
							StartPlayVideo1();
						}
						else if (videoNo == 2)
						{
							BundleMain.bundle2FinishLoad[bundleID] = true;

							StartPlayVideo2();
						}
						else
						{
							BundleMain.bundle3FinishLoad[bundleID] = true;

							StartPlayVideo3();
						}
					}


				}
				else
				{
					transform.parent.GetComponent<MapInfo>().DisableCard();
					BundleMain.bundle1FinishLoad[bundleID] = true;
					
					if (transform.parent.GetComponent<MapInfo>().totalEnergy == 6)
					{
						StartPlayVideo1();
					}
				}
			}
		}
		else
		{
			if (videoNo == 1)
			{
				BundleMain.bundle1FinishLoad[bundleID] = true;
				
				StartPlayVideo1();
			}
			else if (videoNo == 2)
			{
				BundleMain.bundle2FinishLoad[bundleID] = true;
				
				StartPlayVideo2();
			}
			else
			{
				BundleMain.bundle3FinishLoad[bundleID] = true;
				
				StartPlayVideo3();
			}
		}

		// Set by EnterDownload and cleared only here, once the whole download-and-load sequence
		// has ended.
		ARMain.downloading = false;
	}

	/// <summary>
	/// Creates one scene object per call with an identity local transform under its scenePos entry,
	/// then restarts itself after half a second for the next index; with 3 entries the last appears
	/// about 1 second after the first.
	/// </summary>
	private IEnumerator LoadScene()
	{
		sceneObj[loadSceneID] = Instantiate(DownloadManager.Instance.GetWWW(sceneName[loadSceneID] + ".assetBundle").assetBundle.LoadAsset<UnityEngine.Object>(sceneName[loadSceneID])) as GameObject;
		sceneObj[loadSceneID].transform.parent = scenePos[loadSceneID].transform;
		sceneObj[loadSceneID].transform.localRotation = Quaternion.Euler(0, 0, 0);
		sceneObj[loadSceneID].transform.localPosition = new Vector3(0, 0, 0);
		sceneObj[loadSceneID].transform.localScale = new Vector3(1, 1, 1);

		loadSceneID++;
		if (loadSceneID < sceneObj.Length)
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(LoadScene());
		}
		else
		{
			Debug.Log("load scene finish");
		}
	}

	/// <summary>
	/// Shows the downloading UI and starts up to 5 concurrent DownloadBundle coroutines, or 2 when
	/// system memory is under 1024 MB; each successful download starts the next file, which keeps
	/// that many requests in flight.
	/// </summary>
	public void EnterDownload()
	{
		VRMain.backPause = true;
		ARMain.downloading = true;
		bundleLoading = false;
		
		sec = Time.time;
		downloadCount = 0;
		savedCount = 0;
		
		UIObj = (GameObject)Instantiate(Resources.Load("UIObj/UI_downloading"));
		UIObj.GetComponent<UI_animation>().needBar =true;
		UIObj.GetComponent<UI_animation>().totalCount = downloadName.Length * 2;
		
		int count = 5;
		
		// check Memory
		if (SystemInfo.systemMemorySize < 1024)
		{
			count = 2;
		}
		
		// Example: 8 names with 5 slots start files 0 to 4 and leave downloadCount at 5.
		for (int i = 0; i < count && downloadCount < downloadName.Length; i++)
		{
			StartCoroutine(DownloadBundle(downloadName[downloadCount]));
			downloadCount++;
		}
		
		Destroy(	ARMain.UITip_VideoDownload);
		Resources.UnloadUnusedAssets();
		
	}
	
    #region DownloadManager

    /// <summary>
    /// Only removes the download prompt.
    /// </summary>
    public void CancelDownload()
    {
        Destroy(ARMain.UITip_VideoDownload);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds the URL from BundleMain.domainName, the "bundleVersion" preference and the bundle
    /// name, then saves the bytes under persistentDataPath/AssetBundle with the same file name. On
    /// error it removes the downloading UI it was started under and releases VRMain.backPause and
    /// ARMain.downloading, and no follow-on download starts.
    /// </summary>
    private IEnumerator DownloadBundle(string bundleName)
    {
		string version = PlayerPrefs.GetString("bundleVersion");

		string url = BundleMain.domainName + "/XKO/AssetBundle/Android/" + version + "/" + bundleName + ".assetBundle";
		
        WWW www = new WWW(url);
		GameObject overlay = UIObj;

        yield return www;

        if (www.error == null)
        {
			//wirte assetbundle file in path
			File.WriteAllBytes(Application.persistentDataPath + "/AssetBundle/" + bundleName + ".assetBundle", www.bytes);
			
			if (UIObj != null)
			{
				UIObj.GetComponent<UI_animation>().count = downloadCount;
			}

			savedCount++;
			// With 8 names and 5 started, the next three completions start files 5 to 7. Only the
			// completion that finds all 8 files saved sets the flag and calls LoadBundle.
			if (downloadCount < downloadName.Length )
			{
				StartCoroutine(DownloadBundle(downloadName[downloadCount]));
				if (downloadCount != downloadName.Length)
				{
					downloadCount++;
				}
			}
			else if (savedCount == downloadName.Length)
			{
				downloadCount++;
				
				Debug.Log("download finish" + (Time.time - sec));


                if (buttonId == 1)
                {
					PlayerPrefs.SetInt("downloadFinishIDA" + bundleID, 1);
                }
                else if (buttonId == 2)
                {
					PlayerPrefs.SetInt("downloadFinishIDB" + bundleID, 1);
                }
                else
                {
					PlayerPrefs.SetInt("downloadFinishIDC" + bundleID, 1);
                }
				CheckStorage(downloadName, buttonId == 1 ? "A" : buttonId == 2 ? "B" : "C");
				
                StartCoroutine(loadRoutine = LoadBundle(downloadName, buttonId));
				 
			}
            www = null;
        }
        else
        {
			Debug.Log(www.error);
			// A request left over from an earlier download leaves a newer one's UI alone.
			if (overlay == UIObj)
			{
				Destroy(UIObj);
				VRMain.backPause = false;
				ARMain.downloading = false;
			}
		}
    }

    /// <summary>
    /// Keeps a ring of 19 PlayerPrefs slots, each holding a button tag, the bundleID and the bundle
    /// names. Until all 19 are used, it writes the slot at storageTag and advances both counters.
    /// Once full, it steps storageTag, wrapping from 18 or above to 0, clears that slot's download
    /// flag, deletes its files and reuses the slot. Example: after the 19th record storageTag is
    /// 19, so the first eviction reuses slot 0.
    /// </summary>
    public void CheckStorage(string[] bundleName, string buttonID)
    {
		int storageTag = PlayerPrefs.GetInt("storageTag");
		int storageCount = PlayerPrefs.GetInt("storageCount");

        int totalStorage = 19;

		if (storageCount == totalStorage)
		{
            if (storageTag >= totalStorage - 1 )
			{
                storageTag = 0;
            }
            else
			{
                storageTag++;
            }

			string[] packBundle = PlayerPrefsX.GetStringArray("storage" + storageTag);


            // The tag's first character picks the flag family, and packBundle[1] holds the
            // bundleID.
            if (packBundle[0].Substring(0, 1) == "A")
            {
				PlayerPrefs.SetInt("downloadFinishIDA" + packBundle[1], 0);
            }
            else if (packBundle[0].Substring(0, 1) == "B")
            {

				PlayerPrefs.SetInt("downloadFinishIDB" + packBundle[1], 0);
            }
            else if (packBundle[0].Substring(0, 1) == "C")
            {
				PlayerPrefs.SetInt("downloadFinishIDC" + packBundle[1], 0);
            }


			// Entries from index 2 onward are bundle names.
			for (int i = 2; i < packBundle.Length; i++)
			{
				File.Delete(Application.persistentDataPath + "/AssetBundle/" + packBundle[i] + ".assetBundle");	
			}


			
			packBundle = new string[ bundleName.Length + 2 ];
			packBundle[0] = buttonID;
            packBundle[1] = bundleID.ToString();
			bundleName.CopyTo(packBundle, 2);
			
			PlayerPrefsX.SetStringArray("storage" + storageTag, packBundle);
			PlayerPrefs.SetInt("storageTag", storageTag);
        }
        else
		{
			
			string[] packBundle = new string[bundleName.Length + 2 ];
			packBundle[0] = buttonID;
            packBundle[1] = bundleID.ToString();
			
			bundleName.CopyTo(packBundle, 2);
			
			PlayerPrefsX.SetStringArray("storage" + storageTag, packBundle);
			storageCount++;
			storageTag++;
			
			PlayerPrefs.SetInt("storageCount", storageCount);
			PlayerPrefs.SetInt("storageTag", storageTag);
        }
    }


	#endregion

}
