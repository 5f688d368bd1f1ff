/*
 * Rocks a satellite dish back and forth around the world left axis and reverses direction at
 * random intervals. One hit destroys it. The dish stops rocking, its parent gets an unconstrained
 * rigidbody pushed by an impulse at a random point near the dish, and its collider is disabled.
 * The dish object destroys itself one second after it stops being visible to every camera.
 */
using UnityEngine;

public class ZZDish : MonoBehaviour {
    int dishHealth = 1;
    /// <summary>
    /// This is 45 degrees expressed in radians, about 0.785.
    /// </summary>
    float rotationRate = 45.0f / 180.0f * Mathf.PI;
    float newRotationTimer;
    bool destroyed;

    GameObject parentGameObject;
    Transform curTransform;
    // Use this for initialization
    void Start()
    {
        curTransform = transform;
        if (Random.Range(0, 2) == 0)
        {
            rotationRate *= -1;
        }
        // The first reversal comes after 0 to 12 seconds and later ones after 0 to 6 seconds.
        // Adding two random ranges makes middle values more likely.
        newRotationTimer = Random.Range(0f, 3*2f) + Random.Range(0f, 3*2f);
        parentGameObject = transform.parent.gameObject;
    }
    // Update is called once per frame
    void Update()
    {
        if (!destroyed)
        {
            newRotationTimer -= Time.deltaTime;
            if (newRotationTimer <= 0)
            {
                rotationRate *= -1;
                newRotationTimer = Random.Range(0f, 3f) + Random.Range(0f, 3f);

            }
            curTransform.RotateAround(Vector3.left, Time.deltaTime * rotationRate);
        }
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject, 1);
    }
    public void HitDish()
    {
        dishHealth--;
        if (dishHealth <= 0)
        {
            destroyed = true;
            // The rigidbody is added to the parent, so the parent object and all its children move
            // together under physics.
            Rigidbody rBody = parentGameObject.AddComponent<Rigidbody>();
            rBody.interpolation = RigidbodyInterpolation.Interpolate;

            // Unlock its position and rotation, so it can be affected by the impact.
            rBody.constraints = RigidbodyConstraints.None;

            // Add the impact to the corner of the satellite dish
            rBody.AddForceAtPosition(
                (new Vector3(0, Random.Range(0f, 2f) - 1, .1f) + transform.right * -1) * 300,
                transform.position + new Vector3(
                    Random.Range(0f, 2f) - 1,
                    Random.Range(0f, 2f) - 1,
                    Random.Range(0f, 2f) - 1), ForceMode.Impulse
                );

            GetComponent<Collider>().enabled = false;
        }
    }
}
