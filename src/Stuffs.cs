/*
 * Holds shared assets for other scripts and exposes them through the static Stuffs.stu. These
 * include audio clip sets, prefabs, a layer mask, a GUI skin, a color and pool item definitions.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stuffs : MonoBehaviour
{
		public static Stuffs stu;
		public List<ObjectPoolItem> itemsToPool;
		public GameObject objlvl5;
		public GameObject its;
		public GameObject objlvl6;


    public GameObject muzzleFlash;

		public AudioClip acMeteorExp;

	public AudioClip[] acHost;
	public AudioClip[] acHostPain;
	public AudioClip enemyGunSound;
	public AudioClip[] acEnemytPain;
	public AudioClip bossDead;
	
		public GameObject[] itemSets;

		public LayerMask gLMask;
		public AudioClip fallSound;
	
		public Color cr;

		public AudioClip painSound;
		public AudioClip die;
		public Transform deadReplacement;
		public GUISkin mySkin;
		public GameObject explShake;
		public Texture damageTexture;
		public AudioClip[] concrete;
		public AudioClip[] wood;
		public AudioClip[] dirt;
		public AudioClip[] metal;
		public float sizeYItem;

	void Awake ()
	{
		// The first instance to wake becomes stu, and any later copy destroys its own GameObject,
		// so stu keeps the first instance's assets.
		if (stu == null) {
			stu = this;
		}
		else if (stu != this) {
			Destroy (gameObject);
		}
	}
}
