// Stand-in for Unity Standard Assets (UnityStandardAssets.Vehicles.Car.CarAIControl, UnityStandardAssets.Utility):
// a car that, while enabled, drives straight forward at the speed the scene sets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarAIControl : MonoBehaviour
    {
        public int carID;
        public bool isCheckRange;
        public List<GameObject> lstEnemyCar = new List<GameObject>();
        public GameObject gameController;
        public GameObject playerCar;
        public float speed;

        void Update()
        {
            transform.position += transform.forward * speed * Time.deltaTime;
        }
    }
}

namespace UnityStandardAssets.Utility
{
    // Placeholder so `using UnityStandardAssets.Utility;` compiles; src uses nothing from it.
    internal static class Placeholder { }
}
