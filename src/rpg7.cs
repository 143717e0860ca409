/*
 * Declares an empty component type with no members.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class rpg7 : MonoBehaviour {

}
