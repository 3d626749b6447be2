/*
 * Draws a looped waypoint path in the scene view. Each descendant transform gets a filled sphere
 * coloured along a start-to-end gradient and an arrow from the previous waypoint. The first
 * waypoint's arrow comes from the last one, which closes the loop. The points are optionally
 * renamed in order.
 */
using UnityEngine;

public class DrawWaypoints : MonoBehaviour
{
    private Transform[] points;
    private Color _lerpColor;

    public Color startColor = Color.blue;
    public Color endColor = Color.red;
    public bool nameCorrection = true;

    void OnDrawGizmos()
    {
        // GetComponentsInChildren includes this object's own transform at index 0, so the loop
        // starts at 1 and only descendants count as waypoints.
        points = GetComponentsInChildren<Transform>();

        for (int i = 1; i < points.Length; i++)
        {
            // Runs on every gizmo repaint, renaming the points Waypoint_1 to Waypoint_N in
            // hierarchy order.
            if (nameCorrection) points[i].gameObject.name = "Waypoint_" + i;

            _lerpColor = Color.Lerp(startColor, endColor, (float)i / points.Length);
            Gizmos.color = _lerpColor;
            Gizmos.DrawSphere(points[i].transform.position, 1f);

            if (i == 1)
            {
                // For the first waypoint the arrow starts at the last one, joining the path into a
                // loop.
                branoren.GizmosLite.drawLineArrowYZ(points[points.Length - 1].transform.position, points[i].transform.position, 3.5f, 30f);
            }
            else
            {
                branoren.GizmosLite.drawLineArrowYZ(points[i - 1].transform.position, points[i].transform.position, 3.5f, 30f);
            }
        }
    }
}
