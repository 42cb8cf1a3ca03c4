/*
 * Triggers one camera autofocus whenever this object gets an up event, and records the mode only
 * when the Vuforia camera accepts it.
 */
using UnityEngine;
using Vuforia;

public class autoFocus : MonoBehaviour
{

	public CameraDevice.FocusMode mFocusMode;

	void Awake ()
	{
		EventListener.Get (gameObject).onUp = OnUp;
	}

	// Update is called once per frame
	public void Update ()
	{
    }

	private void OnUp(GameObject button)
	{
        if (CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO))
        {
            mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
        }

    }
}
