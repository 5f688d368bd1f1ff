/*
 * After DelayBeforeFading seconds, tells every IndividualStackScript on this object or its
 * children to move left or right according to MovesLeft. The fadeCalled flag makes this happen
 * only once.
 */
using UnityEngine;

public class StackLineScript : MonoBehaviour 
{
	public bool MovesLeft = true;
	public float DelayBeforeFading = 3.0f;
	bool fadeCalled = false;
	// Use this for initialization
	void Start () 
	{
		// The stacks are collected once at start, so stacks added later are not moved.
		stacks = GetComponentsInChildren<IndividualStackScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		DelayBeforeFading -= Time.deltaTime;
		
		if(!fadeCalled && DelayBeforeFading <= 0.0f)
		{
			fadeCalled = true;
			if(MovesLeft)
			{
				foreach(IndividualStackScript isc in stacks)
				{
					isc.MoveLeft();
				}
			}
			else
			{
				foreach(IndividualStackScript isc in stacks)
				{
					isc.MoveRight();
				}
			}
		}
	}
	private IndividualStackScript[] stacks;
}
