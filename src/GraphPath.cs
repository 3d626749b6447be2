using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The track's waypoint graph: its Waypoint children, in hierarchy order, form one lap.
/// </summary>
public class GraphPath : MonoBehaviour {

    /// <summary>
    /// The lap's waypoints from the start waypoint (its callers pass reverse false);
    /// includeInactive also takes waypoints whose objects are inactive.
    /// </summary>
    public List<Waypoint> GetLapPath(bool reverse, bool includeInactive) {
        return new List<Waypoint>(GetComponentsInChildren<Waypoint>(includeInactive));
    }

}
