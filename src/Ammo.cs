/*
 * Declares the Ammo enum with two values, Magazines and Bullets.
 */
using UnityEngine;

public enum Ammo {Magazines, Bullets};
