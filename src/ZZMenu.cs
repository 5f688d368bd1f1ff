/*
 * Base for menus, where Initialize caches the menu manager that OnClick handlers use.
 */
using UnityEngine;

public class ZZMenu : MonoBehaviour {

	protected ZZMenuManager menuManager;
	
	protected void Initialize()
	{
		menuManager = ZZCache.menuManager;
	}
}
