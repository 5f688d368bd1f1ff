/*
 * Repair-kit power-up. On its first Update it is flung sideways out from behind the asteroids, and
 * it is destroyed if it drifts past the ship on its player's side. Touching a ZZPlayer marks it
 * collected. After that, Update homes it onto the ship, heals once within 150 units and removes it
 * two seconds later. GameOver, called from the power-up manager's blast, freezes this behaviour
 * and hides the kit.
 */
using UnityEngine;

public class ZZRepairKit : ZZPowerUp 
{
	public AudioClip clip;

    private float speed = 500.0f;

    private float localYRotationFactor = 0.0f;

    private int forwardXFactor = 0;

    private bool Collected = false;

    private bool initialBoost = false;

    private ZZShip ship;

    private int playerIndex;

    private bool isHealed = false;

    private ParticleEmitter theParticleEmitter;

    private MeshRenderer theRenderer;

    private ZZHealParticles healParticles;

    private bool gameOver = false;
    
    private void Start () 
    {
        healParticles = ZZCache.healParticles;

        ship = ZZCache.ship;

        theParticleEmitter = GetComponentInChildren<ParticleEmitter>();
        theRenderer = GetComponent<MeshRenderer>();
	}
      
    private void Update () 
    {
        if (!gameOver)
        {
            // This runs once, after InitializePowerUp has placed the kit, so the side test uses
            // the spawn position. The kit is pushed toward the ship along x with a matching spin.
            if (!initialBoost)
            {
                //Get which side of the ship the powerup was spawned at
                if (this.transform.position.x < ship.transform.position.x)
                {
                    localYRotationFactor = 1.5f;
                    forwardXFactor = 200;
                }
                else
                {
                    localYRotationFactor = -1.5f;
                    forwardXFactor = -200;
                }

                /*Set the initial velocity of the powerup so it comes out from
                  behind the asteroids */
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
                rigidbody.AddRelativeTorque(Vector3.up * localYRotationFactor, ForceMode.Impulse);
                rigidbody.AddForce((Vector3.right) * forwardXFactor, ForceMode.Impulse);
                
                initialBoost = true;
            }

            // Player 1 loses the kit once it is left of the ship, and player 2 once it is right of
            // it. This test runs even after collection.
            if (playerIndex == 1)	//Player 1
            {
                if (this.transform.position.x < ship.transform.position.x)
                {
                    Destroy(this.gameObject);
                }
            }
            else //Player 2
            {
                if (this.transform.position.x > ship.transform.position.x)		//behind the ship
                {
                    Destroy(this.gameObject);
                }
            }

            if (Collected)
            {
				Vector3 shipPosition = ZZCache.ship.transform.position;
                Vector3 moveDirection = shipPosition - transform.position;

                // Inside 150 units the heal fires once. isHealed keeps later frames from repeating
                // it while the object waits for its delayed destroy.
                if(moveDirection.magnitude < 150.0f)
                {
                    if (!isHealed)
                    {
                        healParticles.BeginEmit(1.0f);
                        ship.RepairKitHit();

                        //Stop Particle/ Disable Renderer
                        this.GetComponent<Collider>().enabled = false;
                        this.GetComponentInChildren<ParticleEmitter>().emit = false;
                        this.renderer.enabled = false;

                        // The two-second delay lets the particles already emitted play out after
                        // emission and rendering stop.
                        Destroy(this.gameObject, 2.0f);
                        isHealed = true;
                    }
                }
                else
                {
                    if (!isHealed)
                    {
                        moveDirection.Normalize();
                        transform.position += moveDirection * speed * Time.deltaTime;
                    }
                }
            }
        }
    }

    override public void InitializePowerUp(float Ypos, int player)
    {
        // Zeroing the local position first starts the kit at the manager's origin. It then takes
        // the random height and sits 60 units further along z.
        transform.localPosition = Vector3.zero;

        playerIndex = player;

        transform.position = new Vector3(transform.position.x, Ypos, transform.position.z + 60.0f);
	}

    //Collected when it collides with a player
    private void OnTriggerEnter(Collider collider)
    {
        GameObject ColGameObject = collider.gameObject;

        if (!Collected)
        {
            ZZPlayer player;
            if ((player = ColGameObject.GetComponent<ZZPlayer>()) != null)
            {
                CollectedPowerup(playerIndex);

                player.DisplayPowerUpPopUp(this);
          
                ZZCache.gameLogic.PlayClip(clip);
                Collected = true;

                rigidbody.angularVelocity = Vector3.zero;
                rigidbody.velocity = Vector3.zero;

                ParticleEmitter emitter = GetComponentInChildren<ParticleEmitter>();
                emitter.emit = true;
                emitter.Emit(7);

                Vector3 shipPosition = ship.transform.position;
                Vector3 moveDirection = shipPosition - transform.position;

                // The speed is set so the kit would cover its current distance in 1.5 seconds. At
                // 600 units away it moves 400 per second and reaches the 150-unit heal radius
                // after about 1.1 seconds.
                speed = moveDirection.magnitude / 1.5f;
            }            
        }
    }

    /// <summary>
    /// Stops all movement and healing in Update and hides the kit. The object itself is not
    /// destroyed here.
    /// </summary>
    public void GameOver()
    {
        gameOver = true;

        theParticleEmitter.emit = false;
        theRenderer.enabled = false;
    }
}
