/*
 * A bomb power-up. On its first Update it is kicked along x toward the ship with a spin, and it is
 * mirrored on z if it starts to the ship's left. It destroys itself once it passes the ship's x
 * position, on the side that depends on the player index. When a collider whose name starts with
 * Player enters its trigger, it reports the collection, shows the player's pop-up, freezes and
 * resets its rotation, detonates its BombBlast child and hides its own renderer.
 */
using UnityEngine;
using System;

public class ZZBomb : ZZPowerUp {
    ZZShip ship;
    float localZRotationFactor;
    int forwardXFactor;
    public bool isDetonated;
    bool initialBoost;

    int playerIndex;

    public override void InitializePowerUp(float Ypos, int player)
	{
		transform.localPosition = Vector3.zero;
        playerIndex = player;
		// The bomb first snaps to the parent's origin, then takes the given height and moves 50
		// units further along z.
		transform.position = new Vector3(transform.position.x, Ypos, transform.position.z + 50);
	}

    void Start()
    {
        ship = ZZCache.ship;
    }
	// Update is called once per frame
	void Update () 
    {
        // This block runs once. Motion is cleared, then an impulse of 200 along x toward the
        // ship's side and a torque of 10 about x in the same sense are applied.
        if (!initialBoost)
        {
            if (transform.position.x < ship.transform.position.x)
            {
                // Negating the z scale mirrors the bomb and each of its direct children when it
                // starts left of the ship.
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -transform.localScale.z);
                foreach (Transform t in transform)
                {
                    t.localScale = new Vector3(t.localScale.x, t.localScale.y, -t.localScale.z);
                }

                localZRotationFactor = 10;
                forwardXFactor = 200;
            }
            else
            {
                localZRotationFactor = -10;
                forwardXFactor = -200;
            }

            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.AddTorque(Vector3.right * localZRotationFactor, ForceMode.Impulse);
            rigidbody.AddForce(Vector3.right * forwardXFactor, ForceMode.Impulse);
            initialBoost = true;
        }
        // Player 1's bomb is removed once it is left of the ship, and any other player's bomb once
        // it is right of the ship.
        if (playerIndex == 1)
        {
            if (transform.position.x < ship.transform.position.x)
            {
                Destroy(gameObject);
            }
        }
        else if (transform.position.x > ship.transform.position.x)
        {
            Destroy(gameObject);
        }
	}

    void OnTriggerEnter(Collider collider)
    {
        GameObject objectHit = collider.gameObject;
        // isDetonated stops a second trigger contact from collecting and detonating the bomb
        // again.
        if (collider.name.StartsWith("Player") && !isDetonated)
        {
            CollectedPowerup(playerIndex);

            ZZBombBlast blast;
            ZZPlayer player = objectHit.GetComponent<ZZPlayer>();
            player.DisplayPowerUpPopUp(this);

            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
            transform.rotation = Quaternion.identity;
            // Player 2's bomb is turned 180 degrees around y before the blast detonates.
            if (playerIndex == 2)
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            foreach (Transform child in transform)
            {
                if (child.name == "BombBlast")
                {
                    blast = child.GetComponent<ZZBombBlast>();
                    blast.Detonate(playerIndex);
                }
            }
            isDetonated = true;
            renderer.enabled = false;
            
        }
    }
}
