/*
 * Waits disableTime seconds after the object starts, then deactivates every GameObject listed in
 * objectsToDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableAfterTime : MonoBehaviour
{
    public float disableTime = 2f; // Define the disable time in seconds
    public List<GameObject> objectsToDisable;

    void Start()
    {
        StartCoroutine(DisableObjectsAfterTime());
    }

    IEnumerator DisableObjectsAfterTime()
    {
        // WaitForSeconds counts scaled game time, so a time scale of zero holds the wait.
        yield return new WaitForSeconds(disableTime);

        foreach (GameObject obj in objectsToDisable)
        {
            obj.SetActive(false);
        }
    }
}
