/*
 * Holds an animation's frame list and an isEnd flag that UI_showDrawCard reads to choose its next
 * clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteFragment : MonoBehaviour 
{
	public bool isEnd;
	public List <Sprite> sprites = new List <Sprite> ();

	void Start()
	{

	}

	void Update()
	{

	}
}
