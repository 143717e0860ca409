/*
 * Does the same delayed, pooled spawning as SpawnEnemy, but for a hostage. Start reads mission and
 * references from GameController.gc and clears enemyMove when there are no stop points or the
 * mission is 2. Active starts a timed coroutine that calls Spawn. Spawn takes the pool object
 * keyed "Wood", places it and parents it here. It then passes hidePoint, the stop point count,
 * enemyMove, repeatRun and this spawner's position to its hosController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

public class SpawnHost : MonoBehaviour
{
		public GameObject hidePoint;
		public GameObject spawnPos;

		private GameObject hostage;
		public List<GameObject> stopPoints;
		public GameObject gameController;
		public float spawnTime;
		private bool SpawnEnd;
		public GameObject gObject;
		public bool isActive;
		public int spawnID;

		public int repeatRun;
		public bool alreadySpawn;

		public int mission;
		public Transform tranformCar;
	public Vector3 spawnPosition;

	GameObject _hos;

	/// <summary>
	/// Same path gizmo as for enemies: spawner to the first stop point, then each consecutive pair,
	/// skipping any null entry.
	/// </summary>
	public void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;
	
		if (stopPoints.Count >= 1) {
			if (stopPoints [0] != null) {
				Gizmos.DrawLine (transform.position, stopPoints [0].transform.position);
			}
		}
		if (stopPoints.Count > 1) {
			for (int i = 0; i < stopPoints.Count-1; i++) {
				if (stopPoints [i] != null && stopPoints [i + 1] != null) {
					Gizmos.DrawLine (stopPoints [i].transform.position, stopPoints [i + 1].transform.position);
				}
			}
		}
	}




	void Start ()
	{
		gameController = GameController.gc.gameObject;
		mission = GameController.gc.mission;
		if (mission == 2)
		{
			tranformCar = GetComponentInParent<CarAIControl>().transform;
		}
		hostage = GameController.gc.hos;
		if ((stopPoints.Count == 0)||(mission == 2))
		{
			enemyMove = false;
		}
		else
		{
			enemyMove = true;
		}
	}

	/// <summary>
	/// Start overwrites this default from the stop point count and the mission.
	/// </summary>
	public bool enemyMove = true;
	void Spawn ()
	{
		alreadySpawn = true;
		if (mission == 2)
		{
			spawnPosition = spawnPos.transform.position;
		}
		else
		{
			spawnPosition = transform.position;
		}

		_hos = ObjectPool.SharedInstance.GetPooledObject ("Wood");
		_hos.transform.position = spawnPosition;
		_hos.transform.rotation = Quaternion.identity;
		_hos.SetActive (true);

		if (hidePoint != null) {
			_hos.GetComponent<hosController>().hidePoint = hidePoint;
		}
		_hos.transform.SetParent (transform);
		_hos.GetComponent<hosController>().numberofTarget = stopPoints.Count;
		_hos.GetComponent<hosController>().enemyMove = enemyMove;
		_hos.GetComponent<hosController>().Spawn ();
		_hos.GetComponent<hosController>().repeatRun = repeatRun;
		// target2 receives the spawner's own position, not spawnPosition; in mission 2 the two can
		// differ.
		_hos.GetComponent<hosController>().target2 = transform.position;
	}

	IEnumerator WaitToSpawn (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		Spawn ();
	}

	public void DestroyImmediately ()
	{
		// Needs a prior Spawn, because _hos is only assigned there.
		_hos.GetComponent<hosController> ().DieImmediately ();
	}
	public void Active ()
	{
		isActive = true;
		StartCoroutine ("WaitToSpawn", spawnTime);
	}
	public void Disable ()
	{
		// Deactivates the separately assigned gObject, which need not be this spawner.
		gObject.SetActive (false);
	}
}
