using UnityEngine;

/// <summary>
/// The level's settings, set per scene and reached through the static gset.
/// </summary>
public class GSet : MonoBehaviour {

	public static GSet gset;
	public int mission;
	public int level;
	public int sLevel;
	public LayerMask eHeadLMask;
	public float moveSpd;
	public bool isDynamic;
	public float eHitPoints = 10;

	/// <summary>
	/// Always takes over, so each loaded scene's own settings win.
	/// </summary>
	void Awake ()
	{
		gset = this;
	}
}
