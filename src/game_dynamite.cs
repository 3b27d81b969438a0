using UnityEngine;

public class game_dynamite : MonoBehaviour {
	public GameObject Explosion;
	public GameObject ObjectToDestroy; //Wall for example
	public float TimeToExlode = 5f;

	void SetObjectToDestroy (GameObject obj)
	{
		ObjectToDestroy = obj;
	}

	void Update ()
	{
		TimeToExlode -= Time.deltaTime; //Timer
		// A start value of zero or less explodes on the first Update.
		if (TimeToExlode <= 0) //If exploded
		{
			Instantiate (Explosion, transform.position, Quaternion.identity); //Animation
			if (ObjectToDestroy != null) //Kill object if exists
				Destroy (ObjectToDestroy);
			// Destroying itself stops Update from firing again, so the explosion spawns only once.
			Destroy (gameObject); //Destroy this suka - USELESS OBJECT
		}

	}
}
