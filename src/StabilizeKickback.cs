using UnityEngine;

/// <summary>
/// Publishes its own object as rootGObject for GameController and RigidController.
/// </summary>
public class StabilizeKickback : MonoBehaviour {

	public static GameObject rootGObject;

	void Awake ()
	{
		rootGObject = gameObject;
	}
}
