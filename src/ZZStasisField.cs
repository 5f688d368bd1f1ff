/*
 * Moves a growing particle cloud from its spawn point to the centre of the camera view, sizes it
 * to the camera's zoom level, then stops emitting after a ten-second life and removes itself.
 * InitializeCloud must run first, since it sets the emitter that SizeIt and the timer need. Update
 * tracks zoom changes from ZZCamera. The game-over event, held from enable to disable, stops the
 * clip started in Start.
 */
using UnityEngine;

public class ZZStasisField : MonoBehaviour {
    
    // timer
    private float lifeTimer;
    private ParticleEmitter theEmitter;
    
    private float maxScale = 200.0f;
    private float moveSpeed = 500.0f;
    
    private bool inPosition;
    
    private Camera theCamera;
    
    private int prevZoom;
    
    public AudioClip clip;

    private AudioSource audioSource;
    
    private ZZCamera mainCamera;
    
    private void OnEnable() {
        // The game-over handler is added in OnEnable and removed in OnDisable, so it must stay
        // paired with that removal.
        ZZAsteroidManager.OnGameOver += OnGameOver;
    }

	// Use this for initialization
	private void Start () {
	    audioSource = ZZCache.gameLogic.PlayClip(clip);
	    mainCamera = ZZCache.mainCamera;
	    theCamera = mainCamera.GetComponent<Camera>();
	}

    private void OnDisable() {
        ZZAsteroidManager.OnGameOver -= OnGameOver;
    }
	
	// Update is called once per frame
	private void Update () {
	    int currZoom = mainCamera.GetZoomCount();
	    
	    // Only a higher zoom count resizes and re-centres the cloud; a lower one just updates
	    // prevZoom.
	    if (currZoom > prevZoom) {      
	        SizeIt(currZoom);
	        inPosition = false;
	    }
	    
	    prevZoom = currZoom;
	    
	    if (transform.localScale.x < maxScale) {
	        // Grows by maxScale units per second until it reaches maxScale, so 200 takes about one
	        // second and may overshoot by one frame's step.
	        transform.localScale += Vector3.one * maxScale * Time.deltaTime;
	    }
	    
	    if (!inPosition) {
	        Vector3 targetPosition = theCamera.ScreenToWorldPoint(
	            new Vector3(Screen.width / 2,
	                        Screen.height / 2,
	                        theCamera.nearClipPlane));
	        
	        // The screen centre is taken at the near plane, then its depth is forced to 200, while
	        // the cloud spawns at z -100.
	        targetPosition = new Vector3(targetPosition.x, targetPosition.y, 200.0f);
	        
	        Vector3 directionToStasisField = targetPosition - transform.position;
	        // Within 50 units the cloud snaps to the target and stops following until the next
	        // zoom increase.
	        if (directionToStasisField.magnitude <= 50) {
	            // we're at the target inside our error range
	            transform.position = targetPosition;
	            inPosition = true;
	        } else {
	            directionToStasisField.Normalize();
	            transform.position += directionToStasisField * moveSpeed * Time.deltaTime;
	        }
	    }
	    
	    // Counts down only while positive; crossing zero stops emission and destroys the object
	    // five seconds later.
	    if (lifeTimer > 0) {
            lifeTimer -= Time.deltaTime;
            if (lifeTimer <= 0)
            {
                theEmitter.emit = false;
                Destroy(gameObject, 5);
            }
        }
	}
	
	public void SizeIt(int zoomCount) {
	    // Zoom counts 0 to 3 set scale, speed and particle sizes. Any other count keeps the
	    // previous values, but rndVelocity is still recomputed from maxScale.
	    if (zoomCount == 0) {
	        maxScale = 200.0f;
            moveSpeed = 500.0f;
            theEmitter.minSize = 300.0f;
            theEmitter.maxSize = 600.0f;
        } else if (zoomCount == 1) {
            maxScale = 300.0f;
            moveSpeed = 1000.0f;
            theEmitter.minSize = 400.0f;
            theEmitter.maxSize = 800.0f;
        } else if (zoomCount == 2) {
            maxScale = 400.0f;
            moveSpeed = 1500.0f;
            theEmitter.minSize = 500.0f;
            theEmitter.maxSize = 1000.0f;
        } else if (zoomCount == 3) {
            maxScale = 600.0f;
            moveSpeed = 2000.0f;
            theEmitter.minSize = 600.0f;
            theEmitter.maxSize = 1200.0f;
        }
        theEmitter.rndVelocity = new Vector3(maxScale, 0.0f, maxScale);
	}
    
    public void InitializeCloud(Vector3 theSpawnLocation) {
        theEmitter = GetComponent<ParticleEmitter>();
        // Camera references are set here too, so they exist even if this runs before Start.
        mainCamera = ZZCache.mainCamera;
        theCamera = mainCamera.GetComponent<Camera>();
        prevZoom = mainCamera.GetZoomCount();
        
        SizeIt(prevZoom);
        theEmitter.emit = true;
        
        lifeTimer = 10.0f;
        
        transform.position = new Vector3(theSpawnLocation.x, theSpawnLocation.y, -100.0f);
    }
    
    private void OnGameOver() {
        audioSource.Stop();
    }
    
}
