using UnityEngine;

/// <summary>
/// Vector helpers for path following and the steering-wheel control.
/// </summary>
public static class VectorsUtils {

    /// <summary>
    /// Projects point onto the segment lineStart..lineEnd; points beyond an end give that end.
    /// </summary>
    public static Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd) {
        Vector3 line = lineEnd - lineStart;
        float length = line.magnitude;
        if(length < 1E-06f) {
            return lineStart;
        }

        Vector3 direction = line * (1f / length);
        float along = Mathf.Clamp(Vector3.Dot(direction, point - lineStart), 0f, length);
        return lineStart + direction * along;
    }

    /// <summary>
    /// The point distance units from from toward to (not clamped to the segment); from itself when
    /// the two points coincide.
    /// </summary>
    public static Vector3 MiddlePositionBeetwenTwoPoint(float distance, Vector3 from, Vector3 to) {
        return from + (to - from).normalized * distance;
    }

    /// <summary>
    /// The angle in 0..360 degrees through which to turns clockwise onto from around axis, looking
    /// down the axis from its tip (for Vector3.up from above: right from forward is 90), so the
    /// steering wheel, turned by minus this angle, leans the way the car or the finger does. Both
    /// vectors are first flattened onto the plane normal to axis.
    /// </summary>
    public static float Angle360(Vector3 from, Vector3 to, Vector3 axis) {
        Vector3 normal = axis.normalized;
        Vector3 flatFrom = from - normal * Vector3.Dot(from, normal);
        Vector3 flatTo = to - normal * Vector3.Dot(to, normal);

        float angle = Vector3.Angle(flatFrom, flatTo);
        if(Vector3.Dot(normal, Vector3.Cross(flatFrom, flatTo)) > 0f) {
            angle = 360f - angle;
        }

        return angle >= 360f ? 0f : angle;
    }

}
