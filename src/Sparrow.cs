/*
 * Moves the sparrow along x by speed units per second and destroys it once x leaves the range -15
 * to 15.
 */
using UnityEngine;

public class Sparrow : MonoBehaviour
{
    public float speed = -1;
    private void Update()
    {
        transform.AddPositionX(speed * Time.smoothDeltaTime);
        if (transform.position.x < -15 || transform.position.x > 15)
        {
            Destroy(gameObject);
        }
    }
}
