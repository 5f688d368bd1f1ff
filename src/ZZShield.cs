/*
 * Visual and collider effect of a player's shield, which must be a child of a ZZPlayer. Update
 * spins it, scrolls its texture, pulses its scale and alpha, and runs a hit flash after
 * HitAsteroid is called. It also drives the boost started by TriggerShieldBoost, which grows both
 * the mesh scale and the parent's sphere collider radius for a while and then shrinks them back.
 * The boost sound is stopped on game over.
 */
using UnityEngine;

public class ZZShield : MonoBehaviour 
{
	//Rotation Vars
    private float rotationDegreesPerSecond = -45.0f;
    private float rotation = 0;

    private float scaleTimer = 0;

    private float scale = 200.0f;

    /// <summary>
    /// A rate of π radians per second makes one pulse cycle last two seconds.
    /// </summary>
    private float scaleRate = Mathf.PI;

    private float hitTimer = 0;
    private float stayTimer = 0;
    private float resetTimer = 0;

    public Color baseColor = Color.cyan;
    public Color hitColor = Color.yellow;
    public Vector3 ColorDiff = Vector3.zero;

    private float shieldAlpha = 0.4f;

    private float maxBoostTimer = 10.0f;
    private float maxGrowingTimer = 1.0f;
    private float maxShrinkingTimer = 1.0f;


    private bool isBoostTriggered = false;

    private MeshRenderer theRenderer;
    private ZZPlayer player;

    private Vector2 textureOffset = Vector2.zero;
    private Vector2 textureAdder = Vector2.one;

    private float textureSwitchTimer = 0.1f;

    private float radius;
    private float currRadius;

	private float boostTimer = 0;
	private float growingTimer = 0;
	private float shrinkingTimer = 0;

    private bool isGrowing = false;
    private bool isShrinking = false;

    private float currScale;
    private float scaleDiff;
    private float radiusDiff;

    private AudioSource audioSource;

    void OnEnable()
    {
        // This subscribes in OnEnable and unsubscribes in OnDisable, so a re-enabled shield still
        // hears the game over.
        ZZAsteroidManager.OnGameOver += OnGameOver;
    }

    void Start()
    {
        // The parent's starting collider radius is kept as the base that boosts scale from and
        // return to.
        player = transform.parent.GetComponent<ZZPlayer>();
        radius = player.GetComponent<SphereCollider>().radius;
        currScale = scale;

        theRenderer = GetComponent<MeshRenderer>();
        theRenderer.material.color = baseColor;

        audioSource = this.GetComponent<AudioSource>();

        ZZCache.audioManager.AddAudioSource(audioSource, true);
    }

    void OnDestroy()
    {
        ZZCache.audioManager.RemoveAudioSource(audioSource);
    }
    
    void OnDisable()
    {
        ZZAsteroidManager.OnGameOver -= OnGameOver;
    }

