/*
 * Keeps one persistent component whose inspector fields initialize a Java-side class, then
 * forwards scores and achievements to that class through static calls to Utils.CallJavaMethod.
 * Outside the editor, every call is forwarded. In the editor, the Java calls are skipped. The
 * static methods read instance and achievementsCalled, so Awake and Start must run before them.
 */
using System;
using System.Collections;
using UnityEngine;

public class OpenFeintFacade : MonoBehaviour
{
    //-----------------------MAKE SURE INFO BELOW IS CORRECT FOR EACH GAME----------------------------//
    private const string CLASS_NAME = "com.Industry.OpenFeint.OFActivity";

    /// <summary>
    /// The first Awake sets this. Any later copy destroys its GameObject, so one component survives
    /// scene loads.
    /// </summary>
    private static OpenFeintFacade instance = null;

    private static ArrayList achievementsCalled;

    public string appName;
    public string key;
    public string secret;
    public string id;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        achievementsCalled = new ArrayList();       
        // The four inspector strings go to Init in the order appName, key, secret, id.
        Init();
    }

    static private void Init()
    {
        if (!Application.isEditor)
            Utils.CallJavaMethod(CLASS_NAME, "Init", true, new string[] { instance.appName, instance.key, instance.secret, instance.id });
    }

    static public void SubmitScore(String leaderboardID, long score)
    {
        if (!Application.isEditor) 
            Utils.CallJavaMethod(CLASS_NAME, "SubmitScore", true, leaderboardID, score);
    }

    static public void OpenDashboard()
    {
        if (!Application.isEditor) 
            Utils.CallJavaMethod(CLASS_NAME, "OpenDashboard", true);
    }

    static public void UnlockAchievement(int achievementID)
    {

        // Each achievement id is forwarded at most once per list; the id is recorded before the
        // editor check, so repeats are dropped there too.
        if (achievementsCalled.Contains(achievementID))
            return;
        achievementsCalled.Add(achievementID);        
        if (!Application.isEditor) 
            Utils.CallJavaMethod(CLASS_NAME, "UnlockAchievement", true, achievementID);
    }

    static public void UpdateAchievement(int achievementID, float percentage, bool addTo)
    {
        if (!Application.isEditor) 
            Utils.CallJavaMethod(CLASS_NAME, "UpdateAchievement", true, achievementID, percentage, addTo);
    }

    /// <summary>
    /// Calls the three-argument form with addTo set to false.
    /// </summary>
    static public void UpdateAchievement(int achievementID, float percentage)
    {
        UpdateAchievement(achievementID, percentage, false);
    }
}
