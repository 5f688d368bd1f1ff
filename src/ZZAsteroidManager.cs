/*
 * Drives one player's side of the asteroid field: a countdown in Update spawns asteroids from a
 * reusable pool, picks special types and power-up triggers from a running count, and speeds up
 * over time. Camera zoom events reset the vertical spawn band and rescale spawn intervals, and the
 * stage event switches on the final-stage acceleration. StasisMode halves spawn rate and asteroid
 * speeds for a timed window. GameOverBlast stops spawning and pushes asteroids away from the ship;
 * then the player-1 manager alone, after a two-second wait, submits scores, achievements and
 * per-mode statistics for itself and the player-2 manager, and shows the game-over label.
 */
using System;
using System.Collections;
using UnityEngine;
public class ZZAsteroidManager : MonoBehaviour
{
	
	// Public Declarations
	public GameObject			asteroidPrefab;
	public GameObject			rockCloud;
	public GameObject			sparks;
	public GameObject			stasisCloud;
	
	/// <summary>
	/// Picks which ZZCache slot this manager fills, which player's stasis cloud it spawns, and
	/// whether it handles game over (only index 1 does).
	/// </summary>
	public int					playerIndex				= 1;
	/// <summary>
	/// Public tallies that this class only reads, when it reports statistics and achievement
	/// progress at game over.
	/// </summary>
	[HideInInspector]public int numOfAsteroidsCollidedWithPlayer;
	[HideInInspector]public int numOfAsteroidsCollidedWithShip;
	[HideInInspector]public int numOfAsteroidsCollidedWithShipPart;
	[HideInInspector]public int numOfAsteroidsCollidedWithProjectile;
	[HideInInspector]public int numOfAsteroidsCollidedWithBomb;
	[HideInInspector]public int numOfAsteroidsWentOffScreen;
	
	// Private Declarations
	private int				YposMin;
	/// <summary>
	/// Vertical spawn band passed to each new asteroid; both stay at zero until the first
	/// OnOrthoSizeChanged event sets them.
	/// </summary>
	private int 			YposMax;
	
	/// <summary>
	/// Type for the next spawned asteroid; Update may upgrade it just before a spawn, and
	/// CreateAsteroid resets it to ROCK afterwards.
	/// </summary>
	private AsteroidType	aType;

	/// <summary>
	/// Orthographic size at the last completed zoom, used as the divisor for the next rescale of
	/// the spawn limits.
	/// </summary>
	private float 			prevSize				= 540.0f;
	
	/// <summary>
	/// Seconds until the next spawn, and the range the next delay is drawn from; the limits are
	/// scaled by multiplayer, zoom, stasis and final-stage speed-up.
	/// </summary>
	private float 			spawnTimer 				= 0.5f;
	private float 			minSpawnTimeLimit 		= 0.45f;
	private float 			maxSpawnTimeLimit 		= 0.9f;
	
	/// <summary>
	/// Number of the next asteroid to spawn, starting at 1; its divisibility decides special types
	/// and power-up triggers.
	/// </summary>
	private int				asteroidCount			= 1;
	
	/// <summary>
	/// Every asteroid this manager has instantiated, active or not; inactive ones are reused before
	/// any new instantiation.
	/// </summary>
	private ArrayList asteroidPool;
	
	/// <summary>
	/// A stasis window lasts maxStasisMode seconds, counted down in Update.
	/// </summary>
	private bool 			isStasisModeOn 			= false;
	private float 			stasisModeTimer 		= 0.0f;
	private float 			maxStasisMode 			= 10.0f;
	
	/// <summary>
	/// isFinalStage is set at stage 4; isReady becomes true only when a zoom ends after that, and
	/// then starts the per-frame shrinking of spawn limits.
	/// </summary>
	private bool		 	isFinalStage 			= false;
	private bool 			isReady 				= false;
	private float 			finalStageFactor		= 1.0f;
	
	private ZZGameLogic  	gameLogic;
	/// <summary>
	/// Once true, Update stops spawning and runs only the game-over reporting path.
	/// </summary>
	private bool 			gameOver 				= false;
	private float 			gameOverTimer 			= 0.0f;
	public bool 			gameOverMessageDisplayed;
	private GameObject 		gameOverMessage;
	
	public AudioClip HullHit1;
	public AudioClip HullHit2;
	public AudioClip AsteroidImpact;
	
