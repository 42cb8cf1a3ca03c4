/*
 * Concrete, empty subclass of Vuforia's CloudRecoAbstractBehaviour, which supplies all of its
 * behaviour.
 */
using UnityEngine;
using Vuforia;
using Boomlagoon.JSON;
						
								
namespace Vuforia
{
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
	{
	}
}
