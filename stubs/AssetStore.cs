// Stand-ins for two asset-store packages, with only the members the game uses.
using UnityEngine;

namespace EVP
{
	/// <summary>The vehicle physics package's manager of the player's vehicle.</summary>
	public class VehicleManager : MonoBehaviour
	{
		public GameObject defaultVehicle;
	}
}

namespace SWS
{
	/// <summary>The waypoint package's mover: enabled, it walks a passenger along its path. It does not move here; the host's trigger lines stand for the arrival.</summary>
	public class splineMove : MonoBehaviour
	{
	}
}
