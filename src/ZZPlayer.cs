/*
 * Controls one player's avatar: movement, facing, sounds, scoring, asteroid combos, game-over
 * knockback and first-time tutorial popups. MoveTo tweens the avatar to a point, plays a move
 * sound and switches to the Moving animation, and Update returns it to Idle afterwards. Each
 * asteroid hit adds its score at once and joins a combo. The combo closes once 0.5 seconds pass
 * with no new hit, and if it holds more than one asteroid it pays a bonus and shows a floating
 * label. GameOverDisablePlayerControl and GameOverBlast both set the GameOver flag, which blocks
 * further MoveTo calls.
 */
using UnityEngine;

public class ZZPlayer : MonoBehaviour {

    /// <summary>
    /// Tween duration in seconds for each MoveTo.
    /// </summary>
    private float travelTime = 1.0f;
    private float animationTime = 0.75f;
    /// <summary>
    /// Longest gap in seconds between hits that still counts as one combo.
    /// </summary>
    private float multiplierTime = 0.5f;
    
    private Animation theAnimation;

    public AudioClip move1;
    public AudioClip move2;
    public AudioClip combo1;
    public AudioClip combo2;
    private AudioSource audioSource;

    public int playerIndex = 1;
    [HideInInspector]
    public int score;

    [HideInInspector]
    public ZZShield shield;

    private bool GameOver;

    // For asteroid multiplier
    //
    private int scoreToAdd;
    private int numOfAsteroidsCollidedWith;

    [HideInInspector]
    public int maxMultiplierValue;

    public event System.Action OnScoreUpdate;

    public GameObject multiplierPrefab;

    [HideInInspector]
    public bool startCountingAsteroidsCollided;

    private Transform inGameUITransform;
    private Camera uiCamera;
    private Camera mainCamera;

    private float currentTime;

    private bool asteroidHitPopupDisplayed;
    private bool displayedBombPopup;
    private bool displayedShieldPopup;
    private bool displayedStasisPopup;
    private bool displayedRepairPopup;

