/*
 * Tracks through IsPlayerIn whether a Player-tagged collider is inside this trigger, for other
 * scripts to read.
 */
using UnityEngine;

public class object_freezone : MonoBehaviour {

    public bool IsPlayerIn;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            IsPlayerIn = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            IsPlayerIn = false;
        }
    }
}
