/*
 * Raises collisionEvent whenever any 2D collider enters this object's trigger, whatever its tag.
 */
using UnityEngine;
using ScriptableObjectArchitecture;

public class OnTriggerEventRaise : MonoBehaviour
{

    public GameEvent collisionEvent;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        collisionEvent.Raise();
    }
}
