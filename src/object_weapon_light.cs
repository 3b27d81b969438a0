/*
 * Fades this Light by 5 intensity per second until it reaches zero, from 1 to 0 in 0.2 seconds.
 */
using UnityEngine;

public class object_weapon_light : MonoBehaviour {

    private Light light;

    // Запуск
	private void Start () {
        light = GetComponent<Light>();
	}

    // Апдейт
	private void Update () {
        if (light.intensity > 0)
        {
            light.intensity -= Time.deltaTime*5;
        }
	}
}
