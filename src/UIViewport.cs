using UnityEngine;

/// <summary>
/// Camera-driven viewport's only purpose is to change the rectangle, orthographic size and clipping of the camera.
/// Typically this functionality is used in 2D games, where the 3D camera is used to render additional world detail.
/// For additional functionality (2D clipping being one of them) look into UIPanel.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		// sourceCamera falls back to the main camera. While either corner is unset, LateUpdate
		// leaves this camera untouched.
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized viewport rect with its origin at the bottom left. Corners at screen
			// (100,500) and (300,200) on a 1000x1000 screen give x 0.1, y 0.2, w 0.2, h 0.3.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Ortho size follows the viewport height, so fullSize applies when the viewport fills
			// the screen.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
