/*
 * Loading overlay that survives the scene change. It stops time, loads the next scene in build
 * order asynchronously and animates "Loading" dots using real time. When the load finishes it
 * fades its label and sprites to clear, then destroys itself and its camera.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen : MonoBehaviour {
    UILabel loadingText;
    UISprite[] sprites;
    Vector3 realCoords;
    Camera theCamera;

    float startTime;
    float timeToUpdateText = 0.5f;

    void Start() {
        theCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(theCamera);

        // The array is sized for every child but one, on the expectation that exactly one child
        // has a UILabel; all other children are taken as sprites.
        sprites = new UISprite[transform.GetChildCount() - 1];
        int index = 0;
        foreach (Transform child in transform) {
            UILabel curLabel = child.GetComponent<UILabel>();
            if (curLabel != null) {
                loadingText = curLabel;
            }
            else {
                sprites[index] = child.GetComponent<UISprite>();
                ++index;
            }
        }

        // The dots use realtimeSinceStartup rather than scaled time, so they keep animating while
        // timeScale is zero.
        Time.timeScale = 0;

        StartCoroutine(WhileLoading());
    }

    void Update() {
        float timeDelta = Time.realtimeSinceStartup - startTime;

        if (timeDelta >= timeToUpdateText ) {
            startTime = Time.realtimeSinceStartup;
			
            loadingText.text += ".";
            // A dot is added every half second. When four dots appear the text resets, so it
            // cycles through one to three dots after the base text.
            if (loadingText.text.Contains("....")) {
                loadingText.text = "Loading ";
            }
        }  
    }

    IEnumerator WhileLoading() {
        startTime = Time.realtimeSinceStartup;

        AsyncOperation async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;

        Hide();
    }

    void Hide() {
        Time.timeScale = 1;
        float fadeTime = 1.0f;
        foreach (UISprite sprite in sprites) {
            TweenColor.Begin(sprite.gameObject, fadeTime, Color.clear);
        }

        TweenColor tween = TweenColor.Begin(loadingText.gameObject, fadeTime, Color.clear);
        // Only the label's tween reports completion. All the tweens share one fade time, so
        // SetInActive runs once everything has faded.
        tween.callWhenFinished = "SetInActive";
        tween.eventReceiver = gameObject;
    }

    void SetInActive() {
        // The camera was kept across the scene load together with this object, so it is destroyed
        // here as well.
        Destroy(theCamera.gameObject);
        Destroy(gameObject);
    }
}
