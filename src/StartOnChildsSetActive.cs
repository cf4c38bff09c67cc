/*
 * On Start, activates or deactivates every direct child according to enable.
 */
using UnityEngine;

public class StartOnChildsSetActive : MonoBehaviour
{
    public bool enable = true;

    private void Start() 
    {
        foreach( Transform child in transform)
            child.gameObject.SetActive(enable);
    }
}
