/*
 * Moves to the next scene in build order once timeUntilHide real seconds have passed, or earlier
 * on a click in the first half of that time; the loading flag stops a second load request.
 */
using UnityEngine;

public class DisclaimerScreen : MonoBehaviour {
	private float startTime;
	private bool loading = false;
	public float timeUntilHide = 2.0f;
	
	void Start() {
		startTime = Time.realtimeSinceStartup;
	}
	
	void Update() {
		if ( (Time.realtimeSinceStartup - startTime) >= timeUntilHide && !loading) {
			loading = true;
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	
	void OnClick() {
		if ( (Time.realtimeSinceStartup - startTime) < timeUntilHide/2 && !loading) {
			loading = true;
			Application.LoadLevel(Application.loadedLevel + 1);
		}		
	}
}
