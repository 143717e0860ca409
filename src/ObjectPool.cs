/*
 * Builds a pool of inactive copies at Start from the item list on Stuffs, keeping only items whose
 * mission list is empty or contains the current mission. GetPooledObject hands out a random
 * inactive copy with the requested tag, or grows a pool that allows it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class ObjectPoolItem {
	public string type;
	public List<int> mission;
	public int level;
	public int amountToPool;
	public List<GameObject> poolList;
	public GameObject objectToPool;
	public bool shouldExpand;
}

public class ObjectPool : MonoBehaviour {
	public Stuffs stu;
	public GameObject stuffs;
	public static ObjectPool SharedInstance;
	public List<ObjectPoolItem> itemsToPool;
	public List<GameObject> pooledObjects;
	public GameObject gameController;
	public GameController gc;
	public int k;
	void Awake () {
		SharedInstance = this;
	}

	void Start () {
		stuffs = Stuffs.stu.gameObject;
		stu = Stuffs.stu;
		gameController = GameController.gc.gameObject;
		gc = GameController.gc;

		itemsToPool = stu.itemsToPool;
		pooledObjects = new List<GameObject>();

		foreach (var item in itemsToPool) {
			if ( item.objectToPool && item.objectToPool.tag == "Items" && item.objectToPool.GetComponent<BoxCollider>()) {
				// Half the collider's scaled height, kept on Stuffs: size.y 2 at scale 0.5 gives
				// 0.5.
				stu.sizeYItem  = item.objectToPool.GetComponent<BoxCollider>().size.y * item.objectToPool.transform.localScale.y/2;
				break;
			}
		}

		foreach (var item in itemsToPool) {
			if (item.mission.Count == 0 || item.mission.Contains(gc.mission)) {
				k = 0;
				for (int i = 0; i < item.amountToPool; i++) {
					// Cycles through the variants: 5 copies of two prefabs A and B give A, B, A,
					// B, A, and objectToPool is left on the last one used.
					if ( item.poolList.Count > 0) {
						item.objectToPool = item.poolList[k];
						if ( k < item.poolList.Count - 1) {
							k++;
						} else {
							k = 0;
						}
					}
					GameObject obj = Instantiate(item.objectToPool);
					obj.SetActive(false);
					pooledObjects.Add(obj);
				}
			}
		}
	}

	public GameObject GetPooledObject (string tag) {
		List<GameObject> tempObjs = new List<GameObject>();
		for (int i = 0; i < pooledObjects.Count; i++) {
			// Copies stay inactive when returned, so the caller must activate one or it can be
			// handed out again.
			if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag) {
				tempObjs.Add(pooledObjects[i]);
			}
		}
		if (tempObjs.Count > 0) {
			return tempObjs[UnityEngine.Random.Range(0,tempObjs.Count)];
		}

		foreach (var item in itemsToPool) {
			// Matches on the tag of the current objectToPool; the first expandable match gets one
			// new copy of a random variant, and otherwise null is returned.
			if (item.objectToPool.tag == tag && item.shouldExpand) {
				if ( item.poolList.Count > 0) {
						item.objectToPool = item.poolList[UnityEngine.Random.Range(0,item.poolList.Count)];
				}
				GameObject obj = Instantiate(item.objectToPool);
				obj.SetActive(false);
				pooledObjects.Add(obj);
				return obj;
			}
		}
		return null;
	}
}
