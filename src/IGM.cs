/*
 * Root of the in-game menu. On Awake it looks through its direct children by exact name and keeps
 * the side panel, the pause button (found on the first child of "Pause Button"), the shim object
 * and the confirmation dialog. Read-only properties hand these to other menu parts, which read
 * them in their own Start after this Awake has run. It also opens the side panel when the
 * application resumes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IGM : MonoBehaviour {
    void Awake() {
        foreach (Transform child in transform) {
            if (child.name == "Side Panel") {
                _sidePanel = child.GetComponent<IGMSidePanel>();
            }
            else if (child.name == "Pause Button") {
                _pauseButton = child.GetChild(0).GetComponent<IGMPauseButton>();
            }
            else if (child.name == "Shim") {
                _shim = child.gameObject;
            }
            else if (child.name == "ConfirmationDialog") {
                _confirmationDialog = child.GetComponent<IGMConfirmationDialog>();
            }
        }
    }

    void OnApplicationPause(bool pause) {
        // This runs only on resume (pause is false), so coming back to the app opens the menu.
        if (pause == false) {
            _sidePanel.Show();
        }
    }

    #region Public Variables
    public IGMPauseButton PauseButton {
        get { return _pauseButton; }
    }

    public IGMSidePanel SidePanel {
        get { return _sidePanel; }
    }

    public GameObject Shim {
        get { return _shim; }
    }

    public IGMConfirmationDialog ConfirmationDialog {
        get { return _confirmationDialog; }
    }
    #endregion

    #region Private variables
    IGMPauseButton _pauseButton;
    IGMSidePanel _sidePanel;
    GameObject _shim;
    IGMConfirmationDialog _confirmationDialog;
    #endregion
}
