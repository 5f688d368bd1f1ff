/*
 * Expands a bomb blast as a series of growing, fading meshes. Start collects this object's
 * renderer and every sibling named Ripple, with a parallel list of enabled flags. Detonate plays
 * the clip and shows the first mesh. Update then reveals one more mesh every 0.1 seconds, grows
 * each visible mesh by 75 scale units per second, fades it as it nears scale 30, and hides it
 * there. When the last mesh reaches that size, the collider is switched off and the object is
 * destroyed five seconds later.
 */
using UnityEngine;
using System.Collections;

public class ZZBombBlast : MonoBehaviour {
   
    
    /// <summary>
    /// theRenderers and enabledValues run in parallel: index i in each refers to the same mesh, and
    /// index 0 is this object's own renderer.
    /// </summary>
    ArrayList theRenderers = new ArrayList();
    ArrayList enabledValues = new ArrayList();
    public bool isDetonated;
    float timer;
    int currRipple;
    float range = 75;
    float maxScale = 30;

    public AudioClip clip;
    public int playerIndex = 1;
    // Use this for initialization
    void Start()
    {
        renderer.enabled = true;
        GetComponent<SphereCollider>().enabled = true;
        // The blast starts at scale 0.2, so growing at 75 per second it reaches 30 in about
        // (30-0.2)/75 ≈ 0.4 seconds.
        transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

        theRenderers.Add(GetComponent<MeshRenderer>());
        foreach (Transform t in transform.parent)
        {
            if (t.gameObject.name == "Ripple")
            {
                theRenderers.Add(t.gameObject.GetComponent<MeshRenderer>());
            }
        }
        for (int i = 0; i < theRenderers.Count; i++)
        {
            enabledValues.Add(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
        if (isDetonated)
        {
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    // Once every mesh has been revealed, timer stays at or below zero and no
                    // further reveals happen.
                    if (currRipple < theRenderers.Count)
                    {
                        enabledValues[currRipple] = true;
                        ((Renderer)theRenderers[currRipple]).enabled = true;
                        currRipple++;
                        timer = 0.1f;
                    }

                }
            }

            for (int i = 0; i < theRenderers.Count; i++)
            {
                if ((bool)enabledValues[i])
                {
                    Renderer theR = (Renderer)theRenderers[i];
                    theR.transform.localScale += Vector3.one * range * Time.deltaTime;
                    if (theR.transform.localScale.x >= maxScale)
                    {
                        theR.enabled = false;
                        enabledValues[i] = false;
                        // Only the last index ends the blast. Earlier meshes that reach full size
                        // are just hidden.
                        if (i >= theRenderers.Count-1)
                        {
                            GetComponent<SphereCollider>().enabled = false;
                            Destroy(gameObject, 5);
                        }
                    }
                    else
                    {
                        // Alpha falls linearly with scale. For example, at scale 15 it is
                        // (30-15)/30 = 0.5.
                        theR.material.color = new Color(theR.material.color.r, theR.material.color.g, theR.material.color.b, (maxScale - theR.transform.localScale.x) / maxScale);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Detonate has to run after Start because it reads the first renderer and flag that Start
    /// adds. currRipple starts at 1 because index 0 is shown here.
    /// </summary>
    public void Detonate(int thePlayerIndex)
    {
        playerIndex = thePlayerIndex;
        ZZCache.gameLogic.PlayClip(clip);
        ((Renderer)theRenderers[0]).enabled = true;
        isDetonated = true;
        enabledValues[0] = true;
        timer = 0.1f;
        currRipple = 1;
    }
}
