/*
 * Yes/no dialog that starts hidden and shrunk. Show sets the label from the confirmation type,
 * stores the action to run on yes, and scales the dialog up with iTween. Hide scales it down and
 * deactivates it when the tween ends. The tweens ignore time scale, so they still play while the
 * game is paused.
 */
using UnityEngine;

public class IGMConfirmationDialog : MonoBehaviour {
    public delegate void MethodToCallOnClickYes();

    void Start() {
        foreach (Transform child in transform) {
            if (child.name == "Text") {
                _label = child.GetComponent<UILabel>();
                break;
            }
        }

		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		gameObject.SetActiveRecursively(false);
    }

    #region Public Methods
    public enum ConfirmationType {
		RESTART,
		EXITTOMAINMENU,
		EXITGAME
	}
	
    public void Show(ConfirmationType type, MethodToCallOnClickYes method) {
		// The action is replaced even when the dialog is already showing, so a second Show changes
		// only what yes runs, not the text.
		_methodToCallOnClickYes = method;
        if (!_isShown) {
			_isShown = true;
			gameObject.SetActiveRecursively(true);

			if (type == ConfirmationType.EXITTOMAINMENU) {
				_label.text = "[FF0000]Exit[-] to main menu?";
			}
			else if (type == ConfirmationType.RESTART) {
				_label.text = "[FF0000]Restart[-] the level?";
			}
			else {
				_label.text = "[FF0000]Exit[-] the game?";
			}
            // Stopping first cancels a running hide tween, whose oncomplete would otherwise
            // deactivate the dialog after it has been shown again.
            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "ignoretimescale", true));
        }
    }

    public void Hide() {
        if (_isShown) {
            _isShown = false;
            iTween.Stop(gameObject);
            iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.5f, "oncomplete", "OnHideComplete", "ignoretimescale", true));
        }    
    }
	
	void OnHideComplete() {
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnClickYes() {
		// A null action means yes does nothing, and the dialog stays open.
		if (_methodToCallOnClickYes != null) {
			_methodToCallOnClickYes();
		}		
	}
    #endregion
	
	#region Private Variables
	UILabel _label;
    bool _isShown;
    MethodToCallOnClickYes _methodToCallOnClickYes;
	#endregion
}
