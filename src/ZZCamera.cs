/*
 * Drives the orthographic camera's zoom and announces size changes through static events that
 * other objects listen to. At start it registers its audio as an effect, fires the initial events
 * and runs ZoomOutIn. That coroutine jumps to a far view, waits, and steps back in over
 * numOfChunks fixed updates, shifting sideways in single player. It then swaps the placeholder
 * asteroid managers for the real ones and enables touch input. ZoomOut later widens the view by
 * one stage in the same stepped way, and UpdateVariables recomputes the next stage's target and
 * step and counts the stages.
 */
using UnityEngine;
using System.Collections;

public class ZZCamera : MonoBehaviour {
    public static event System.Action<float, float> OnZoomInit;
    public static event System.Action<float> OnOrthoSizeChanged;
    public static event System.Action<float> OnOrthoSizeChangedEnded;
    /// <summary>
    /// Each zoom stage multiplies the orthographic size by this factor, and the change is spread
    /// over numOfChunks steps.
    /// </summary>
    float sizeMultiplier = 1.5f;
    float numOfChunks = 50;

    Transform myTransform;
    float currentSize;
    float nextSize;
    float sizeToBeAdded;

    Camera mainCamera;

    ZZGameLogic gameLogic;

    ZZTouchWindowLimited touchWindowLimited;
    /// <summary>
    /// The count starts at -1 because the UpdateVariables call in Awake raises it to 0 before any
    /// zoom.
    /// </summary>
    int zoomCount = -1;
    // Use this for initialization
    void Awake() 
    {
        ZZCache.mainCamera = this;
        mainCamera = camera;
        myTransform = transform;
        UpdateVariables();
    }

    void Start()
    {
        
        ZZCache.audioManager.AddAudioSource(audio, true);		
		audio.PlayOneShot(audio.clip);

        gameLogic = ZZCache.gameLogic;

        if (OnZoomInit != null) { OnZoomInit(sizeMultiplier, numOfChunks); }
        if (OnOrthoSizeChanged != null) { OnOrthoSizeChanged(currentSize); }


        // Single player spreads zooms over 75 steps instead of 50. This runs after the OnZoomInit
        // call above, so that call reports 50.
        if (!gameLogic.multiplayer) { numOfChunks *= 1.5f; }
        
        touchWindowLimited = ZZCache.limitedWindow;
        StartCoroutine(ZoomOutIn(gameLogic.multiplayer));
    }
    void OnDestroy()
    {
        ZZCache.audioManager.RemoveAudioSource(audio);
    }
    void OnDisable()
    {
        // The events are static, so clearing them here drops subscribers left over from an earlier
        // scene. A restarted game's camera has already taken over, and its subscribers stay.
        if (ZZCache.mainCamera != this) { return; }
        OnZoomInit = null;
        OnOrthoSizeChanged = null;
        OnOrthoSizeChangedEnded = null;
    }
    void UpdateVariables()
    {
        currentSize = mainCamera.orthographicSize;
        // Example: a size of 10 gives nextSize 15 and, with 50 chunks, a step of 0.1.
        nextSize = currentSize * sizeMultiplier;
        sizeToBeAdded = (nextSize - currentSize) / numOfChunks;
        zoomCount++;
    }

