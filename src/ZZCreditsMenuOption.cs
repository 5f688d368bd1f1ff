/*
 * Forwards a click to the credits menu, using this object's name as the option.
 */
using UnityEngine;

public class ZZCreditsMenuOption : ZZUIOption
{		
	void OnClick()
	{
		creditsMenu.OnClick(name);
	}
}
