using UnityEngine;

public class VRCard_Hide : MonoBehaviour {
    public VRMain VRMainCS;
    public HideTransfer HideTransferCS;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Transfer()
    {
        Destroy(gameObject);
        HideTransferCS.Transfer();
        VRMain.backPause = false;
    }

    public void Cancel()
    {
        VRMainCS.ShowChangePageEffect();
        Destroy(gameObject);
        VRMain.backPause = false;
    }
}
