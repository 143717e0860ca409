/*
 * Publishes the most recently awakened instance through the static field ca.
 */
using UnityEngine;

public class CamScript : MonoBehaviour {

	public static CamScript ca;

	void Awake()
	{
		ca = this;
	}
}
