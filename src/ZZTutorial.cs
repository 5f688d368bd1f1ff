/*
 * Keeps the tutorial-done flag in memory. The isTutorialDone setter also stores it in PlayerPrefs
 * as TipsEnabled, inverted, while SetTutorialDoneOnce changes memory only.
 */
using UnityEngine;

public static class ZZTutorial {
    
    private static bool _isTutorialDone;
    
    public static void SetTutorialDoneOnce(bool val) {
        _isTutorialDone = val;
    }
    
    public static bool isTutorialDone {
        set {
            _isTutorialDone = value;
            PlayerPrefs.SetInt("TipsEnabled", _isTutorialDone ? 0 : 1);
        }
        get {
            return _isTutorialDone;
        }
    }
    
    public static void DisplayPopup(string text) {
        if (!isTutorialDone) {
            ZZPopup popup = ZZCache.popup;
            popup.SetText(text);
            popup.Show();
        }
    }
}
