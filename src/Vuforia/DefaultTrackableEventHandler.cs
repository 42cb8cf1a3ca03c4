/*
 * Marks whether this marker is tracked and shows or hides what stands on it: a card through
 * CardInfo, a map through MapInfo, anything else by its child renderers and colliders. ca is the
 * card series, an index into AuthorityTimer.authorityCa.
 */
using UnityEngine;

namespace Vuforia
{
	public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		public bool isTracked;
		public int ca;

		void Start()
		{
			TrackableBehaviour trackable = GetComponent<TrackableBehaviour>();
			if (trackable != null)
			{
				trackable.RegisterTrackableEventHandler(this);
			}
		}

		public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
		{
			bool found = newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
			if (found && !isTracked)
			{
				OnTrackingFound();
			}
			else if (!found && isTracked)
			{
				OnTrackingLost();
			}
		}

		private void OnTrackingFound()
		{
			isTracked = true;
			ARMain.trackCount++;

			if (GetComponent<CardInfo>() != null)
			{
				GetComponent<CardInfo>().CheckMap();
			}
			else if (GetComponent<MapInfo>() != null)
			{
				GetComponent<MapInfo>().DisableCard();
			}
			else
			{
				SetShown(true);
			}
		}

		private void OnTrackingLost()
		{
			isTracked = false;
			ARMain.trackCount--;

			if (GetComponent<CardInfo>() != null)
			{
				GetComponent<CardInfo>().DisableObj();
			}
			else if (GetComponent<MapInfo>() != null)
			{
				SetShown(false);
				GetComponent<MapInfo>().EnableCard();
			}
			else
			{
				SetShown(false);
			}
		}

		private void SetShown(bool shown)
		{
			foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
			{
				r.enabled = shown;
			}
			foreach (Collider c in GetComponentsInChildren<Collider>(true))
			{
				c.enabled = shown;
			}
		}
	}
}
