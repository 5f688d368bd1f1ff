/*
 * Fills the high-score labels for three modes. Start maps the Singleplayer, Versus and Coop
 * children to the prefix at the same index. Each refresh loads that mode's scores and writes one
 * per label.
 */
using UnityEngine;

public class ZZHighScoresMenu : ZZMenu 
{
	private int numOfHighScores = 7;
    Transform[] allTransforms;
    string[] highScorePrefixes; 
    
    // Use this for initialization
	void Start () 
    {
        Initialize();
        // This order must match the child mapping below: 0 for single player, 1 for versus, 2 for
        // co-op.
        highScorePrefixes = new string[] { "SP_HighScore", "VS_HighScore" ,"COOP_HighScore"};
        allTransforms = new Transform[highScorePrefixes.Length];
        foreach (Transform child in transform)
        {
            switch (child.name)
            {
                case "Coop":
                    allTransforms[2] = child.transform;
                    break;
                case "Versus":
                    allTransforms[1] = child.transform;
                    break;
                case "Singleplayer":
                    allTransforms[0] = child.transform;
                    break;
            }
        }
        UpdateHighScores();    
    }
    /// <summary>
    /// OnEnable can run before Start. The null check skips the refresh until Start has built the
    /// mapping.
    /// </summary>
    void OnEnable()
    {
        if(allTransforms!=null)
            UpdateHighScores();     
    }
    public void OnClick(string optionName)
    {       
        switch (optionName)
        {
            case ("Back"):
                menuManager.Show(menuManager.mainMenu, gameObject);
                break;
        }
    }

    public void UpdateHighScores()
    {
        for (int i = 0; i < highScorePrefixes.Length;i++)
        {
            // GetHighScores is called right after this, so it reads the mode just initialized.
            ZZHighScore.Initialize(highScorePrefixes[i], numOfHighScores);
            float[] highScores = ZZHighScore.GetHighScores();
            Transform parent = allTransforms[i];
            // Label j shows score j, rounded with group separators; 12345.6 becomes 12,346 in an
            // en-US culture.
            for (int j = 0; j < parent.childCount; j++)
            {                
                UILabel label = parent.GetChild(j).GetComponent<UILabel>();               
                label.text = highScores[j].ToString("N0");
            }
        }        
    }
}
