using UnityEngine;

/// <summary>
/// Sits on a HideAllInCar trigger; car is the car whose enemies PlayerCar hides through it.
/// </summary>
public class HideInCar : MonoBehaviour {

	public GameObject car;
}
