/*
 * Marker component; enemyController finds the child carrying it to turn toward targets.
 */
using UnityEngine;

public class EnemyLook : MonoBehaviour {
}
