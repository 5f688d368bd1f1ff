/*
 * Fades its material's alpha between 0 and 1 over fadeLength seconds and, once told to move,
 * scrolls sideways without end. FadeIn and FadeOut set the state that Update advances each frame.
 * MoveLeft and MoveRight choose a direction, start the movement and fade in. The renderer is
 * disabled while the object is fully faded out.
 */
using UnityEngine;

public class IndividualStackScript : MonoBehaviour 
{
	
	private MeshRenderer theRenderer;
	private float alpha;
	private bool moving;
	public float fadeLength = 1f;
	public float moveSpeed = 10f;
	private float direction = 1;
	
	
	public enum FadeState
	{
		OFF, FADINGIN, FADINGOUT, ON
	}
	
	FadeState currState;
	
	// Use this for initialization
	void Start () 
	{
		theRenderer = GetComponent<MeshRenderer>();
		theRenderer.material.color = new Color (1, 1, 1, 0f);
		theRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (currState == FadeState.FADINGOUT)
		{
			// Alpha changes by 1/fadeLength per second, so a fadeLength of 2 takes two seconds
			// from full to clear. A fadeLength of 0 gives an infinite rate and finishes in one
			// frame.
			alpha -= (1/fadeLength) * Time.deltaTime;
			if (alpha <= 0)
			{
				alpha = 0;
				theRenderer.material.color = new Color(1, 1, 1, 0);
				currState = FadeState.OFF;
				theRenderer.enabled = false;
			}
			else
			{
				theRenderer.material.color = new Color(1, 1, 1, alpha);	
			}
		}
		else if (currState == FadeState.FADINGIN)
		{
			alpha += (1/fadeLength) * Time.deltaTime;
			if (alpha >= 1.0f)
			{
				alpha = 1.0f;
				theRenderer.material.color = new Color(1, 1, 1, 1.0f);
				currState = FadeState.ON;
			}
			else
			{
				theRenderer.material.color = new Color(1, 1, 1, alpha);	
			}
		}
		
		if (moving)
		{
			transform.position += new Vector3(moveSpeed * direction *Time.deltaTime, 0, 0);
			// Past ±1024 in x the object jumps 2080 back the other way. For example, moving right
			// it goes from 1024 to -1056, so the strip wraps around.
			if (direction > 0 && transform.position.x >= 1024 || direction < 0 && transform.position.x <= -1024)
			{
				transform.position += new Vector3(2080 * direction * -1, 0, 0);
			}
		}
	}
	
	public void FadeIn(float fadeTime)
	{
		theRenderer.enabled = true;
		fadeLength = fadeTime;
		currState = FadeState.FADINGIN;
	}
	
	/// <summary>
	/// The renderer stays enabled during the fade and is disabled by Update once alpha reaches 0.
	/// </summary>
	public void FadeOut(float fadeTime)
	{
		fadeLength = fadeTime;
		currState = FadeState.FADINGOUT;
	}

	public void MoveLeft()
	{
		direction = -1;
		moving = true;
		FadeIn(fadeLength);
	}
	
	public void MoveRight()
	{
		direction = 1;
		moving = true;
		FadeIn(fadeLength);
	}
}
