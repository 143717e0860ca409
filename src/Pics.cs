/*
 * Marks a clickable picture with its 1-based level number.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;

public class Pics : MonoBehaviour {

	public int level;
}
