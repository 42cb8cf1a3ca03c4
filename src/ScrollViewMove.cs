/*
 * Swipe-driven carousel with five snap points, 0.25 apart, indexed by id. Horizontal swipes step
 * id. A downward swipe that starts in the middle third of the screen width, below the top third,
 * picks a random name from hideCardName. Update then slides that card down, loads its bundle,
 * disables this script and stores the name in VRMain.drawCard1 or drawCard2 by drawCardRound.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScrollViewMove : MonoBehaviour 
{
	public GameObject[] card;
	public string[] hideCardName;

	Vector2 touchPos;

	public GameObject showObj;
	public int id = 3;
	bool show = false;
	float startTime;
	int drawCardID;
	public bool DBFinish;

	void Start()
	{

	}

	void Update()
	{
		if(show)
		{
			// Lerp clamps t at 1, which is reached after 590/1500 ≈ 0.39 s. The exact equality
			// check below relies on that clamped -590.
			float taValue = Mathf.Lerp(0f, - 590f, (Time.time - startTime) * 1000 * 1.5f / 590);
			card[id].GetComponent<RectTransform>().localPosition = new Vector3(card[id].GetComponent<RectTransform>().localPosition.x, taValue, card[id].GetComponent<RectTransform>().localPosition.z);
		
			if(taValue == - 590f)
			{
				showObj = Instantiate(DownloadManager.Instance.GetWWW("hideCard" + hideCardName[drawCardID] + ".assetBundle").assetBundle.LoadAsset("hideCard" + hideCardName[drawCardID])) as GameObject;
				show = false;
				GetComponent<ScrollViewMove>().enabled = false;

				if(VRMain.drawCardRound == 1)
				{
					VRMain.drawCard1 = hideCardName[drawCardID];
				}
				else
				{
					VRMain.drawCard2 = hideCardName[drawCardID];
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				touchPos = Input.mousePosition;
			}

			if(Input.GetMouseButtonUp(0))
			{
				// A drag of more than 30 pixels to the left moves to the next card. If it also
				// drops more than 80 pixels, it is treated as a draw instead.
				if(Input.mousePosition.x - touchPos.x < - 30f)
				{
					//	UI 動到向右邊
					if(Input.mousePosition.y - touchPos.y < - 80f)
					{
						float x = Screen.width / 3;
						float y = Screen.height / 3;
						
						if(touchPos.x > x && touchPos.x < x * 2 && touchPos.y < y * 2)
						{
							drawCardID = Random.Range(0, hideCardName.Length);
							show = true;
							startTime = Time.time;
							GetComponent<ScrollRect>().enabled = false;
						}
					}
					else
					{
						if(id != 4)
						{
							id++;
						}

						// A second step is taken if the content was already dragged past the new
						// snap point. From id 1 at position 0.6, id becomes 2, and then 3 because
						// 0.6 > 0.5.
						if(GetComponent<ScrollRect>().horizontalNormalizedPosition > 0.25f * id &&
						   id != 4)
						{
							id++;
						}

						GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.25f * id;
					}
				}
				else if(Input.mousePosition.x - touchPos.x > 30f)
				{
					//	UI 動到向左邊
					if(Input.mousePosition.y - touchPos.y < - 80f)
					{
						float x = Screen.width / 3;
						float y = Screen.height / 3;

						if(touchPos.x > x && touchPos.x < x * 2 && touchPos.y < y * 2)
						{
							drawCardID = Random.Range(0, hideCardName.Length);
							show = true;
							startTime = Time.time;
							GetComponent<ScrollRect>().enabled = false;
						}
					}
					else
					{
						if(id != 0)
						{
							id--;
						}
						
						if(GetComponent<ScrollRect>().horizontalNormalizedPosition <	0.25f * id &&
						   id != 0)
						{
							id--;
						}
						
						GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.25f * id;
					}
				}
				else
				{
					// A near-vertical swipe needs only 10 pixels down to draw. Otherwise the view
					// snaps back to the current id.
					if(Input.mousePosition.y - touchPos.y < - 10f)
					{
						float x = Screen.width / 3;
						float y = Screen.height / 3;
						
						if(touchPos.x > x && touchPos.x < x * 2 && touchPos.y < y * 2)
						{
							drawCardID = Random.Range(0, hideCardName.Length);
							show = true;
							startTime = Time.time;
							GetComponent<ScrollRect>().enabled = false;
						}
					}
					else
					{
						GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.25f * id;
					}
				}
			}
		}
	}

	/// <summary>
	/// After 0.2 s, snaps to the floor of position/0.25. Positions strictly between 0.125 and 0.25
	/// go to index 1 instead. Only the snapped card keeps its Button enabled.
	/// </summary>
	IEnumerator ResetPos()
	{
		yield return new WaitForSeconds(0.2f);

		if(GetComponent<ScrollRect>().horizontalNormalizedPosition / 0.25f < 1 &&
		   GetComponent<ScrollRect>().horizontalNormalizedPosition / 0.25f > 0.5f)
		{
			GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.25f;
			id = 1;
		}
		else
		{
			id = Mathf.FloorToInt(GetComponent<ScrollRect>().horizontalNormalizedPosition / 0.25f);
			GetComponent<ScrollRect>().horizontalNormalizedPosition = id * 0.25f;
		}

		for(int i = 0; i < card.Length; i++)
		{
			if(i == id)
			{
				card[i].GetComponent<Button>().enabled = true;
			}
			else
			{
				card[i].GetComponent<Button>().enabled = false;
			}
		}
	}
}
