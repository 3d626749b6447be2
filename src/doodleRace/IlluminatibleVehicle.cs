/*
 * Declares a script component with no fields or methods, so attaching it changes nothing.
 */
using UnityEngine;

namespace doodleRace
{
	public class IlluminatibleVehicle : MonoBehaviour
	{
	}
}
