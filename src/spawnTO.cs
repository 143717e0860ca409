/*
 * Holds two public GameObject references and has no behaviour of its own.
 */
using UnityEngine;

public class spawnTO : MonoBehaviour
{
	public GameObject enemy;
	public GameObject gameController;
}
