using System.Collections;
using UnityEngine;

/// <summary>
/// A side trigger that collects up to targetCount asteroids and asks the manager every frame to
/// assign turrets to them.
/// </summary>
public class ZZTurretColliders : MonoBehaviour {
	
    ZZTurretManager turretManager; // Our manager class to control turrets
    bool rightCollider;            // Determines if this script is on the left or right side on the ship
	public ArrayList targets; 
	private ArrayList targetsToRemove;
    private ZZGameLogic gameLogic;
    private int targetCount = 3;
	
	void Start() {
        gameLogic = ZZCache.gameLogic;
        ZZScore.OnStageUpdate += OnStageUpdate;
        // Check if the right or left collider is colliding
        rightCollider = (name.Equals("Right"));

		targets = new ArrayList();
		// This wrapper synchronises only single calls. The foreach in Update is still not
		// protected against changes.
		targets = ArrayList.Synchronized(targets);
		
		targetsToRemove = new ArrayList();
		
        // Get the turret manager
        turretManager = ZZCache.turretManager;
        
        // multiplayer collider adjustment
        if (gameLogic.multiplayer) {
            // In multiplayer each side's trigger is moved 0.55 toward the ship and narrowed to 1.1
            // wide, so the halves do not overlap.
            if (rightCollider) {
                transform.localPosition = new Vector3(transform.localPosition.x - 0.55f,
                                                      transform.localPosition.y,
                                                      transform.localPosition.z);
            } else {
                transform.localPosition = new Vector3(transform.localPosition.x + 0.55f,
                                                      transform.localPosition.y,
                                                      transform.localPosition.z);
            }
            
            transform.localScale = new Vector3(1.1f, transform.localScale.y, transform.localScale.z);
        }
    }

    void OnDisable() {
        ZZScore.OnStageUpdate -= OnStageUpdate;
    }

	void OnTriggerStay(Collider collider) {
        // Check if the arraylist doesn't contain more than 3 objects (performance)
        // Check if the collider hit is an asteroid
        // Check if the arraylist doesn't contain the collider already
		if (targets.Count < targetCount && collider.GetComponent<ZZAsteroid>() != null && !targets.Contains(collider)) {
            
            // Add it to the targets list
			targets.Add(collider);	
		}
	}
	
	void Update() {
        // iterate through the targets
		foreach (Collider c in targets) {
            
            // get our asteroid
			GameObject asteroid = c.gameObject;
            // if the asteroid is active, 
            if (asteroid.active) {
				
                // fire at it
				turretManager.FireAtTarget(asteroid, rightCollider);
			} else {
                // if it isn't active, add it to the removal list
				targetsToRemove.Add(c);
			}
		}
        
        // Remove all inactive asteroids from the targets list
		foreach (Collider c in targetsToRemove) {
			targets.Remove(c);
		}
		targetsToRemove.Clear();
	}

    // stage upgrade
    private void OnStageUpdate(int stage) {
        
        if (gameLogic.multiplayer) {
            // At stage 3 the multiplayer offset is undone, and the width doubles from the Start
            // value to 2.2.
            if (stage == 3) {
                if (rightCollider) {
                    transform.localPosition = new Vector3(transform.localPosition.x + 0.55f,
                                                      transform.localPosition.y,
                                                      transform.localPosition.z);
                } else {
                    transform.localPosition = new Vector3(transform.localPosition.x - 0.55f,
                                                          transform.localPosition.y,
                                                          transform.localPosition.z);    
                }
                
                transform.localScale = new Vector3(2.2f, transform.localScale.y, transform.localScale.z);
            }
        }
    }
}
