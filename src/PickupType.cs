/*
 * Lists seven pickup kinds, with Health first, so it is the default zero.
 */
using UnityEngine;

public enum PickupType
{
	Health,
	Rockets,
	Magazines,
	SniperMagazines,
	Shells,
	Projectiles,
	StickGrenades
}