	/// <summary>
	/// Static events: TriggerPowerUp receives a first argument of 0 and this manager's player
	/// index; OnGameOver fires once, from player 1's manager.
	/// </summary>
	public static event Action<int, int> TriggerPowerUp;
	public static event Action OnGameOver;
	
	private ZZPowerUpManager powerupManager1;
	private ZZPowerUpManager powerupManager2;
	
	private GameObject pauseButton;
	private float startTime;

	/// <summary>
	/// Registers in one of four ZZCache slots: the player index picks 1 or 2 and a name containing
	/// "Fake" picks the fake variant.
	/// </summary>
	void Awake()
	{
		if (playerIndex == 1)
		{
			if (this.name.Contains("Fake"))
			{
				ZZCache.fakeAsteroidManager1 = this;
			}
			else
			{
				ZZCache.asteroidManager1 = this;
			}
		}
		else
		{
			if (this.name.Contains("Fake"))
			{
				ZZCache.fakeAsteroidManager2 = this;
			}
			else
			{
				ZZCache.asteroidManager2 = this;
			}
		}
		// These events are static, so they keep this instance referenced until OnDestroy removes
		// the same handlers.
		ZZCamera.OnOrthoSizeChanged += OnOrthoSizeChanged;
		ZZCamera.OnOrthoSizeChangedEnded += OnOrthoSizeChangedEnded;
		ZZScore.OnStageUpdate += OnStageUpdate;
		asteroidPool = new ArrayList(30);
		finalStageFactor = 1.0f;
	}
	
	public void AsteroidCollided()
    {
		gameLogic.PlayClip(AsteroidImpact);
    }
	
	public void AsteroidHitWithShip()
	{
		// Random.Range with ints excludes the upper bound, so 0 and 1 each pick a hull sound half
		// the time.
		AudioClip hullHit = UnityEngine.Random.Range(0, 2) == 0 ? HullHit1 : HullHit2;
		gameLogic.PlayClip(hullHit);
	}
	
	void Start()
	{
		gameLogic = ZZCache.gameLogic;
		// In single-player the player-2 manager disables itself, so its Update never spawns or
		// reports.
		if (!gameLogic.multiplayer)
		{
			if (playerIndex == 2)
			{
				enabled = false;
			}
		}
		else
		{
			// Multiplayer stretches every spawn delay by half again, e.g. the first spawn comes at
			// 0.75 s instead of 0.5 s and delays fall between 0.675 and 1.35 s.
			spawnTimer 			*= 1.5f;
			minSpawnTimeLimit 	*= 1.5f;
			maxSpawnTimeLimit 	*= 1.5f;
		}
		// Only direct children of the in-game UI are searched for the game-over label.
		foreach (Transform child in ZZCache.inGameUI.transform)
		{
			if (child.name == "GameOverMessage")
			{
				gameOverMessage = child.gameObject;
			}
		}
		if (gameOverMessage != null)
		{
			gameOverMessage.SetActiveRecursively(false);
		}
		// Non-fake managers deactivate their whole parent hierarchy at start.
		if (!this.name.Contains("Fake"))
		{
			transform.parent.gameObject.SetActiveRecursively(false);
		}
		pauseButton = GameObject.Find("Pause Button");
		powerupManager1 = ZZCache.powerUpManager1;
		powerupManager2 = ZZCache.powerUpManager2;
		startTime = Time.time;
	}
	
