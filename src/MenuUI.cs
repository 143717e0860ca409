/*
 * Gives the menu buttons entry points. Awake publishes the instance and unescapes each missionTxt
 * entry, so escape sequences typed in the Inspector become real characters. The button methods
 * forward to MenuController.mc.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MenuUI : MonoBehaviour {
	public List<GameObject> listStar;
	public static MenuUI mui;
	public MenuController mc;
	public GameObject content,mPanel,panel1,panel2;
	public Text txttitleSubLvl,txtContentLvl;
	public List<String> missionTxt;

	void Awake () {
		mui = this;
		//set missionTxt unicode
		for (int i = 0; i < missionTxt.Count; i++) {
			missionTxt[i]  = Regex.Unescape(missionTxt[i]);
		}
	}

	public void ResetIni () {
		MenuController.mc.ResetIni();
	}

	public void UnlockAll () {
		MenuController.mc.UnlockAll();
	}

	public void LoadScene () {
		MenuController.mc.LoadScene();
	}

	public void SelectSubLevel (int sublevel) {
		mc = MenuController.mc;
		// A pick made during a panel rotation is dropped; isrotating is set before forwarding and
		// cleared later by PanelS.PanelVisible.
		if (mc.isrotating) {
			return;
		}

		mc.isrotating = true;

		mc.SelectSubLevel(sublevel);
	}
	void Start () {
		mc = MenuController.mc;
	}
}
