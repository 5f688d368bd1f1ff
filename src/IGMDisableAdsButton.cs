/*
 * In-game menu button that calls Utils.BoughtAds when clicked.
 */
using UnityEngine;

public class IGMDisableAdsButton : IGMButton {
	
	protected override void OnClickIGM ()
	{
		Utils.BoughtAds();
	}
}
