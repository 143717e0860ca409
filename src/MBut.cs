using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A sub-level button of the menu: front is shown for an unlocked level, listStar holds its
/// three star objects.
/// </summary>
public class MBut : MonoBehaviour {

	public GameObject front;
	public List<GameObject> listStar;
}
