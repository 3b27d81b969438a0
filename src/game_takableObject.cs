/*
 * A pickup that pulses the alpha of its Effect renderer. When the mouse is over it within 2 units
 * of the player, pressing E hands it to the Player as an inventory item or a weapon. With
 * ThisEffect set, the component only pulses its own renderer and skips the pickup setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_takableObject : MonoBehaviour
{	
	public string Name = "Object";
	public string RuName = "Обжект";
	public bool IsWeapon;
	
	public bool ThisEffect;
	public Renderer Effect;
	public GameObject DestroyEffect;
	
	private bool direction;
	private Text useText;
	private Transform player;
	private Vector3 position;
	private bool canTake;
	
	void Awake ()
	{
		if (ThisEffect)
		{
			Effect = GetComponent<Renderer>();
		}
		else 
		{
			Effect = transform.FindChild("Effect").GetComponent<Renderer>();
			useText = GameObject.Find("UseText").GetComponent<Text>();
			player = GameObject.Find("Player").transform;
			// Distance is checked against this spawn position, not the current one.
			position = transform.position;
		}
	}
	
	void Update () 
	{
		if(direction)
		{
			// Alpha bounces between about 0.25 and 0.65, changing by 0.0115 per frame.
			if (Effect.material.color.a > 0.65f)
			{
				direction = false;
			}
			Effect.material.color += new Color(0, 0, 0, 0.0115f);
		}
		else
		{
			if(Effect.material.color.a < 0.25f)
			{
				direction = true;
			}
			Effect.material.color -= new Color(0, 0, 0, 0.0115f);
		}
		
		if(Input.GetKeyDown(KeyCode.E) && canTake && Time.timeScale > 0f && !ThisEffect)
		{
			// Destroy takes effect at the end of the frame, so transform.position below is still
			// usable.
			Destroy(gameObject);
			if(DestroyEffect != null)
			{
				Instantiate(DestroyEffect, transform.position, Quaternion.identity);
			}
			if (!IsWeapon)
			{
				player.SendMessage("AddObjectByName", Name, SendMessageOptions.DontRequireReceiver);
			}
			else 
			{
				player.SendMessage("TakeWeapon", Name, SendMessageOptions.DontRequireReceiver);
			}
			useText.text = string.Empty;
		}
	}
	
	private void OnMouseEnter()
	{
		// The distance is checked only on entering, so canTake stays true until the mouse leaves.
		if(!ThisEffect && Vector3.Distance(player.position, position) <= 2f && Time.timeScale > 0f)
		{
			if (PlayerPrefs.GetInt("Language") == 0)
			{
				useText.text = "Press E to take \"" + Name + "\".";
			}
			else 
			{
				useText.text = "Нажмите E, чтобы взять \"" + RuName + "\".";
			}
			canTake = true;
		}
	}
	private void OnMouseExit()
	{
		if(Time.timeScale > 0f && !ThisEffect)
		{
			useText.text = string.Empty;
			canTake = false;
		}
	}
}
