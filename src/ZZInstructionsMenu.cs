/*
 * Instructions menu whose only handled option, Back, slides back to the main menu through the
 * shared menu manager.
 */
using UnityEngine;

public class ZZInstructionsMenu : ZZMenu {

	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void OnClick(string optionName)
	{
		if(optionName.Equals("Back"))
		{	
			menuManager.Show(menuManager.mainMenu, this.gameObject);
		}
	}

}
