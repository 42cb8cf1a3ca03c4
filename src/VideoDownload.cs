/*
 * Shows a download prompt that registers itself as ARMain.UITip_VideoDownload and shows sprite
 * texNo, and its buttons forward to VideoMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoDownload : MonoBehaviour {
	public VideoMain videoMainCS;
	public Image UI_text;
	public Sprite[] texs;
	public int texNo;

	void Start(){
		ARMain.UITip_VideoDownload = gameObject;
		UI_text.sprite = texs[texNo];
	}

	void Update(){

	}

	public void EnterDownload(){
		videoMainCS.EnterDownload();
	}

	public void CancelDownload(){
		videoMainCS.CancelDownload();
	}
}
