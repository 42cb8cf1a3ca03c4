/*
 * Logs every pointer event that EventListener reports for this object, with the object's name and
 * the event kind.
 */
using UnityEngine;

public class TestEventListener : MonoBehaviour 
{
	void Awake()
	{
		// Hooked in Awake so that the handlers are in place before Start runs on any object.
		EventListener.Get(gameObject).onClick = OnClick;
		EventListener.Get(gameObject).onDown  = OnDown;
		EventListener.Get(gameObject).onEnter = OnEnter;
		EventListener.Get(gameObject).onExit  = OnExit;
		EventListener.Get(gameObject).onUp    = OnUp;
	}

	void OnClick(GameObject button)
	{
		Debug.Log(button.name + " click");
	}

	void OnDown(GameObject button)
	{
		Debug.Log(button.name + " down");
	}

	void OnEnter(GameObject button)
	{
		Debug.Log(button.name + " enter");
	}

	void OnExit(GameObject button)
	{
		Debug.Log(button.name + " exit");
	}

	void OnUp(GameObject button)
	{
		Debug.Log(button.name + " up");
	}
}
