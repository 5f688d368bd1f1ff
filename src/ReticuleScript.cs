/*
 * Shows a spinning reticule after a delay. It starts hidden at zero alpha in WAITING, the enum's
 * default value. Update counts DelayBeforeFading down, then starts the rotation and fades the
 * white material in. FadeIn and FadeOut can start a new fade over a given time.
 */
using UnityEngine;

public class ReticuleScript : MonoBehaviour {
	public enum FadeState{WAITING, OFF, FADINGIN, FADINGOUT, ON};
	
	public float DelayBeforeFading = 2.0f;
	public float fadeLength = 1.0f;
	public float RotationPeriod = 1.0f;
	private MeshRenderer theRenderer;
	private float alpha;
	private FadeState currState;
	private bool rotating;
	
	// Use this for initialization
	void Start () {
		theRenderer = GetComponent<MeshRenderer>();
		theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		theRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(currState == FadeState.WAITING)
		{
			DelayBeforeFading -= Time.deltaTime;
			if(DelayBeforeFading <= 0.0f)
			{
				rotating = true;
				FadeIn(fadeLength);
			}
		}
		else if(currState == FadeState.FADINGOUT)
		{
			// Alpha changes by 1/fadeLength per second, so a fadeLength of 0.5 takes half a second
			// to go from full to zero. The renderer is disabled only once alpha reaches zero.
			alpha -= 1.0f/fadeLength * Time.deltaTime;
			if(alpha <= 0.0f)
			{
				alpha = 0.0f;
				theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
				currState = FadeState.OFF;
				theRenderer.enabled = false;
				
			}
			else
			{
				theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			}
		}
		else if(currState == FadeState.FADINGIN)
		{
			alpha += 1.0f/fadeLength * Time.deltaTime;
			if(alpha >= 1.0f)
			{
				alpha = 1.0f;
				theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				currState = FadeState.ON;
				
			}
			else
			{
				theRenderer.material.color = new Color(1.0f, 1.0f, 1.0f, alpha);
			}

		}
		
		if(rotating)
		{
			// The angle is in radians and scaled by the frame time. A RotationPeriod of 1 gives
			// 360 degrees, about 6.28 radians, each second. Once started, the rotation is never
			// switched off here.
			transform.RotateAround(Vector3.back, ((360.0f/RotationPeriod)*Mathf.Deg2Rad) * Time.deltaTime);	
		}
	}
	
	public void FadeIn(float fadeTime)
	{
		theRenderer.enabled = true;
		fadeLength = fadeTime;
		currState = FadeState.FADINGIN;
	}
	
	public void FadeOut(float fadeTime)
	{
		fadeLength = fadeTime;
		currState = FadeState.FADINGOUT;
	}
}
