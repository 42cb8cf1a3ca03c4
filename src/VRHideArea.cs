/*
 * Lays out the hidden-card area from the "login" string and lets a horizontal swipe switch between
 * its two pages. Start reads the first six '*' fields and skips any that are "0" or "-2". Each
 * other field is split on '&' into two 1-based card numbers. The first number, unless it is "-1",
 * is placed under pos[a], and the second under pos[a+6]. Each placed card's HideTransfer gets map
 * index a and the VRMain reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRHideArea : MonoBehaviour {
    public GameObject[] pos;
    public GameObject[] hideCard;
    public GameObject UITip;
    public GameObject p1;
    public GameObject p2;
    public ScrollRect scrollView;
    private Vector2 touchPos;
    public VRMain VRMainCS;

    // Use this for initialization
    void Start () {
        Debug.Log(PlayerPrefs.GetString("login"));
        string[] hideCardAccount = PlayerPrefs.GetString("login").Split('*');
        for (int a = 0; a < 6; a++)
        {
            if (hideCardAccount[a] != "0" && hideCardAccount[a] != "-2")
            {
                string[] hideNum = hideCardAccount[a].Split('&');

                if (hideNum[0] != "-1")
                {
                    // For example, field 2 = "4&9" moves hideCard[3] under pos[2] and hideCard[8]
                    // under pos[8], both with hide_mapID 2. The local position is reset so each
                    // card sits at its slot's origin.
                    hideCard[(int.Parse(hideNum[0]) - 1)].transform.parent = pos[a].transform;
                    hideCard[(int.Parse(hideNum[0]) - 1)].GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                    hideCard[(int.Parse(hideNum[0]) - 1)].GetComponent<HideTransfer>().hide_mapID = a;
                    hideCard[(int.Parse(hideNum[0]) - 1)].GetComponent<HideTransfer>().VRMainCS = VRMainCS;
                    hideCard[(int.Parse(hideNum[0]) - 1)].SetActive(true);
                }

                hideCard[(int.Parse(hideNum[1]) - 1)].transform.parent = pos[a + 6].transform;
                hideCard[(int.Parse(hideNum[1]) - 1)].GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                hideCard[(int.Parse(hideNum[1]) - 1)].GetComponent<HideTransfer>().hide_mapID = a;
                hideCard[(int.Parse(hideNum[1]) - 1)].GetComponent<HideTransfer>().VRMainCS = VRMainCS;
                hideCard[(int.Parse(hideNum[1]) - 1)].SetActive(true);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            touchPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing more than 5 px left of the press point shows p2 and scrolls to the right
            // end. Releasing more than 5 px to the right shows p1 and scrolls to the left end.
            // Smaller moves change nothing.
            if (touchPos.x - Input.mousePosition.x > 5f)
            {
                p1.SetActive(false);
                p2.SetActive(true);
                scrollView.horizontalNormalizedPosition = 1;
            }
            else if (touchPos.x - Input.mousePosition.x < -5f)
            {
                p1.SetActive(true);
                p2.SetActive(false);
                scrollView.horizontalNormalizedPosition = 0;
            }
        }
    }

    public void CloseTip()
    {
        UITip.SetActive(false);
    }

    /// <summary>
    /// This only shows the tip that CloseTip hides.
    /// </summary>
    public void NoCard()
    {
        UITip.SetActive(true);
    }
}
