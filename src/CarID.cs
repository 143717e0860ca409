/*
 * Delays an AI car's start: StartZ reads its carID, and after activeTime seconds Activate enables
 * CarAIControl, disables this component and caches the player car's CarAIControl. Trigger entries
 * at activatePoint and deActivatePoint then switch range checking on or off and add this car to,
 * or remove it from, the player's lstEnemyCar list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Utility;

public class CarID : MonoBehaviour
{
    public GameObject activatePoint;
    public GameObject deActivatePoint;
    public GameObject playerCar;
    public GameObject gameController;
    public GameController gc;
    public float activeTime;
    public CarAIControl ca;
    public int carID;
    public bool isActive;

    public void StartZ()
    {
        carID = GetComponent<CarAIControl>().carID;
        StartCoroutine("WaitToActivate");
    }

    public IEnumerator WaitToActivate()
    {
        yield return new WaitForSeconds(activeTime);
        Activate();
    }

    public void Activate()
    {
        isActive = true;
        GetComponent<CarAIControl>().enabled = true;
        // Unity still sends trigger messages to disabled MonoBehaviours, so OnTriggerEnter keeps
        // working after this.
        enabled = false;

        gameController = GameController.gc.gameObject;
        gc = GameController.gc;
        playerCar = gc.playerCar;
        ca = playerCar.GetComponent<CarAIControl>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == activatePoint)
        {
            GetComponent<CarAIControl>().isCheckRange = true;
            Debug.Log("check distance now");
            // Deactivating the point and disabling its collider makes each activate point fire
            // only once.
            other.gameObject.SetActive(false);
            other.enabled = false;
            ca.lstEnemyCar.Add(this.gameObject);
        }
        if (other.gameObject == deActivatePoint)
        {
            GetComponent<CarAIControl>().isCheckRange = false;
            other.gameObject.SetActive(false);
            ca.lstEnemyCar.Remove(this.gameObject);
        }
    }
}
