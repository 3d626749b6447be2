/*
 * Declares an empty script component that holds no state and reacts to no messages.
 */
using UnityEngine;

namespace doodleRace
{
	public class NotificationToast : MonoBehaviour
	{
	}
}
