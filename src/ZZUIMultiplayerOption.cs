/*
 * Forwards a click to the multiplayer menu, passing this object's name as the option.
 */
using UnityEngine;

public class ZZUIMultiplayerOption : ZZUIOption {
	
	void OnClick()
	{
		multiplayerMenu.OnClick(this.name);
	}
}
