/*
 * Popup for a second login. DoubleLogin calls MemberCS.SetDeviceCode and closes, and Cancel only
 * closes. Enter reloads Home: at once if Home is already loaded, otherwise after showing a loading
 * overlay for one second.
 */
using UnityEngine;
using System.Collections;

public class UI_doubleLogin : MonoBehaviour 
{
	GameObject UIObj;
	public Member MemberCS;

	void Start()
	{

	}

	void Update()
	{

	}

	public void Enter()
	{
		if(Application.loadedLevelName == "Home")
		{
			Application.LoadLevel("Home");
		}
		else
		{
			UIObj = Instantiate(Resources.Load("UIObj/UI_loading")) as GameObject;
			StartCoroutine(ToHome());
		}
	}

	IEnumerator ToHome()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel("Home");
	}

	public void DoubleLogin()
	{
		MemberCS.SetDeviceCode();
		Destroy(this.gameObject);
	}

	public void Cancel()
	{
		Destroy(this.gameObject);
	}
}
