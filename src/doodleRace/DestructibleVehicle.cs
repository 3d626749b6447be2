using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Damage model of a car prefab; the garage shows its weight.
	/// </summary>
	public class DestructibleVehicle : MonoBehaviour
	{
		public float weight;
	}
}
