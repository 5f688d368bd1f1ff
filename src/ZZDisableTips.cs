/*
 * Controls a button for turning off tips that pops in with a scale tween and can be dismissed.
 * Awake shrinks it to zero and deactivates its parent. Show activates the parent and scales the
 * button up over one second of real time. Hide either snaps it away at once, or, if at least half
 * a second has passed since Show, shrinks it over a second and deactivates the parent when the
 * tween completes. A click force-hides it and marks the tutorial done, and both hide paths also
 * hide the cached popup.
 */
using UnityEngine;

public class ZZDisableTips : MonoBehaviour {
    const float delay = .5f;
    GameObject parent;
    [HideInInspector]
    public bool isShown;
    bool readyToHide;
    ZZPopup popup;

    float timeShown;
    void Awake()
    {
        ZZCache.disableTips = this;
        // Scale starts at zero so the first Show tween grows the button from nothing.
        transform.localScale = Vector3.zero;
        parent = transform.parent.gameObject;
        parent.SetActiveRecursively(false);
    }
    void Start()
    {
        popup = ZZCache.popup;
    }

    void OnClick()
    {
        Hide(true);
        ZZTutorial.isTutorialDone = true;
    }
    public void Show()
    {
        if (!isShown)
        {
            isShown = true;
            parent.SetActiveRecursively(true);

            iTween.ScaleTo(gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 1,
                "ignoretimescale", true
                ));

            timeShown = Time.realtimeSinceStartup;
            readyToHide = false;
        }
    }

    void Update()
    {

        // Real time is used so the delay still runs while the time scale is zero, matching the
        // tweens' ignoretimescale setting.
        if (Time.realtimeSinceStartup - timeShown >= delay)
        {
            readyToHide = true;
            
        }
    }
    public void Hide(bool forceHide)
    {
        if (isShown)
        {
            // Forced hides skip the delay. Their zero-time tween has no completion callback, so
            // the parent is not deactivated on this path.
            if (forceHide)
            {
                isShown = false;
                popup.Hide(true);
                iTween.Stop(gameObject);
                iTween.ScaleTo(gameObject, iTween.Hash(
                    "scale", Vector3.zero,
                    "time", 0,
                    "ignoretimescale", true
                    ));
            }
            else if (readyToHide)
            {
                isShown = false;
                popup.Hide(false);
                iTween.Stop(gameObject);
                iTween.ScaleTo(gameObject, iTween.Hash(
                    "scale", Vector3.zero,
                    "oncomplete", "OnComplete",
                    "time", 1,
                    "ignoretimescale", true
                    ));
            }
        }
    }


    void OnComplete()
    {
        parent.SetActiveRecursively(false);
    }
}