    void Start() {
        startCountingAsteroidsCollided = false;
        audioSource = GetComponent<AudioSource>();
        ZZCache.audioManager.AddAudioSource(audioSource, true);

        theAnimation = gameObject.GetComponentInChildren<Animation>();

        // The shield is the first direct child named "Shield". If there is none, the field stays
        // null.
        foreach (Transform child in transform) {
            if (child.name == "Shield") {
                shield = child.GetComponent<ZZShield>();
                break;
            }
        }

        inGameUITransform = ZZCache.inGameUI.transform;
        uiCamera =  NGUITools.FindCameraForLayer(inGameUITransform.gameObject.layer);
        // The UI camera and the main camera are found by layer, and the combo label uses both to
        // map world positions onto the UI.
        mainCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    void OnDestroy() {
        ZZCache.audioManager.RemoveAudioSource(audioSource);
    }

    public void GameOverDisablePlayerControl() {
        GameOver = true;
    }

    public void MoveTo(Vector3 destination) {
        if (!GameOver) {

            // A new move sound starts only when nothing is playing, so quick moves don't cut each
            // other off.
            if (!audioSource.isPlaying) {
                // The integer form of Random.Range excludes its upper bound, so this picks 0 or 1
                // with equal odds.
                if (Random.Range(0, 2) == 0) {
                    audioSource.clip = move1;
                }
                else {
                    audioSource.clip = move2;
                }
                audioSource.pitch = Random.Range(0.8f, 1.2f);
                audioSource.Play();
            }

            theAnimation.CrossFade("Moving");
            // With travelTime 1.0, Idle resumes 0.5 seconds into the move.
            animationTime = (travelTime - 0.5f);
            if (destination.x > transform.position.x) {
                theAnimation.transform.localScale = new Vector3(1, 1, 1);
            }
            else if (destination.x < transform.position.x) {
                if (playerIndex == 1) {
                    theAnimation.transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    theAnimation.transform.localScale = new Vector3(1, 1, -1);
                }
            }
            iTween.MoveTo(
                gameObject, 
                iTween.Hash(
                "x", destination.x,
                "y", destination.y,
                "time", travelTime));
        }
    }

    // Update is called once per frame
    void Update() {
        if (animationTime > 0) {
            animationTime -= Time.deltaTime;
            if (animationTime <= 0) {
                theAnimation.CrossFade("Idle");
            }
        }

        if (startCountingAsteroidsCollided) {
            // The combo ends once more than multiplierTime seconds pass after the latest hit,
            // because each hit resets currentTime.
            if ((Time.time - currentTime) > multiplierTime) {
                startCountingAsteroidsCollided = false;

                // Tracks the largest combo in this session, even when it pays no bonus.
                maxMultiplierValue = Mathf.Max(maxMultiplierValue, numOfAsteroidsCollidedWith);

                // A single asteroid earns no combo bonus, no label and no combo sound.
                if (numOfAsteroidsCollidedWith > 1) {
                    
                    // Achievements unlock at combo sizes of 10, 50, 100, 200 and 500, and one
                    // large combo can unlock several at once.
                    if (numOfAsteroidsCollidedWith >= 10)
                    	OpenFeintFacade.UnlockAchievement(1600382);
                    
                    if (numOfAsteroidsCollidedWith >= 50)
                        OpenFeintFacade.UnlockAchievement(1600392);
	                
	                if (numOfAsteroidsCollidedWith >= 100)
	             		OpenFeintFacade.UnlockAchievement(1600402);

                    if (numOfAsteroidsCollidedWith >= 200)
                        OpenFeintFacade.UnlockAchievement(1600412);

                    if (numOfAsteroidsCollidedWith >= 500)
                        OpenFeintFacade.UnlockAchievement(1600422);

                    // The bonus is the combo's base score times one tenth of its size. For
                    // example, 3 asteroids worth 10 each give 30 × 0.3 = 9 on top of the 30
                    // already added.
                    UpdateScore(scoreToAdd * (numOfAsteroidsCollidedWith/10f));
                    ZZFloatingLabel floatingLabel = (
                        Utils.InstantiatePrefab(multiplierPrefab, inGameUITransform).GetComponent<ZZFloatingLabel>());
                    Vector3 target = transform.position;
                    // The label is placed 50 world units above the player.
                    target.y += 50;

                    if (playerIndex == 2) {
                        // For player 2 the label is left-pivoted, and its scale is saved and set
                        // back around the pivot change.
                        Vector3 tempScale = floatingLabel.transform.localScale;
                        floatingLabel.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
                        floatingLabel.transform.localScale = tempScale;
                    }

                    // The world point is turned into a screen point by the main camera, and then
                    // into a UI world point by the UI camera.
                    floatingLabel.transform.position = (
                        uiCamera.ScreenToWorldPoint(
                            mainCamera.WorldToScreenPoint(target)));
                    floatingLabel.Initialize(numOfAsteroidsCollidedWith + "X Combo!");
                
                    if (Random.Range(0, 2) == 0) {
                        audioSource.clip = combo1;
                    }
                    else {
                        audioSource.clip = combo2;
                    }
                    audioSource.pitch = Random.Range(0.8f, 1.2f);
                    audioSource.Play();
                }

                // The counters are reset so that the next hit starts a new combo.
                scoreToAdd = 0;
                numOfAsteroidsCollidedWith = 0;

            }
        }
    }

    public void AddAsteroidToMultiplier(ZZAsteroid asteroid) {
        scoreToAdd += asteroid.CalculateScore();
        // The asteroid's score is added right away as well as being stored for the bonus.
        UpdateScore(asteroid.CalculateScore());
        numOfAsteroidsCollidedWith++;
        currentTime = Time.time;
        startCountingAsteroidsCollided = true;
    }

    void OnTriggerEnter(Collider collider) {
        // Only objects named "Asteroid(Clone)" count. Unity gives that name to instances created
        // from an object called "Asteroid".
        if (collider.name.Equals("Asteroid(Clone)")) {
            ZZAsteroid asteroid = collider.GetComponent<ZZAsteroid>();
            AddAsteroidToMultiplier(asteroid);

            if (playerIndex == 1 && !asteroidHitPopupDisplayed) {
                asteroidHitPopupDisplayed = true;

                ZZTutorial.DisplayPopup("You have destroyed an asteroid!\nYou earn [FF0000]points[-] for it! ");
            }
        }
    }

    public void UpdateScore(float score) {
        // Fractional scores are truncated by the int cast, then any OnScoreUpdate subscribers are
        // told.
        this.score +=(int) score;

        if (OnScoreUpdate != null)
            OnScoreUpdate();
    }

    public void GameOverBlast() {
        GameOver = true;
        // The movement tween is stopped so that it doesn't fight the physics push.
        iTween.Stop(gameObject);
        Vector3 shipPos = ZZCache.ship.transform.position;
        Vector3 myPos = transform.position;
        // The push points away from the ship. If the player is exactly at the ship's position the
        // direction is zero, and normalized leaves it as zero.
        Vector3 dir = (myPos - shipPos);
        rigidbody.isKinematic = false;
        // Freezing Z keeps the flung player on the play plane.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
        rigidbody.AddForce(dir.normalized * 200000);
        // Each torque component lies between -250 and 250.
        rigidbody.AddTorque(
            new Vector3((Random.Range(0.0f, 1.0f)- .5f),
                (Random.Range(0.0f, 1.0f)- .5f),
                (Random.Range(0.0f, 1.0f)- .5f)) * 500);
    }

    public void DisplayPowerUpPopUp(ZZPowerUp powerup) {
        string message;
        bool hasDisplayed = false;

        if (powerup is ZZBomb) {
            message = "This is the [FF0000]Concussion Bomb[-] power-up.\nIt blows up all the asteroids nearby.";
            hasDisplayed = displayedBombPopup;
        }
        else if (powerup is ZZShieldPowerUp) {
            message = "This is the [FF0000]Shield Boost[-] power-up.\nIt allows you to hit more asteroids.";
            hasDisplayed = displayedShieldPopup;
        }
        else if (powerup is ZZStasis) {
            message = "This is the [FF0000]Statis Field[-] power-up.\nIt slows down the asteroid belt.";
            hasDisplayed = displayedStasisPopup;
        }
        else {
            message = "This is the [FF0000]Repair Kit[-] power-up.\nIt increases the health of your ship.";
            hasDisplayed = displayedRepairPopup;
        }

        // Only player 1 gets popups, and each power-up type is shown once for each player
        // instance.
        if (playerIndex == 1 && !hasDisplayed) {
            if (powerup is ZZBomb) {
                displayedBombPopup = true;
            }
            else if (powerup is ZZShieldPowerUp) {
                displayedShieldPopup = true;
            }
            else if (powerup is ZZStasis) {
                displayedStasisPopup = true;
            }
            else {
                displayedRepairPopup = true;
            }

            ZZTutorial.DisplayPopup(message);
        }
    }
}
