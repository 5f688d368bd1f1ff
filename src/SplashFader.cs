/*
 * Runs a splash sequence on a black overlay. After delayBeforeFading it fades the overlay out,
 * waits ExitDelay, fades it back in, and after another fadeLength loads the next scene in build
 * order. A click loads that scene at once, and the loading flag keeps the load to one call.
 */
using UnityEngine;

public class SplashFader : MonoBehaviour {
	public enum FadeState
	{
		WAITING,
		OFF, 
		FADINGIN, 
		FADINGOUT, 
		ON,
		GOINGOUT
	}
	
	public float fadeLength = 1.0f;
	public float delayBeforeFading = 1.0f;
	public float ExitDelay = 7.0f;
	private float outTimer = 1.0f;
	private MeshRenderer theRenderer;
	/// <summary>
	/// Alpha starts at 1 so that the first fade-out runs from full opacity.
	/// </summary>
	private float alpha = 1.0f;
	private FadeState currState;
	private bool SplashFinished;
	AudioSource theSound;
	private float startTime;
	private bool loading = false;
	// Use this for initialization
	void Start () {
		startTime = Time.realtimeSinceStartup;		
		theRenderer = GetComponent<MeshRenderer>();
		// Music plays only when the MusicEnabled preference is 1, which is also the value used
		// when the preference was never saved.
		theSound = GetComponent<AudioSource>();
		
		if(PlayerPrefs.GetInt("MusicEnabled", 1) == 1)
			theSound.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if(currState == FadeState.WAITING)
		{
			delayBeforeFading -= Time.deltaTime;
			if(delayBeforeFading <= 0.0f)
			{
				currState = FadeState.ON;
				FadeOut(fadeLength);
			}
		}
		else if(currState == FadeState.FADINGOUT)
		{
			alpha -= 1.0f/fadeLength * Time.deltaTime;
			if(alpha <= 0.0f)
			{
				alpha = 0.0f;
				theRenderer.material.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				currState = FadeState.OFF;
				theRenderer.enabled = false;
				
			}
			else
			{
				theRenderer.material.color = new Color(0.0f, 0.0f, 0.0f, alpha);
			}
		}
		else if(currState == FadeState.FADINGIN)
		{
			alpha += 1.0f/fadeLength * Time.deltaTime;
			if(alpha >= 1.0f)
			{
				alpha = 1.0f;
				theRenderer.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				currState = FadeState.ON;
				
			}
			else
			{
				theRenderer.material.color = new Color(0.0f, 0.0f, 0.0f, alpha);
			}

		}
		else if(currState == FadeState.OFF)
		{
			ExitDelay -= Time.deltaTime;
			if(ExitDelay <= 0.0f)
			{
				FadeIn(fadeLength);
				// With the default values the next scene loads about 10 seconds in: 1 second
				// waiting, 1 fading out, 7 off, then an outTimer of 1 while fading back in.
				outTimer = fadeLength;
				SplashFinished = true;
			}
		}
		
		if(SplashFinished)
		{
			outTimer -= Time.deltaTime;
			if(outTimer <= 0.0f && !loading)
			{
				loading = true;
				Application.LoadLevel(Application.loadedLevel + 1);
			}
		}
	}
	
	void OnClick()
	{
		if(!loading)
		{
			loading = true;
			Application.LoadLevel(Application.loadedLevel + 1);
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
