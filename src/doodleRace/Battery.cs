/*
 * Declares an empty script component that adds no behaviour when attached.
 */
using UnityEngine;

namespace doodleRace
{
	public class Battery : MonoBehaviour
	{
	}
}
