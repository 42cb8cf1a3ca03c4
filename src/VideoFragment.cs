/*
 * Holds a list of Texture2D frames and an end flag, with no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoFragment : MonoBehaviour {
	public bool isEnd = false;

	public List<Texture2D> videoImages = new List<Texture2D>();

	void Start(){
	}

	void Update () {
		
	}
}
