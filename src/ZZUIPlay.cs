/*
 * Option button that receives clicks but takes no action on them.
 */
using UnityEngine;

public class ZZUIPlay : ZZUIOption {
	
	void OnClick()
	{
	}
}
