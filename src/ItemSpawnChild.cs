using UnityEngine;

/// <summary>
/// An item spawn point of a phase (PhaseControl.ItemSpawn). Active puts a pooled item on it;
/// shooting the item gives health (itemID 0), rockets (1) or either (2).
/// </summary>
public class ItemSpawnChild : MonoBehaviour
{
	public int itemID;
	public GameObject item;

	public GameController gc;
	public UIButton ub;

	void Start ()
	{
		gc = GameController.gc;
		ub = UIButton.uib;
	}

	/// <summary>
	/// Called by PhaseControl.StartPhase right after activating this point, before its Start.
	/// The item is raised by its half height so it sits on the ground.
	/// </summary>
	public void Active ()
	{
		item = ObjectPool.SharedInstance.GetPooledObject ("Items");
		item.transform.SetParent (transform);
		item.transform.position = transform.position + Vector3.up * Stuffs.stu.sizeYItem;
		item.SetActive (true);
	}

	/// <summary>
	/// Hiding the item returns it to the pool, and a hidden item can't be hit again.
	/// </summary>
	public void ApplyDamage (float damage)
	{
		gc.ExecuteItem (itemID);
		ub.DisplayHealthText ();
		item.SetActive (false);
	}
}
