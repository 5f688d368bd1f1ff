/*
 * One-shot dust burst for a broken asteroid. InitCloud emits particles at a position and tints
 * them for gold, platinum and silver asteroids. It also starts a short timer, after which Update
 * schedules the object's destruction.
 */
using UnityEngine;

public class ZZRockCloud : MonoBehaviour 
{
	private float lifeTimer = 0.0f;

    private bool isActive = false;

    
    void Update()
    {
        if (isActive)
        {
            // After 0.25 seconds, Destroy with a one-second delay is requested every frame until
            // the object is gone.
            if (lifeTimer < 0.0f)
            {
                Destroy(this.gameObject, 1.0f);
            }
            else
            {
                lifeTimer -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// theRadius is not used here. Asteroid types other than the three below keep the prefab's
    /// colours.
    /// </summary>
    public void InitCloud(Vector3 pos, float theRadius, AsteroidType theType)
    {
        GetComponent<ParticleEmitter>().Emit();
        transform.position = pos;
        isActive = true;
        lifeTimer = 0.25f;

        if (theType == AsteroidType.GOLD)
        {
            // The colour animation needs at least five keys. The edited array is written back to
            // the animator to take effect, and the keys run faint, solid, peak, solid, faint.
            Color[] colors = GetComponent<ParticleAnimator>().colorAnimation;
            colors[0] = new Color(1.0f, 0.90f, 0.54f, 0.04f);
            colors[1] = new Color(1.0f, 0.83f, 0.27f, 0.7f);
            colors[2] = new Color(1.0f, 0.75f, 0.0f, 1.0f);
            colors[3] = new Color(1.0f, 0.83f, 0.27f, 0.7f);
            colors[4] = new Color(1.0f, 0.90f, 0.54f, 0.04f);

            GetComponent<ParticleAnimator>().colorAnimation = colors;
        }
        else if (theType == AsteroidType.PLATINUM)
        {
            Color[] colors = GetComponent<ParticleAnimator>().colorAnimation;
            colors[0] = new Color(0.83984375f, 0.83984375f, 0.83984375f, 0.04f);
            colors[1] = new Color(0.59375f, 0.59375f, 0.59375f, 0.7f);
            colors[2] = new Color(0.33f, 1.0f, 1.0f, 1.0f);
            colors[3] = new Color(0.59375f, 0.59375f, 0.59375f, 0.7f);
            colors[4] = new Color(0.83984375f, 0.83984375f, 0.83984375f, 0.04f);

            GetComponent<ParticleAnimator>().colorAnimation = colors;
        }
        else if (theType == AsteroidType.SILVER)
        {
            Color[] colors = GetComponent<ParticleAnimator>().colorAnimation;
            colors[0] = new Color(0.83984375f, 0.83984375f, 0.83984375f, 0.04f);
            colors[1] = new Color(0.59375f, 0.59375f, 0.59375f, 0.7f);
            colors[2] = new Color(0.9f, 0.9f, 0.9f, 1.0f);
            colors[3] = new Color(0.59375f, 0.59375f, 0.59375f, 0.7f);
            colors[4] = new Color(0.83984375f, 0.83984375f, 0.83984375f, 0.04f);

            GetComponent<ParticleAnimator>().colorAnimation = colors;
        }
    }
}
