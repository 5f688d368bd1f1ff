/*
 * Shield power-up. On its first Update it is flung sideways with a spin around z, and it is
 * destroyed if it passes the ship on its player's side. A collider whose name starts with "Player"
 * collects it, which boosts that player's shield threefold before the pickup is destroyed.
 */
using UnityEngine;

public class ZZShieldPowerUp : ZZPowerUp 
{
    private float ZRotationFactor = 0.0f;

    private int forwardXFactor = 0;

    private bool initialBoost = false;

    private ZZShip ship;

    private int playerIndex;

    private int shieldBoostFactor = 3;

	void Start ()
	{
        ship = ZZCache.ship;
	}

    void Update()
    {
        if (!initialBoost)
        {
            //Get which side of the ship the powerup was spawned at
            if (this.transform.position.x < ship.transform.position.x)
            {
                ZRotationFactor = -2.5f;
                forwardXFactor = 200;
            }
            else
            {
                ZRotationFactor = 2.5f;
                forwardXFactor = -200;
            }

            /*Set the initial velocity of the powerup so it comes out from
              behind the asteroids */
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.AddTorque(Vector3.forward * ZRotationFactor, ForceMode.Impulse);
            rigidbody.AddForce((Vector3.right) * forwardXFactor, ForceMode.Impulse);

            initialBoost = true;
        }

        // Player 1 loses the pickup once it is left of the ship, and player 2 once it is right of
        // it.
        if (playerIndex == 1)
        {
            if (this.transform.position.x < ship.transform.position.x)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (this.transform.position.x > ship.transform.position.x)		//behind the ship
            {
                Destroy(this.gameObject);
            }
        }
    }


    override public void InitializePowerUp(float Ypos, int player)
    {
        transform.localPosition = Vector3.zero;

        playerIndex = player;

        // The pickup starts at the manager's origin, then takes the random height and sits 45
        // units further along z.
        transform.position = new Vector3(transform.position.x, Ypos, transform.position.z + 45.0f);
    }

    
    //Collected when it collides with a player
    void OnTriggerEnter(Collider collider)
    {
        // Matching is by name only, so any collider named this way must also carry a ZZPlayer
        // whose shield is set.
        if (collider.name.StartsWith("Player"))
        {
            CollectedPowerup(playerIndex);
            ZZPlayer player = collider.GetComponent<ZZPlayer>();
            player.shield.TriggerShieldBoost(shieldBoostFactor);

            player.DisplayPowerUpPopUp(this);

            Destroy(this.gameObject);
        }
    }
}
