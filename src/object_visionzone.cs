/*
 * Reports Player enter and exit on this trigger to its parent as VisionChange(true or false),
 * which object_enemy stores as playerInVision. A VisionChange this object receives is passed up to
 * its parent the same way.
 */
using UnityEngine;

public class object_visionzone : MonoBehaviour {

    private Transform t;

    private void Start()
    {
        t = transform;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            t.parent.SendMessage("VisionChange", true, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            t.parent.SendMessage("VisionChange", false, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void VisionChange(bool vision)
    {
        t.parent.SendMessage("VisionChange", vision, SendMessageOptions.DontRequireReceiver);
    }
}
