/*
 * Base class for collectible power-ups: subclasses place themselves through InitializePowerUp and
 * call CollectedPowerup on pickup, which counts it on that player's cached manager.
 */
using UnityEngine;

public abstract class ZZPowerUp : MonoBehaviour
{
    public abstract void InitializePowerUp(float Ypos, int player);

    protected void CollectedPowerup(int playerIndex)	
    {
		if (playerIndex == 1)
		{
			ZZCache.powerUpManager1.numOfPowerupsCollected++;
		}
		else
		{
			ZZCache.powerUpManager2.numOfPowerupsCollected++;
		}
		// The tiers are checked highest first, so one call unlocks at most one tier.
		if (ZZCache.powerUpManager1.numOfPowerupsCollected >= 100)
		{
			OpenFeintFacade.UnlockAchievement(1600452);
		}
		else if (ZZCache.powerUpManager1.numOfPowerupsCollected >= 50)
		{
			OpenFeintFacade.UnlockAchievement(1600442);
		}
		else if (ZZCache.powerUpManager1.numOfPowerupsCollected >= 10)
		{
			OpenFeintFacade.UnlockAchievement(1600432);
		}
	}
}
