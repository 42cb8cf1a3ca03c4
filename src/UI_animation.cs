/*
 * Cycles the fragmentName sprites on UI_Obj at speed frames per second. When needBar is set, it
 * also fills bar with count/totalCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_animation : MonoBehaviour 
{
	public GameObject UI_Obj;
	public Sprite[] fragmentName;
	public float speed;
	float timer;

	public bool needBar;
	public float count;
	public float totalCount;
	public Image bar;
	public GameObject barObj;

	void Start()
	{
		if(needBar)
		{
			barObj.SetActive(true);
		}
	}

	void Update()
	{
		timer += speed * Time.deltaTime;

		if(timer < fragmentName.Length)
		{
			// timer is below Length here, so the floored index stays in range. After the last
			// frame, it restarts at frame 0.
			UI_Obj.GetComponent<Image>().sprite = fragmentName[Mathf.FloorToInt(timer)];
		}
		else
		{
			timer = 0;
		}

		if(needBar)
		{
			bar.fillAmount = count / totalCount;
		}
	}
}
