/*
 * Lists equipment slot kinds with explicit values from 0 to 12, with None as the default zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[SerializeField]
	public enum UIEquipmentType
	{
		None = 0,
		Weapon_MainHand = 1,
		Weapon_OffHand = 2,
		Head = 3,
		Necklace = 4,
		Shoulders = 5,
		Chest = 6,
		Bracers = 7,
		Gloves = 8,
		Belt = 9,
		Pants = 10,
		Boots = 11,
		Trinket = 12,
	}
}
