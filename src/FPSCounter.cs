using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    UILabel label;
    float updateInterval = 0.25F;
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeLeft; // Left time for current interval

    void Start()
    {
        label = GetComponent<UILabel>();
        timeLeft = updateInterval;
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Summing per-frame rates and dividing by the frame count gives the mean instantaneous FPS
        // over about 0.25 s, scaled by timeScale.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeLeft <= 0.0)
        {
            // display one fractional digit
            float fps = accum / frames;
			label.text = fps.ToString("f" + Mathf.Clamp(1, 0, 10));		
			label.color = fps >= 30 ? Color.green : fps > 10 ? Color.yellow : Color.red;

            accum = 0.0F;
            frames = 0;
            timeLeft = updateInterval;
        }
    }

    void OnClick()
    {
		// Each click toggles the cap: 30 becomes 60, and any other value becomes 30.
		int targetFrameRate = 30;
		if(Application.targetFrameRate == targetFrameRate)
			targetFrameRate = 60;
		Application.targetFrameRate = targetFrameRate;
		Debug.Log ("Setting FPS to " + targetFrameRate);
    }
}
