using UnityEngine;

/// <summary>
/// Anything on the track that the AI swerves around (harmful) or steers into (isPositive pickups);
/// cars are obstacles too.
/// </summary>
public class Obstacle : MonoBehaviour {

    /// <summary>
    /// False for obstacles the AI skips, e.g. a pickup already taken.
    /// </summary>
    public bool active = true;

    public bool isPositive;

    [SerializeField]
    private float _radius = 1f;

    public float GetRadius {
        get {
            return _radius;
        }
    }

    public Vector3 GetPosition {
        get {
            return transform.position;
        }
    }

}
