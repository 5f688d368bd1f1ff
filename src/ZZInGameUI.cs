using UnityEngine;

/// <summary>
/// Registers itself in ZZCache so asteroids can parent floating score labels under it.
/// </summary>
public class ZZInGameUI : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Set in Awake so it is available to other objects' Start.
		ZZCache.inGameUI = this;
	}
}
