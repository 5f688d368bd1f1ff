using UnityEngine;

public class IGMTipsButton : IGMButton
{
	/// <summary>
	/// Reports 1 once the tutorial is done and 0 otherwise; each click flips that flag.
	/// </summary>
	protected override int OnClickConditionIGM ()
	{
		return ZZTutorial.isTutorialDone ? 1 : 0;
	}
	
	protected override void OnClickIGM ()
	{
		ZZTutorial.isTutorialDone = !ZZTutorial.isTutorialDone;
	}
}
