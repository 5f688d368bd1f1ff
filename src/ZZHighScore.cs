/*
 * Stores a fixed number of high scores in PlayerPrefs under keys made of a prefix and an index,
 * such as prefix + "0". Initialize sets the prefix and count, and every public method first calls
 * GetHighScores. That call returns the cached array unless the prefix has changed since the last
 * load, in which case it reloads and sorts.
 */
using UnityEngine;

public static class ZZHighScore {

    // Cache the highscores...
    private static float[] cachedHighscores = null;
    private static string highScorePrefix = null;
    private static string oldHighScorePrefix = null;
    private static int numOfHighScores;

    // Initialize the highscore...
    public static void Initialize(string _highScorePrefix, int _numOfHighScores) {
        highScorePrefix = _highScorePrefix;
        numOfHighScores = _numOfHighScores;
    }

    public static float[] GetHighScores() {
        // The cache is reused only while the prefix matches the one used for the last load.
        // Initialize with a different prefix forces a reload.
        if (cachedHighscores != null && oldHighScorePrefix != null && oldHighScorePrefix.Equals(highScorePrefix)) {
            return cachedHighscores;
        }
        oldHighScorePrefix = highScorePrefix;

        cachedHighscores = new float[numOfHighScores];
        for (int i = 0; i < numOfHighScores; i++) {
            // Missing entries read as 0, so a new prefix starts with a table of zeros.
            cachedHighscores[i] = PlayerPrefs.GetFloat(highScorePrefix + i, 0);
        }
        Sort();
        return cachedHighscores;
    }

    public static void AddHighScore(float score) {
        GetHighScores();
        float minValue = float.MaxValue;
        int minIndex = 0;
        // Strict less-than keeps the first of several equal minimums. For example, with [50, 30,
        // 0], adding 40 replaces the 0 before sorting.
        for (int i = 0; i < numOfHighScores; i++) {
            float val = cachedHighscores[i];
            if (val < minValue) {
                minValue = val;
                minIndex = i;
            }
        }
        // The lowest entry is replaced whatever its value, even when score is smaller.
        cachedHighscores[minIndex] = score;
        Sort();

        for (int i = 0; i < numOfHighScores; i++) {
            PlayerPrefs.SetFloat(highScorePrefix + i, cachedHighscores[i]);
        }
    }

    public static bool IsNewHighScore(float score) {
        GetHighScores();
        // Returns true if score beats any stored entry, so with zeros still in the table any
        // positive score qualifies.
        foreach (float s in cachedHighscores)
            if (score > s) {
                return true;
            }
        return false;
    }

    private static void Sort() {
        ArrayUtils.InsertionSort(ref cachedHighscores, false);
    }

    public static void Print() {
        GetHighScores();
        for (int i = 0; i < numOfHighScores; i++) {
            Debug.Log("HighScore " + i + ": " + cachedHighscores[i]);
        }
    }
}
