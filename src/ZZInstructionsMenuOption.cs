/*
 * Forwards a click to the instructions menu, passing this object's name as the option.
 */
using UnityEngine;

public class ZZInstructionsMenuOption : ZZUIOption {
	
	void OnClick()
	{
		instructionsMenu.OnClick(this.name);
	}
}
