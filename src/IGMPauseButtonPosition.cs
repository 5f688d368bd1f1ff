/*
 * In multiplayer, moves the pause button to the bottom anchor, 200 units up; otherwise its layout
 * is left as is.
 */
using UnityEngine;

public class IGMPauseButtonPosition : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		
		if(ZZCache.gameLogic.multiplayer)
		{
			// The parent must carry a UIAnchor for this to work.
			UIAnchor anchorParent = transform.parent.GetComponent<UIAnchor>();
			anchorParent.side = UIAnchor.Side.Bottom;
			transform.localPosition = new Vector3(0f, 200f, transform.localPosition.z);			
			
		}
	}
}
