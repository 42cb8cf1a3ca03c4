/*
 * Destroys its own game object when Enter is called.
 */
using UnityEngine;

public class notyet : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void Enter()
	{
		Destroy(gameObject);
	}

}
