/*
 * Button that opens the URL set in the inspector when it is clicked.
 */
using UnityEngine;

public class IGMURLButton : IGMButton {
    protected override void OnClickIGM() {
        Application.OpenURL(URL);
    }

	#region Inspector data
	public string URL;
	#endregion
}
