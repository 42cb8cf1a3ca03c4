/*
 * An empty MonoBehaviour with only a public parameterless constructor.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {
	public NewBehaviourScript(){}
}
