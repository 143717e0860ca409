using UnityEngine;

/// <summary>
/// While enabled, turns its object with the look input: "Mouse X" turns it around y, "Mouse Y"
/// tilts it around x. RigidController.ToggleMouseLook switches it on and off.
/// </summary>
public class MouseLook : MonoBehaviour {

	public float sensitivityX = 5;
	public float sensitivityY = 5;

	void Update ()
	{
		Vector3 angles = transform.localEulerAngles;
		// The tilt is kept within 80 degrees up or down so the view never flips over.
		angles.x = Mathf.Clamp (Mathf.DeltaAngle (0, angles.x) - Input.GetAxis ("Mouse Y") * sensitivityY, -80, 80);
		angles.y += Input.GetAxis ("Mouse X") * sensitivityX;
		transform.localEulerAngles = angles;
	}
}
