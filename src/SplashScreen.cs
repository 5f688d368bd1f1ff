/*
 * Waits m_splashScreenTime or until any key is pressed, then calls the callback given to Init. A
 * named iTween scale tween to 1,1,1 acts as the timer. Init must run before either event, or an
 * error is logged instead of the callback.
 */
using UnityEngine;


public class SplashScreen : MonoBehaviour 
{
	public delegate void OnSplashScreenComplete();

	private const string m_splashScreenITween = "splashscreentween";
	
	private OnSplashScreenComplete m_onSplashScreenComplete;
	private bool isActive = true;
	public float m_splashScreenTime = 5f;

	public void Init(OnSplashScreenComplete action)
    {
		m_onSplashScreenComplete = action;
		isActive = true;
	}

	private void Start()
	{
		iTween.ScaleTo(gameObject, iTween.Hash(
            "name", m_splashScreenITween,
            "x", 1f,
            "y", 1f,
            "z", 1f,
            "time", m_splashScreenTime,
            "oncompletetarget", gameObject,
            "oncomplete", "OnCompleteDelay"
            ));
	}

	private void Update()
	{
		if(isActive && Input.anyKeyDown)
		{
			// Stopping the named tween first keeps its oncomplete from calling OnCompleteDelay a
			// second time.
			iTween.StopByName(m_splashScreenITween);
			OnCompleteDelay();
		}
	}

	private void OnCompleteDelay()
	{
		isActive = false;

		if (m_onSplashScreenComplete != null)
			m_onSplashScreenComplete();
		else
			Debug.LogError("You need to set a splash screen complete function");
	}
}
