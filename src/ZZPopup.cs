/*
 * Controls the tutorial popup. Awake registers it, finds its Text label, shrinks it to zero scale
 * and deactivates its parent. Show reactivates the parent, pauses the game, shows the disable-tips
 * control and scales the popup up. Hide unpauses the game and shrinks it, and when the shrink ends
 * the parent is deactivated again.
 */
using UnityEngine;

public class ZZPopup : MonoBehaviour {
	
	private UILabel label;
	private GameObject parentGO;
	
	void Awake() {
		ZZCache.popup = this;
		
		foreach (Transform child in transform) {
			if (child.name == "Text") {
				label = child.GetComponent<UILabel>();
				break;
			}
		}
		
		// Zero scale lets Show's tween grow the popup from nothing.
		transform.localScale = Vector3.zero;
		
		// The screen isn't necessary a child...
		parentGO = transform.parent.gameObject;
		
		parentGO.SetActiveRecursively(false);
	}
	
	public void SetText(string text) {
		parentGO.SetActiveRecursively(true);
		label.text = text;
	}
	
	public void Show() {
		
		parentGO.SetActiveRecursively(true);
		
		// The game is paused here, so the scale tween below must ignore timeScale to keep running.
		Time.timeScale = 0.0f;
		
		ZZCache.disableTips.Show();
		
		// Pop up
		iTween.ScaleTo(gameObject, iTween.Hash(
		        "scale", Vector3.one,
		        "time", 1.0f,
		        "ignoretimescale", true
		    ));
	}
	
	public void Hide(bool forceHide) {
		
		Time.timeScale = 1.0f;
		
		// Any running grow tween is stopped before the shrink begins.
		iTween.Stop(gameObject);

        iTween.ScaleTo(
            gameObject,
            iTween.Hash(
            "scale",
            Vector3.zero,
            "time",
            1.0f,
            "oncomplete",
            "OnComplete",
            "ignoretimescale",
            true));

	}
	
	void OnComplete() {
		// Called by name from the shrink tween's oncomplete.
		parentGO.SetActiveRecursively(false);
	}
}
