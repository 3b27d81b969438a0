/*
 * When spawned, pushes the Rigidbody of each collider named Spine3 within 2 units. The force is
 * 3400 over a 5-unit radius, from a point ahead of and above this object.
 */
using UnityEngine;

public class object_rigidbody_force : MonoBehaviour {

    private Collider[]            cols;

    private void Start()
    {
        cols = Physics.OverlapSphere(transform.position, 2);
        foreach (var col in cols)
        {
            if (col.name == "Spine3")
            {
                if (col.GetComponent<Rigidbody>() != null)
                {
                    col.GetComponent<Rigidbody>().AddExplosionForce(3400, transform.position + transform.forward + (transform.up/2), 5);
                }
            }
        }
    }

    private void Update()
    {
        
    }
}
