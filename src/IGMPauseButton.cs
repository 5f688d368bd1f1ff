/*
 * Pause button that hides its own object and opens the side panel, which it finds through the
 * parent IGM. The panel calls Show to bring the button back after the panel closes.
 */
using UnityEngine;

public class IGMPauseButton : IGMButton {
    protected override void OnStartIGM() {
        _sidePanel = Utils.GetParentComponent<IGM>(transform).SidePanel;
        _curGameObject = gameObject;
    }

    protected override void OnClickIGM() {
        _curGameObject.SetActiveRecursively(false);
        _sidePanel.Show();
    }

    public void Show() {
        _curGameObject.SetActiveRecursively(true);
    }
    
    IGMSidePanel _sidePanel;
    GameObject _curGameObject;
}
