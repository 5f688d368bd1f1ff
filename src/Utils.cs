using UnityEngine;
using System.Collections;
using System.Net.Sockets;


public class Utils : ScriptableObject {
	public delegate void DelegateMethod();

	const string UNITY_PLAYER_CLASS = "com.unity3d.player.UnityPlayer";
	public static bool pauseGame = false;

	public static string ConvertToDate(float secondsInFloat)
	{
		int secInt = Mathf.FloorToInt(secondsInFloat);
		return string.Format("{0:00}:{1:00}:{2:00}", secInt / 3600, (secInt / 60) % 60, secInt % 60);
	}
	public static GameObject InstantiatePrefab(GameObject prefab, Transform parentTransform)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parentTransform;
		t.localPosition = prefab.transform.localPosition;
		t.localRotation = prefab.transform.localRotation;
		t.localScale = prefab.transform.localScale;
		return go;
	}
	
	/**
	 * Recursive GetComponent Call down to Parents
	 * 
	 * @param currentTransform - Transform whose parents are searched
	 * @returns Component that was found in the recursive search
	*/
	public static T GetParentComponent<T>(Transform currentTransform) where T : Component
	{
		while(( currentTransform = currentTransform.parent ) != null )
		{
			T component;
			
			if ( ( component = currentTransform.GetComponent<T>() ) != null )
				return component;
		}
		return null;
	}
	
	public static IEnumerator RunAfterFrames(DelegateMethod method, int numOfFrames)
	{
		while(numOfFrames > 0)
		{
			numOfFrames--;
			yield return new WaitForEndOfFrame();
		}
		
		if (method != null)
			method();
	}
	
	public static IEnumerator WaitForSecondsIgnoreTimeScale(float seconds)
	{
		float finalTime = Time.realtimeSinceStartup + seconds;
		while(Time.realtimeSinceStartup < finalTime)
		{
			yield return 0;	
		}
	}

	#region Android Specific Methods

    /// <summary>
    /// Tells the Android activity that ads have been bought and should be disabled.
    /// </summary>
    public static void BoughtAds()
    {
		#if UNITY_ANDROID && !UNITY_EDITOR
        CallJavaMethod("DisableAds", false);
        #endif
    }

	/// <summary>
	/// Displays the ratings popup to users.
	/// </summary>
	/// <param name="appleAPPID">Apple app identifier.</param>
	public static void DisplayRatingsPopup(int appleAPPID)
	{

		#if UNITY_ANDROID && !UNITY_EDITOR
        CallJavaMethod("DisplayRatingPopup", false, "Zip Zap", "ZipZapAndroid");
		#endif

	}
	/// <summary>
	/// Calls the java method associated with this C# Script,
	/// assumes the class we are looking for is the UNITY_PLAYER
	/// </summary>
	/// <param name="methodName">Method name.</param>
	/// <param name="isStatic">Is static.</param>
	/// <param name="args">Arguments.</param>
	public static void CallJavaMethod(string methodName, bool isStatic, params object[] args)
	{
		CallJavaMethod(UNITY_PLAYER_CLASS, methodName, isStatic, args);
	}

	/// <summary>
	/// Calls the java method on the specified class,
	/// or on the current activity when the class is the UNITY_PLAYER.
	/// </summary>
	/// <param name="className">Class name.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="isStatic">Is static.</param>
	/// <param name="args">Arguments.</param>
	public static void CallJavaMethod(string className, string methodName, bool isStatic, params object[] args)
	{
		using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass (className)) 
		{
			if (className != UNITY_PLAYER_CLASS)
			{
				if (isStatic)
					cls_UnityPlayer.CallStatic (methodName, args);
				else
					cls_UnityPlayer.Call (methodName, args);
			}
			else
			{
				using(AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) 
				{
					if (isStatic)
						obj_Activity.CallStatic (methodName, args);
					else
						obj_Activity.Call (methodName, args);
				}
			}
		}
	}

	/// <summary>
	/// Calls the java method on the Unity_Player Class
	/// and returns its result as the specified type.
	/// </summary>
	/// <param name="methodName">Method name.</param>
	/// <param name="isStatic">Is static.</param>
	/// <param name="args">Arguments.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T CallJavaMethod<T>(string methodName, bool isStatic, params object[] args)
	{
		return CallJavaMethod<T>(UNITY_PLAYER_CLASS, methodName, isStatic, args);
	}
	
	/// <summary>
	/// Calls the java method on the specified class name
	/// and returns its result as the specified type.
	/// </summary>
	/// <param name="className">Class name.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="isStatic">Is static.</param>
	/// <param name="args">Arguments.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T CallJavaMethod<T>(string className, string methodName, bool isStatic, params object[] args)
	{
		using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass (className))
		{
			if (className != UNITY_PLAYER_CLASS)
			{
				if (isStatic)
					return cls_UnityPlayer.CallStatic<T>(methodName, args);
				else
					return cls_UnityPlayer.Call<T>(methodName, args);
			}

			using(AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				if (isStatic)
					return obj_Activity.CallStatic<T>(methodName, args);
				else
					return obj_Activity.Call<T>(methodName, args);
			}
		}
	}
	#endregion
	
}
