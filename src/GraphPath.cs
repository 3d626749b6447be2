using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The track's waypoint graph: its Waypoint children, in hierarchy order, form one lap.
/// </summary>
public class GraphPath : MonoBehaviour {

    /// <summary>
    /// The lap's waypoints. reverse drives the lap the other way round from the same start
    /// waypoint; includeInactive also takes waypoints whose objects are inactive.
    /// </summary>
    public List<Waypoint> GetLapPath(bool reverse, bool includeInactive) {
        List<Waypoint> lap = new List<Waypoint>(GetComponentsInChildren<Waypoint>(includeInactive));

        if(reverse && lap.Count > 1) {
            lap.Reverse();
            // The start waypoint, now last, is moved back to the front.
            Waypoint start = lap[lap.Count - 1];
            lap.RemoveAt(lap.Count - 1);
            lap.Insert(0, start);
        }

        return lap;
    }

}
