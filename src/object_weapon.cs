/*
 * A pickup used once. On the first player touch, "health" sends AddHealth 10, and any other type
 * sends TakeWeapon and hides the child Model. It then plays its sound and turns off its light and
 * particles.
 */
using UnityEngine;

public class object_weapon : MonoBehaviour
{

    public string    WeaponType = "fukk";
    // WeaponType = Shotgun, Uzi, Machinegun, Knife, health

    private bool _picked;
    private AudioSource _audio;

    // Запуск
    private void Start()
    {
        _audio = GetComponent<AudioSource>();
    }

    // Действия на Апдейт
    private void Update()
    {
        // The object stays until the pickup sound ends, and _picked blocks a second pickup
        // meanwhile.
        if (_picked && !_audio.isPlaying)
        {
            Destroy(gameObject);
        }
    }

    // Подбор предмета игроком
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !_picked)
        {
            if (WeaponType == "health")
            {
                other.SendMessage("AddHealth", 10, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                other.SendMessage("TakeWeapon", WeaponType, SendMessageOptions.DontRequireReceiver);
                transform.FindChild("Model").gameObject.SetActive(false);
            }
            _audio.Play();
            _picked = true;
            GetComponent<Light>().enabled = false;
            GetComponent<ParticleSystem>().Stop();
        }
    }
}