	void Update()
	{
		if (!gameOver)
		{
			// Update SpawnTimer and create new asteroid when Time Reaches 0
			spawnTimer -= Time.deltaTime;
			// Each expiry draws a fresh delay, so spawns are randomly spaced within the current
			// limits.
			if (spawnTimer <= 0)
			{
				spawnTimer = UnityEngine.Random.Range(minSpawnTimeLimit, maxSpawnTimeLimit);
				// Later checks overwrite earlier ones, so the largest matching divisor wins:
				// asteroid 14 is SILVER, 26 GOLD, 91 (7×13) GOLD, 133 (7×19) PLATINUM.
				if (asteroidCount % 7 == 0)
				{
					aType = AsteroidType.SILVER;
				}
				if (asteroidCount % 13 == 0)
				{
					aType = AsteroidType.GOLD;
				}
				if (asteroidCount % 19 == 0)
				{
					aType = AsteroidType.PLATINUM;
				}
				// A power-up is requested every 47th asteroid in single-player and every 31st in
				// multiplayer, alongside whatever asteroid spawns that tick.
				int number = gameLogic.multiplayer ? 31 : 47;
				if (asteroidCount % number == 0)
				{
					if (TriggerPowerUp != null)
					{
						TriggerPowerUp(0, playerIndex);
					}
				}
				// Asteroids spawned during stasis are told so, so they can start already slowed.
				CreateAsteroid(isStasisModeOn);
				asteroidCount++;
			}
			
			// Update StasisMode
			if (isStasisModeOn)
			{
				stasisModeTimer -= Time.deltaTime;
				// Stasis end undoes exactly what StasisMode did: spawn limits are halved back and
				// active asteroids regain double velocity and spin.
				if (stasisModeTimer <= 0.0f)
				{
					minSpawnTimeLimit /= 2.0f;
					maxSpawnTimeLimit /= 2.0f;
					foreach (GameObject a in asteroidPool)
					{
						if (a.active)
						{
							a.rigidbody.velocity *= 2.0f;
							a.rigidbody.angularVelocity *= 2.0f;
						}
					}
					isStasisModeOn = false;
				}
			}
			
			// Shrinks spawn limits by 0.01% per frame; after 1000 frames they are about 0.905 of
			// their value.
			if (isReady)
			{
				minSpawnTimeLimit 	*= 0.9999f;
				maxSpawnTimeLimit 	*= 0.9999f;
			}
			// Grows by 0.00005 per frame and is handed to each new asteroid; 20000 frames add 1.0.
			if (isFinalStage)
			{
				finalStageFactor 	+= 0.00005f;
			}
		}
		else
		{
			// Player 2's manager still stops spawning after game over, but only player 1's manager
			// reports, for both players.
			if (playerIndex == 1 && gameOver)
			{
				gameOverTimer += Time.deltaTime;
				// gameOverMessageDisplayed makes everything below run once, after more than two
				// seconds of game over.
				if (!gameOverMessageDisplayed && gameOverTimer > 2.0f)
				{
					if (OnGameOver != null && !gameOverMessageDisplayed)
					{
						OnGameOver();
					}
					// Any new entry, from either player in versus, turns the shown message into
					// the highscore version.
					bool isNewHighScore = false;
					Debug.Log("Sending Events!");
					if (!ZZCache.gameLogic.multiplayer)
					{
						ZZHighScore.Initialize("SP_HighScore", 7);
						int theScore = ZZCache.playerManager.player1.score;
						if (theScore >= 50000)
						{
							OpenFeintFacade.UnlockAchievement(1600612);
						}
						if (theScore >= 500000)
						{
							OpenFeintFacade.UnlockAchievement(1600762);
						}
						if (theScore >= 1000000)
						{
							OpenFeintFacade.UnlockAchievement(1600822);
						}
						if (theScore >= 10000000)
						{
							OpenFeintFacade.UnlockAchievement(1600832);
						}
						isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
						OpenFeintFacade.SubmitScore("1106017", theScore);
						// Progress is reported as a percentage of a goal; a score of 50,000,000
						// reports 5%, and 500 player collisions report 5% and 0.5% on the two
						// collision goals.
						float percentComplete = (100.0f * theScore) / 1000000000.0f;
						OpenFeintFacade.UpdateAchievement(1600872, percentComplete, true);
						percentComplete = (100.0f * numOfAsteroidsCollidedWithPlayer) / 10000.0f;
						OpenFeintFacade.UpdateAchievement(1599172, percentComplete, true);
						percentComplete = (100.0f * numOfAsteroidsCollidedWithPlayer) / 100000.0f;
						OpenFeintFacade.UpdateAchievement(1599182, percentComplete, true);
						percentComplete = (100.0f * powerupManager1.numOfPowerupsCollected) / 1000.0f;
                        OpenFeintFacade.UpdateAchievement(1600462, percentComplete, true);
						if (isNewHighScore)
						{
							ZZHighScore.AddHighScore(theScore);
						}
						// Each statistic goes both to the analytics event and to the local prefs;
						// StoreLocally adds numeric values to the stored running total.
						Lumos.Event("Score: Single", new object[]
						{
							theScore
						});
						StoreLocally("Score: Single", theScore);
						Lumos.Event("Max Multiplier: Single", new object[]
						{
							ZZCache.playerManager.player1.maxMultiplierValue
						});
						StoreLocally("Max Multiplier: Single", ZZCache.playerManager.player1.maxMultiplierValue);
						Lumos.Event("Asteroids Collided With Player: Single", new object[]
						{
							numOfAsteroidsCollidedWithPlayer
						});
						StoreLocally("Asteroids Collided With Player: Single", numOfAsteroidsCollidedWithPlayer);
						Lumos.Event("Asteroids Collided With Projectile: Single", new object[]
						{
							numOfAsteroidsCollidedWithProjectile
						});
						StoreLocally("Asteroids Collided With Projectile: Single", numOfAsteroidsCollidedWithProjectile);
						Lumos.Event("Asteroids Collided With Bomb: Single", new object[]
						{
							numOfAsteroidsCollidedWithBomb
						});
						StoreLocally("Asteroids Collided With Bomb: Single", numOfAsteroidsCollidedWithBomb);
						Lumos.Event("Asteroids Collided With Ship: Single", new object[]
						{
							numOfAsteroidsCollidedWithShip
						});
						StoreLocally("Asteroids Collided With Ship: Single", numOfAsteroidsCollidedWithShip);
						Lumos.Event("Asteroids Collided With Ship Parts: Single", new object[]
						{
							numOfAsteroidsCollidedWithShipPart
						});
						StoreLocally("Asteroids Collided With Ship Parts: Single", numOfAsteroidsCollidedWithShipPart);
						Lumos.Event("Powerups Collected: Single", new object[]
						{
							powerupManager1.numOfPowerupsCollected
						});
						StoreLocally("Powerups Collected: Single", powerupManager1.numOfPowerupsCollected);
						Lumos.Event("Time: Single", new object[]
						{
							Time.time - startTime
						});
						// Only the last store of a branch flushes, writing all the values set
						// above in one go.
						StoreLocally("Time: Single", Time.time - startTime, true);
					}
					else if (ZZCache.gameLogic.versus)
					{
						// Both versus scores are tested against and added to the same table, one
						// after the other.
						ZZHighScore.Initialize("VS_HighScore", 7);
						int theScore = ZZCache.playerManager.player1.score;
						isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
						
						if (isNewHighScore)
						{
							ZZHighScore.AddHighScore(theScore);
						}
						int theScore2 = ZZCache.playerManager.player2.score;
						bool isNewHighScore2 = ZZHighScore.IsNewHighScore(theScore2);
						if (isNewHighScore2)
						{
							ZZHighScore.AddHighScore(theScore2);
							isNewHighScore = true;
						}
						// Only the better of the two versus scores goes to the leaderboard.
						OpenFeintFacade.SubmitScore("1106027", Mathf.Max(theScore, theScore2));
						// Player 2's counters are read from the player-2 manager held in ZZCache;
						// the power-up counts come from the two cached power-up managers.
						ZZAsteroidManager asteroidManager = ZZCache.asteroidManager2;
						Lumos.Event("Score: Versus P1", new object[]
						{
							theScore
						});
						StoreLocally("Score: Versus P1", theScore);
						Lumos.Event("Score: Versus P2", new object[]
						{
							theScore2
						});
						StoreLocally("Score: Versus P2", theScore2);
						Lumos.Event("Max Multiplier: Versus P1", new object[]
						{
							ZZCache.playerManager.player1.maxMultiplierValue
						});
						StoreLocally("Max Multiplier: Versus P1", ZZCache.playerManager.player1.maxMultiplierValue);
						Lumos.Event("Max Multiplier: Versus P2", new object[]
						{
							ZZCache.playerManager.player2.maxMultiplierValue
						});
						StoreLocally("Max Multiplier: Versus P2", ZZCache.playerManager.player2.maxMultiplierValue);
						Lumos.Event("Asteroids Collided With Player: Versus P1", new object[]
						{
							numOfAsteroidsCollidedWithPlayer
						});
						StoreLocally("Asteroids Collided With Player: Versus P1", numOfAsteroidsCollidedWithPlayer);
						Lumos.Event("Asteroids Collided With Player: Versus P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithPlayer
						});
						StoreLocally("Asteroids Collided With Player: Versus P2", asteroidManager.numOfAsteroidsCollidedWithPlayer);
						Lumos.Event("Asteroids Collided With Projectile: Versus P1", new object[]
						{
							numOfAsteroidsCollidedWithProjectile
						});
						StoreLocally("Asteroids Collided With Projectile: Versus P1", numOfAsteroidsCollidedWithProjectile);
						Lumos.Event("Asteroids Collided With Projectile: Versus P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithProjectile
						});
						StoreLocally("Asteroids Collided With Projectile: Versus P2", asteroidManager.numOfAsteroidsCollidedWithProjectile);
						Lumos.Event("Asteroids Collided With Bomb: Versus P1", new object[]
						{
							numOfAsteroidsCollidedWithBomb
						});
						StoreLocally("Asteroids Collided With Bomb: Versus P1", numOfAsteroidsCollidedWithBomb);
						Lumos.Event("Asteroids Collided With Bomb: Versus P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithBomb
						});
						StoreLocally("Asteroids Collided With Bomb: Versus P2", asteroidManager.numOfAsteroidsCollidedWithBomb);
						Lumos.Event("Asteroids Collided With Ship: Versus P1", new object[]
						{
							numOfAsteroidsCollidedWithShip
						});
						StoreLocally("Asteroids Collided With Ship: Versus P1", numOfAsteroidsCollidedWithShip);
						Lumos.Event("Asteroids Collided With Ship: Versus P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithShip
						});
						StoreLocally("Asteroids Collided With Ship: Versus P2", asteroidManager.numOfAsteroidsCollidedWithShip);
						Lumos.Event("Asteroids Collided With Ship Parts: Versus P1", new object[]
						{
							numOfAsteroidsCollidedWithShipPart
						});
						StoreLocally("Asteroids Collided With Ship Parts: Versus P1", numOfAsteroidsCollidedWithShipPart);
						Lumos.Event("Asteroids Collided With Ship Parts: Versus P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithShipPart
						});
						StoreLocally("Asteroids Collided With Ship Parts: Versus P2", asteroidManager.numOfAsteroidsCollidedWithShipPart);
						Lumos.Event("Powerups Collected: Versus P1", new object[]
						{
							powerupManager1.numOfPowerupsCollected
						});
						StoreLocally("Powerups Collected: Versus P1", powerupManager1.numOfPowerupsCollected);
						Lumos.Event("Powerups Collected: Versus P2", new object[]
						{
							powerupManager2.numOfPowerupsCollected
						});
						StoreLocally("Powerups Collected: Versus P2", powerupManager2.numOfPowerupsCollected);
						Lumos.Event("Time: Versus", new object[]
						{
							Time.time - startTime
						});
						StoreLocally("Time: Versus", Time.time - startTime, true);
					}
					else
					{
						// Coop shares one table entry and one leaderboard score, the sum of both
						// players' scores.
						ZZHighScore.Initialize("COOP_HighScore", 7);
						int theScore = ZZCache.playerManager.player1.score + ZZCache.playerManager.player2.score;
						isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
						if (isNewHighScore)
						{
							ZZHighScore.AddHighScore(theScore);
						}
						OpenFeintFacade.SubmitScore("1106037", theScore);
						ZZAsteroidManager asteroidManager = ZZCache.asteroidManager2;
						Lumos.Event("Score: Coop P1", new object[]
						{
							ZZCache.playerManager.player1.score
						});
						StoreLocally("Score: Coop P1", ZZCache.playerManager.player1.score);
						Lumos.Event("Score: Coop P2", new object[]
						{
							ZZCache.playerManager.player2.score
						});
						StoreLocally("Score: Coop P2", ZZCache.playerManager.player2.score);
						Lumos.Event("Max Multiplier: Coop P1", new object[]
						{
							ZZCache.playerManager.player1.maxMultiplierValue
						});
						StoreLocally("Max Multiplier: Coop P1", ZZCache.playerManager.player1.maxMultiplierValue);
						Lumos.Event("Max Multiplier: Coop P2", new object[]
						{
							ZZCache.playerManager.player2.maxMultiplierValue
						});
						StoreLocally("Max Multiplier: Coop P2", ZZCache.playerManager.player2.maxMultiplierValue);
						Lumos.Event("Asteroids Collided With Player: Coop P1", new object[]
						{
							numOfAsteroidsCollidedWithPlayer
						});
						StoreLocally("Asteroids Collided With Player: Coop P1", numOfAsteroidsCollidedWithPlayer);
						Lumos.Event("Asteroids Collided With Player: Coop P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithPlayer
						});
						StoreLocally("Asteroids Collided With Player: Coop P2", asteroidManager.numOfAsteroidsCollidedWithPlayer);
						Lumos.Event("Asteroids Collided With Turret: Coop P1", new object[]
						{
							numOfAsteroidsCollidedWithProjectile
						});
						StoreLocally("Asteroids Collided With Turret: Coop P1", numOfAsteroidsCollidedWithProjectile);
						Lumos.Event("Asteroids Collided With Turret: Coop P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithProjectile
						});
						StoreLocally("Asteroids Collided With Turret: Coop P2", asteroidManager.numOfAsteroidsCollidedWithProjectile);
						Lumos.Event("Asteroids Collided With Bomb: Coop P1", new object[]
						{
							numOfAsteroidsCollidedWithBomb
						});
						StoreLocally("Asteroids Collided With Bomb: Coop P1", numOfAsteroidsCollidedWithBomb);
						Lumos.Event("Asteroids Collided With Bomb: Coop P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithBomb
						});
						StoreLocally("Asteroids Collided With Bomb: Coop P2", asteroidManager.numOfAsteroidsCollidedWithBomb);
						Lumos.Event("Asteroids Collided With Ship: Coop P1", new object[]
						{
							numOfAsteroidsCollidedWithShip
						});
						StoreLocally("Asteroids Collided With Ship: Coop P1", numOfAsteroidsCollidedWithShip);
						Lumos.Event("Asteroids Collided With Ship: Coop P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithShip
						});
						StoreLocally("Asteroids Collided With Ship: Coop P2", asteroidManager.numOfAsteroidsCollidedWithShip);
						Lumos.Event("Asteroids Collided With Ship Parts: Coop P1", new object[]
						{
							numOfAsteroidsCollidedWithShipPart
						});
						StoreLocally("Asteroids Collided With Ship Parts: Coop P1", numOfAsteroidsCollidedWithShipPart);
						Lumos.Event("Asteroids Collided With Ship Parts: Coop P2", new object[]
						{
							asteroidManager.numOfAsteroidsCollidedWithShipPart
						});
						StoreLocally("Asteroids Collided With Ship Parts: Coop P2", asteroidManager.numOfAsteroidsCollidedWithShipPart);
						Lumos.Event("Powerups Collected: Coop P1", new object[]
						{
							powerupManager1.numOfPowerupsCollected
						});
						StoreLocally("Powerups Collected: Coop P1", powerupManager1.numOfPowerupsCollected);
						Lumos.Event("Powerups Collected: Coop P2", new object[]
						{
							powerupManager2.numOfPowerupsCollected
						});
						StoreLocally("Powerups Collected: Coop P2", powerupManager2.numOfPowerupsCollected);
						Lumos.Event("Time: Coop", new object[]
						{
							Time.time - startTime
						});
						StoreLocally("Time: Coop", Time.time - startTime, true);
					}
					// The label text is set before it is activated, so it never shows stale text.
					string messageString = "Game Over\nTouch To Continue";
					if (isNewHighScore)
					{
						messageString = "Game Over - New Highscore!\nTouch To Continue";
					}
					gameOverMessage.GetComponent<UILabel>().text = messageString;
					gameOverMessageDisplayed = true;
					gameOverMessage.SetActiveRecursively(true);
					pauseButton.SetActiveRecursively(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the high-score and leaderboard submission of the game-over path without the
	/// analytics and local statistics; the coop branch is chosen first, then versus, else
	/// single-player with its achievements.
	/// </summary>
	public void SubmitScore()
	{
		if (gameLogic.multiplayer && !gameLogic.versus)
		{
			ZZHighScore.Initialize("COOP_HighScore", 7);
			int theScore = ZZCache.playerManager.player1.score + ZZCache.playerManager.player2.score;
			bool isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
			if (isNewHighScore)
			{
				ZZHighScore.AddHighScore(theScore);
			}
			OpenFeintFacade.SubmitScore("1106037", theScore);
		}
		else if (gameLogic.versus)
		{
			ZZHighScore.Initialize("VS_HighScore", 7);
			int theScore = ZZCache.playerManager.player1.score;
			bool isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
			if (isNewHighScore)
			{
				ZZHighScore.AddHighScore(theScore);
			}
			int theScore2 = ZZCache.playerManager.player2.score;
			bool isNewHighScore2 = ZZHighScore.IsNewHighScore(theScore2);
			if (isNewHighScore2)
			{
				ZZHighScore.AddHighScore(theScore2);
			}
			OpenFeintFacade.SubmitScore("1106027", Mathf.Max(theScore, theScore2));
		}
		else
		{
			ZZHighScore.Initialize("SP_HighScore", 7);
			int theScore = ZZCache.playerManager.player1.score;
			bool isNewHighScore = ZZHighScore.IsNewHighScore(theScore);
			if (isNewHighScore)
			{
				ZZHighScore.AddHighScore(theScore);
			}
			OpenFeintFacade.SubmitScore("1106017", theScore);
			if (theScore >= 50000)
			{
				OpenFeintFacade.UnlockAchievement(1600612);
			}
			if (theScore >= 500000)
			{
				OpenFeintFacade.UnlockAchievement(1600762);
			}
			if (theScore >= 1000000)
			{
				OpenFeintFacade.UnlockAchievement(1600822);
			}
			if (theScore >= 10000000)
			{
				OpenFeintFacade.UnlockAchievement(1600832);
			}
			float percentComplete = (100.0f * theScore) / 1000000000.0f;
			OpenFeintFacade.UpdateAchievement(1600872, percentComplete, true);
			percentComplete = (100.0f * numOfAsteroidsCollidedWithPlayer) / 10000.0f;
			OpenFeintFacade.UpdateAchievement(1599172, percentComplete, true);
			percentComplete = (100.0f * numOfAsteroidsCollidedWithPlayer) / 100000.0f;
			OpenFeintFacade.UpdateAchievement(1599182, percentComplete, true);
			percentComplete = (100.0f * powerupManager1.numOfPowerupsCollected) / 1000.0f;
            OpenFeintFacade.UpdateAchievement(1600462, percentComplete, true);
		}
	}
	
	/// <summary>
	/// Stores without flushing, leaving the write to a later flushing call.
	/// </summary>
	private void StoreLocally(string key, object val)
	{
		StoreLocally(key, val, false);
	}
	
	/// <summary>
	/// Strings and bools overwrite the stored value; ints and floats are added to it, so keys hold
	/// totals across games. Any other type is ignored.
	/// </summary>
	private void StoreLocally(string key, object val, bool flush)
	{
		if (val is string)
		{
			PreviewLabs.PlayerPrefs.SetString(key, (string)val);
		}
		else if (val is int)
		{
			// A missing key counts as 0; storing 3 and then 4 under the same key leaves 7.
			PreviewLabs.PlayerPrefs.SetInt(key, (int)val + PreviewLabs.PlayerPrefs.GetInt(key, 0));
		}
		else if (val is float)
		{
			PreviewLabs.PlayerPrefs.SetFloat(key, (float)val + PreviewLabs.PlayerPrefs.GetFloat(key, 0));
		}
		else if (val is bool)
		{
			PreviewLabs.PlayerPrefs.SetBool(key, (bool)val);
		}
		if (flush)
		{
			PreviewLabs.PlayerPrefs.Flush();
		}
	}
	
	/// <summary>
	/// Removes the static event handlers added in Awake.
	/// </summary>
	public void OnDestroy()
	{
		ZZCamera.OnOrthoSizeChanged -= OnOrthoSizeChanged;
		ZZCamera.OnOrthoSizeChangedEnded -= OnOrthoSizeChangedEnded;
		ZZScore.OnStageUpdate -= OnStageUpdate;
	}
	
	// When Spawning Time Reaches Too 0, this method is called to create a new asteroid
	private void CreateAsteroid(bool isStasisOn)
	{
		// Reuses the first inactive pooled asteroid and reactivates it with its children before
		// reinitialising it.
		GameObject asteroid = null;
		foreach (GameObject a in asteroidPool)
		{
			if (!a.active)
			{
				asteroid = a;
				asteroid.SetActiveRecursively(true);
				break;
			}
		}
		
		// Grows the pool only when every pooled asteroid is active.
		if (asteroid == null)
		{
			asteroid = Utils.InstantiatePrefab(asteroidPrefab, transform);
			asteroidPool.Add(asteroid);
		}
		ZZAsteroid asteroidScript = asteroid.GetComponent<ZZAsteroid>();
		// Passes the spawn band, current type, stasis flag, spawn number, player and final-stage
		// factor; the spawn number is the value before Update increments it.
		asteroidScript.InitializeAsteroid(YposMin, YposMax, aType, isStasisOn, asteroidCount, playerIndex, finalStageFactor);
		// Resetting here keeps a special type from carrying over to the next spawn.
		aType = AsteroidType.ROCK;
	}
	
	/// <summary>
	/// Each call instantiates a fresh rock cloud under this manager, starting at the given
	/// position, size and type.
	/// </summary>
	public void CreateCloud(Vector3 pos, AsteroidType type, float size, bool cloudOverride)
	{
		GameObject cloud = Utils.InstantiatePrefab(rockCloud, transform);
		ZZRockCloud cloudScript = cloud.GetComponent<ZZRockCloud>();
		cloudScript.InitCloud(pos, size, type);
	}
	
	/// <summary>
	/// Each call instantiates fresh sparks under this manager, starting at the given position.
	/// </summary>
	public void CreateSparks(Vector3 pos)
	{
		GameObject sp = Utils.InstantiatePrefab(sparks, transform);
		ZZSparks spScript = sp.GetComponent<ZZSparks>();
		spScript.Init(pos);
	}
	
	/// <summary>
	/// The band spans 70% of the half-height each side of centre, and the upper bound gets one
	/// extra unit.
	/// </summary>
	public void OnOrthoSizeChanged(float orthoSize)
	{
		YposMin = (int)(orthoSize * -0.7f);
		YposMax = (int)(orthoSize * 0.7f) + 1;
	}
	
	/// <summary>
	/// Spawn limits are scaled against the previous completed size: zooming from 540 to 1080 gives
	/// a factor of 2, halving both limits and so doubling the spawn rate.
	/// </summary>
	public void OnOrthoSizeChangedEnded(float orthoSize)
	{
		float scaleFactor = orthoSize / prevSize;
		minSpawnTimeLimit /= scaleFactor;
		maxSpawnTimeLimit /= scaleFactor;
		prevSize = orthoSize;
		// The final-stage speed-up waits until a zoom completes after stage 4.
		if (isFinalStage)
		{
			isReady = true;
		}
	}
	
	public void StasisMode(Vector3 cloudStartLocation, int thePlayerIndex)
	{
		// Only the manager for the triggering player spawns the visual stasis cloud, but every
		// manager that receives the call applies the slowdown.
		if (thePlayerIndex == playerIndex)
		{
			GameObject cloud = Utils.InstantiatePrefab(stasisCloud, transform);
			ZZStasisField cloudScript = cloud.GetComponent<ZZStasisField>();
			cloudScript.InitializeCloud(cloudStartLocation);
		}
		
		// A repeat call while stasis is on only restarts the full timer, so slowdowns never stack.
		if (isStasisModeOn)
		{
 			stasisModeTimer = maxStasisMode;
		}
		else
		{
			// Doubling the limits halves the spawn rate; active asteroids lose half their velocity
			// and spin, reversed when the timer runs out.
			minSpawnTimeLimit 	*= 2.0f;
			maxSpawnTimeLimit 	*= 2.0f;
			stasisModeTimer 	= maxStasisMode;
			isStasisModeOn 	= true;
			
			foreach (GameObject a in asteroidPool)
			{
				if (a.active)
				{
					a.rigidbody.velocity /= 2.0f;
					a.rigidbody.angularVelocity /= 2.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Only stage 4 matters here; other stages leave the flag unchanged.
	/// </summary>
	private void OnStageUpdate(int stage)
	{
		if (stage == 4)
		{
			isFinalStage = true;
		}
	}
	
	/// <summary>
	/// Sets gameOver first, which also stops spawning and stasis updates from the next Update on.
	/// </summary>
	public void GameOverBlast()
	{
		gameOver = true;
		// Looks up the object named "Ship" on each call.
		Vector3 shipPos = GameObject.Find("Ship").transform.position;
		foreach (GameObject a in asteroidPool)
		{
			if (a.active)
			{
				Vector3 dir = a.transform.position - shipPos;
				// Each active asteroid gets the same-sized force pointing straight away from the
				// ship.
				a.GetComponent<Rigidbody>().AddForce(dir.normalized * 200000f);
			}
		}
	}
}
