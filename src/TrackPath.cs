using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A closed lap over its waypoints: indices wrap, and the last waypoint leads back to the first.
/// </summary>
public class TrackPath {

    public List<Waypoint> waypoints = new List<Waypoint>();

    /// <summary>
    /// Replaces the path's waypoints with a copy of the list (null gives an empty path).
    /// </summary>
    public void SetWaypoints(List<Waypoint> waypointsList) {
        if(waypointsList == null) {
            waypoints = new List<Waypoint>();
        } else {
            waypoints = new List<Waypoint>(waypointsList);
        }
    }

    public Vector3 WaypointPosition(int index) {
        return waypoints[index].transform.position;
    }

    /// <summary>
    /// Index of the previous waypoint; 0 wraps to the last.
    /// </summary>
    public int PreWaypoint(int index) {
        return Wrap(index - 1);
    }

    /// <summary>
    /// Index of the next waypoint; the last wraps to 0.
    /// </summary>
    public int NextWaypoint(int index) {
        return Wrap(index + 1);
    }

    /// <summary>
    /// Length of the closed loop, the segment from the last waypoint back to the first included.
    /// </summary>
    public float GetLenghtPath() {
        return SumSegments(0, waypoints.Count);
    }

    /// <summary>
    /// Path distance from waypoint index to the end of the lap (back at waypoint 0); index 0 gives
    /// the whole lap.
    /// </summary>
    public float DistanceToEnd(int index) {
        return SumSegments(Wrap(index), waypoints.Count);
    }

    /// <summary>
    /// Path distance from waypoint 0 to waypoint index.
    /// </summary>
    public float DistanceToStart(int index) {
        return SumSegments(0, Wrap(index));
    }

    /// <summary>
    /// Sum of the segments that start at waypoints from..to-1; segment i runs from waypoint i to
    /// the next one.
    /// </summary>
    private float SumSegments(int from, int to) {
        if(waypoints.Count < 2) {
            return 0f;
        }

        float length = 0f;
        for(int i = from; i < to; i++) {
            length += Vector3.Distance(WaypointPosition(i), WaypointPosition(NextWaypoint(i)));
        }

        return length;
    }

    private int Wrap(int index) {
        int count = waypoints.Count;
        if(count == 0) {
            return 0;
        }

        return ((index % count) + count) % count;
    }

}
