/*
 * Handles presses in the playable area and sends a world-space destination to player 1. In
 * multiplayer it sends it to whichever player owns that side of the ship. After game over, a press
 * returns to the main menu. It registers itself in ZZCache, which ZZTouchWindow uses to forward
 * clamped presses. It follows the same ZZCamera zoom events but grows by only a fraction of each
 * step.
 */
using UnityEngine;

public class ZZTouchWindowLimited : MonoBehaviour
{
	private ZZPlayerManager playerManager;
	private ZZPlayer player1, player2;
	private Camera mainCamera;
	private float sizeMultiplier, numOfChunks;
	private Transform myTransform;
	private Vector2 sizeToBeAdded;
	private ZZAsteroidManager asteroidManager;
	private ZZGameLogic gameLogic;
	private bool isMultiplayer;
    
    private bool onHPMachine;
    
    [HideInInspector]
    public bool canClick;

	private void Awake()
    {
        onHPMachine = false;
		ZZCache.limitedWindow = this;
        ZZCamera.OnZoomInit += InitializeZoom;
        ZZCamera.OnOrthoSizeChanged += DuringZoom;
        ZZCamera.OnOrthoSizeChangedEnded += EndZoom;
	}
	
	private void Start() {
		myTransform = transform;
		mainCamera = ZZCache.mainCamera.camera;
		playerManager = ZZCache.playerManager;
		player1 = playerManager.player1;
		player2 = playerManager.player2;
		gameLogic = ZZCache.gameLogic;
		
		// Read once here, so a later change to gameLogic.multiplayer is not seen.
		isMultiplayer = gameLogic.multiplayer;
		
        asteroidManager = ZZCache.asteroidManager1;
	}
	
	private void OnDisable()
	{
		ZZCamera.OnZoomInit -= InitializeZoom;
        ZZCamera.OnOrthoSizeChanged -= DuringZoom;
        ZZCamera.OnOrthoSizeChangedEnded -= EndZoom;
        // The cache entry is cleared, so ZZTouchWindow must not forward presses while this object
        // is disabled. A restarted game's window that has already taken the entry keeps it.
        if (ZZCache.limitedWindow == this) {
            ZZCache.limitedWindow = null;
        }
	}
	
    private void InitializeZoom(float sizeMultiplier, float numOfChunks) {
		this.sizeMultiplier = sizeMultiplier;
		this.numOfChunks = numOfChunks;
		
		UpdateVariables();
	}
	
	private void DuringZoom(float currentSize) {
		if (myTransform == null) {
			myTransform = transform;
		}
		
		Vector3 myScale = myTransform.localScale;
		
		// A step of 1 adds 0.02 to x and 0.088 to y per call.
		myTransform.localScale = new Vector3(myScale.x + sizeToBeAdded.x * .02f,
											 myScale.y + sizeToBeAdded.y * .088f,
											 myScale.z);

	}
	
	private void EndZoom(float currentSize) {
		UpdateVariables();
	}
	
	private void UpdateVariables() {
        // Zoom events are subscribed in Awake and may arrive before Start assigns myTransform.
        if (myTransform == null) {
            myTransform = transform;
        }
        
		Vector3 oldScale = myTransform.localScale;
		Vector3 newScale = oldScale * sizeMultiplier;
		
		Vector3 toBeAdded = (newScale - oldScale) / numOfChunks;
		sizeToBeAdded = new Vector2(toBeAdded.x, toBeAdded.y);
	}
	
	public void HandleOnPress(Vector3 destination, bool isDown) {
        
        // While onHPMachine is false, releases stop here, so only presses go on.
        if (!onHPMachine && !isDown) {
            return;
        }
        
        if (!gameLogic.beginHints) {
            return;
        }
        
        if (!canClick) {
            return;
        }
        
        // A press while the tips panel is shown only hides it.
        if (ZZCache.disableTips.isShown) {
            ZZCache.disableTips.Hide(false);
            return;
        }
        
        if (mainCamera != null) {
            // move player
            ZZPlayer selectedPlayer;
            if (isMultiplayer) {
                // Presses left of the ship's x go to player 2 and all others to player 1.
                if (destination.x < ZZCache.ship.transform.position.x) {
                    selectedPlayer = player2;
                } else {
                    selectedPlayer = player1;
                }
            } else {
                selectedPlayer = player1;
            }
            
            selectedPlayer.MoveTo(destination);
        }
        
        // This runs after the move, so the press that leaves a finished game also moves a player
        // first.
        if (isDown && asteroidManager != null && asteroidManager.gameOverMessageDisplayed) {
            // Otherwise, quit the game and go back to the main menu (OnGameOver ())
            Destroy(ZZCache.menuManager.gamePanel);
			ZZCache.menuManager.gamePanel = null;
			ZZCache.menuManager.inGameUI.SetActiveRecursively(false);
			ZZCache.menuManager.gameObject.active = true;
			ZZCache.menuManager.menuBackdrop.SetActiveRecursively(true);
			ZZCache.menuManager.mainMenu.SetActiveRecursively(true);
			ZZCache.menuManager.mainMenu.transform.localPosition = Vector3.zero;
            // The other menus are placed at x 2000 so that only the main menu sits at the origin.
            ZZCache.menuManager.multiplayerMenu.transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);
            ZZCache.menuManager.highScoresMenu.transform.localPosition = new Vector3(2000.0f, 520.0f, 0.0f);
            ZZCache.menuManager.instructionsMenu.transform.localPosition = new Vector3(2000.0f, 520.0f, 0.0f);
            
            Utils.DisplayRatingsPopup(0);
        }
	}
	
	private void OnPress(bool isDown)
	{
		// Unlike ZZTouchWindow, a press on this collider is passed on without clamping.
		HandleOnPress(mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos), isDown);
	}
}
