/*
 * Places a particle cloud at a given point and tweens it to the ship, then stops emitting and
 * destroys the object three seconds after arrival. The ship reference is read in Start, so
 * InitializeCloud needs Start to have run first.
 */
using UnityEngine;

public class ZZAsteroidParticles: MonoBehaviour
{
    ZZShip ship;
    ParticleEmitter emitter;
	void Start ()
	{
        ship = ZZCache.ship;
	}

    void Awake()
    {
       
        emitter = GetComponent<ParticleEmitter>();
    }
	public void InitializeCloud(Vector3 pos, AsteroidType type)
	{
		transform.position = pos;
        MoveTo(ship.transform.position);
       
	}
	public void MoveTo(Vector3 destination)
	{
        // The tween waits 0.5 seconds, moves for 1.5 seconds, and then calls OnComplete on this
        // object.
        iTween.MoveTo(gameObject, iTween.Hash("position", destination, "islocal", false, "time", 1.5f, "delay", 0.5, "easetype", "easeInOutQuad", "oncomplete", "OnComplete"));
	}
	void OnComplete()
	{
        emitter.emit = false;
        Destroy(gameObject, 3);
    }
	
}
