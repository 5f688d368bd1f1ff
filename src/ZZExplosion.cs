/*
 * Runs a one-shot explosion sequence as a small state machine. Explode moves it out of IDLE,
 * starts the child explosions and tells the asteroid, power-up, player and turret managers about
 * the game-over blast. Update then steps it through a short delay, a timed burst of smoke and a
 * hidden wait, and finally deactivates the parent object. Because the parent is deactivated at the
 * end, OFF is a final state that Update never leaves.
 */
using UnityEngine;
using System.Collections;

public class ZZExplosion : MonoBehaviour {

    public enum ExplosionState {
        IDLE,
        EXPLODING,
        SMOKING,
        DONE,
        OFF
    }

    /// <summary>
    /// Starts as IDLE because IDLE is the enum's first value, so a fresh instance is ready for
    /// Explode.
    /// </summary>
    private ExplosionState currState;

    private float smokeDelay;
    private float smokeLength;
    private float scriptDisableTimer;

    private ArrayList subExplosions = new ArrayList();
    private ParticleEmitter emitter;

    // Use this for initialization
    void Start() {
        emitter = GetComponent<ParticleEmitter>();
        // Only direct children are visited, so ZZShipExplosion components nested deeper are never
        // collected.
        foreach (Transform child in transform) {    
            ZZShipExplosion shipExplosion = child.GetComponent<ZZShipExplosion>();
            if (shipExplosion != null) {
                subExplosions.Add(shipExplosion);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        if (currState == ExplosionState.EXPLODING) {
            smokeDelay -= Time.deltaTime;
            // Smoke starts 0.1 seconds after Explode, and then lasts 0.75 seconds.
            if (smokeDelay <= 0.0f) {
                emitter.emit = true;
                smokeLength = 0.75f;
                currState = ExplosionState.SMOKING;
            }
        } else if (currState == ExplosionState.SMOKING) {
            smokeLength -= Time.deltaTime;
            if (smokeLength <= 0.0f) {
                emitter.emit = false;
                currState = ExplosionState.DONE;

                // The search starts from the parent, so it reaches every mesh and collider in the
                // whole ship hierarchy, this object's siblings included.
                MeshRenderer[] shipRenderers = transform.parent.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < shipRenderers.Length; i++) {
                    shipRenderers[i].enabled = false;
                }
                Collider[] colliders = transform.parent.GetComponentsInChildren<Collider>();
                for (int i = 0; i < colliders.Length; i++) {
                    colliders[i].enabled = false;
                }

                // The hierarchy stays hidden but active for 3 more seconds, and then it is shut
                // off.
                scriptDisableTimer = 3.0f;
            }
        } else if (currState == ExplosionState.DONE) {
            scriptDisableTimer -= Time.deltaTime;
            if (scriptDisableTimer <= 0.0f) {
                currState = ExplosionState.OFF;
                // Deactivating the parent also deactivates this object, so Update stops running
                // once the state is OFF.
                transform.parent.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public void Explode() {
        // Only IDLE accepts the call, so repeated calls during or after the sequence do nothing.
        if (currState == ExplosionState.IDLE) {
            currState = ExplosionState.EXPLODING;
            smokeDelay = 0.1f;

            for (int i = 0; i < subExplosions.Count; i++) {
                ((ZZShipExplosion)(subExplosions[i])).Explode(Random.Range(0.0f, 0.25f) + Random.Range(0.0f, 0.25f));
            }
            ZZCache.asteroidManager1.GameOverBlast();
            ZZCache.asteroidManager2.GameOverBlast();
            ZZCache.powerUpManager1.GameOverBlast();
            ZZCache.powerUpManager2.GameOverBlast();
            ZZCache.playerManager.GameOverBlast();
            ZZCache.turretManager.DestroyAllTurrets();
        }
    }
}
