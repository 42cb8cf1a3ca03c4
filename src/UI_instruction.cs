/*
 * Paged instructions. A horizontal swipe of more than 20 pixels moves page by one, swaps the
 * active dot and snaps the ScrollRect to page times the step. haveSkip decides whether the skip or
 * the back button stays. In the VR scene, swipes are ignored until BundleMain's loading object is
 * gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_instruction : MonoBehaviour 
{
	public int maxPage;
	public int page;
	public GameObject[] dots;
	public ScrollRect scroll;

	public bool haveSkip;
	public GameObject button_back;
	public GameObject button_skip;

	float moveValue;

	Vector2 touchPos;

	public Home HomeCS;

	bool stop;
	GameObject loadingObj;

	void Start()
	{
		// Normalized scroll step per page; with maxPage 5 it is 0.25. maxPage must be at least 2
		// for the step to be finite.
		moveValue = 1f / (maxPage - 1);

		if(haveSkip)
		{
			button_back.SetActive(false);
		}
		else
		{
			button_skip.SetActive(false);
		}

		scroll.horizontalNormalizedPosition = moveValue * page;

		if(Application.loadedLevelName == "VR")
		{
			stop = true;
			loadingObj = GameObject.FindWithTag("BundleMain").GetComponent<BundleMain>().UIObj;
		}
	}

	void Update()
	{
		if(!stop)
		{
			if(Input.GetMouseButtonDown(0))
			{
				touchPos = Input.mousePosition;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				if(Input.mousePosition.x - touchPos.x < - 20f)
				{
					if(page != maxPage - 1)
					{
						dots[page].SetActive(false);
						page ++;
						dots[page].SetActive(true);
					}
				}
				else if(Input.mousePosition.x - touchPos.x > 20f)
				{
					if(page != 0)
					{
						dots[page].SetActive(false);
						page --;
						dots[page].SetActive(true);
					}
				}
				
				scroll.horizontalNormalizedPosition = moveValue * page;
			}
		}

		// Unity's == null is true once loadingObj is destroyed, so swiping unlocks when the
		// loading overlay disappears.
		if(Application.loadedLevelName == "VR" && stop && loadingObj == null)
		{
			stop = false;
		}
	}

	public void Skip()
	{
		Destroy(this.gameObject);
	}

	public void Back()
	{
		HomeCS.Back();
	}
}
