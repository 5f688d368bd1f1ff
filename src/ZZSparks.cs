using UnityEngine;

public class ZZSparks : MonoBehaviour {
    
	// Use this for initialization
	private void Start () {
	    
	}
	
	// Update is called once per frame
	private void Update () {
	    
	}
    
    /// <summary>
    /// Emits one burst at the given point. The object removes itself after 2 seconds whether or not
    /// the particles are finished.
    /// </summary>
    public void Init(Vector3 thePosition) {
        transform.position = thePosition;
        GetComponent<ParticleEmitter>().Emit();
        Destroy(gameObject, 2.0f);
    }
}
