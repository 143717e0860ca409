using UnityEngine;
using System.Collections;

/// <summary>
/// The player's health. Enemies and meteors call PlayerDamage; the hearts show the hit points in
/// steps of ten, and the game is over at zero.
/// </summary>
public class PlayerDamageNew : MonoBehaviour
{
	public float hitPoints = 50;
	public float maxHitPoints = 50;
	public int heart;
	public AudioClip enemyGunSound;

	public GameController gc;
	public UIButton ub;

	void Start ()
	{
		gc = GameController.gc;
		ub = UIButton.uib;
		SetH ();
	}

	public void PlayerDamage (int damage)
	{
		// A dead player takes no more hits, so GameOver starts only once.
		if (gc.playerIsDead)
			return;

		AudioSource.PlayClipAtPoint (enemyGunSound, transform.position);
		hitPoints -= damage;
		gc.iHurted++;
		SetH ();
		if (hitPoints <= 0) {
			gc.playerIsDead = true;
			gc.StartCoroutine ("GameOver");
		}
	}

	/// <summary>
	/// One heart per ten hit points, rounded up: 50 gives 5, 41 gives 5, 40 gives 4. At most five
	/// icons are shown; the text gives the count.
	/// </summary>
	public void SetH ()
	{
		heart = Mathf.CeilToInt (hitPoints / 10);
		if (heart < 0)
			heart = 0;
		ub.UpdateH (Mathf.Min (heart, 5), heart);
	}

	/// <summary>
	/// GameController.SetScreenSize calls this from its Start, which may come before this Start,
	/// so the UI is fetched here.
	/// </summary>
	public void SetUI ()
	{
		ub = UIButton.uib;
		ub.dr.sizeDelta = new Vector2 (Screen.width, Screen.height);
	}
}
