/*
 * Deactivates its object a set number of seconds after Activate, leaving it ready for reuse.
 */
using UnityEngine;
using System.Collections;

public class DestroyAfter : MonoBehaviour {

    public float destroyAfter = 15;

	public void Activate()
	{
		StartCoroutine (PoolTime ());
	}

	public IEnumerator PoolTime()
	{
		yield return new WaitForSeconds(destroyAfter);
		gameObject.SetActive (false);
	}
}
