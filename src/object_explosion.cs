/*
 * Sends Damage once to every collider within Radius when spawned, and does nothing afterwards.
 */
using UnityEngine;

public class object_explosion : MonoBehaviour {

    public float Radius = 4;
    public int Damage = 50;
    private Collider[] _cols;

	void Start () {
        _cols = Physics.OverlapSphere(transform.position, Radius);
        foreach (var col in _cols)
        {
            col.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
        }
	}
}
