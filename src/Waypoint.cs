using UnityEngine;

/// <summary>
/// A waypoint marker of the track; the GraphPath's Waypoint children, in order, form the lap.
/// </summary>
public class Waypoint : MonoBehaviour {
}
