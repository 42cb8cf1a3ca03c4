/*
 * Runs energy collection for one map target. DisableCard reveals the map scene and, for the first
 * tracked card whose energy is not yet collected, starts a transfer: it sets ARMain's shared
 * transferring flag and map name and plays that card's ShowCard animation. Update watches the
 * transfer only for the map whose name matches. When the animation finishes, it counts the energy,
 * updates the bar and calls DisableCard again, and at six energies it plays the group animation.
 * Reset clears the collected flags and the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapInfo : MonoBehaviour
{
	public GameObject[] cardObj;
	public GameObject[] assignCard;
	public bool[] getEnergy;
	public int totalEnergy;
	public GameObject scene;
	public float transferringSec;

	private int transferringId;
	private GameObject transferringObj;

	public ShowGruop showGroupCS;
	public bool isShowGroup;
	public GameObject group;
	public GameObject UI_energyBar;
	public Image UI_energy;

	void Start()
	{
	
	}

	void Update()
	{
		if(ARMain.transferMapName == this.name){
			if(ARMain.transferring){
				if(transferringObj != null){
					// Losing tracking on either the card or the map cancels the transfer and stops
					// the animation early.
					if(!assignCard[transferringId].GetComponent<Vuforia.DefaultTrackableEventHandler>().isTracked || !this.GetComponent<Vuforia.DefaultTrackableEventHandler>().isTracked){
						ARMain.transferring = false;
						cardObj[transferringId].transform.FindChild("singleShow").GetComponent<ShowCard>().DisShow();
					}
				}else{
					ARMain.transferring = false;
					totalEnergy++;
					getEnergy[transferringId] = true;
					// Each energy fills 0.17 of the bar, so six energies give 1.02, which
					// fillAmount clamps to 1.
					UI_energy.fillAmount = 0.17f * totalEnergy;
					ARMain.transferMapName = string.Empty;
					this.DisableCard();

					if(totalEnergy == 6){
						showGroupCS.Show();
					}
				}
			}else{
				return;
			}
		}else{
			return;
		}
	}

	public void DisableCard()
	{
		Renderer[] comps = scene.GetComponentsInChildren<Renderer>(true);
		
		foreach(Renderer r in comps){
			r.enabled = true;
		}

		this.transform.FindChild("map").GetComponent<Collider>().enabled = true;

		// The whole body is guarded by the shared transferring flag, so at most one transfer
		// starts per call, and later entries are skipped once it starts.
		for(int i=0; i<getEnergy.Length; i++){
			if(!ARMain.transferring){
				if(!getEnergy[i]){
					if(assignCard[i].GetComponent<Vuforia.DefaultTrackableEventHandler>().isTracked){
						ARMain.transferring = true;

						transferringId = i;
						transferringSec = 0;
						ARMain.transferMapName = this.name;

						assignCard[i].GetComponent<CardInfo>().EnableObj();
						cardObj[i].transform.FindChild("singleShow").GetComponent<ShowCard>().Show();
						// Keeps the same object ShowCard plays from, so Update can tell when it
						// has been destroyed.
						transferringObj = cardObj[i].transform.FindChild("singleShow").GetComponent<ShowCard>().animationAssets;
						assignCard[transferringId].GetComponent<CardInfo>().DisableObj();
					}
				}else{
					assignCard[i].GetComponent<CardInfo>().DisableObj();
					if(!isShowGroup){
						// A collected card shows the card object chosen by its energyId, or the
						// group object once the group animation has run.
						int id = assignCard[i].GetComponent<CardInfo>().energyId;
						cardObj[id].GetComponent<Renderer>().enabled = true;
					}else{
						group.GetComponent<Renderer>().enabled = true;
					}
				}
			}
		}
	}

	public void EnableCard()
	{
		for(int i=0; i<assignCard.Length; i++){
			if(assignCard[i].GetComponent<Vuforia.DefaultTrackableEventHandler>().isTracked){
				assignCard[i].GetComponent<CardInfo>().EnableObj();
			}
		}
	}

	public void HideCardObj()
	{
		for(int i=0; i<cardObj.Length; i++){
			cardObj[i].GetComponent<Renderer>().enabled = false;
		}
	}

	public void Reset()
	{
		for(int i=0; i<getEnergy.Length; i++){
			getEnergy[i] = false;
		}

		totalEnergy = 0;
		UI_energy.fillAmount = 0;
		isShowGroup = false;
	}
}
