/*
 * Button that closes the side panel it sits under; the panel is found among its parents at start.
 */
using UnityEngine;

public class IGMResumeButton : IGMButton {
    protected override void OnStartIGM() {
        _sidePanel = Utils.GetParentComponent<IGMSidePanel>(transform);
    }

    protected override void OnClickIGM() {
        _sidePanel.Hide();
    }

    IGMSidePanel _sidePanel;
}
