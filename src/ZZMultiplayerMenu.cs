/*
 * Coop and Versus both start a multiplayer game and differ only in the versus flag; Back returns
 * to the main menu.
 */
using UnityEngine;

public class ZZMultiplayerMenu : ZZMenu {

	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void OnClick(string optionName)
	{
		if(optionName.Equals("Coop"))
		{
			menuManager.BeginGame(true, false);
		}
		else if(optionName.Equals("Versus"))
		{
			menuManager.BeginGame(true, true);
		}
		else if(optionName.Equals("Back"))
		{
			menuManager.Show(menuManager.mainMenu, this.gameObject);
		}
	}
}
