/*
 * Shows a loading overlay while the game is paused. Show activates it, sets timeScale to 0, marks
 * isLoading and starts a coroutine that checks every 2 real seconds whether ZZCache.ship is ready.
 * Update adds dots using real time, because scaled time is frozen. Hide unpauses the game and
 * fades every sprite and the label to clear over a second. When the background fade ends it calls
 * SetInActive, which deactivates the overlay and restores colours and text for the next Show.
 */
using UnityEngine;
using System.Collections;

public class ZZLoadingScreen : MonoBehaviour {

    private UILabel loadingText;
    private UISprite zip;
    private UISprite zap;
    private UISprite background;
    private UISprite logo;

    private Vector3 realCoords;

    private float startTime;
    private float timeToUpdateText = 0.5f;

    public static bool isLoading = false;

    void OnEnable() {
        // Activation sets isLoading to false, so Show sets it to true only after it has activated
        // the object.
        isLoading = false;
    }

    // Use this for initialization
    void Start() {
        foreach (Transform child in transform) {
            if (child.name == "LoadingText") {
                loadingText = child.GetComponent<UILabel>();
            }
            else if (child.name.Equals("Zip")) {
                zip = child.GetComponent<UISprite>();
            }
            else if (child.name.Equals("Zap")) {
                zap = child.GetComponent<UISprite>();
            }
            else if (child.name.Equals("Background")) {
                background = child.GetComponent<UISprite>();
            }
            else if (child.name.Equals("Logo")) {
                logo = child.GetComponent<UISprite>();
            }
        }

        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        realCoords = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        // The background is scaled to 2.5 times the world coordinates of the top-right screen
        // corner, so it covers the camera view.
        background.transform.localScale = new Vector3(realCoords.x * 2.5f, realCoords.y * 2.5f, 1);
    }

    void Update() {
        // Real time is used because timeScale is 0 while loading.
        float delta = Time.realtimeSinceStartup - startTime;
        if (delta >= timeToUpdateText) {
            startTime = Time.realtimeSinceStartup;
            loadingText.text += ".";
            // A dot is added every 0.5 seconds and the text resets when a fourth dot appears, so
            // it cycles from "Loading " to "Loading ...".
            if (loadingText.text.Contains("....")) {
                loadingText.text = "Loading ";
            }
        }
    }

    IEnumerator WhileLoading() {
        startTime = Time.realtimeSinceStartup;
        while (ZZCache.ship == null || !ZZCache.ship.readyToStart) {
            // The wait ignores timeScale, which Show has set to 0.
            yield return StartCoroutine(Utils.WaitForSecondsIgnoreTimeScale(2.0f));
        }
        Hide();
    }

    private void MoveRandomly(string name) {
    }

    public void Show() {
        gameObject.SetActiveRecursively(true);
        Time.timeScale = 0.0f;
        isLoading = true;
        StartCoroutine(WhileLoading());
    }

    private void Hide() {
        isLoading = false;
        Time.timeScale = 1.0f;

        iTween.Stop(zip.gameObject);
        iTween.Stop(zap.gameObject);

        float fadeTime = 1.0f;
        TweenColor.Begin(zip.gameObject, fadeTime, Color.clear);
        TweenColor.Begin(zap.gameObject, fadeTime, Color.clear);
        TweenColor.Begin(loadingText.gameObject, fadeTime, Color.clear);
        TweenColor.Begin(logo.gameObject, fadeTime, Color.clear);

        // Only the background tween reports completion, and it names SetInActive with this object
        // as the receiver.
        TweenColor tc = TweenColor.Begin(background.gameObject, fadeTime, Color.clear);
        tc.callWhenFinished = "SetInActive";
        tc.eventReceiver = gameObject;
    }

    private void SetInActive() {
        gameObject.SetActiveRecursively(false);

        // Colours are reset to white after deactivation, so the next Show starts fully visible.
        zip.color = Color.white;
        zap.color = Color.white;
        loadingText.color = Color.white;
        logo.color = Color.white;
        background.color = Color.white;

        loadingText.text = "Loading ";
    }
}
