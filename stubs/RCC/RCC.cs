// Stand-in for two classes of a car-controller package (RCC) that cannot be had here: only what Oil.cs uses.
using UnityEngine;

// Draws the skidmarks in the package; here nothing.
public class RCCSkidmarks : MonoBehaviour
{
}

// A wheel's skidmarks; oilMarks has them drawn as oil marks.
public class RCCWheelSkidmarks : MonoBehaviour
{
	public bool oilMarks;
}
