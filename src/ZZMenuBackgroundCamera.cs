/*
 * Moves the menu background camera between a fixed point for each menu, and bobs it up and down
 * while it rests. Start records the points. Each Move method resets the bob timer and sets MOVING
 * with a target state. Update then travels toward the target at constant speed, snaps onto it when
 * close, and switches to that state's branch, which oscillates around the point. Awake registers
 * the instance in the cache so the menu manager can drive it.
 */
using UnityEngine;

public class ZZMenuBackgroundCamera : MonoBehaviour {

	public enum MenuState
	{
		MAINMENU,
		INSTRUCTIONS,
		MULTIPLAYER,
		HIGHSCORES,
		CREDITS,
		MOVING
	}

	/// <summary>
	/// Public so the menu manager can put it back to MAINMENU when a game begins.
	/// </summary>
	public MenuState currState;
	/// <summary>
	/// Read only while currState is MOVING, and copied into currState on arrival.
	/// </summary>
	private MenuState targetState;
	
	private Vector3 startPoint;
	private Vector3 instructionsPoint;
	private Vector3 multiplayerPoint;
	private Vector3 highscoresPoint;
	private Vector3 creditsPoint;
	
	public Transform instructionsTransform;
	public Transform multiplayerTransform;
	public Transform highscoresTransform;
	public Transform creditsTransform;

	/// <summary>
	/// Phase of the vertical bob in seconds, wrapped back below 2π.
	/// </summary>
	private float moveTimer = 0f;
	/// <summary>
	/// Travel speed in world units per second while MOVING.
	/// </summary>
	private float speed = 4000f;

	void Awake()
	{
		ZZCache.backgroundCamera = this;
	}

	// Use this for initialization
	void Start () 
	{
		// The main menu point is wherever the camera sits when Start runs.
		startPoint = this.transform.position;
		instructionsPoint = instructionsTransform.transform.position;
		multiplayerPoint = multiplayerTransform.transform.position;
		highscoresPoint = highscoresTransform.transform.position;
		creditsPoint = creditsTransform.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(currState == MenuState.MOVING)
		{
			// MAINMENU has no branch below, so it falls through to startPoint.
			Vector3 targetPoint = startPoint;			
			if(targetState == MenuState.INSTRUCTIONS)
				targetPoint = instructionsPoint;
			else if(targetState == MenuState.MULTIPLAYER)
				targetPoint = multiplayerPoint;
			else if(targetState == MenuState.HIGHSCORES)
				targetPoint = highscoresPoint;
			else if(targetState == MenuState.CREDITS)
				targetPoint = creditsPoint;
				
			Vector3 offset = (targetPoint - this.transform.position);
			// Within 150 units the camera snaps onto the point. For example, at 4000 units per
			// second and 60 fps one step is about 67 units, so a step ends inside this window
			// rather than jumping past it.
			if(offset.magnitude <= 150)
			{
				this.transform.position = targetPoint;
				currState = targetState;
			}
			else
			{
				// Same speed at any distance, scaled by frame time.
				offset = offset.normalized * speed * Time.deltaTime;
				this.transform.position += offset;
			}
		}
		else if(currState == MenuState.MAINMENU)
		{
			moveTimer += Time.deltaTime;
			// Wrapping keeps the timer small, and since sine is periodic the motion is unchanged.
			if(moveTimer > (Mathf.PI * 2.0f))
			{
				moveTimer -= (Mathf.PI * 2.0f);
			}
			
			// Bobs 50 units above and below the point, one full cycle about every 6.3 seconds.
			this.transform.position = startPoint + Vector3.up * Mathf.Sin(moveTimer) * 50;
		}
		else if(currState == MenuState.INSTRUCTIONS)
		{
			moveTimer += Time.deltaTime;
			if(moveTimer > (Mathf.PI * 2.0f))
			{
				moveTimer -= (Mathf.PI * 2.0f);
			}
			
			this.transform.position = instructionsPoint  + Vector3.up * Mathf.Sin(moveTimer) * 50;
		}
		else if(currState == MenuState.MULTIPLAYER)
		{
			moveTimer += Time.deltaTime;
			if(moveTimer > (Mathf.PI * 2.0f))
			{
				moveTimer -= (Mathf.PI * 2.0f);
			}
			
			this.transform.position = multiplayerPoint  + Vector3.up * Mathf.Sin(moveTimer) * 50;
		}
		else if(currState == MenuState.HIGHSCORES)
		{
			moveTimer += Time.deltaTime;
			if(moveTimer > (Mathf.PI * 2.0f))
			{
				moveTimer -= (Mathf.PI * 2.0f);
			}
			
			this.transform.position = highscoresPoint  + Vector3.up * Mathf.Sin(moveTimer) * 50;
		}
		else if(currState == MenuState.CREDITS)
		{
			moveTimer += Time.deltaTime;
			if(moveTimer > (Mathf.PI * 2.0f))
			{
				moveTimer -= (Mathf.PI * 2.0f);
			}
			
			this.transform.position = creditsPoint  + Vector3.up * Mathf.Sin(moveTimer) * 50;
		}
	}
	
	public void MoveToMainMenu()
	{
		// The timer does not advance while MOVING, so after the snap the bob starts from sin 0 = 0
		// and the camera does not jump.
		moveTimer = 0f;
		currState = MenuState.MOVING;
		targetState = MenuState.MAINMENU;
	}
	
	public void MoveToInstructions()
	{
		moveTimer = 0f;
		currState = MenuState.MOVING;
		targetState = MenuState.INSTRUCTIONS;
	}
	
	public void MoveToMultiplayer()
	{
		moveTimer = 0f;
		currState = MenuState.MOVING;
		targetState = MenuState.MULTIPLAYER;
	}
	
	public void MoveToHighScores()
	{
		moveTimer = 0f;
		currState = MenuState.MOVING;
		targetState = MenuState.HIGHSCORES;
	}
	
	public void MoveToCredits()
	{
		moveTimer = 0f;
		currState = MenuState.MOVING;
		targetState = MenuState.CREDITS;
	}
}
