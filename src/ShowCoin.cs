using UnityEngine;

public class ShowCoin : MonoBehaviour {
    public Sprite[] sprites;
    private int coinAccount;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (coinAccount != PlayerPrefs.GetInt("coin"))
        {
            coinAccount = PlayerPrefs.GetInt("coin");
            GetComponent<UnityEngine.UI.Image>().sprite = sprites[coinAccount % 10];
        }
    }
}
