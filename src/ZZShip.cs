/*
 * Holds the ship's health, from 20 down to 0, and reports changes through OnHealthUpdate. Asteroid
 * hits shake the ship, subtract the asteroid's size and play the explosion at zero, while repair
 * kits add 7. The ship registers itself in ZZCache for the power-ups, centres itself in
 * multiplayer and starts its audio when ZZScore reports stage 4.
 */
using UnityEngine;
using System;
using System.Collections;

public class ZZShip : MonoBehaviour 
{
    public AudioClip explosion;

    public GameObject healParticles;

    private AudioSource audioSource;
    private ZZGameLogic gameLogic;

	//Screen Shake
    private Hashtable shakeHash;

    private bool ShipHitPowerUpDisplayed = false;

    public static event Action<int> OnHealthUpdate;

    private int shipDestroyed = 0;

	private int health;

    [HideInInspector]
    public bool readyToStart = false;

    private bool runOnce = false;

    void Awake()
    {
        ZZCache.ship = this;
        audioSource = GetComponent<AudioSource>();
    }

	void Start() 
    {		
        ZZScore.OnStageUpdate += OnStageUpdate;

		gameLogic = ZZCache.gameLogic;

		if (gameLogic.multiplayer)
		{
			transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
            healParticles.transform.position = new Vector3(0.0f, healParticles.transform.position.y, healParticles.transform.position.z);
            GetComponent<UIAnchor>().side = UIAnchor.Side.Center;
        }

        health = 20;
	
        ZZCache.audioManager.AddAudioSource(audioSource, true);

        // This hash is reused for every hit's screen shake: 10 units on each axis for half a
        // second, ignoring the time scale.
        shakeHash = iTween.Hash("amount", new Vector3(10f, 10f, 10f), "time", 0.5f, "ignoretimescale", true);
	}

    void OnDestroy()
    {
        ZZCache.audioManager.RemoveAudioSource(audioSource);
    }

    void OnDisable()
    {
        ZZScore.OnStageUpdate -= OnStageUpdate;
    }

    private void ReadyToStart()
    {
        readyToStart = true;
    }


    void Update()
    {
        //2 Frames should be enough for the particle system to initialize 
        if (!runOnce)
        {
            runOnce = true;
            StartCoroutine(Utils.RunAfterFrames(new Utils.DelegateMethod(ReadyToStart), 2));
        }

        if (audioSource.isPlaying)
        {
            // Fades the volume up by 1 per second while the clip plays.
            if (audioSource.volume < 1.0f)
            {
                audioSource.volume += Time.deltaTime;
            }
        }
    }

    public void AddBlastMarker(Collision c)
    {
       
    }

	public void AsteroidHit(ZZAsteroid asteroid)
	{
        if (!ShipHitPowerUpDisplayed)
        {
            ShipHitPowerUpDisplayed = true;
            ZZTutorial.DisplayPopup("[FF0000]Warning:[-] Ship Hull has been damaged!\nDon't let the asteroids hit the ship!");
        }

        //Screen Shake
        iTween.ShakePosition(gameObject, shakeHash);

		health = health - asteroid.size;

        // Health is clamped to zero, and shipDestroyed counts the hits taken at zero.
        if (health <= 0)
        {
            health = 0;

            shipDestroyed++;

            //Play Explosion Audio
            audioSource.Stop();
            audioSource.clip = explosion;
            audioSource.loop = false;
            audioSource.Play();
        }

        // Health is reported only up to the first hit that empties it. At health 3, a hit of size
        // 5 reports 0, and later hits report nothing.
        if (OnHealthUpdate != null && shipDestroyed <= 1)
        {
            OnHealthUpdate(health);
        }
	}

    public void RepairKitHit()
    {
        // Health is capped at 20, so 16 becomes 23 and then 20.
        health = health + 7;

		if (health > 20)
		{
			health = 20;
		}

        if (OnHealthUpdate != null)
        {
            OnHealthUpdate(health);
        }
    }

    public void OnStageUpdate(int stage)
    {
        //Start the pulsing on Ship
        if (stage == 4)
        {
            audioSource.Play();
        }
    }
}
