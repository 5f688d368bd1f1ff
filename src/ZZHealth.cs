/*
 * Drives the ship's alarm sound from health changes. OnEnable subscribes to ZZShip.OnHealthUpdate
 * and disables the alarm at once by sending 20, and OnDisable unsubscribes and rotates the
 * background track. At 7 or less the danger clip plays with its pitch sliding up over one second,
 * and at 0 or less the game-over clip plays, the explosion starts and player control is disabled.
 */
using UnityEngine;

public class ZZHealth : MonoBehaviour {

    private float maxPitchTimer = 1.0f;

    private AudioSource audioSource;
    public ZZExplosion explosions;

    public AudioClip danger;
    public AudioClip gameOver;

    private float currAlarmPitch;
    private float deltaPitch;
    private float pitchChangeTimer;
    private bool isGameOver;

    private ZZBackground background;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        currAlarmPitch = 1.0f;
    }

    // Use this for initialization
    void Start() {
    	
        ZZCache.audioManager.AddAudioSource(audioSource, true);
        audioSource.PlayOneShot(audioSource.clip);

        background = ZZCache.background;
    }

    void OnDestroy() {
        ZZCache.audioManager.RemoveAudioSource(audioSource);
    }

    void OnDisable() {
        ZZShip.OnHealthUpdate -= OnHealthUpdate;

        if (background != null) {
            background.RotateTrack();
        }    	
    }

    void OnEnable() {
        ZZShip.OnHealthUpdate += OnHealthUpdate;
        // A value of 20 lands in the over-15 case, so enabling resets the pitch and stops any
        // sound.
        OnHealthUpdate(20);
    }

    // Update is called once per frame
    void Update() {
        if (!isGameOver) {
            // Each frame adds deltaPitch scaled by frame time, so the pitch reaches the target in
            // about maxPitchTimer seconds. Then it snaps to the exact value.
            if (currAlarmPitch != audioSource.pitch) {
                pitchChangeTimer -= Time.deltaTime;
                audioSource.pitch += (deltaPitch * Time.deltaTime);
                if (pitchChangeTimer <= 0) {
                    audioSource.pitch = currAlarmPitch;
                }
            }
        }
    }

    void OnHealthUpdate(int currentHealth) {
        if (currentHealth > 15) {
            audioSource.pitch = 1.0f;
            currAlarmPitch = 1.0f;
            audioSource.Stop();
        }
        else if (currentHealth <= 15 && currentHealth > 7) {
            audioSource.pitch = 1.0f;
            currAlarmPitch = 1.0f;
            audioSource.Stop();
        }
        else if (currentHealth <= 7 && currentHealth > 0) {
            pitchChangeTimer = maxPitchTimer;

            // The pitch rises 0.4 for each point below 7. For example, health 5 gives 1.8 and
            // health 1 gives 3.4.
            currAlarmPitch = 1.0f + ((7 - currentHealth) * 0.4f);
            // This difference covers a whole one-second ramp, so the step each frame is deltaPitch
            // times deltaTime.
            deltaPitch = currAlarmPitch - audioSource.pitch;
            if (!audioSource.isPlaying) {
                audioSource.clip = danger;
                audioSource.PlayOneShot(audioSource.clip);
            }
        }
        else if (currentHealth <= 0) {
            isGameOver = true;
            audioSource.Stop();
            audioSource.pitch = 1.0f;
            // Pan is centred so the game-over clip plays evenly on both sides.
            audioSource.pan = 0.0f;
            audioSource.PlayOneShot(gameOver);
        }

        // This is a separate check so that explosion and loss of control happen with every call at
        // 0 or below, not just the first one.
        if (currentHealth <= 0) {
            explosions.Explode();
            ZZCache.playerManager.GameOverDisablePlayerControl();
        }
    }
}
