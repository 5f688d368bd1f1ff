using UnityEngine;

/// <summary>
/// Picks which turret on a side fires at an asteroid. At most one turret per asteroid.
/// </summary>
public class ZZTurretManager : MonoBehaviour {
	
    // Both turret arrays
    public volatile ZZTurret[] leftTurrets; // left turret array
    public volatile ZZTurret[] rightTurrets; // right turret array
    public AudioClip clip; // For firing sound
    
    private ZZGameLogic gameLogic;
    
    private void Awake() {
        ZZCache.turretManager = this;
    }
    
    private void Start() {
        gameLogic = ZZCache.gameLogic;
    }
    
    // Plays audio for firing turret.
    public void PlayAudioOnFire() {
        gameLogic.PlayClip(clip);
    }
	
    // Fires one of the turrets at the given asteroid!
    public void FireAtTarget(GameObject asteroid, bool rightCollider) {
		
        // clarify the turret array to fire
		ZZTurret [] turrets = (rightCollider) ? rightTurrets : leftTurrets;
		
        // store position of the asteroid
		Vector3 position = asteroid.transform.position;
		
        // set the current closest distance to the largest value
		float closestDistance = float.MaxValue;
        
        // set our first turret to null
		ZZTurret closestTurret = null;
		
        // keep iterating through to make sure that 1 turret is firing at 1 asteroid.
		foreach (ZZTurret turret in turrets) { 
            // If any turret already holds this asteroid, nothing is done. This stops two turrets
            // firing at the same target.
            if (turret.targetAsteroid != null && turret.targetAsteroid.Equals(asteroid)) {
                return;
			}
		} 
		
        // find the closest turret that can fire
		foreach (ZZTurret turret in turrets) {        // iterate through the turrets
            if (turret.readyToFire) {           // if the turret is ready to fire
				
                // check if the asteroid is within the firing angle
				if (Vector3.Angle(position - turret.transform.position, rightCollider ? Vector3.right : Vector3.left) <= 65.0f) {
					
					// cache the distance between the 2 objects
					float distance = Vector3.Distance(turret.transform.position, position);
					
					// determine if the asteroid is inside the current closestDistance
					if (distance < closestDistance) {
                        // store new closestDistance and closest turret
						closestDistance = distance;
						closestTurret = turret;
					}
				}
			}
		}
		
        // check if the turret is available to fire
		if (closestTurret != null && !closestTurret.isDestroyed) {
            
            // designate the target asteroid
			closestTurret.targetAsteroid = asteroid;
			// The side comes from the collider, so a turret's cone direction follows whichever
			// trigger assigned it.
			closestTurret.rightTurret = rightCollider;
			
            // engage the turret on firing routine
			StartCoroutine(closestTurret.FireProjectile());
		}
		
		// note, if no turret can fire, then that means the asteroid may be in
		// turret overlapping regions (being far left across the other player
		// while on the right turret) or the turrets are still STILL firing at
		// another asteroid
    }
	
	// Destory all turret (for 2p mode)
	public void DestroyAllTurrets() {
        // Only the flag is set. No physics knock-off is applied, and firing coroutines wait in
        // their isDestroyed loop.
        foreach (ZZTurret t in leftTurrets) {
            t.isDestroyed = true;
        }
        
        foreach (ZZTurret t in rightTurrets) {
            t.isDestroyed = true;
        }
	}
	
    // Enable all turrets (for 2p mode)
    public void EnableAllTurrets() {
        foreach (ZZTurret t in leftTurrets) {
            t.isDestroyed = false;
        }
        
        foreach (ZZTurret t in rightTurrets) {
            t.isDestroyed = false;
        }
    }
}
