/*
 * Maps main menu option names to actions. Singleplayer starts a game at once, Exit quits, and the
 * other names slide to a submenu through the menu manager.
 */
using UnityEngine;

public class ZZMainMenu : ZZMenu {

	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void OnClick(string optionName)
	{
		if(optionName.Equals("Singleplayer"))
		{
			// Single player, so the multiplayer and versus flags are both false.
			menuManager.BeginGame(false, false);
		}
		else if(optionName.Equals("Multiplayer"))
		{
			menuManager.Show(menuManager.multiplayerMenu, this.gameObject);
		}
		else if(optionName.Equals("Instructions"))
		{
			menuManager.Show(menuManager.instructionsMenu, this.gameObject);
		}
		else if(optionName.Equals("HighScores"))
		{
			menuManager.Show(menuManager.highScoresMenu, this.gameObject);
		}
		else if(optionName.Equals("Credits"))
		{
			menuManager.Show(menuManager.creditsMenu, this.gameObject);
		}
		else if(optionName.Equals("Exit"))
		{
			Application.Quit();
		}
	}
}
