/*
 * Fades a hit marker in. Start makes the material fully transparent white. After StartHit, Update
 * waits the given delay and then raises alpha at 6 per second, so it goes from 0 to 1 in about
 * 0.17 seconds. The alpha is capped at 1 and stays there.
 */
using UnityEngine;

public class ZZHitMark : MonoBehaviour {

    private float theAlpha;
    private MeshRenderer theRenderer;
    private float waitTime;
    private bool activated;


    // Use this for initialization
    void Start() {
        theRenderer = GetComponent<MeshRenderer>();
        theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    // Update is called once per frame
    void Update() {
        if (activated) {
            if (waitTime > 0) {
                waitTime -= Time.deltaTime;
            }
            else if (theAlpha < 1.0f) {
                theAlpha += 6.0f * Time.deltaTime;

                // This cap stops a large frame time from pushing alpha past 1.
                if (theAlpha > 1.0f) {
                    theAlpha = 1.0f;
                }
                theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, theAlpha);
            }
        }
    }

    public void StartHit(float theWait) {
        waitTime = theWait;
        activated = true;
    }
}
