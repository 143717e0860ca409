/*
 * Fills listStopPoint in Awake with the world positions of this object's direct children.
 */
using System.Collections.Generic;
using UnityEngine;

public class LRParent : MonoBehaviour
{
    public List<Vector3> listStopPoint;
    private void Awake()
    {
        foreach (Transform childTransform in transform)
        {
            listStopPoint.Add(childTransform.position);
        }
    }
}
