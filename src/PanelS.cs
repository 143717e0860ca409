/*
 * Keeps a single instance and destroys the GameObject of any duplicate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.SceneManagement;

public class PanelS : MonoBehaviour {

	public static PanelS pas;
	public MenuUI mui;
	public MenuController mc;
	void Awake () {
		if ( pas == null) {
			pas = this;
		} else if (pas != this) {
			Destroy(this.gameObject);
		}	
	}

	void Start () {
		mc = MenuController.mc;
		mui = MenuUI.mui;
	}

	/// <summary>
	/// Records which panel is now showing and clears isrotating, which reopens Click and sub-level
	/// picks.
	/// </summary>
	public void PanelVisible (int activePanel) {
		mc.activePanel = activePanel;
		mc.isrotating = false;
	}
}
