using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Garage weight indicator of the car on the platform.
/// </summary>
public class WeightPanel : MonoBehaviour
{
    public Text weightText;

    public void SetWeight(float weight)
    {
        weightText.text = weight.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
