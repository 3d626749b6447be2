/*
 * Draws a wire sphere of radius 1 at each direct child's position in the scene view, colouring the
 * spheres along a gradient in child order.
 */
using UnityEngine;

public class DrawSpawnPoints : MonoBehaviour
{
    private Color _lerpColor;

    public Color startColor = Color.blue;
    public Color endColor = Color.red;

    void OnDrawGizmos()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // The gradient position is i / childCount, so with 4 children it runs 0, 0.25, 0.5,
            // 0.75 and the last sphere stops short of endColor.
            _lerpColor = Color.Lerp(startColor, endColor, (float)i / transform.childCount);
            Gizmos.color = _lerpColor;
            Gizmos.DrawWireSphere(transform.GetChild(i).transform.position, 1f);
        }
    }
}
