/*
 * Moves a projector along with the ship on x and grows its far clip plane as the ship's health
 * falls. Each health update sets a target plane. Update then moves the plane toward that target at
 * 750 units per second and stops once it is within 15 units.
 */
using UnityEngine;

public class ZZDamageProjector: MonoBehaviour {

    Projector theProjector;
    bool changing;
    Transform shipTransform;
    float targetClippingPlane = 10;
    float FadeRate = 750;

    void Awake()
    {
        theProjector = GetComponent<Projector>();
    }
	void Start () 
    {
        shipTransform = ZZCache.ship.transform;
        ZZShip.OnHealthUpdate += OnHealthUpdate;
	}
	void OnDisable()
	{
		ZZShip.OnHealthUpdate -= OnHealthUpdate;
	}
	void Update () 
    {
        if (changing)
        {
            float diff = targetClippingPlane - theProjector.farClipPlane;
            theProjector.farClipPlane += Mathf.Sign(diff) * FadeRate * Time.deltaTime;
            if (Mathf.Abs(diff) < 15)
            {
                changing = false;
            }
        }
    }
    void LateUpdate()
    {
        // This runs in LateUpdate so it uses the ship's position after that frame's movement. Y is
        // pinned to 0 and z is kept.
        transform.position = new Vector3(shipTransform.position.x, 0, transform.position.z);
    }

    void OnHealthUpdate(int currentHealth) 
    {
        // Example: health 10 gives 1500 - 750 + 10 = 760, and health 20 gives 10.
        targetClippingPlane = (1500 - (currentHealth * 75)) + 10;
        float diff = targetClippingPlane - theProjector.farClipPlane;
        // Differences of 10 or less do not start a change.
        if (Mathf.Abs(diff) > 10)
        {
            changing = true;
        }
    }
}
