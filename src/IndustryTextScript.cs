/*
 * Intro title animation. This object and the scene object "StacksText" start 1580 units off to
 * opposite sides, wait WaitDelay seconds, then fly toward each other at a fixed speed and snap to
 * their scene positions. Two glow renderers then pulse up to full and back to clear, after which
 * both texts keep flying on in the same directions. One state field steps through these phases in
 * Update, and each phase runs once.
 */
using UnityEngine;

public class IndustryTextScript : MonoBehaviour 
{
	
	public float WaitDelay = 2f;
	public float FlyInDuration = 2f;
	
	private GameObject stackText;
	private Vector3 targetPos;
	private Vector3 stackTargetPos;
	private MeshRenderer textGlow;
	private MeshRenderer stackGlow;
	
	private float glowMod = 1f;
	public float glowFactor = 1f;
	
	public enum TextState
	{
		WAITING, FLYINGIN, INPOSITION, FLYINGOUT
	}
	
	private float speed;
	private float distTraveled;
	private float glowAlpha;
	
	
	TextState currState;
	
	// Use this for initialization
	void Start () 
	{
		stackText = GameObject.Find("StacksText");
		targetPos = transform.position;
		stackTargetPos = stackText.transform.position;
		transform.position += new Vector3(-1580, 0, 0);
		stackText.transform.position += new Vector3(1580, 0, 0);
		// The speed makes 1580 units take FlyInDuration seconds; for example, 2 seconds gives 790
		// units per second.
		speed = 1580f / FlyInDuration;
		textGlow = GameObject.Find("IndustryTextGlow").GetComponent<MeshRenderer>();
		stackGlow = GameObject.Find("StacksGlow").GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( currState == TextState.WAITING)
		{
			WaitDelay -= Time.deltaTime;
			if (WaitDelay <= 0)
			{
				currState = TextState.FLYINGIN;
			}
		}
		else if (currState == TextState.FLYINGIN)
		{
			float dist = speed * Time.deltaTime;
			transform.position += new Vector3(dist, 0, 0);
			stackText.transform.position += new Vector3(-dist, 0, 0);
			distTraveled += dist;
			// The check uses the total from before this frame's step, so the snap happens one
			// frame after the total reaches 1580 and the texts overshoot a little before they are
			// set to their targets.
			if (distTraveled - dist >= 1580)
			{
				transform.position = targetPos;
				stackText.transform.position = stackTargetPos;
				currState = TextState.INPOSITION;
				stackGlow.enabled = true;
				textGlow.enabled = true;
			}
		}
		else if ( currState == TextState.INPOSITION)
		{
			// glowMod flips to -1 when alpha reaches 1 and to 0 when alpha returns to 0, so the
			// glow rises and falls once over about 2/glowFactor seconds before the fly-out.
			glowAlpha += glowFactor * Time.deltaTime * glowMod;
			if (glowMod > 0 && glowAlpha >= 1)
			{
				glowMod *= -1;
			}
			else if (glowMod < 0 && glowAlpha <= 0)
			{
				glowMod = 0;
				currState = TextState.FLYINGOUT;
			}
			
			textGlow.material.color = new Color(1, 1, 1, glowAlpha);
			stackGlow.material.color = new Color(1, 1, 1, glowAlpha);
		}
		else if ( currState == TextState.FLYINGOUT)
		{
			float dist = speed * Time.deltaTime;
			transform.position += new Vector3(dist, 0, 0);
			stackText.transform.position += new Vector3(-dist, 0, 0);
		}
		
	}
}
