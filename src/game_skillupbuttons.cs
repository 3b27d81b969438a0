/*
 * Drives the skill screen from PlayerPrefs, with each element's role taken from its GameObject
 * name. An element whose name contains "Points" shows the unspent point count, and one without
 * "Points" or "Plus" is a bar. Buttons named "Plus 1", "Plus 2" and "Plus 3" spend a point on
 * MaxHealth, MovingSpeed or WeaponDamage.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_skillupbuttons : MonoBehaviour
{	
	public string ButtonName;
	
	public bool isText = true;
	public bool isButton;
	
	private Button ThisButton;
	private Text _text;
	private RectTransform _rect;
	
	void Awake () 
	{
		// The GameObject name replaces any Inspector value, since every lookup depends on it.
		ButtonName = gameObject.name;
		if (isText) _text = gameObject.GetComponent<Text>();
		else _rect = gameObject.GetComponent<RectTransform>();
	}
	
	void Start()
	{
		if (isButton)
		{
			ThisButton = gameObject.GetComponent<Button>();
			ThisButton.onClick.AddListener(() =>
			                               {
				ButtonWorker();
			});
		}
	}

	void Update () 
	{
		if (ButtonName.Contains("Points"))
		{
			if (isText)
				_text.text = PlayerPrefs.GetInt("Points") + "";
		}
		else if (!ButtonName.Contains("Points") && !ButtonName.Contains("Plus"))
		{
			// The bar's name is its PlayerPrefs key, and the bar is 19 units wide per level; level
			// 4 gives 76.
			_rect.sizeDelta = new Vector2(19 * PlayerPrefs.GetInt(ButtonName), 19);
		}
	}

	private void ButtonWorker()
	{
		// Each skill stops at 10, and after each raise the Player gets the matching Up message.
		if (PlayerPrefs.GetInt("Points") > 0)
		{
			if (ButtonName == "Plus 1" && PlayerPrefs.GetInt("MaxHealth") < 10)
			{
				PlayerPrefs.SetInt("MaxHealth", PlayerPrefs.GetInt("MaxHealth") + 1);
				GameObject.Find("Player").SendMessage("UpMaxHealth", SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 1);
			}
			else if (ButtonName == "Plus 2" && PlayerPrefs.GetInt("MovingSpeed") < 10)
			{
				PlayerPrefs.SetInt("MovingSpeed", PlayerPrefs.GetInt("MovingSpeed") + 1);
				GameObject.Find("Player").SendMessage("UpMovingSpeed", SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 1);
			}
			else if (ButtonName == "Plus 3" && PlayerPrefs.GetInt("WeaponDamage") < 10)
			{
				PlayerPrefs.SetInt("WeaponDamage", PlayerPrefs.GetInt("WeaponDamage") + 1);
				GameObject.Find("Player").SendMessage("UpWeaponDamage", SendMessageOptions.DontRequireReceiver);
				PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 1);
			}
		}
	}
}
