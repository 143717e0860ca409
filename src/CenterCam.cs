/*
 * Slides this camera over time toward a point: SetTarget places it farFactor units behind a target
 * object along the camera's forward axis and moves there in 0.8 seconds, while MoveObjectF moves
 * it between any two given points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CenterCam : MonoBehaviour
{
    public static CenterCam cec;
    public Vector3 v2;


    public bool draw;
    public bool isMoving;
    public float farFactor = 1.3f;
    public MenuController mc;

    void Start()
    {
        mc = MenuController.mc;
    }

    void Awake()
    {
        cec = this;
        mc = MenuController.mc;
    }

    public void MoveObjectF(Vector3 source, Vector3 target, float overTime)
    {
        StartCoroutine(MoveObject(source, target, overTime));
    }
    public void SetTarget(GameObject go,float xfactor)
    {
        v2 = go.transform.position - transform.forward *farFactor;
        StartCoroutine( MoveObject(transform.position, v2, .8f));

    }

    public IEnumerator MoveObject(Vector3 source, Vector3 target, float overTime)
    {
        isMoving = true;
        float startTime = Time.time;
        while (Time.time < startTime + overTime)
        {
            // The fraction runs from 0 to 1 over overTime, e.g. 0.4 s into a 0.8 s move puts the
            // camera halfway.
            transform.position = Vector3.Lerp(source, target, (Time.time - startTime) / overTime);
            yield return null;
        }
        // Snaps to the target because the last frame's fraction stays below 1.
        transform.position = target;
        isMoving = false;
    }


}
