/*
 * Sets the Text once at Start: Eng when PlayerPrefs Language is 0, otherwise Rus.
 */
using UnityEngine;
using UnityEngine.UI;

public class gui_translator : MonoBehaviour
{
	public string Eng;
	public string Rus;
	
	private void Start()
	{
		if (PlayerPrefs.GetInt("Language") == 0)
		{
			GetComponent<Text>().text = Eng;
		}
		else
		{
			GetComponent<Text>().text = Rus;
		}
	}
}
