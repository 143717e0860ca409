/*
 * Runs the level-select menu. Awake makes sure the ini save holds an entry for each level, and
 * rewrites defaults when the file or the first level's order is missing; SetDic then copies those
 * entries into dclvl. A tap on a level picture focuses the centre camera and fills panel1 with
 * that world's sub-level buttons. Picking a button builds lvlname, fills panel2 and plays its
 * rotate animation, and LoadScene then opens that scene. Click, SelectSubLevel and both text
 * methods share str1, level, lvlname, isFocus, isrotating and activePanel, and dclvl must exist
 * before either text method runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {
	/// <summary>
	/// Static access point, assigned in Start rather than Awake; MenuUI forwards its button calls
	/// through it.
	/// </summary>
	public static MenuController mc;
	public GameObject centerCam;
	public GameObject picSets, selPanel, tempbutton, mPanel, panel1, panel2;
	/// <summary>
	/// Number of sub-levels in each world, counted from world 1; {2,1} yields the names 1-01, 1-02
	/// and 2-01 in SetDic.
	/// </summary>
	public List<int> listSubLevelInt;
	public List<string> listSubLevel;
	public string lvlname, tempStr, temps2;
	public Animator p1anim, p2anim, panim;
	public string str1, str2;
	public string templvlname;
	public Animation animSelPanel;
	public Camera cam;
	public CenterCam cec;
	public CamScript ca;
	public Vector3 centerStartPos;
	public List<GameObject> lvlPics;
	public bool isFocus, isMovingBack, isrotating, alreadyLoad, alreadySetDic;
	public int level, i, k, j, tint, m;
	RaycastHit hit;
	public LayerMask lMask;
	Ray ray;
	public MenuUI mui;
	public List<string> lvlNameList;
	public LvlClass templvl, templ;
	public List<LvlClass> lvlList;
	public Dictionary<string,LvlClass> dclvl;

	/// <summary>
	/// Unlock order written to the ini: a level's index here becomes its order value, and only
	/// index 0 starts unlocked after ResetIni.
	/// </summary>
	public List<string> listLevelOrder = new List<string>{"1-01", 
	 																											"1-02", 
	 																											"2-01", 
	 																											"3-01", 
	 																											"4-01",
	 																											"5-01",
	 																											"4-02",
	 																											"5-02",
	 																											"4-03",
	 																											"5-03",
	 																											"6-01",
	 																											"5-04",
	 																											"5-05",
	 																											"6-02",
	 																											"5-06",
	 																											"6-03",
	 																											"5-07",
	 																											"6-04",
	 																											"5-08",
	 																											"6-05",
	 																											"5-09",
	 																											"6-06",
	 																											"5-10",
	 																											"6-07",
	 																											"5-11",
	 																											"5-12",
	 																											"6-08",
	 																											"5-13",
	 																											"6-09",
	 																											"5-14",
	 																											"5-15",
	 																											"6-10"
																										 };
	/// <summary>
	/// Holds 1 or 2 for the panel that is showing; PanelS.PanelVisible sets it, and Click reads it
	/// to choose how to back out.
	/// </summary>
	public int activePanel = 1;

	// Use this for initialization

	void Awake () {
		// Reassigning here replaces anything the Inspector serialized into the public field, so
		// the ini is always keyed and ordered by this exact list.
		listLevelOrder = new List<string>{"1-01", 
	 																											"1-02", 
	 																											"2-01", 
	 																											"3-01", 
	 																											"4-01",
	 																											"5-01",
	 																											"4-02",
	 																											"5-02",
	 																											"4-03",
	 																											"5-03",
	 																											"6-01",
	 																											"5-04",
	 																											"5-05",
	 																											"6-02",
	 																											"5-06",
	 																											"6-03",
	 																											"5-07",
	 																											"6-04",
	 																											"5-08",
	 																											"6-05",
	 																											"5-09",
	 																											"6-06",
	 																											"5-10",
	 																											"6-07",
	 																											"5-11",
	 																											"5-12",
	 																											"6-08",
	 																											"5-13",
	 																											"6-09",
	 																											"5-14",
	 																											"5-15",
	 																											"6-10"
																										 };

		if (!File.Exists(IniFile.path))
		{
			Debug.Log("FILE NOT EXIST");
			ResetIni();
		} 	

		// A null order for the first level is taken as a damaged save, and every entry is
		// rewritten.
		temps2 = IniFile.IniReadValue("1-01","order");
		if (temps2 == null)
		{
			Debug.Log("corruptini");
			ResetIni();
		}
	}

	/// <summary>
	/// Writes defaults for each level in listLevelOrder (order equal to its index, no stars, not
	/// qualified, locked, new), then rebuilds dclvl so the menu shows the reset state at once.
	/// </summary>
	public void ResetIni () {
		for (int i = 0; i < listLevelOrder.Count; i++) {
			IniFile.IniWriteValue(listLevelOrder[i],"order",i.ToString());
			IniFile.IniWriteValue(listLevelOrder[i],"star","0");
			IniFile.IniWriteValue(listLevelOrder[i],"qualified","0");
			IniFile.IniWriteValue(listLevelOrder[i],"unlocked","0");
			if ( i == 0) {
				// Overwrites the 0 just written, so only the first entry, 1-01, starts unlocked.
				IniFile.IniWriteValue(listLevelOrder[i],"unlocked","1");
			}
			IniFile.IniWriteValue(listLevelOrder[i],"isNew","1");
		}

		SetDic();
	}

	/// <summary>
	/// Same pass as ResetIni, except every level becomes unlocked and not new; stars and qualified
	/// still go back to 0.
	/// </summary>
	public void UnlockAll () {
		for (int i = 0; i < listLevelOrder.Count; i++) {
			IniFile.IniWriteValue(listLevelOrder[i],"order",i.ToString());
			IniFile.IniWriteValue(listLevelOrder[i],"star","0");
			IniFile.IniWriteValue(listLevelOrder[i],"qualified","0");
			IniFile.IniWriteValue(listLevelOrder[i],"unlocked","1");
			IniFile.IniWriteValue(listLevelOrder[i],"isNew","0");
		}

		SetDic();
	}

	/// <summary>
	/// Rebuilds dclvl from scratch. The names come from listSubLevelInt, not from listLevelOrder,
	/// and each value is read back from the ini; the shared fields i and j serve as loop counters.
	/// </summary>
	void SetDic () {
		lvlNameList = new List<string>();
		dclvl = new Dictionary<string, LvlClass>();
		for (i = 0; i < listSubLevelInt.Count; i++) {
			for (j = 0; j < listSubLevelInt[i]; j++) {
				// D2 pads the sub-level to two digits: world index 4 with j at 9 gives 5-10.
				lvlNameList.Add((i+1).ToString() + "-" +  (j+1).ToString ("D2"));			
			}
		}

		for (i = 0; i < lvlNameList.Count; i++) {
			templvl = new LvlClass();
			tempStr = lvlNameList[i];
			templvl.name = tempStr;

			temps2 = IniFile.IniReadValue(tempStr,"order");
			// Each TryParse leaves 0 when a value is missing or not a number, so such a level
			// reads as order 0, with no stars, and locked.
			Int32.TryParse(temps2,out templvl.order);

			temps2 = IniFile.IniReadValue(tempStr,"star");
			Int32.TryParse(temps2,out templvl.star);

			temps2 = IniFile.IniReadValue(tempStr,"qualified");
			Int32.TryParse(temps2,out templvl.qualified);

			temps2 = IniFile.IniReadValue(tempStr,"unlocked");
			Int32.TryParse(temps2,out tint);
			templvl.unlocked = tint;

			temps2 = IniFile.IniReadValue(tempStr,"isNew");
			Int32.TryParse(temps2,out templvl.isNew);

			dclvl.Add(templvl.name,templvl);
		}
	}

	void Start () {	
		Time.timeScale = 1;
		mc = this;
		mui = MenuUI.mui;
		// Hands MenuUI this instance directly, because MenuUI's own Start may run before mc is set
		// here.
		mui.mc = mc;

		panel1 = mui.panel1;
		panel2 = mui.panel2;
		mPanel = mui.mPanel;

		animSelPanel = selPanel.GetComponent<Animation>();
		p1anim = panel1.GetComponent<Animator>();
		p2anim = panel2.GetComponent<Animator>();
		panim = mPanel.GetComponent<Animator>();

		// Both panels start active, with panel2 turned 90 degrees about Y; mPanel stays hidden
		// until a picture is clicked.
		panel1.SetActive(true);
		panel2.SetActive(true);
		panel2.transform.eulerAngles = new Vector3(0, 90, 0);
		mPanel.SetActive(false);

		// dclvl has to exist before SetTextPanel1 or SetTextPanel2 look up stars.
		SetDic ();

		cec = CenterCam.cec;
		centerCam = cec.gameObject;
		centerStartPos = centerCam.transform.position;
	}

	public void MoveBack () {
		// Sends the centre camera from its current spot back to centerStartPos, passing 0.8 to
		// CenterCam, and clears isFocus so the next tap can pick a picture.
		cec.MoveObjectF(centerCam.transform.position,centerStartPos,0.8f);
		isFocus = false;
	}

	public void FocusLevel (int level) {
		isFocus = true;
		cec.SetTarget(lvlPics[level-1].gameObject,-0.7f);
	}

	void Update () {
		// Reacts only to the first touch when it begins, and skips it when it lands on a UI
		// element, so a button tap does not also raycast into the scene.
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {
		   if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
				Click ();
			}
		}
	}

	public void LoadScene () {
		// alreadyLoad latches on the first call, even when the scene cannot be streamed, so every
		// later call does nothing.
		if (alreadyLoad) {
			return;
		} 

		alreadyLoad = true;

		if (Application.CanStreamedLevelBeLoaded(lvlname)) {
			SceneManager.LoadScene(lvlname);
		}
	}

	public void SelectSubLevel (int sublevel) {
		// str1 holds the world number set by Click; world 5 with sublevel 3 gives 5-03.
		lvlname = str1 + "-" +  sublevel.ToString ("D2");
		Debug.Log ("stringz" + lvlname);
		SetTextPanel2 ();

		// rspeed 1 plays the rotate animation forward; Click plays it backward with -1.
		panim.SetFloat("rspeed",1f);
		panim.SetTrigger("rotate");
	}

	public void SetTextPanel2 () {
		// World 2 uses missionTxt[1], world 3 uses missionTxt[2], and every other world uses
		// missionTxt[0].
		if (str1 == "2") {
			mui.txtContentLvl.text = mui.missionTxt[1];
		} else if (str1 == "3") {
			mui.txtContentLvl.text = mui.missionTxt[2];
		} else {
			mui.txtContentLvl.text = mui.missionTxt[0];
		}
		mui.txttitleSubLvl.text = lvlname;
		
		//set star
		dclvl.TryGetValue( lvlname,out templ );
		// Shows the first m stars and hides the rest up to three: 2 stars turns listStar[0] and
		// [1] on and [2] off.
		m = templ.star;
		for (j = 0; j < m; j++) {
			mui.listStar[j].SetActive(true);
		}

		if (m < 3) {
			for (j = m; j < 3; j++) {
				mui.listStar[j].SetActive(false);
			}
		}
	}

	public void SetTextPanel1 () {
		k = mc.listSubLevelInt[level-1];
		// Buttons from index k onward are hidden, so the content needs at least as many children
		// as the largest world has sub-levels.
		for (i = k; i < mui.content.transform.childCount; i++) {
			mui.content.transform.GetChild(i).gameObject.SetActive(false);
		}

		for (i = 0; i < k; i++) {
			tempbutton = mui.content.transform.GetChild(i).gameObject	;
			tempbutton.SetActive(true);
			templvlname = str1 + "-" +  (i+1).ToString ("D2");
			mui.content.transform.GetChild(i).GetComponentInChildren<Text>().text = templvlname;

		//set star
			dclvl.TryGetValue(templvlname,out templ );
			m = templ.star;

			// A locked level gets a button that can't be pressed and shows no star front. An
			// unlocked level shows the front only once it has at least one star, filled the same
			// way as panel2's stars.
			if (templ.unlocked  > 0) {
				tempbutton.GetComponent<Button>().interactable = true;
				if (m == 0) {
					tempbutton.GetComponent<MBut>().front.SetActive(false);
				} else {
					tempbutton.GetComponent<MBut>().front.SetActive(true);
					for (j = 0; j < m; j++) {
						tempbutton.GetComponent<MBut>().listStar[j].SetActive(true);
					}

					if (m < 3) {
						for (j = m; j < 3; j++) {
							tempbutton.GetComponent<MBut>().listStar[j].SetActive(false);
						}
					}
				}
			} else {
				tempbutton.GetComponent<MBut>().front.SetActive(false);
				tempbutton.GetComponent<Button>().interactable = false;
			}
		}
	}

	public void Click () {
		if (cec.isMoving) {
			return;
		}

		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray,out hit,250,lMask.value)) {
			// An unfocused tap on a picture opens that world: the picture's level goes into level
			// and str1, panel1 is filled, and the camera targets the picture.
			if (hit.collider.tag == "Pic" && !isFocus) {
				level = hit.collider.gameObject.GetComponent<Pics>().level;
				str1 = level.ToString();
				isFocus = true;
				SetTextPanel1();
				mPanel.SetActive(true);
				panel1.SetActive(true);

				// fspeed -1 here and 1 when backing out play the same resize trigger in opposite
				// directions.
				p1anim.SetFloat("fspeed",-1f);
				p1anim.SetTrigger("resize");
				cec.SetTarget(hit.collider.gameObject,-0.7f);
			} else if (isFocus && !isrotating){
				if (activePanel == 2) {
					// isrotating stays true until PanelS.PanelVisible clears it, which blocks
					// clicks and sub-level picks in the meantime.
					isrotating = true;
					panim.SetFloat("rspeed",-1f);
					panim.SetTrigger("rotate");
				} else if (activePanel == 1) {
					p1anim.SetFloat("fspeed",1f);
					p1anim.SetTrigger("resize");
					MoveBack ();
				}
			}
		}
	}

}
