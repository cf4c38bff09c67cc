/*
 * Trigger that, when any collider enters, spawns one sparrow with its own speed and height offset,
 * then destroys itself.
 */
using UnityEngine;

public class SparrowSpawner : MonoBehaviour
{
    public float positionY=0;
    public float speed = -5;
    private void OnTriggerEnter(Collider collider)
    {
        RadishManager.Instance.InstantiateSparrow(speed, positionY);
        Destroy(gameObject);
    }
}
