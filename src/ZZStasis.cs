/*
 * A stasis power-up that, on its first Update, launches itself along x toward the ship with a
 * matching spin. It is removed once it passes the ship on its player's side. When a ZZPlayer
 * touches it, it tells both asteroid managers to enter stasis mode at its position.
 */
using UnityEngine;

public class ZZStasis : ZZPowerUp {
    
    private float ZRotationFactor;
    private int forwardXFactor;
    private bool initialBoost;
    
    private ZZShip ship;
    private int playerIndex;

	// Use this for initialization
	void Start () {
	    ship = ZZCache.ship;	
	}
	
	// Update is called once per frame
	void Update () {
	    // Runs once. Zeroing the velocities first makes the impulses below set an exact starting
	    // speed and spin.
	    if (!initialBoost) {
	        if (transform.position.x < ship.transform.position.x) {
	            ZRotationFactor = 2.50f;
	            forwardXFactor = 200;
	        } else {
	            ZRotationFactor = -2.50f;
	            forwardXFactor = -200;
	        }
	        
	        rigidbody.velocity = Vector3.zero;
	        rigidbody.angularVelocity = Vector3.zero;
	        rigidbody.AddTorque(Vector3.forward * ZRotationFactor, ForceMode.Impulse);
	        rigidbody.AddForce(Vector3.right * forwardXFactor, ForceMode.Impulse);
	        
	        initialBoost = true;
	    }
	    
	    // Player 1's copy is destroyed once it is left of the ship, and any other index once it is
	    // right of it.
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
	
	public override void InitializePowerUp(float Ypos, int player) {
	    // Snaps to the parent's origin first, so the z offset of 60 is added to that point.
	    transform.localPosition = Vector3.zero;
        playerIndex = player;
        transform.position = new Vector3(transform.position.x,
                                         Ypos,
                                         transform.position.z + 60.0f);
	}
	
	private void OnTriggerEnter(Collider collider) {
        ZZPlayer player;
        if ((player = collider.GetComponent<ZZPlayer>()) != null)
        {
            CollectedPowerup(playerIndex);
            player.DisplayPowerUpPopUp(this);
            ZZCache.asteroidManager1.StasisMode(transform.position, playerIndex);
            ZZCache.asteroidManager2.StasisMode(transform.position, playerIndex);
            Destroy(gameObject);
        }
    }
}
