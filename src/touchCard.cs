/*
 * Registers an onDown handler with EventListener in Awake, and the handler logs the pressed
 * object's name.
 */
using UnityEngine;

public class touchCard : MonoBehaviour 
{
	void Awake()
	{
		EventListener.Get(gameObject).onDown  = OnDown;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void OnDown(GameObject button)
	{
		Debug.Log(button.name + " down");
	}
}
