using UnityEngine;

namespace branoren
{
	/// <summary>
	/// Gizmo drawing helpers.
	/// </summary>
	public static class GizmosLite
	{
		/// <summary>
		/// A line from→to with an arrow head at to: two lines of arrowHeadLength, turned by
		/// ±arrowHeadAngle degrees about the up axis from the reversed direction.
		/// </summary>
		public static void drawLineArrowYZ(Vector3 from, Vector3 to, float arrowHeadLength, float arrowHeadAngle)
		{
			Gizmos.DrawLine(from, to);

			Vector3 direction = to - from;
			if(direction.sqrMagnitude == 0f)
			{
				return;
			}

			Vector3 back = -direction.normalized;
			Vector3 right = Quaternion.AngleAxis(arrowHeadAngle, Vector3.up) * back;
			Vector3 left = Quaternion.AngleAxis(-arrowHeadAngle, Vector3.up) * back;

			Gizmos.DrawLine(to, to + right * arrowHeadLength);
			Gizmos.DrawLine(to, to + left * arrowHeadLength);
		}
	}
}
