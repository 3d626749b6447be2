using UnityEngine;

/// <summary>
/// The race camera; its angles (Euler, y = yaw) map the steering wheel into world space.
/// </summary>
public class CameraControl : MonoBehaviour {

    public static CameraControl instance;

    public Vector3 angles;

    private void Awake() {
        instance = this;
    }

}
