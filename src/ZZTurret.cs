using System.Collections;
using UnityEngine;

/// <summary>
/// Aims at an asteroid chosen by ZZTurretManager and fires repeatedly at it until the asteroid is
/// gone or leaves the 65-degree cone.
/// </summary>
public class ZZTurret : MonoBehaviour {
    
    public GameObject projectilePrefab; // upload our prefab
    public bool readyToFire = false;    // bool to let us know when to fire
    [HideInInspector]
    public GameObject targetAsteroid;   // who are we firing at
    [HideInInspector]
    public bool rightTurret;            // is this the right or left turret
    private Transform targetTransform;  // target's transform
    private Transform currentTransform; // our transform
    
    // floats for turret firing
    private float fireSpeed = 1.5f;
    private float rotationSpeed = 8.0f;
    private float oldMagnitude;
    private bool doneRotating = false;
    
    private Transform firePosition;
    
    private ZZTurretManager turretManager;

    // turret life health
    private int turretHealth = 1;
    
    // to determine if turret is destroyed
    public bool isDestroyed;
    
    // our parent
    private GameObject parentGameObject;
    
    // turret firing hint particle system
    private ParticleEmitter turretParticleShotEmitter;

    private void Awake() {
        
        // store transforms for fire position and turret firing hint system
        foreach (Transform child in transform) {
            if (child.name == "FirePosition") {
                firePosition = child;
            } else if (child.name == "turretParticleShot") {
                turretParticleShotEmitter = child.GetComponent<ParticleEmitter>();
            }
        }
        
        // get our transform
        currentTransform = transform;
        // get our parent
        parentGameObject = transform.parent.gameObject;
    }
	
    private void Start () {
        // get our turretmanager
        turretManager = ZZCache.turretManager;    
	}
    
    /// <summary>
    /// A turret only accepts targets while a camera renders it.
    /// </summary>
    private void OnBecameVisible() {
        // bool to allow us to fire
        readyToFire = true;
    }
    
    private void OnBecameInvisible() {
        readyToFire = false;
    }
	
	private void LateUpdate () {
        // if target is not null and we're not destroyed
        if (targetTransform != null && !isDestroyed) {
            // The 65-degree cone must match the check in ZZTurretManager.FireAtTarget, or targets
            // chosen there are dropped at once.
            float angle = Vector3.Angle(targetTransform.position - currentTransform.position, rightTurret ? Vector3.right : Vector3.left);
            if (angle > 65.0f) {
                // the target left our firing angle, drop it
                targetAsteroid = null;
                targetTransform = null;
                
                return;
            }
            
            Vector3 extents = targetTransform.collider.bounds.extents;
            // The turret aims at the asteroid's near edge, offset by its X extent, rather than its
            // centre.
            Vector3 targetDistance = targetTransform.position - new Vector3(extents.x, 0, 0)
                                   - currentTransform.position;
                                   
            float theMagnitude = targetDistance.magnitude;
            
            // Aiming counts as done once the distance changes by less than 15 units between
            // frames. This works as a settle test, not an angle test.
            if(Mathf.Abs(theMagnitude - oldMagnitude) < 15.0f)
            {
                doneRotating = true;
            }
            else
            {
                doneRotating = false;
            }
            
            oldMagnitude = theMagnitude;
            
            Quaternion targetRotation = Quaternion.LookRotation(targetDistance);
            currentTransform.rotation = Quaternion.Slerp (currentTransform.rotation, targetRotation, 
                                     Mathf.Clamp01 (rotationSpeed * Time.deltaTime));
        }
	}

    /// <summary>
    /// Needs targetAsteroid to be set. The recursive call keeps firing while the target stays
    /// active.
    /// </summary>
    public IEnumerator FireProjectile () {
		
        // add some delay to prevent the turrets from firing every frame
        readyToFire = false;
        
        // lock on our target
        targetTransform = targetAsteroid.transform;
        // The asteroid keeps a link back, so it can find the turret shooting it.
        targetAsteroid.GetComponent<ZZAsteroid>().turret = this;
		
        // rotate to target
        while (!doneRotating) {
            // LateUpdate stops aiming once the target is gone or outside the cone, so doneRotating
            // would never turn true: the turret gives up and is ready for a new target.
            if (targetTransform == null) {
                readyToFire = true;
                yield break;
            }
            yield return new WaitForEndOfFrame ();
        }
        
		// Wait some time before firing
        yield return new WaitForSeconds (fireSpeed / 2);
		
        // delay firing if we're destroyed
        while (isDestroyed) {
            yield return new WaitForEndOfFrame ();
        }
		
		// spawn the projectile
		GameObject projectile = Instantiate (projectilePrefab, firePosition.position, currentTransform.rotation) as GameObject;
		
		if (!rightTurret) {
			// Left-turret shots belong to player 2. Right-turret shots keep the prefab's
			// playerIndex.
			projectile.GetComponent<ZZProjectile>().playerIndex = 2;
		}
		
        // Play Audio on Fire
        turretManager.PlayAudioOnFire();
        
        // Play particle system
        turretParticleShotEmitter.Emit();
        
		ZZProjectile script = projectile.GetComponent<ZZProjectile>();
		// The projectile is told its target after being spawned, so the homing target is set
		// before its next Update.
		script.target = targetAsteroid;
        // Wait some time
        yield return new WaitForSeconds (fireSpeed / 2);
		
        // if the asteroid is destroyed or is no longer active
        if (targetAsteroid == null || !targetAsteroid.active) {
            // let us know to redetermine the designated asteroid
            targetAsteroid = null;
            // Firing resumes only after the target is gone. While the chain runs, readyToFire
            // stays false, so the manager skips this turret.
            readyToFire = true;
        } else {
            // if not, recall the method and fire at the same asteroid
            yield return StartCoroutine (FireProjectile ());
        }
    }

    public void HitTurret() {
        turretHealth--;

        // if we're out of lives, destroy the turret
        if (turretHealth <= 0) {
            isDestroyed = true; // destroy turret
            readyToFire = false; // cease firing
            
            // setup rigidbody to apply physics
            Rigidbody body = parentGameObject.AddComponent<Rigidbody>();
            body.interpolation = RigidbodyInterpolation.Interpolate;
            body.constraints = RigidbodyConstraints.None;
            
            // knock the turret away with a force at a random point on it
            body.AddForceAtPosition(new Vector3(rightTurret ? 1.0f : -1.0f,
                                                Random.Range(0.0f, 2.0f) - 1.0f,
                                                0.1f) * 300.0f, 
                                    transform.position + new Vector3(Random.Range(0.0f, 2.0f) - 1.0f, 
                                                Random.Range(0.0f, 2.0f) - 1.0f, 
                                                Random.Range(0.0f, 2.0f) - 1.0f),
                                    ForceMode.Impulse);
            
            // disable the collider to prevent any projectile hits.
            gameObject.GetComponent<Collider>().enabled = false;
        }
    }
}
