/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class PlayerLook : MonoBehaviour {
}
