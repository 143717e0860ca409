/*
 * On start, hands every child to this object's parent (or the scene root), then destroys this
 * object so the children outlive it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetachChildrenAndDestroy : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (transform.parent == null)
        {
            transform.DetachChildren();
        }
        else
        {
            // Children are first copied to a list because reparenting during enumeration would
            // change the transform being walked.
            List<Transform> children = new List<Transform>();
            foreach (Transform child in transform)
            {
                children.Add(child);
            }

            foreach (Transform child in children)
            {
                child.parent = transform.parent;
            }
        }

        Destroy(gameObject);
    }

   
}
