/*
 * Animates a twinkling background star through a hidden, growing and shrinking cycle. Start finds
 * two child sprites named Image1 and Image2. InitStar then moves the star to a random spot, picks
 * a sprite name and hides both sprites at zero alpha. Update counts down a random delay, fades
 * both sprites in and back out while spinning the first one, and calls InitStar again once they
 * are fully faded, so the cycle repeats. BadSpawn cuts an appearance short by hiding the sprites
 * and jumping straight to shrinking.
 */
using UnityEngine;

public class ZZBackgroundStar : MonoBehaviour {
    public enum StarState {HIDDEN, GROWING, SHRINKING};

    /// <summary>
    /// Slot 0 holds Image1 and slot 1 holds Image2. Every later loop touches both slots, so Start
    /// has to fill them.
    /// </summary>
    UISprite[] starSprites = new UISprite[2];
    Transform[] starTransforms = new Transform[2];
    string[] spriteNames;

    SphereCollider[] DontPlaceStarsHere;

    Transform theTransform;

    StarState currState;

    float spawnTimer;
    float rotation;
    float alpha;
    /// <summary>
    /// Alpha changes by 2 per second, so a fade in or a fade out takes half a second. Rotation is
    /// in degrees per second.
    /// </summary>
    float growRate = 2f;
    float rotationRate = 180f;
	// Use this for initialization
	void Start () 
    {
        spriteNames = new string[]{"star1", "star2"};
            
        // Find the star sprites. As of this writing they're named
        // "Image1" and "Image2" and are children of this object.
		theTransform = transform;
        foreach(Transform t in theTransform)
        {
            if(t.name == "Image1")
            {
                starSprites[0] = t.GetComponent<UISprite>();
                starSprites[0].color = new Color(1,1,1,0);
                starSprites[0].enabled = false;

                starTransforms[0] = t;
            }
            else if(t.name == "Image2")
            {
                starSprites[1] = t.GetComponent<UISprite>();
                starSprites[1].color = new Color(1,1,1,0);
                starSprites[1].enabled = false;

                starTransforms[1] = t;
            }
        }

        InitStar();
	}

    public void SetUnplaceableArea(SphereCollider[] dontPlaceHere)
    {
        DontPlaceStarsHere = dontPlaceHere;
    }
    
    /// <summary>
    /// Alpha is kept, so shrinking carries on from the current value down to zero with the sprites
    /// hidden, and then InitStar restarts the cycle.
    /// </summary>
    public void BadSpawn()
    {
        starSprites[0].enabled = false;
        starSprites[1].enabled = false;

        currState = StarState.SHRINKING;
    }
    
    public void InitStar() 
    {
        currState = StarState.HIDDEN;

        // The star waits hidden for between 0 and 1 second before it starts growing.
        spawnTimer = Random.Range(0f, 1f);

        // Get a random x,y
		Vector3 placeStarsHere = new Vector3(Random.Range(-1000, 1000), Random.Range(-500, 500), 0);

        // Move this object to the x,y.
        Vector3 difference = placeStarsHere - theTransform.localPosition;
        // Adding the difference sets localPosition to the random point: x in [-1000, 1000), y in
        // [-500, 500), z = 0.
        theTransform.localPosition += difference;

        alpha = 0;

        // This star goes invisible and faded out, in case it was in the middle
        // of shrinking or showing when it was moved to a new location.
        string newSprite = spriteNames[Random.Range(0, spriteNames.Length)];
        // spriteNames.Length equals the number of sprite slots, which is 2, so both sprites get
        // the same chosen name.
        for (int i = 0; i < spriteNames.Length; i++)
        {
            starSprites[i].enabled = false;
            starSprites[i].spriteName = newSprite;
            starSprites[i].color = new Color(1, 1, 1, alpha);
        }
    }
    
    void Update()
    {
        if (currState == StarState.HIDDEN)
        {
            spawnTimer -= Time.deltaTime;
            if(spawnTimer <= 0)
            {
                currState = StarState.GROWING;
                for(int i = 0; i < starSprites.Length; i++) { starSprites[i].enabled = true; }
            }
        }
        else if (currState == StarState.GROWING)
        {
            // Rotation wraps to stay below 360. At 180 degrees per second a full turn takes two
            // seconds, and only the first sprite turns.
            rotation += rotationRate * Time.deltaTime;
            if (rotation >= 360)    {   rotation -= 360;  }
            starTransforms[0].localEulerAngles = new Vector3(0, 0, rotation);

            alpha += growRate * Time.deltaTime;
            // Example: at 60 fps alpha gains about 0.033 per frame and reaches 1 after about 30
            // frames. It is clamped to 1 there and shrinking begins.
            if (alpha >= 1)
            {
                alpha = 1;
                currState = StarState.SHRINKING;
            }

            for (int i = 0; i < starSprites.Length; i++)
            {
                starSprites[i].color = new Color(1, 1, 1, alpha);
            }
        }
        else if (currState == StarState.SHRINKING)
        {
            rotation += rotationRate * Time.deltaTime;
            if (rotation >= 360) { rotation -= 360; }
            starTransforms[0].localEulerAngles = new Vector3(0, 0, rotation);

            alpha -= growRate * Time.deltaTime;
            // When alpha reaches zero the cycle restarts, and the color loop below writes alpha 0
            // again to the freshly reset sprites.
            if (alpha <= 0)
            {
                alpha = 0;
                InitStar();
            }

            for (int i = 0; i < starSprites.Length; i++)
            {
                starSprites[i].color = new Color(1, 1, 1, alpha);
            }
        }
    }
}
