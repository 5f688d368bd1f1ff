/*
 * Plays one of three background tracks and moves to the next track each time RotateTrack runs,
 * keeping the index in PlayerPrefs so it carries across sessions. The audio source is registered
 * with the audio manager as music. While this object is enabled it listens for game over and stops
 * the track when that fires.
 */
using UnityEngine;


public class ZZBackground : MonoBehaviour {
    public AudioClip track1;
    public AudioClip track2;
    public AudioClip track3;
    private AudioSource audioSource;

    // Use this for initialization
	void OnEnable()
	{
        ZZCache.background = this;


		ZZAsteroidManager.OnGameOver += OnGameOver;
	}
	void Start ()
	{
        // RotateTrack does nothing while audioSource is null, so this assignment has to come
        // before it.
        audioSource = audio;
		RotateTrack();
        ZZCache.audioManager.AddAudioSource(audioSource, false);
	}
    void OnDestroy()
    {
        ZZCache.audioManager.RemoveAudioSource(audioSource);
    }
	void OnDisable()
	{
		ZZAsteroidManager.OnGameOver -= OnGameOver;
	}
	void OnGameOver()
	{
		audioSource.Stop();
	}
    public void RotateTrack()
    {
        
        if (audioSource != null)
        {
            // The stored index cycles 0, 1, 2, 0. For example, a stored 2 selects track3 and
            // writes (2+1)%3 = 0 for the next call. Any other stored value leaves the clip
            // unchanged.
            int count = PlayerPrefs.GetInt("BackgroundTrack", 0);
            if (count == 0)
            {
                audioSource.clip = track1;
            }
            else if (count == 1)
            {
                audioSource.clip = track2;
            }
            else if (count == 2)
            {
                audioSource.clip = track3;
            }
            if (ZZCache.gameLogic.isMusicEnabled)
            {
                audioSource.Play();
            }
                PlayerPrefs.SetInt("BackgroundTrack", ++count % 3);
        }
    }
}
