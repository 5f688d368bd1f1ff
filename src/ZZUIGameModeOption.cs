/*
 * Main menu option that forwards clicks; an option named Exit hides itself whenever enabled.
 */
using UnityEngine;

public class ZZUIGameModeOption : ZZUIOption {
		
	void OnEnable()
	{
		if(this.name.Equals("Exit"))
		{
			this.gameObject.active = false;
		}
	}
	
	void OnClick()
	{
		mainMenu.OnClick(this.name);
	}
}
