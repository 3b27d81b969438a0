using UnityEngine;

public class object_rotor : MonoBehaviour {

    public Vector3       Rotation;
    
    private Transform    t;
    public  bool         BaseRotate;

	// Use this for initialization
	private void Start () {
        t = transform;
	}
	
	// Update is called once per frame
	private void Update () {
        if (BaseRotate)
        {
            // BaseRotate uses Transform.Rotate in local space. Otherwise the Euler angles are
            // added directly. Both apply per frame, not per second.
            t.Rotate(Rotation);
        }
        else
        {
            t.eulerAngles += Rotation;
        }
	}
}
