using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the player's weapons: the pistol at 0 and the rocket launcher at 1. The weapon in hand is
/// the active one; UIButton's Reload and Switch buttons come here.
/// </summary>
public class WeaponManager : MonoBehaviour
{
	public List<GameObject> weaponsInUse;
	public int sWidth, sHeight;
	public int current;
	public float switchTime = 0.5f;

	public GameController gc;

	void Start ()
	{
		gc = GameController.gc;
	}

	public void CallReload ()
	{
		// During a switch no weapon is in hand.
		if (gc.isSwitchingWeapon)
			return;
		weaponsInUse [current].GetComponent<WeaponScriptNEW> ().Reload ();
	}

	/// <summary>
	/// Refused during a reload, since putting the pistol away would stop its reload coroutine and
	/// leave gc.isReloading set.
	/// </summary>
	public void SwitchWeapon ()
	{
		if (gc.isSwitchingWeapon || gc.isReloading)
			return;
		StartCoroutine (CoSwitchWeapon ());
	}

	IEnumerator CoSwitchWeapon ()
	{
		gc.isSwitchingWeapon = true;
		weaponsInUse [current].SetActive (false);
		yield return new WaitForSeconds (switchTime);
		current = 1 - current;
		weaponsInUse [current].SetActive (true);
		gc.isSwitchingWeapon = false;
	}

	public void AddProjectile (int amount)
	{
		weaponsInUse [1].GetComponent<WeaponScriptNEW> ().projectiles += amount;
	}
}
