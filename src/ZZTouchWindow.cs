/*
 * A full-screen touch catcher that forwards each press to ZZTouchWindowLimited, clamped onto that
 * window's collider bounds, and scales itself along with camera zoom. ZZCamera's zoom events drive
 * it: OnZoomInit stores the multiplier and step count, and each OnOrthoSizeChanged adds one step.
 * OnOrthoSizeChangedEnded recomputes the step from the scale reached.
 */
using UnityEngine;

public class ZZTouchWindow : MonoBehaviour
{
	private Camera mainCamera;
	
	private ZZTouchWindowLimited limitedWindow;

	private float sizeMultiplier, numOfChunks;
	
	private Transform myTransform;
	
	private Vector2 sizeToBeAdded;
	
	private void Awake()
    {
		ZZCache.touchWindow = this;
        ZZCamera.OnZoomInit += InitializeZoom;
        ZZCamera.OnOrthoSizeChanged += DuringZoom;
        ZZCamera.OnOrthoSizeChangedEnded += EndZoom;
		
		myTransform = transform;
		Vector3 screenVector = Camera.mainCamera.ScreenToWorldPoint(
									new Vector3(Screen.width, Screen.height, 0));
		// The scale is twice the world coordinates of the screen's top-right corner.
		transform.localScale = new Vector3(screenVector.x * 2, 
										   screenVector.y * 2,
										   transform.localScale.z);
	}
	
	private void Start() {
		mainCamera = ZZCache.mainCamera.camera;
		limitedWindow = ZZCache.limitedWindow;
	}
	
	private void OnDisable()
	{
		ZZCamera.OnZoomInit -= InitializeZoom;
        ZZCamera.OnOrthoSizeChanged -= DuringZoom;
        ZZCamera.OnOrthoSizeChangedEnded -= EndZoom;
	}
	
    private void InitializeZoom(float sizeMultiplier, float numOfChunks) {
		this.sizeMultiplier = sizeMultiplier;
		this.numOfChunks = numOfChunks;
		
		UpdateVariables();
	}
	
	private void DuringZoom(float currentSize) {
		if (myTransform == null)
		{
			myTransform = transform;
		}
		Vector3 myScale = myTransform.localScale;
		
		myTransform.localScale = new Vector3(myScale.x + sizeToBeAdded.x,
											 myScale.y + sizeToBeAdded.y,
											 myScale.z);

	}
	
	private void EndZoom(float currentSize) {
		UpdateVariables();
	}
	
	private void UpdateVariables() {
		Vector3 oldScale = myTransform.localScale;
		Vector3 newScale = oldScale * sizeMultiplier;
		
		// Scale 10, multiplier 1.5 and 5 chunks give a step of (15 - 10) / 5 = 1, so five
		// DuringZoom calls reach 15.
		Vector3 toBeAdded = (newScale - oldScale) / numOfChunks;
		sizeToBeAdded = new Vector2(toBeAdded.x, toBeAdded.y);
	}
	

	private void OnPress(bool isDown)
	{
		// ClosestPointOnBounds returns the touch point itself when it is inside the bounds, and
		// otherwise the nearest point on them.
		limitedWindow.HandleOnPress(
            limitedWindow.collider.ClosestPointOnBounds
			(mainCamera.ScreenToWorldPoint(UICamera.currentTouch.pos)),
			isDown);
	}
}
