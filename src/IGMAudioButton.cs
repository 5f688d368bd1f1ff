/*
 * Cycles the audio settings on each click: music off, then sound effects off, then both back on.
 * The condition method reports the current stage.
 */
using UnityEngine;

public class IGMAudioButton : IGMButton
{
	ZZGameLogic gameLogic;
	protected override void OnStartIGM ()
	{
		gameLogic = ZZCache.gameLogic;
	}

	protected override int OnClickConditionIGM ()
	{		
		// Returns 2 whenever sound effects are off, 1 when only music is off, and 0 when both are
		// on.
		if(!gameLogic.isSFXEnabled)
			return 2;
		
		if(!gameLogic.isMusicEnabled)
			return 1;
		
		return 0;
	}
	
	protected override void OnClickIGM ()
	{
		if(gameLogic.isMusicEnabled)
			gameLogic.isMusicEnabled  = false;
		else if(gameLogic.isSFXEnabled)
			gameLogic.isSFXEnabled = false;
		else
		{
			gameLogic.isMusicEnabled = true;
			gameLogic.isSFXEnabled = true;
		}
	}
}
