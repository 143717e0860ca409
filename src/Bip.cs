using UnityEngine;

/// <summary>
/// Marker component; CircleIndicator finds the boss's bone to follow by this type.
/// </summary>
public class Bip : MonoBehaviour {
}
