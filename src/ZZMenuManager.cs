using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the menu screens and the in-game panel, and switches between menus and gameplay.
/// </summary>
public class ZZMenuManager : MonoBehaviour {

	public GameObject inGameUI;
	public GameObject GamePanelPrefab;
	[HideInInspector]
	public GameObject gamePanel;

	[HideInInspector]
	public GameObject highScoresMenu;
	[HideInInspector]
	public GameObject instructionsMenu;
	[HideInInspector]
	public GameObject multiplayerMenu;
	[HideInInspector]
	public GameObject creditsMenu;
	[HideInInspector]
	public GameObject mainMenu;	
	
	public GameObject menuBackdrop;
		
	public IGMConfirmationDialog confirmationDialog;
	
	private enum MoveDestination
	{
		CENTER, LEFT, RIGHT
	}
	
	private GameObject shownMenu;
	private ZZGameLogic gameLogic;
	private ZZMenuBackgroundCamera backgroundCamera;
	public ZZLoadingScreen loadingScreen;

	void Awake()
	{
		ZZCache.menuManager = this;
		
		// Menus are found among direct children by exact name. Only the main menu starts active.
		foreach(Transform aTransform in transform)
		{
			if(aTransform.name.Equals("Main Menu"))
			{
				mainMenu = aTransform.gameObject;
				mainMenu.SetActiveRecursively(true);
			}
			else if(aTransform.name.Equals("Instructions Menu"))
			{
				instructionsMenu = aTransform.gameObject;
				instructionsMenu.SetActiveRecursively(false);
			}
			else if(aTransform.name.Equals("Multiplayer Menu"))
			{
				multiplayerMenu = aTransform.gameObject;
				multiplayerMenu.SetActiveRecursively(false);
			}
			else if(aTransform.name.Equals("HighScores Menu"))
			{
				highScoresMenu = aTransform.gameObject;
				highScoresMenu.SetActiveRecursively(false);
			}
			else if(aTransform.name.Equals("Credits Menu"))
			{
				creditsMenu = aTransform.gameObject;
				creditsMenu.SetActiveRecursively(false);				
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Fetched in Start because those caches are filled in other objects' Awake.
		gameLogic = ZZCache.gameLogic;
		backgroundCamera = ZZCache.backgroundCamera;
	}

	/// <summary>
	/// Slides the current menu off to the side and the new one to the centre, and moves the
	/// background camera to match.
	/// </summary>
	public void Show(GameObject showingGameObject, GameObject currentGameObject)
	{
		// Submenus push the current menu left. Returning to the main menu pushes it right.
		if(showingGameObject.Equals(multiplayerMenu))
		{
			Move(currentGameObject, MoveDestination.LEFT, false);
			backgroundCamera.MoveToMultiplayer();
		}
		else if(showingGameObject.Equals(mainMenu))
		{
			Move(currentGameObject, MoveDestination.RIGHT, false);
			backgroundCamera.MoveToMainMenu();
		}
		else if(showingGameObject.Equals(instructionsMenu))
		{
			Move(currentGameObject, MoveDestination.LEFT, false);
			backgroundCamera.MoveToInstructions();
		}
		else if(showingGameObject.Equals(highScoresMenu))
		{
			Move(currentGameObject, MoveDestination.LEFT, false);
			backgroundCamera.MoveToHighScores();
		}
		else if(showingGameObject.Equals(creditsMenu))
		{
			Move(currentGameObject, MoveDestination.LEFT, false);
			backgroundCamera.MoveToCredits();
		}
		
		// Runs for every target, so an unlisted menu is still centred but the camera does not
		// move.
		Move(showingGameObject, MoveDestination.CENTER, true);
		
		shownMenu = showingGameObject;
	}
	
	private void Move(GameObject gameObject, MoveDestination destination, bool enable)
	{
		// Local X offsets: ±2000 puts a menu off screen, and 0 is the centre.
		float destinationXValue = 0f;
	
		if(destination == MoveDestination.LEFT)
		{
			destinationXValue = -2000f;
		}
		else if(destination == MoveDestination.RIGHT)
		{
			destinationXValue = 2000f;
		}
		else if(destination == MoveDestination.CENTER)
		{
			destinationXValue = 0f;
		}
		
		Hashtable iTweenHash;
		
		// An incoming menu is enabled before its tween so that it is visible while it slides in.
		if(enable)
		{
			gameObject.SetActiveRecursively(true);
			// ignoretimescale keeps the menu animating even when Time.timeScale is 0.
			iTweenHash = iTween.Hash("x", destinationXValue, "time", 1.0f, "islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad);
		}
		else
		{
			// An outgoing menu is disabled only when its tween finishes, by DisableMenu called on
			// this object.
			iTweenHash = iTween.Hash("x", destinationXValue, "time", 1.0f, "islocal", true, "ignoretimescale", true, 
										"oncomplete", "DisableMenu", "oncompleteparams", gameObject, "oncompletetarget", this.gameObject,
										"easetype", iTween.EaseType.easeInOutQuad);
		}

		iTween.MoveTo(gameObject, iTweenHash);
	}
	
	/// <summary>
	/// iTween oncomplete callback; it receives the moved menu through oncompleteparams.
	/// </summary>
	private void DisableMenu(GameObject gameObject)
	{
		gameObject.SetActiveRecursively(false);
	}

	public void ExitApplication()
	{
		Application.Quit();
	}

	public void ExitToMainMenu()
	{
		// Restores normal time in case the game was paused.
		Time.timeScale = 1.0f;
		
		// Does nothing when no game is running.
		if(gamePanel != null)
		{		
			// Player 1's score is submitted before the panel holding the game is destroyed.
			ZZCache.asteroidManager1.SubmitScore();		
		
			Destroy(gamePanel);
			gamePanel = null;
			inGameUI.SetActiveRecursively(false);
		
			ZZCache.disableTips.Hide(true);
		
			this.gameObject.active = true;
			shownMenu = mainMenu;
			
			menuBackdrop.SetActiveRecursively(true);			
			mainMenu.SetActiveRecursively(true);
			mainMenu.transform.localPosition = Vector3.zero;
		
			// Resets the submenus to their off-screen positions. High scores, instructions and
			// credits sit at y 520.
			multiplayerMenu.transform.localPosition = new Vector3(2000, 0, 0);
			highScoresMenu.transform.localPosition = new Vector3(2000, 520, 0);
			instructionsMenu.transform.localPosition = new Vector3(2000, 520, 0);
			creditsMenu.transform.localPosition = new Vector3(2000, 520, 0);
		}
	}
	
	//This method is called when the DPAD button on the menu screen is
	//pressed, which results in either back to main menu animation or 
	//closing the application
	public void SwitchMenus()
	{	
		// Restores normal time in case it had been set to zero.
		Time.timeScale = 1.0f;
		
		if(gamePanel == null)
		{ //handle this only when the user isn't playing the game
		
			// A null shownMenu means nothing has been shown yet, so the main menu is treated as
			// current.
			if((shownMenu == null) || shownMenu.Equals(mainMenu))
			{
				// Back on the main menu asks for confirmation before quitting.
				confirmationDialog.Show(IGMConfirmationDialog.ConfirmationType.EXITGAME, ExitApplication);
			}
			else if(shownMenu.Equals(multiplayerMenu))
			{
				Show(mainMenu, multiplayerMenu);
			}
			else if(shownMenu.Equals(creditsMenu))
			{
				Show(mainMenu, creditsMenu);
			}
			else if(shownMenu.Equals(instructionsMenu))
			{
				Show(mainMenu, instructionsMenu);
			}
			else if(shownMenu.Equals(highScoresMenu))
			{
				Show(mainMenu, highScoresMenu);
			}
		}
	}

	//This function begins the game (the shuttle appears).
	//
	//param multiplayer: If the game is a multiplayer game
	//param versus: If multiplayer is true and versus is true, two
	//players fight against each other for a higher score. Otherwise,
	//the two players must work together to accomplish a common goal
	//of earning the most score total
	public void BeginGame(bool multiplayer, bool versus)
	{
		// These flags must be set before RestartGame builds the game panel.
		gameLogic.multiplayer = multiplayer;
		gameLogic.versus = versus;
		
		if(multiplayer) {
			if(versus) {
				Lumos.Event("Mode: Versus");
			} else {
				Lumos.Event("Mode: Coop");
			}
		} else {
			Lumos.Event("Mode: Singleplayer");
		}
		
		// The ship cache is cleared so the new game registers a fresh ship.
		ZZCache.ship = null;
		loadingScreen.Show();
		this.gameObject.SetActiveRecursively(false);
		menuBackdrop.SetActiveRecursively(false);
		// The camera is reset so that returning to the menus starts from the origin in MAINMENU.
		backgroundCamera.transform.position = Vector3.zero;
		backgroundCamera.currState = ZZMenuBackgroundCamera.MenuState.MAINMENU;
		// Passing true skips the loading and ship steps already done above.
		RestartGame(true);
	}

	public void RestartGame()
	{
		RestartGame(false);
	}

	//This function restarts the actual gameplay (after the player loses or wins)
	private void RestartGame(bool calledFromMainMenu)
	{ //restarts the game
		
		if(!calledFromMainMenu)
		{			
			ZZCache.ship = null;
			loadingScreen.Show();
		}
	
		// The game must always start at normal speed, even if the previous one was left paused.
		// While the loading screen shows, time stays stopped until its Hide puts it back.
		if(!ZZLoadingScreen.isLoading)
		{
			Time.timeScale = 1.0f;
		}
		inGameUI.SetActiveRecursively(false);
		ZZCache.disableTips.Hide(true);
		//delete game, reinstantiate
		if(gamePanel != null)
		{
			// Destroy is deferred to the end of the frame, so the old and new panels coexist
			// briefly.
			Destroy(gamePanel);
		}
		gamePanel = Instantiate(GamePanelPrefab) as GameObject;
		Transform gamePanelTrans = gamePanel.transform;
		// Copies the prefab's local transform onto the instance.
		gamePanelTrans.localPosition = GamePanelPrefab.transform.localPosition;
		gamePanelTrans.localRotation = GamePanelPrefab.transform.localRotation;
		gamePanelTrans.localScale = GamePanelPrefab.transform.localScale;
		gamePanel.SetActiveRecursively(true);
				
		inGameUI.SetActiveRecursively(true);
	}
}
