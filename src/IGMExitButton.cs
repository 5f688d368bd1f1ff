/*
 * In-game menu button that opens the side panel's confirmation dialog and passes the menu
 * manager's ExitToMainMenu as its yes callback.
 */
using UnityEngine;

public class IGMExitButton : IGMButton
{
	ZZMenuManager menuManager;
	IGMSidePanel sidePanel;
	
	/// <summary>
	/// A click needs both references, which are found here from the cache and the parent IGM.
	/// </summary>
	protected override void OnStartIGM ()
	{
		menuManager = ZZCache.menuManager;
		IGM igm = Utils.GetParentComponent<IGM>(transform);
		sidePanel = igm.SidePanel;
	}
	
	protected override void OnClickIGM ()
	{
		sidePanel.confirmationDialog.Show(IGMConfirmationDialog.ConfirmationType.EXITTOMAINMENU, new IGMConfirmationDialog.MethodToCallOnClickYes(menuManager.ExitToMainMenu));
	}
}
