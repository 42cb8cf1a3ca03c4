/*
 * Runs a card popup opened by VRBook. Transfer closes it, reactivates the map and calls
 * VRMapCS.Transfer with this card's ID. Cancel closes it and shows the back button again. Both
 * clear VRMain.backPause.
 */
using UnityEngine;

public class VRCard : MonoBehaviour {
    public VRMain VRMainCS;
    public VRMap VRMapCS;
    public int ID;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Transfer()
    {
        VRMainCS.ShowChangePageEffect();
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        VRMapCS.gameObject.SetActive(true);
        VRMapCS.Transfer(ID);
        VRMain.backPause = false;
    }

    public void Cancel()
    {
        VRMainCS.ShowChangePageEffect();
        VRMainCS.UI_backButton.SetActive(true);
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
        VRMain.backPause = false;
    }
}
