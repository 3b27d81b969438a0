using UnityEngine;

public class object_enemy_head : MonoBehaviour
{
    private void TakeDamage(int _damage)
    {
        // Headshots deal double damage to the parent enemy and give 50 skill-up points.
        transform.parent.SendMessage("TakeDamage", _damage*2, SendMessageOptions.DontRequireReceiver);
	    PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") + 50);
    }
}