    public IEnumerator ZoomOutIn(bool extraStage)
    {
        
		float currentSize = mainCamera.orthographicSize;
        // Example: a size of 10 jumps to 10 × 1.5³ = 33.75. The zoom back in then targets 15 with
        // the extra stage, or 10 without it.
        float nextSize = currentSize * Mathf.Pow(sizeMultiplier, 3);
        Vector3 currentPosition = myTransform.localPosition;
        
		mainCamera.orthographicSize = nextSize;
        // In single player the camera also shifts along x by the size change times 1.5, for
        // example (33.75-10) × 1.5 = 35.625. In multiplayer x stays fixed.
        myTransform.localPosition = new Vector3(currentPosition.x + (nextSize - currentSize) * ((gameLogic.multiplayer) ? 0f : sizeMultiplier), currentPosition.y, currentPosition.z);
        nextSize = currentSize * ((extraStage) ? sizeMultiplier : 1f);
        currentSize = mainCamera.orthographicSize;
        yield return new WaitForSeconds(((gameLogic.multiplayer) ? 2 : 3));

        UIAnchor anchor1 = ZZCache.fakeAsteroidManager1.transform.parent.GetComponent<UIAnchor>();
        anchor1.enabled = false;
        UIAnchor anchor2 = null;
        if (ZZCache.fakeAsteroidManager2 != null)
        {
            anchor2 = ZZCache.fakeAsteroidManager2.transform.parent.GetComponent<UIAnchor>();
            anchor2.enabled = false;
        }
        if (OnZoomInit != null) { OnZoomInit(sizeMultiplier, numOfChunks); }
        
        // The step is negative, so the loop runs until the size drops to the target or below it.
        // In multiplayer this is (15-33.75)/50 = -0.375 per fixed update.
        float sizeToBeAdded = (nextSize - currentSize) / numOfChunks;
        while (currentSize > nextSize)
        {
            currentSize += sizeToBeAdded;
            mainCamera.orthographicSize = currentSize;
            if (gameLogic.multiplayer && OnOrthoSizeChanged != null) { OnOrthoSizeChanged(currentSize); }
            currentPosition = myTransform.localPosition;
            myTransform.localPosition = new Vector3(currentPosition.x + sizeToBeAdded * ((gameLogic.multiplayer) ? 0f : sizeMultiplier), currentPosition.y, currentPosition.z);
            yield return new WaitForFixedUpdate();
            
        }
        if (gameLogic.multiplayer && OnOrthoSizeChangedEnded != null) { OnOrthoSizeChangedEnded(currentSize); }
        if (gameLogic.multiplayer && OnZoomInit != null) { OnZoomInit(sizeMultiplier, numOfChunks); }
        // Multiplayer ends one stage out, so its count becomes 1. Single player ends at the
        // original size, and the decrement keeps its count at 0.
        UpdateVariables();
        if (!gameLogic.multiplayer) { zoomCount--; }

        gameLogic.beginHints = true;
        // The placeholder asteroid groups are removed and the real ones activated only after the
        // zoom has finished.
        Destroy(ZZCache.fakeAsteroidManager1.transform.parent.gameObject);
        if (anchor2 != null)
        {
            Destroy(ZZCache.fakeAsteroidManager2.transform.parent.gameObject);
        }
        ZZCache.asteroidManager1.transform.parent.gameObject.SetActiveRecursively(true);
        if (gameLogic.multiplayer) { ZZCache.asteroidManager2.transform.parent.gameObject.SetActiveRecursively(true); }
    
        touchWindowLimited.canClick = true;

        ZZTutorial.DisplayPopup("[FF0000]Tap[-] anywhere on the screen to move!");
    }
    public IEnumerator ZoomOut()
    {
        OpenFeintFacade.UnlockAchievement(1599092);
        // The view steps outward until currentSize reaches the nextSize set by the last
        // UpdateVariables. Unlike ZoomOutIn, the size is announced in single player too.
        while (currentSize < nextSize)
        {
            currentSize += sizeToBeAdded;

            mainCamera.orthographicSize = currentSize;

            Vector3 currentPosition = myTransform.localPosition;
            myTransform.localPosition = new Vector3(currentPosition.x + sizeToBeAdded * ((gameLogic.multiplayer) ? 0f : sizeMultiplier), currentPosition.y, currentPosition.z);

            if (OnOrthoSizeChanged != null) { OnOrthoSizeChanged(currentSize); }
            yield return new WaitForFixedUpdate();
        }
        UpdateVariables();
        if (OnOrthoSizeChangedEnded != null) { OnOrthoSizeChangedEnded(currentSize); }
    }
    public int GetZoomCount()
    {
        return zoomCount;
    }
}
