/*
 * In-game menu button that opens the side panel's confirmation dialog for a restart and passes the
 * menu manager's RestartGame as the method to call.
 */
using UnityEngine;

public class IGMRestartButton : IGMButton
{
	IGMSidePanel sidePanel;
	ZZMenuManager menuManager;
	
	protected override void OnStartIGM ()
	{
		IGM igm = Utils.GetParentComponent<IGM>(transform);
		sidePanel = igm.SidePanel;
		menuManager = ZZCache.menuManager;
	}
	
	protected override void OnClickIGM ()
	{
		sidePanel.confirmationDialog.Show(IGMConfirmationDialog.ConfirmationType.RESTART, new IGMConfirmationDialog.MethodToCallOnClickYes(menuManager.RestartGame));
	}
}
