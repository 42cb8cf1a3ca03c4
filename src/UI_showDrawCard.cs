/*
 * Runs one round of a card draw. Start posts the account, the scene and the drawn card names, then
 * stores the reply in the PlayerPrefs key login. NextAnimation turns off the Animator and plays
 * effect clips from asset bundles. The request and the animation can finish in either order, and
 * ShowHideCard starts only after both. Round two builds the next draw screen from the remaining
 * card names; round three restores the VR menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic; //有使用到 List

public class UI_showDrawCard : MonoBehaviour 
{
	public Sprite[] sprites;
	public Image lightObj;
	public GameObject cardObj;

	bool show;
	float timer;
	GameObject spriteObj;

	/// <summary>
	/// Set once the reply is stored. DBLag records that the animation ended first, so that Update
	/// can start ShowHideCard when the reply arrives.
	/// </summary>
	bool DBFinish;
	bool DBLag;

	int round;

	GameObject tempObj;

	IEnumerator Start()
	{
		WWWForm form = new WWWForm();
		form.AddField("account", PlayerPrefs.GetString("account"));
		form.AddField("scene", VRMain.drawCardScene);

		// drawCardRound advances before the request, so ShowHideCard sees 2 after a first draw and
		// 3 after a second. The first round sends -1 in place of a first card.
		if(VRMain.drawCardRound == 1)
		{
			VRMain.drawCardRound = 2;
			form.AddField("hideCard", "-1" + "&" + VRMain.drawCard1);
		}
		else
		{
			VRMain.drawCardRound = 3;
			form.AddField("hideCard", VRMain.drawCard1 + "&" + VRMain.drawCard2);
		}

		WWW w = new WWW("http://www.cardserver.example/app/drawCard.php", form);
		yield return ( w );
		
		// DBFinish stays false on error, so ShowHideCard is not started from this request.
		if (w.error != null)
		{
			Instantiate(Resources.Load("UIObj/Tip_networkError"));
			yield break;	
		}
		else
		{
			DBFinish = true;
			PlayerPrefs.SetString("login", w.text);
			Debug.Log("DB draw card finish");
		}
	}

	void Update()
	{
		if(show)
		{
			timer += 10 * Time.deltaTime;
			
			// Frames advance at 10 per second. timer below Count keeps the floored index in range.
			if(timer < spriteObj.GetComponent<SpriteFragment>().sprites.Count)
			{
				lightObj.sprite = spriteObj.GetComponent<SpriteFragment>().sprites[Mathf.FloorToInt(timer)];

				// During the second clip, after three frames (0.3 s) the previous draw screen is
				// destroyed and cardObj is shown. This happens only once, because cardObj is
				// active from then on.
				if(round == 2 && timer > 3 && !cardObj.activeSelf)
				{
					Destroy(VRMain.drawCardObj);
					Resources.UnloadUnusedAssets();
					cardObj.SetActive(true);
				}
			}
			else
			{
				// A clip with isEnd false is followed by drawCardEffect2. tempObj keeps that first
				// clip so that both are destroyed when a clip with isEnd true ends.
				if(!spriteObj.GetComponent<SpriteFragment>().isEnd)
				{
					tempObj = spriteObj;
					spriteObj = Instantiate(DownloadManager.Instance.GetWWW("drawCardEffect2.assetBundle").assetBundle.LoadAsset("drawCardEffect2")) as GameObject;
					timer = 0;
					round = 2;
				}
				else
				{
					Destroy(spriteObj);
					Destroy(tempObj);
					Resources.UnloadUnusedAssets();

					show = false;

					if(DBFinish)
					{
						StartCoroutine(ShowHideCard());
					}
					else
					{
						DBLag = true;
					}
				}
			}
		}

		if(DBLag)
		{
			Debug.Log("DB lag");

			if(DBFinish)
			{
				DBLag = false;
				StartCoroutine(ShowHideCard());
			}
		}
	}

	IEnumerator WaitSec()
	{
		yield return new WaitForSeconds(1);
		timer = 0;
		round = 2;
	}

	public void NextAnimation()
	{
		GetComponent<Animator>().enabled = false;

		lightObj.enabled = true;
		show = true;
		spriteObj = Instantiate(DownloadManager.Instance.GetWWW("drawCardEffect1.assetBundle").assetBundle.LoadAsset("drawCardEffect1")) as GameObject;
		lightObj.gameObject.SetActive(true);
	}

	IEnumerator ShowHideCard()
	{
		yield return new WaitForSeconds(2);

		GameObject.FindWithTag("VRMain").GetComponent<VRMain>().ShowChangePageEffect();

		if(VRMain.drawCardRound == 2)
		{
			List <string> hideCard = new List <string> ();

			// Candidates start as names 1 to 12, and every name found in the reply is removed.
			for(int i = 1; i <= 12; i++)
			{
				hideCard.Add(i.ToString());
			}

			// Records split on * are each split on &. Records one character long, or equal to -2,
			// are skipped, and a first part of -1 removes nothing. For example, record 3&7 removes
			// 3 and 7, leaving ten names.
			string[] hideCardAccount = PlayerPrefs.GetString("login").Split('*');

			for(int i = 0; i < hideCardAccount.Length; i++)
			{
				if(hideCardAccount[i].Length > 1 && hideCardAccount[i] != "-2")
				{
					string[] hideNum = hideCardAccount[i].Split('&');

					if(hideNum[0] != "-1")
					{
						hideCard.Remove(hideNum[0]);
					}

					hideCard.Remove(hideNum[1]);
				}
			}

			VRMain.drawCardObj = Instantiate(Resources.Load("UIObj/UI_drawCard")) as GameObject;
			// The remaining names become the new carousel's hideCardName, so ScrollViewMove only
			// draws from them.
			VRMain.drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName = new string[hideCard.Count];

			for(int i = 0; i < hideCard.Count; i++)
			{
				VRMain.drawCardObj.transform.FindChild("scrollView").GetComponent<ScrollViewMove>().hideCardName[i] = hideCard[i];
			}
		}
		else
		{
			// Round three re-enables the back button and the menu, rechecks locks and shows effect
			// 0. It then clears effects 1 to 6 and turns on one by scene name; UI_VRMap4 maps to
			// index 5, and UI_VRMap5 to index 4.
			GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_backButton.SetActive(true);
			GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.SetActive(true);
			GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().CheckLock();
			GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[0].SetActive(true);

			Debug.Log(VRMain.drawCardScene);

			for(int i = 1; i <= 6; i++)
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[i].SetActive(false);
			}
			
			if(VRMain.drawCardScene == "UI_VRMap1")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[1].SetActive(true);
			}
			else if(VRMain.drawCardScene == "UI_VRMap2")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[2].SetActive(true);
			}
			else if(VRMain.drawCardScene == "UI_VRMap3")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[3].SetActive(true);
			}
			else if(VRMain.drawCardScene == "UI_VRMap4")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[5].SetActive(true);
			}
			else if(VRMain.drawCardScene == "UI_VRMap5")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[4].SetActive(true);
			}
			else if(VRMain.drawCardScene == "UI_VRMap6")
			{
				GameObject.FindWithTag("VRMain").GetComponent<VRMain>().UI_menu.GetComponent<Menu>().UI_effect[6].SetActive(true);
			}

			VRMain.purchasing = false;
		}

		// Removes the parent object of this draw screen and frees the assets that are no longer
		// used.
		Destroy(this.transform.parent.gameObject);
		Resources.UnloadUnusedAssets();
	}
}
