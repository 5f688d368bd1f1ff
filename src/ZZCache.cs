/*
 * Declares the power-up and asteroid kinds, plus a static class of fields that lets any code reach
 * shared managers and scene objects through ZZCache. Each field is a static reference, so it reads
 * null until some code assigns it.
 */
using UnityEngine;

/// <summary>
/// Members start at 1, so a default PowerUpType of 0 matches no named member.
/// </summary>
public enum PowerUpType{
	SHIELD= 1,
	REPAIR= 2,
	STASIS= 3,
	BOMB= 4
}

/// <summary>
/// Members take 0 through 3 in order, so ROCK is the default value.
/// </summary>
public enum AsteroidType{
	ROCK,
	SILVER,
	GOLD,
	PLATINUM
}

/*
 * This is the cache object for all the objects in the game
*/
public static class ZZCache {



	/*
	 * Manager variables
	*/
	public static ZZCamera mainCamera;
	public static ZZMenuBackgroundCamera backgroundCamera;
	public static ZZBackground background;
	public static ZZPlayerManager playerManager;
	/// <summary>
	/// The asteroid, fake asteroid and power-up managers each come as two fields, suffixed 1 and 2.
	/// </summary>
	public static ZZAsteroidManager asteroidManager1;
	public static ZZAsteroidManager fakeAsteroidManager1;
	public static ZZPowerUpManager powerUpManager1;
	public static ZZAsteroidManager asteroidManager2;
	public static ZZAsteroidManager fakeAsteroidManager2;
	public static ZZPowerUpManager powerUpManager2;
	public static ZZTouchWindow touchWindow;
	public static ZZTouchWindowLimited limitedWindow;
	public static ZZShip ship;
	public static ZZTurretManager turretManager;
	public static ZZMenuManager menuManager;
	public static ZZGameLogic gameLogic;
	public static ZZInGameUI inGameUI;
	public static ZZDisableTips disableTips;
	public static ZZPopup popup;
	public static ZZHealParticles healParticles;
	public static ZZAudioManager audioManager;
}
