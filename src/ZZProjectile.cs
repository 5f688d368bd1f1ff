/*
 * Fires itself forward with one impulse on start and destroys itself once no camera renders it.
 */
using UnityEngine;

public class ZZProjectile : MonoBehaviour 
{
	public GameObject target;

    public int playerIndex = 1;
	    
    private void Start () 
    {
        rigidbody.AddForce(transform.forward*5000, ForceMode.Impulse);
	}

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

}
