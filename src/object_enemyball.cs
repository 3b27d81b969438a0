/*
 * A homing ball that turns toward the player every frame and moves Speed/16 units along its
 * facing, scaled by time scale. It explodes when its Lifetime runs out or it touches any non-Enemy
 * collider. Anything it touches this way receives 15 damage first.
 */
using UnityEngine;

public class object_enemyball : MonoBehaviour {

    public GameObject       Explosion;

    public float            Speed = 2;
    public float            Lifetime = 10;

    private Transform       _ply;
    private Transform       _t;

    void Start()
    {
        _ply = GameObject.Find("Player").transform;
        _t = transform;
    }

    // Update is called once per frame
    void Update()
    {
        _t.rotation = Quaternion.LookRotation(_ply.position - _t.position);
        _t.position += Time.timeScale*(_t.forward/16) * Speed;

        Lifetime -= Time.deltaTime;
        if (Lifetime <= 0)
        {
            FullDestroy();
        }
    }

    void FullDestroy()
    {
        Instantiate(Explosion, _t.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        // Enemy colliders are passed through, so the ball cannot hit the enemy that fired it.
        if (other.tag != "Enemy")
        {
            other.SendMessage("TakeDamage", 15, SendMessageOptions.DontRequireReceiver);
            FullDestroy();
        }
    }
}
