/*
 * Five frames after start, disables the UIAnchor on every direct child of this object.
 */
using UnityEngine;

public class ZZMainMenuButtons : MonoBehaviour {
	
	void Start ()
	{
		StartCoroutine(Utils.RunAfterFrames(DisableAnchors, 5));
	}
	
	void DisableAnchors()
	{
		foreach(Transform aTransform in transform)
		{
			aTransform.GetComponent<UIAnchor>().enabled = false;
		}
	}
}
