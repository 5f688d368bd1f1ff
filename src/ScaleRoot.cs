/*
 * Each time the component is enabled, including in the editor, scales this transform by the ratio
 * of a target resolution to the resolution the UI was built for. When automatic is set, the target
 * is the current screen size.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ScaleRoot : MonoBehaviour 
{
	public Vector2 targetResolution;
	public bool automatic;


	private Vector2 ratio;
	/// The resolution the ui was optimized for.
	public Vector2 startResolution;
	public ScaleType scaleType;
	public enum ScaleType
	{
		WIDTH,
		HEIGHT,
		BOTH
	}
	void OnEnable()
	{
		if (automatic)
			targetResolution = new Vector2(Screen.width, Screen.height);

		Debug.Log("Dimensions: " + startResolution.x + "x" + startResolution.y);
		Debug.Log("Building for: " + targetResolution.x + "x" + targetResolution.y);

		Vector3 scaleRatio = new Vector3(targetResolution.x / startResolution.x, targetResolution.y / startResolution.y, 1.0f);

		
		// A zero start width or height with a nonzero target gives an infinite ratio, so the scale
		// is left unchanged. For example, scaling 1024x768 to 2048x1536 gives 2 on both axes.
		if (float.IsInfinity(scaleRatio.x) || float.IsInfinity(scaleRatio.y))
		{
			Debug.LogWarning("Start resolution of ScaleRoot script is not set!");
			return;
		}

		if (scaleType == ScaleType.WIDTH)
		{
			transform.localScale = new Vector3(scaleRatio.x, scaleRatio.x, scaleRatio.x);
		}
		else if (scaleType == ScaleType.HEIGHT)
		{
			transform.localScale = new Vector3(scaleRatio.y, scaleRatio.y, scaleRatio.y);
		}
		else if (scaleType == ScaleType.BOTH)
		{
			transform.localScale = new Vector3(scaleRatio.x, scaleRatio.y, 1.0f);
		}

		


	}

}
