/*
 * Ends the scene through GameController the first time a Player-tagged collider enters this
 * trigger; later entries do nothing.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class EndPoints : MonoBehaviour {

	public bool alreadyTriggered = false;

	public GameObject gameController;

    // Use this for initialization
    void Start()
    {
		gameController = GameController.gc.gameObject;
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player" && alreadyTriggered == false) {
			alreadyTriggered = true;
			gameController.GetComponent<GameController>().EndScene();
		}
	}
}