    void Update()
    {
        //Rotation
        rotation = (rotation + (rotationDegreesPerSecond * Time.deltaTime))%360;
        transform.localEulerAngles = new Vector3(0, rotation, 0);

        textureOffset += textureAdder * Time.deltaTime;

        // Every 0.5 to 1.5 seconds, the scroll speed is re-rolled to 0.2 to 0.3 texture units per
        // second on each axis.
        if(textureSwitchTimer <= 0.0f)
        {
            textureAdder = new Vector2(Random.Range(0.0f, 0.1f) + 0.2f, Random.Range(0.0f, 0.1f) + 0.2f);
            textureSwitchTimer = Random.Range(0.0f, 1.0f) + 0.5f;
        }
        else
        {
            textureSwitchTimer -= Time.deltaTime;
        }

        theRenderer.material.mainTextureOffset = textureOffset;

        //Pulse Scale
        scaleTimer += scaleRate * Time.deltaTime;

        if(scaleTimer >= Mathf.PI*2)
        {
            scaleTimer -= Mathf.PI*2;
        }

        // Scale swings by 5 either way around currScale. Alpha runs at 0.4 plus or minus 0.1, half
        // a cycle out of phase, so the shield is most opaque when it is smallest.
        float factor = 5*Mathf.Sin(scaleTimer);

        transform.localScale = new Vector3(currScale + factor, currScale + factor, currScale + factor);

        shieldAlpha = 0.4f + 0.1f * Mathf.Sin(scaleTimer+Mathf.PI);

        //Color
        if(hitTimer > 0)
        {
            hitTimer -= Time.deltaTime;

            theRenderer.material.color = new Color(theRenderer.material.color.r + (ColorDiff.x*8 * Time.deltaTime), 
                                                    theRenderer.material.color.g + (ColorDiff.y*8 * Time.deltaTime), 
                                                    theRenderer.material.color.b + (ColorDiff.z*8 * Time.deltaTime), 
                                                    shieldAlpha);

            if (hitTimer <= 0)
            {
                stayTimer = 0.25f;
                theRenderer.material.color = hitColor;
            }
        }
        else if(stayTimer > 0)
        {
            theRenderer.material.color = new Color(hitColor.r, hitColor.g, hitColor.b, shieldAlpha);

            stayTimer -= Time.deltaTime;
            if (stayTimer <= 0)
            {
                resetTimer = 0.125f;
                // The return path is measured from the colour actually reached, so the blend ends
                // on baseColor.
                ColorDiff = new Vector3(baseColor.r - theRenderer.material.color.r,
                                        baseColor.g - theRenderer.material.color.g,
                                        baseColor.b - theRenderer.material.color.b);
            }
        }
        else if (resetTimer > 0)
        {
            resetTimer -= Time.deltaTime;

            theRenderer.material.color = new Color(theRenderer.material.color.r + (ColorDiff.x*8 * Time.deltaTime), 
                                                    theRenderer.material.color.g + (ColorDiff.y*8 * Time.deltaTime), 
                                                    theRenderer.material.color.b + (ColorDiff.z*8 * Time.deltaTime), 
                                                    shieldAlpha);

            if (resetTimer <= 0)
            {
                theRenderer.material.color = baseColor;
            }
        }
        else
        {
            theRenderer.material.color = new Color(baseColor.r, baseColor.g, baseColor.b, shieldAlpha);
        }

        // Growing and shrinking each add or remove scaleDiff and radiusDiff per second for one
        // second. With factor 3 and scale 200, the mesh goes from 200 to 600 and back. boostTimer
        // counts from the trigger, so full size lasts about 9 seconds.
        if (isBoostTriggered)
        {
            boostTimer -= Time.deltaTime;

            if (isGrowing)
            {
                growingTimer -= Time.deltaTime;
                currScale += scaleDiff * Time.deltaTime;

                currRadius += radiusDiff * Time.deltaTime;

                if(growingTimer <= 0.0f)
                {
                    isGrowing = false;
                }

                // The parent's collider radius follows the mesh, so the collision sphere grows
                // with the shield.
                player.GetComponent<SphereCollider>().radius = currRadius;
            }

            if (boostTimer <= 0 && !isShrinking)
            {
                shrinkingTimer = maxShrinkingTimer;
                isShrinking = true;
            }

            if (isShrinking)
            {
                shrinkingTimer -= Time.deltaTime;
                currScale -= scaleDiff * Time.deltaTime;

                currRadius -= radiusDiff * Time.deltaTime;
                if (shrinkingTimer <= 0)
                {
                    isShrinking = false;
                    isBoostTriggered = false;

                    // Snapping back to the base values clears the drift left by frame-sized steps.
                    currScale = scale;
                    currRadius = radius;
                }

                player.GetComponent<SphereCollider>().radius = currRadius;
            }
        }
    }

    /// <summary>
    /// Restarts the flash from whatever colour is showing, cancelling any hold or return phase in
    /// progress.
    /// </summary>
    public void HitAsteroid()
    {
        hitTimer = 0.125f;
        stayTimer = 0;
        resetTimer = 0;

        ColorDiff = new Vector3(hitColor.r - theRenderer.material.color.r,
                                    hitColor.g - theRenderer.material.color.g,
                                    hitColor.b - theRenderer.material.color.b);
    }


    //Called From ShieldPowerUp
    public void TriggerShieldBoost(int factor)
    {
        if (!isBoostTriggered)
        {
            audioSource.Play();

            currScale = scale;
            currRadius = radius;

            // The difference to factor times the base is stored here. factor only applies on a
            // fresh boost; later calls keep the stored difference.
            scaleDiff = (scale * factor) - scale;
            radiusDiff = radius * factor - radius;

            boostTimer = maxBoostTimer;
            isBoostTriggered = true;

            growingTimer = maxGrowingTimer;
            isGrowing = true;
        }
        else //shieldBoost is Triggered
        {
            if (isShrinking)
            {
                audioSource.Play();

                boostTimer = maxBoostTimer;
                isShrinking = false;

                isGrowing = true;
                // The shield regrows for as long as it had already shrunk, which brings it back to
                // full size. For example, if it shrank for 0.4 s with 0.6 s left, it gets 0.4 s of
                // growth.
                growingTimer = maxGrowingTimer - shrinkingTimer;
            }
            else
            {
                audioSource.Play();
                // While the shield is growing or at full size, a new pickup only restarts the
                // 10-second timer.
                boostTimer = maxBoostTimer;   
            }
        }

    }

    void OnGameOver()
    {
        audioSource.Stop();
    }
}
