/*
 * Turns a particle emitter on for a set time: BeginEmit starts emission and sets a countdown, and
 * Update switches emission off when the countdown reaches zero. Awake registers the instance in
 * ZZCache.
 */
using UnityEngine;

public class ZZHealParticles : MonoBehaviour {

    private float emitTimer;

    void Awake() {
        ZZCache.healParticles = this;
    }

    // Update is called once per frame
    void Update() {
        // A timer at zero or below is left alone, so emission is only switched off once per
        // BeginEmit call.
        if (emitTimer > 0) {
            emitTimer -= Time.deltaTime;
            if (emitTimer <= 0) {
                GetComponent<ParticleEmitter>().emit = false;
            }
        }
    }

    public void BeginEmit(float duration) {
        emitTimer = duration;
        GetComponent<ParticleEmitter>().emit = true;
    }
}
