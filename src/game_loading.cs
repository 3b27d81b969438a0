/*
 * Counts TimeToLoad down each frame, then loads the next scene by build index.
 */
using UnityEngine;

public class game_loading : MonoBehaviour
{	
	public float TimeToLoad = 1;
	
	void Update()
	{
		if (TimeToLoad > 0)
		{
			TimeToLoad = TimeToLoad - Time.deltaTime;
		}
		else 
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
