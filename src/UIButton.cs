/*
 * Drives the in-game HUD and menus and registers itself as UIButton.uib. Awake hides the panels
 * and records the reload button's width per bullet. Start looks up GameController.gc and the
 * player's WeaponManager. Most public methods are button handlers that forward to those objects or
 * to RigidController.rc. The bullet row has an order: ConstructBullets builds the per-slot lists,
 * UpdateFill animates one slot out, and ReloadBullets resets every slot. Hearts, lives, the popups
 * and a mute toggle on AudioListener.volume are also handled here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UIButton : MonoBehaviour
{


		public Image bossHBar;

		public List<GameObject> listBul;
		public List<GameObject> listBulBG;
		public List<GameObject> listH;
		public List<GameObject> listTempImg;
/// <summary>
/// Parallel to listTempImg and listAGo: index i in each of these lists is bullet slot i.
/// </summary>
public List<Animator> listTempAnim = new List<Animator>();
		public List<GameObject> listAGo;

		public List<GameObject> starlist;

		public GameObject playerPrefab;
	public GameObject playerLvl2Prefab;
	public GameObject stuffPrefab;
	public GameObject settingsPrefab;
	public GameObject ch;
		public GameObject goRetryProceed;

		public static UIButton uib;
		public Image iCr;
		public Image dam;
		public RectTransform dr;

		public GameObject indicator;
		public GameObject circleAtt;
		public GameObject canv;


		public GameObject reloadButton;
		public GameObject switchButton;
		public GameObject menuButton;

		public GameObject scoreBoard;
		public GameObject menu;
		public GameObject subLevelMenu;
		public GameObject levelMainMenu;
		public List<GameObject> selLevel;

		public GameObject testP;

		public GameObject canvasBoss;

		public GameObject cancelbutton; 

		public GameObject bulBars;
		public GameObject reBars;
		public GameObject swBars;
		public GameObject hBars;

		public Slider healthBar;
		public GameObject txtHeadShot;

		public GameObject txthealth;
		public Animator txtHSAnim;
		public Animator txtHealthAnim;
		public Text txtScene;
		public Text phaseID;
		public Text txtMuted;

		public Text txtEnemyKills;
		public Text txtHosKills;
		public Text txtAccuracy;
		public Text txtHShotCount;

		public Text txtResult;
		public Text txtLife;

		public GameObject outOfAmmo;

		public GameObject player;
		public WeaponManager wm;
		public GameObject weaponManager;
		public GameObject weapon;
		public WeaponScriptNEW wn;
		public GameObject gameController;

		public GameController gc;

		public CircleIndicator cc;
		public GameObject hc;
		public GameObject hi;
		public GameObject loadingScreen;

		// Use this for initialization
		void Awake ()
	{
		txtResult.gameObject.SetActive(false);


		// mute labels the button while sound is on and unmute while it is off. Start shows mute
		// first.
		mute = "MUTE";
		unmute = "UNMUTE";


		// Destroy takes effect only at the end of the frame, so a duplicate instance still runs
		// the rest of Awake below.
		if (uib == null) {
			uib = this;
		}else if (uib != this)	{
			Destroy (gameObject);
		}

		scoreBoard.SetActive (false);
		menu.SetActive (false);
		subLevelMenu.SetActive (false);
		levelMainMenu.SetActive(false);
		txtHSAnim = txtHeadShot.GetComponent<Animator> ();
		txtHealthAnim = txthealth.GetComponent<Animator> ();
		txtHealthAnim.SetTrigger ("scale");

		txtHSAnim.SetTrigger ("scale");
		// One sixth of the reload button's starting width, read here before ConstructBullets
		// resizes the button. A width of 300 gives 50, and 8 bullets then make the button 400
		// wide.
		startSizeReLoadButton = reloadButton.GetComponent<RectTransform> ().sizeDelta.x / 6.0f;

	}



		public void Invincible ()
	{
		gc.Invincible ();
	}

	public void OpenSubLevelMenu ()
	{
		gc.OpenSubLevelMenu ();
	}


		public void RetryB ()
	{
	AdsManager.ShowInsterstitials ();
		gc.Retry ();
	}

		public void ProceedB ()
	{
	AdsManager.ShowInsterstitials ();
		gc.Proceed ();
	}

		void Start ()
	{
		txtMuted.text = mute;

		gameController = GameController.gc.gameObject;
		gc = gameController.GetComponent<GameController>();
		if ((gc.mission == 2) || (gc.mission == 3))
		{
			testP.SetActive (false);
		}
		cc = gc.GetComponent<CircleIndicator> ();

		// Needs RigidController.rc and a WeaponManager under the player; without them, the
		// .gameObject access throws.
		player = RigidController.rc.gameObject;
		weaponManager = player.GetComponentInChildren<WeaponManager> ().gameObject;
		wm = player.GetComponentInChildren<WeaponManager> ();
	}

		public void NextPhase ()
	{
		RigidController.rc.NextPhase ();
	}
		public void Reload ()
	{
		wm.CallReload ();
	}

		public void SwitchWeapon ()
	{
		wm.SwitchWeapon ();
	}

		public void Menu ()
	{
		cc.circleAtt.SetActive(false);
		cc.indicator.SetActive(false);
		// A time scale of 0 also pauses WaitForSeconds, so pending HideHealthText and
		// HideHeadShotText waits hold until time runs again.
		Time.timeScale = 0;
		gc.Menu ();
	}

		public void LoadLevelSub (string sublvl)
	{
		// iselLevel comes from the last LoadLevel(int) call, so that call has to happen first.
		gc.LoadLevelSub (iselLevel, sublvl);
	}

		public void DeactivateAllSubLevel ()
	{
		foreach (GameObject g in selLevel) {
			g.SetActive (false);
		}
	}

		public void LoadLevel (int i)
	{
		menu.SetActive (false);
		levelMainMenu.SetActive (false);
		subLevelMenu.SetActive (true);
		// Levels are numbered from 1: LoadLevel(1) shows selLevel[0], so i must lie between 1 and
		// selLevel.Count.
		selLevel [i - 1].SetActive (true);
		iselLevel = i;
	}

		public void LoadLevel1 ()
	{
		gc.LoadLevel (1);
	}

		public void LoadLevel2 ()
	{
		gc.LoadLevel (2);
	}

		public void LoadLevel3 ()
	{
		gc.LoadLevel (3);
	}

		public void LoadLevel4 ()
	{
		gc.LoadLevel (4);
	}

		public void LoadLevel5 ()
	{
		gc.LoadLevel (5);
	}

		public void LoadLevel6 ()
	{
		gc.LoadLevel (6);
	}

		public void Resume ()
	{
		gc.Resume ();
	}
		/// <summary>
		/// Rebuilds the per-bullet lists from the first Image and Animator under each listBul
		/// entry. Requires bulletsCount &lt;= listBul.Count. Slots up to bulletsCount are shown and
		/// those past it hidden, along with their backgrounds.
		/// </summary>
		public void ConstructBullets ()
	{
		listTempImg = new List<GameObject> ();
		listTempAnim = new List<Animator> ();
		listAGo = new List<GameObject> ();
		reloadButton.GetComponent<RectTransform> ().sizeDelta = new Vector2 (startSizeReLoadButton * bulletsCount, reloadButton.GetComponent<RectTransform> ().sizeDelta.y);
		for (int i = 0; i < bulletsCount; i++) {
			// Each slot is activated before the lookups below, since GetComponentInChildren skips
			// inactive objects by default.
			listBul [i].SetActive (true);
			listBulBG [i].SetActive (true);
			listTempImg.Add (listBul [i].GetComponentInChildren<Image> ().gameObject);
			listTempAnim.Add (listBul [i].GetComponentInChildren<Animator> ());
			listAGo.Add (listBul [i].GetComponentInChildren<Animator> ().gameObject);
		}

		if (bulletsCount < listBul.Count) {
			for (int i = bulletsCount; i < listBul.Count; i++) {
				listBul [i].SetActive (false);
				listBulBG [i].SetActive (false);
			}
		}
	}

		public void UpdateH (int heart, int life)
	{
		// life is shown as text, for example "x 3". heart sets how many heart icons are visible.
		txtLife.text = "x " + life;
		for (int i = 0; i < heart; i++) {
			listH [i].SetActive (true);
		}

		// listH needs at least five entries. heart 3 shows slots 0 to 2 and hides slots 3 and 4,
		// and heart must not exceed listH.Count.
		if (heart < 5) {
			for (int i = heart; i < 5; i++) {
				listH [i].SetActive (false);
			}
		}
	}

		public void ReloadBullets ()	
	{
		for (int i = 0; i < bulletsCount; i++) {
			// The animator is disabled first so it stops driving this transform while it is reset,
			// and UpdateFill turns it back on. This needs the lists ConstructBullets built with
			// the same bulletsCount.
			listTempAnim [i].enabled = false;
			listAGo [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
			listAGo [i].transform.localEulerAngles = new Vector3 (0, 0, 0);
			listTempImg [i].SetActive (true);
		}	
	}

	public int bulletsCount;
	public int bulletsLeft;
	public Animator bulletAnim;
		public void DisplayHealthText ()
	{
		// Stopping the pending hide first keeps a repeated popup up for a full second, counted
		// from the latest call.
		StopCoroutine ("HideHealthText");

		txthealth.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		txthealth.SetActive (true);
		StartCoroutine ("HideHealthText");
	}

		public void DisplayHeadShotText ()
	{
		StopCoroutine ("HideHeadShotText");
		txtHeadShot.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
		txtHeadShot.SetActive (true);
		StartCoroutine ("HideHeadShotText");
	}

		IEnumerator HideHealthText ()
	{
		yield return new WaitForSeconds (1.0f);
		txthealth.SetActive (false);
	}

		IEnumerator HideHeadShotText ()
	{
		yield return new WaitForSeconds (1.0f);
		txtHeadShot.SetActive (false);
	}

	public float startSizeReLoadButton;

	public float curvolume;
	public bool alreadyMuted;
	public string mute;
	public string unmute;
	public void Mute ()
	{

		alreadyMuted = !alreadyMuted;
		if (alreadyMuted) {
			// The volume is saved only when muting, so unmuting restores the level from just
			// before the last mute.
			curvolume = AudioListener.volume;
			AudioListener.volume = 0.0f;
			txtMuted.text = unmute;
		} else {
			AudioListener.volume = curvolume;
			txtMuted.text = mute;
		}
	}


	public int iselLevel;
		public void QuitToMenu ()
	{
		// Only the first call reaches gc.QuitToMenu; nothing in this class resets alreadyPress.
		if (alreadyPress) {
			return;
		}
		alreadyPress = true;
		gc.QuitToMenu ();
	}
	public bool alreadyPress;
		public void UpdateFill ()
	{
		// bulletsLeft is the slot index to animate and must be below bulletsCount. With 6 slots
		// and bulletsLeft 5, the last slot plays its "out" trigger.
		listTempAnim [bulletsLeft].enabled = true;
		listTempAnim [bulletsLeft].SetTrigger ("out");
	}
}
