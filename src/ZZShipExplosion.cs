/*
 * Runs a one-shot explosion as a state machine. Explode arms a delay and Update counts it down.
 * When the delay ends, it bursts this object's particle emitter and those of its direct children
 * named subCloud. Later it stops the children's continuous emission and rests in DONE. IDLE and
 * DONE do nothing in Update.
 */
using System.Collections;
using UnityEngine;

public class ZZShipExplosion : MonoBehaviour {
    
    private float delay;
    
    public enum ExplosionState {
        IDLE = 0,
        DELAY,
        EXPLODING,
        DONE
    }
    private ExplosionState currState;
    private float lifeTimer;
    
    private ArrayList subExplosions = new ArrayList();

    private void Start() {
        // Only direct children are visited, so deeper subCloud objects are not collected.
        foreach (Transform child in transform) {
            if (child.gameObject.name == "subCloud") {
                subExplosions.Add(child.gameObject);
            }
        }
    }

    private void Update() {
        if (currState == ExplosionState.DELAY) {
            delay -= Time.deltaTime;
            if (delay <= 0) {
                // start explosion
                currState = ExplosionState.EXPLODING;
                this.GetComponent<ParticleEmitter>().Emit();
                
                for (int i = 0; i < subExplosions.Count; ++i) {
                    ParticleEmitter e = ((GameObject)subExplosions[i]).GetComponent<ParticleEmitter>();
                    e.Emit();
                }
            }
        } else if (currState == ExplosionState.EXPLODING)
        {
            // Once lifeTimer drops below zero, the sub emitters stop emitting on their own and the
            // state moves to DONE.
            if (lifeTimer < 0f)
            {
                for (int i = 0; i < subExplosions.Count; ++i)
                {
                    ((GameObject)subExplosions[i]).GetComponent<ParticleEmitter>().emit = false;
                }
                currState = ExplosionState.DONE;
            }
            else
            {
                lifeTimer -= Time.deltaTime;
            }
        }
    }

    public void Explode(float theDelay) {
        currState = ExplosionState.DELAY;
        delay = theDelay;
    }
}
