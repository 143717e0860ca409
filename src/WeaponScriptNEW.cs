using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// One weapon in the player's hand. A touch fires it at the touched screen point: the crosshair
/// moves there and a ray from the player camera damages what it hits. The pistol (semi) spends
/// the bullets shown in the UI; the launcher spends projectiles and explodes where it hits.
/// </summary>
public class WeaponScriptNEW : MonoBehaviour
{
	public fireMode mode;
	public LayerMask lMask;
	public float damage;
	public int bulletsPerMag;
	public int projectiles;
	public RectTransform chr;
	public CircleIndicator cc;
	public int sWidth, sHeight, width, height;
	public GameObject firePoint;
	public Vector2 center;

	public GameController gc;
	public UIButton ub;

	void Awake ()
	{
		// Set here, not in Start: GameController.SetScreenSize reads the pistol's cc from
		// GameController.Start, which may come before this Start.
		cc = CircleIndicator.cc;
	}

	void Start ()
	{
		SetStart ();
	}

	/// <summary>
	/// GameController.Start calls this on the launcher, which starts put away; the pistol calls
	/// it from its own Start and owns the bullet icons.
	/// </summary>
	public void SetStart ()
	{
		gc = GameController.gc;
		ub = UIButton.uib;
		if (mode == fireMode.semi) {
			ub.bulletsCount = bulletsPerMag;
			ub.bulletsLeft = bulletsPerMag;
			ub.ConstructBullets ();
		}
	}

	/// <summary>
	/// The crosshair is anchored at the screen's centre, so a touch at the centre puts it at (0, 0).
	/// </summary>
	public void SetScreenSize ()
	{
		chr.sizeDelta = new Vector2 (width, height);
		center = new Vector2 (sWidth * 0.5f, sHeight * 0.5f);
	}

	void Update ()
	{
		if (Time.timeScale <= 0 || Input.touchCount == 0)
			return;
		Touch touch = Input.GetTouch (0);
		if (touch.phase != TouchPhase.Began)
			return;
		if (EventSystem.current.IsPointerOverGameObject (touch.fingerId))
			return;
		if (gc.isReloading || gc.isSwitchingWeapon)
			return;
		Fire (touch.position);
	}

	void Fire (Vector2 pos)
	{
		if (mode == fireMode.semi) {
			if (ub.bulletsLeft <= 0) {
				ub.outOfAmmo.SetActive (true);
				return;
			}
			ub.bulletsLeft--;
			// The icon at the new bulletsLeft index animates out.
			ub.UpdateFill ();
		} else if (mode == fireMode.launcher) {
			if (projectiles <= 0)
				return;
			projectiles--;
		}

		chr.anchoredPosition = pos - center;
		gc.InsMuzzle (firePoint.transform);
		gc.iShots++;

		Ray ray = PlayerCam.wCamera.ScreenPointToRay (pos);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 1000, lMask.value)) {
			if (mode == fireMode.launcher)
				gc.Explode (hit.point);
			Hit (hit.collider.gameObject);
		}
	}

	void Hit (GameObject go)
	{
		enemyController enemy = go.GetComponentInParent<enemyController> ();
		// A head hit kills whatever hit points are left.
		if (go.GetComponent<eHead> () != null) {
			enemy.isHeadshot = true;
			gc.iHShots++;
			gc.iHits++;
			ub.DisplayHeadShotText ();
			enemy.ApplyDamage (enemy.hitPoints);
		} else if (enemy != null) {
			gc.iHits++;
			enemy.ApplyDamage (damage);
		} else if (go.GetComponentInParent<RBoss> () != null) {
			gc.iHits++;
			go.GetComponentInParent<RBoss> ().ApplyDamage (damage);
		} else if (go.GetComponentInParent<FireballController> () != null) {
			go.GetComponentInParent<FireballController> ().ApplyDamage (damage);
		} else if (go.GetComponentInParent<hosController> () != null) {
			go.GetComponentInParent<hosController> ().ApplyDamage (damage);
		} else if (go.GetComponentInParent<ItemSpawnChild> () != null) {
			go.GetComponentInParent<ItemSpawnChild> ().ApplyDamage (damage);
		}
	}

	/// <summary>
	/// Pistol only. The bullets come back after gc.reloadTime seconds.
	/// </summary>
	public void Reload ()
	{
		if (mode != fireMode.semi || gc.isReloading)
			return;
		StartCoroutine (CoReload ());
	}

	IEnumerator CoReload ()
	{
		gc.isReloading = true;
		gc.startReloadTime = Time.time;
		yield return new WaitForSeconds (gc.reloadTime);
		ub.bulletsLeft = ub.bulletsCount;
		ub.ReloadBullets ();
		ub.outOfAmmo.SetActive (false);
		gc.isReloading = false;
	}
}
