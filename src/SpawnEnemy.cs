/*
 * Places one pooled enemy at a point after a delay and hands it its path settings. Start reads the
 * mission number and shared references from GameController.gc. It also decides whether the enemy
 * walks the stop points. Active then starts a timed coroutine that calls Spawn. Spawn takes the
 * pool object keyed "Dirt", configures its enemyController, parents it here and calls that
 * controller's Spawn. Start must have run before the delay ends, because Spawn relies on mission
 * and enemyMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;

public class SpawnEnemy : MonoBehaviour
{
		public GameObject hidePoint;
		public GameObject spawnPos;
		public bool lookAtCam;

		private GameObject enemy;
		public List<GameObject> stopPoints;
		public GameObject gameController;
		public float spawnTime;
		public bool isActive;
		private bool SpawnEnd;
		public bool enemyMove;
		public int spawnID;
		public bool alreadySpawn;

		public int mission;
		public Transform tranformCar;
	public Vector3 spawnPosition;

	GameObject _enemy;

	public void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;

		// Draws the path in the editor: one line from the spawner to the first stop point, then
		// one line per consecutive pair. Three points give three lines, and any pair with a null
		// entry is skipped.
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
			// Mission 2 needs a CarAIControl on this object or on a parent, and enemies in that
			// mission never walk the stop points.
			tranformCar = GetComponentInParent<CarAIControl>().transform;
		}
		enemy = GameController.gc.enemy;
		if ((stopPoints.Count == 0)||(mission == 2))
		{
			enemyMove = false;
		}
		else
		{
			enemyMove = true;

		}
	}

	void Spawn ()
	{
		alreadySpawn = true;
		// In mission 2, spawnPos must be assigned, and its position is read at the moment Spawn
		// runs rather than at Start.
		if (mission == 2)
		{
			spawnPosition = spawnPos.transform.position;
		}
		else
		{
			spawnPosition = transform.position;
		}

		_enemy = ObjectPool.SharedInstance.GetPooledObject ("Dirt");
		_enemy.GetComponent<enemyController> ().lookAtCam = lookAtCam;
		_enemy.GetComponent<enemyController>().spawnE = this;
		_enemy.transform.position = spawnPosition;
		_enemy.transform.rotation = Quaternion.identity;
		_enemy.SetActive (true);

		_enemy.GetComponent<enemyController> ().mission = mission;

		if (hidePoint != null) {
			_enemy.GetComponent<enemyController>().hidePoint = hidePoint;
		}

		// Parenting the enemy under this spawner makes it follow the spawner's transform from then
		// on.
		_enemy.transform.SetParent (transform);
		_enemy.GetComponent<enemyController>().numberofTarget = stopPoints.Count;
		_enemy.GetComponent<enemyController>().enemyMove = enemyMove;
		_enemy.GetComponent<enemyController> ().Spawn ();
	}

	IEnumerator WaitToSpawn (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		Spawn ();
	}

	public void DestroyImmediately ()
	{
		// _enemy is never cleared in this class, so after any spawn this branch is taken. Before
		// the first spawn, the spawner itself is destroyed instead.
		if (_enemy != null)
		{
			_enemy.GetComponent<enemyController> ().DieImmediately ();
		}
		else {
			Destroy (gameObject);
		}
	}
	public void Active ()
	{
		isActive = true;
		// Starting the coroutine by name lets StopCoroutine with the same string cancel it. Each
		// call schedules its own separate Spawn.
		StartCoroutine ("WaitToSpawn", spawnTime);
	}
}
