/*
 * Runs the photo screen. Start turns on one of four frame overlays based on the screen's aspect
 * ratio. Escape or Back shows a loading overlay and loads the "VR" scene one second later.
 * ChangeCam switches the Vuforia camera between front and back. TakePicture hides the notPhotoObj
 * objects, then waits for the frame to finish before saving a screenshot. It writes the PNG under
 * persistentDataPath/photo and hands the file to the gallery. A tip shows for one second, and then
 * the hidden objects come back.
 */
using Vuforia;
using System;
using System.IO;
using System.Collections;
using UnityEngine;


public class PhotoMain : MonoBehaviour {
	private GameObject UIObj;
    private bool isFront;
    public GameObject[] notPhotoObj;
    public GameObject Tip;
    public GameObject[] frameObj;

    // Use this for initialization
    void Start () {
        // The names are swapped, so the ratio tested is Screen.height / Screen.width. A 1080x1920
        // screen gives about 1.78 and uses frameObj[3]. A 768x1024 screen gives about 1.33 and
        // uses frameObj[0].
        float height = Screen.width;
        float width = Screen.height;

        if (width / height < 1.35f)
        {
            frameObj[0].SetActive(true);
        }
        else if (width / height < 1.55f)
        {
            frameObj[1].SetActive(true);
        }
        else if (width / height < 1.7f)
        {
            frameObj[2].SetActive(true);
        }
        else
        {
            frameObj[3].SetActive(true);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Escape is acted on only on Android and in the Windows editor.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Back();
            }
        }	
	}

    public void Back()
    {
        UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
        
        StartCoroutine(StartBack());
    }

    IEnumerator StartBack()
    {
        yield return new WaitForSeconds(1);
        Application.LoadLevel("VR");
    }

    public void ChangeCam()
    {
        // isFront starts false, so the first call switches to the front camera.
        if (isFront)
        {
            isFront = false;
            RestartCamera(CameraDevice.CameraDirection.CAMERA_BACK);
        }
        else
        {
            isFront = true;
            RestartCamera(CameraDevice.CameraDirection.CAMERA_FRONT);
        }
    }

    private void RestartCamera(CameraDevice.CameraDirection direction)
    {
            // The camera is stopped and deinitialized before Init is called again with the new
            // direction.
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();

        CameraDevice.Instance.Init(direction);
        CameraDevice.Instance.Start();
    }

	public void TakePicture()
	{
        GetComponent<AudioSource>().Play();
        if (!Directory.Exists(Application.persistentDataPath + "/photo"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/photo");
        }
        // These objects are hidden so they are left out of the capture. The coroutine turns them
        // back on at its end.
        for (int a = 0; a < notPhotoObj.Length; a++)
        {
            notPhotoObj[a].SetActive(false);
        }
		
		StartCoroutine (saveScreenshotToSDCard ((String path) => {
			var didSave = EtceteraAndroid.saveImageToGallery( path, "BRIBEVIA" );
			Debug.Log("did save to gallery: " + didSave);
		}));
	}
    IEnumerator saveScreenshotToSDCard(System.Action<string> completionHandler)
	{
        // ReadPixels reads the finished frame only after rendering is done.
        yield return new WaitForEndOfFrame();
		
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        
        byte[] bytes = tex.EncodeToPNG();
        Destroy(tex);

        // The name has one-second precision, so two shots in the same second write to the same
        // file.
        string filename = System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
        filename += "_BRIBEVIA.png";
        string destination = Path.Combine(Application.persistentDataPath + "/photo", filename);
        File.WriteAllBytes(destination, bytes);
        // The handler runs at once with the full path, so the gallery copy is made after the file
        // is written.
        completionHandler(destination);

        Tip.SetActive(true);
        yield return new WaitForSeconds(1);
        Tip.SetActive(false);
        for (int a = 0; a < notPhotoObj.Length; a++)
        {
            notPhotoObj[a].SetActive(true);
        }
	}
}
