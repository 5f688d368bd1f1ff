/*
 * Base for menu option buttons, where Start gets each menu's controller from the cached menu
 * manager so subclasses can forward clicks by name.
 */
using UnityEngine;

public class ZZUIOption : MonoBehaviour {
	
	protected ZZMainMenu mainMenu;
	protected ZZMultiplayerMenu multiplayerMenu;
	protected ZZInstructionsMenu instructionsMenu;
	protected ZZHighScoresMenu highScoresMenu;
	protected ZZCreditsMenu creditsMenu;

	// Use this for initialization
	void Start () 
	{
		// The menu manager must already have registered itself and found its menu children in
		// Awake, or these lookups throw on a null menu.
		ZZMenuManager menuManager = ZZCache.menuManager;
		mainMenu = menuManager.mainMenu.GetComponent<ZZMainMenu>();
		multiplayerMenu = menuManager.multiplayerMenu.GetComponent<ZZMultiplayerMenu>();
		instructionsMenu = menuManager.instructionsMenu.GetComponent<ZZInstructionsMenu>();
		highScoresMenu = menuManager.highScoresMenu.GetComponent<ZZHighScoresMenu>();
		creditsMenu = menuManager.creditsMenu.GetComponent<ZZCreditsMenu>();
	}
}
