/*
 * When no camera renders this object any longer, it sets isinvisble and deactivates itself.
 */
using UnityEngine;

public class VisibleActive : MonoBehaviour
{
	public bool isinvisble;

		void OnBecameInvisible ()
	{
		isinvisble = true;
		gameObject.SetActive (false);
	}
}
