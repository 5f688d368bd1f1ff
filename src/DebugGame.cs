/*
 * Each click deactivates the next listed object; the click after the last one reactivates them all
 * and starts again.
 */
using UnityEngine;

public class DebugGame : MonoBehaviour {
	
	public GameObject[] gameObjectsToDisable;
	int index;
	

	void OnClick()
	{
		if(gameObjectsToDisable != null)
		{
			// Index equals Length only after every object is disabled; with three objects, clicks
			// one to three disable and click four restores.
			if(index == gameObjectsToDisable.Length)
			{
				Debug.Log("ENABLING ALL OBJECTS");
				foreach(GameObject go in gameObjectsToDisable)
				{
					go.SetActiveRecursively(true);
				}
				index = 0;			
			}
			else
			{
				Debug.Log("Disabled " + gameObjectsToDisable[index].name);
				gameObjectsToDisable[index].SetActiveRecursively(false);		
				index++;
			}			
		}	
	}
}
