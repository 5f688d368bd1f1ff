/*
 * Forwards a click to the high scores menu, passing this object's name as the option.
 */
using UnityEngine;

public class ZZHighScoresMenuOption : ZZUIOption {
	
	void OnClick()
	{
		highScoresMenu.OnClick(this.name);
	}
}
