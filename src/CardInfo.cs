/*
 * Shows or hides a card by toggling every Renderer and Collider beneath it, including those on
 * inactive children. CheckMap picks the path: when the assigned map is tracked, the map's
 * DisableCard decides what appears; otherwise, or with no map assigned, the card is simply shown.
 */
using UnityEngine;

public class CardInfo : MonoBehaviour
{

	public int energyId;
	public GameObject assingMap;

	void Start()
	{
	
	}


	void Update()
	{
	
	}

	public void EnableObj()
	{
		Renderer[] r_comps = this.GetComponentsInChildren<Renderer>(true);
		Collider[] c_comps = this.GetComponentsInChildren<Collider>(true);

		foreach(Renderer r in r_comps){
			r.enabled = true;
		}

		foreach(Collider c in c_comps){
			c.enabled = true;	
		}
	}

	public void DisableObj()
	{
		Renderer[] r_comps = this.GetComponentsInChildren<Renderer>(true);
		Collider[] c_comps = this.GetComponentsInChildren<Collider>(true);
		
		foreach(Renderer r in r_comps){
			r.enabled = false;
		}
		
		foreach(Collider c in c_comps){
			c.enabled = false;	
		}
	}

	public void CheckMap()
	{
		if(assingMap != null){
			if(assingMap.GetComponent<Vuforia.DefaultTrackableEventHandler>().isTracked){
				assingMap.GetComponent<MapInfo>().DisableCard();
			}else{
				this.EnableObj();
			}
		}else{
			this.EnableObj();
		}
	}
}
