/*
 * A confirmation-dialog button. When it is named "Yes" it runs the dialog's stored action; any
 * other name hides the dialog. The dialog is found among its parents at start.
 */
using UnityEngine;

public class IGMConfirmationButton : IGMButton {
    protected override void OnStartIGM() {
        _isYes = name == "Yes";
        _confirmationDialog = Utils.GetParentComponent<IGMConfirmationDialog>(transform);
    }
    protected override void OnClickIGM() {
        if (_isYes) {
            _confirmationDialog.OnClickYes();
        }
        else {
            _confirmationDialog.Hide();
        }
    }

    bool _isYes;
    IGMConfirmationDialog _confirmationDialog;
}
