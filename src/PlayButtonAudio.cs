/*
 * Plays the AudioSource on the first object found with the Audio_Button tag.
 */
using UnityEngine;

public class PlayButtonAudio : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}

	public void Play()
	{
		GameObject.FindWithTag("Audio_Button").GetComponent<AudioSource>().Play();
	}
}
