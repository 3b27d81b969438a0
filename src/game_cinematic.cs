using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class game_cinematic : MonoBehaviour
{
	public int CinematicNumber;
	public float[] Parts;
	//These objects needs to make an explosion
	public AudioClip Explosion;
	public AudioClip Explosion2;
	public ParticleSystem Particles1;
	public GameObject Particles2;
	public GameObject ArmyPilot;
	public GameObject ArmyPilotDied;
	public Light LightToChange;
	private AudioSource audio;
	private Camera cam;
	private int part = 0;
	public Image Blinder;
	private bool smallPartDone = false;
	private float shootSoundTimer = 0.3f;

	void Start ()
	{
		//Gets componets to use them later
		cam = GetComponent<Camera> ();
		audio = GetComponent<AudioSource>();
	}

	void Update ()
	{
		// Parts holds the duration in seconds of each step. The last entry is never counted down,
		// so the final step keeps running until a scene load ends it. With zero or one entries,
		// part stays at 0.
		if (part < Parts.Length - 1) //If it's not last part
		{
			// This uses up the inspector values in place, so a finished step stays expired.
			Parts[part] -= Time.deltaTime; //Timer
			if (Parts [part] < 0) 
			{
				// Time that overshoots past zero is dropped rather than carried over, and at most
				// one step advances per frame.
				part++; //Next part
				// This prints the new step's remaining time.
				print (part + " - " + Parts [part]); //Write about this in console
				// Branches that set smallPartDone run for one frame only. Branches that don't set
				// it run every frame of their step.
				smallPartDone = false; //Go to doing small stuff
			}
		}
		//Cinematic in game when pilot die
		if (CinematicNumber == 0) 
		{
			if (!smallPartDone) 
			{
				if (part == 1) 
				{
					// The fade is per frame, not per second: going from alpha 1 to 0 at 0.005
					// takes 200 frames.
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 3) 
				{
					smallPartDone = true; //We done with this small part
					audio.clip = Explosion; //Change sound to explode
					LightToChange.color = new Color (1f, 0.25f, 0.15f); //Add red color for light source for every explsion particle
					LightToChange.GetComponent<AudioSource> ().Play (); //Play alarm sound
					audio.Play (); //Play explode sound
					Particles1.Play (); //Play animation
					Particles2.SetActive (true); //Same as previos comment
					ArmyPilot.SetActive (false); //We don't need this model - it will give porblems at results screen
					ArmyPilotDied.SetActive (true); //Show dead pilot's model
					// This must follow the fade-out of step 1, because the white flash needs full
					// alpha before step 4 fades it again.
					Blinder.color = new Color (1f, 1f, 1f, 1f); //In 3rd part it makes black screen, make it white now to disappear
					GetComponent<MotionBlur> ().enabled = true; //Make motion blur cool for death - cinematic mode
					SendMessage ("GetShake", SendMessageOptions.DontRequireReceiver); //Do shake
				} else if (part == 4) 
				{
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 5) 
				{
					smallPartDone = true;
					Blinder.color = new Color (0f, 0f, 0f, 0f); //Make it transperent
				} else if (part == 6) 
				{
					Blinder.color += new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 7) 
				{
					smallPartDone = true;
					audio.clip = Explosion2; //We need another sound - explosion on crash
					LightToChange.GetComponent<AudioSource> ().Stop (); //Alarm sound stop now
					audio.Play (); //Let's Play
				} else if (part == 8) 
				{
					smallPartDone = true;
					Application.LoadLevel (Application.loadedLevel + 1); //Start level to make it appear under black empty space :
				}
			}
		} else if (CinematicNumber == 1) //In game, when game done
		{
			if (!smallPartDone) 
			{
				if (part == 0) 
				{
					ArmyPilot.transform.position -= new Vector3 (0f, 0.1f, 0f); //Move pilot below little by little
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 1) 
				{
					smallPartDone = true;
					Blinder.color = new Color (1f, 1f, 1f, 0f); //Make it appear
				} else if (part == 2) 
				{
					// Moves 1/16 of a unit per frame, so the zoom speed depends on frame rate.
					transform.position += transform.forward/16; //Camera goes closer to him - zoom effect
					Blinder.color += new Color (0f, 0f, 0f, 0.005f); //Blackout effect
				} else if (part == 3) 
				{
					//Now, final text fade-effect from black to white
					Text forChange = GameObject.Find ("FinalText").GetComponent<Text> ();
					forChange.color += new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 4) 
				{
					Application.LoadLevel (0); //Load menu
				}
			}
		} else if (CinematicNumber == 2) //In game, when game done
		{
			if (!smallPartDone) 
			{
				if (part == 0) 
				{
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
					ArmyPilot.transform.position += ArmyPilot.transform.up/1.5f;
					transform.rotation = Quaternion.LookRotation (ArmyPilot.transform.position - transform.position);
				} else if (part == 1) 
				{
					// On the first frame of step 1 the camera hasn't been moved yet, so the pilot
					// is reset to the start point. After the next lines set the camera there,
					// later frames skip this reset.
					if (transform.position != ArmyPilotDied.transform.position) 
					{
						//Set position from cinematic number 0
						ArmyPilot.transform.position = new Vector3 (336.9f, 71.9f, 74.1f);
					}
					transform.position = ArmyPilotDied.transform.position; //Set dead pilot's model position
					transform.rotation = ArmyPilotDied.transform.rotation; //Same thing with rotation
					ArmyPilot.GetComponent<ParticleSystem> ().Play (); //Fire from explosion to play
				} else if (part == 2) 
				{
					Blinder.color += new Color (0f, 0f, 0f, 0.005f); //Again blackout-effect
				} else if (part == 3) 
				{
					// smallPartDone is never set in this cinematic, so every branch here repeats
					// each frame.
					Application.LoadLevel (Application.loadedLevel + 1); //Load error-restore screen
				}

				if (part >= 1) //After 2 cinematic start
				{
					// Falls from y 71.9 to 52.5, which is 19.4 units at 5 per second, about 3.9 s.
					ArmyPilot.transform.position = Vector3.MoveTowards (ArmyPilot.transform.position, new Vector3 (336.9f, 52.5f, 74.1f), Time.deltaTime * 5); //Freefall with rotation
				}
			}
		} else if (CinematicNumber == 3) //In game, when game done
		{
			if (!smallPartDone) 
			{
				if (part == 0) 
				{
					ArmyPilot.transform.position -= ArmyPilot.transform.forward/2.5f; //Move pilot to you
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
				} else if (part == 1) 
				{
					smallPartDone = true;
					Blinder.color = new Color (1f, 1f, 1f, 0f);
				} else if (part == 2) 
				{
					Blinder.color += new Color (0f, 0f, 0f, 0.01f);
				} else if (part == 3) 
				{
					Text forChange = GameObject.Find ("FinalText").GetComponent<Text> ();
					forChange.color += new Color (0f, 0f, 0f, 0.01f);
				} else if (part == 4) 
				{
					Application.LoadLevel (0);
				}
			}
		} else if (CinematicNumber == 4) //In game, when game done
		{
			if (!smallPartDone) 
			{
				if (part == 0) 
				{
					transform.position += transform.forward/20;
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
					//Make random shoot sounds for movie mode
					if (shootSoundTimer <= 0) 
					{
						GetComponent<AudioSource> ().Play ();
						shootSoundTimer = 0.5f;
					} else 
					{
						shootSoundTimer -= Time.deltaTime;
					}
				} else if (part == 1) 
				{
					transform.position += transform.forward/20;
					//Play run sound
					if (!ArmyPilot.GetComponent<AudioSource> ().isPlaying) 
					{
						ArmyPilot.GetComponent<AudioSource> ().Play ();
					}
					ArmyPilot.transform.position += ArmyPilot.transform.forward; //EVERYBODY MOVE TO THE FRONT!!!
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
					//Make random shoot sounds for movie mode
					if (shootSoundTimer <= 0) 
					{
						GetComponent<AudioSource> ().Play ();
						shootSoundTimer = 0.5f;
					} else 
					{
						shootSoundTimer -= Time.deltaTime;
					}
				} else if (part == 2) 
				{
					// smallPartDone keeps this to a single frame. After Destroy, ArmyPilot is gone
					// and later frames can't use it.
					Instantiate (ArmyPilotDied, ArmyPilot.transform.position, Quaternion.identity);
					Destroy (ArmyPilot);
					Blinder.color = new Color (1f, 1f, 1f, 1f);
					smallPartDone = true;
				} else if (part == 3) 
				{
					Application.LoadLevel (Application.loadedLevel + 1);
				}
			}
		} else if (CinematicNumber == 5) //In game, when game done
		{
			if (!smallPartDone) 
			{
				if (part == 0) 
				{
					// Starts fully white so step 1 can fade it out.
					Blinder.color = new Color (1f, 1f, 1f, 1f);
					smallPartDone = true;
				} else if (part ==1)
				{
					Blinder.color -= new Color (0f, 0f, 0f, 0.005f);
				}else if (part == 2) 
				{
					transform.position = Vector3.MoveTowards (transform.position, ArmyPilot.transform.position, Time.deltaTime * 2);
					transform.rotation = Quaternion.RotateTowards (transform.rotation, ArmyPilot.transform.rotation, Time.deltaTime * 50);
				} else if (part == 3) 
				{
					Application.LoadLevel (Application.loadedLevel + 1);
				}
			}
		}
	}
}
