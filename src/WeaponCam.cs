using UnityEngine;

/// <summary>
/// Marker component; RigidController finds the weapon camera under the player by this type.
/// </summary>
public class WeaponCam : MonoBehaviour {
}
