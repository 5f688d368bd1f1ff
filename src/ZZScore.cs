/*
 * Animated score label for one player; an object named "Score2" is player 2, any other name player
 * 1. OnEnable resets per-game state, picks which player events to hear and places the label for
 * single, co-op or versus play. OnScoreUpdate sets the target score and checks the stage plateaus,
 * and Update counts the shown number up toward it. Crossing a plateau on player 1's label zooms
 * the camera out, advances the stage and broadcasts it through OnStageUpdate.
 */
using UnityEngine;
using System;

public class ZZScore : MonoBehaviour 
{
	//Score Zoom Out Param
    private int plateauMarker;
    private UILabel label;

	private ZZCamera mainCamera;

	public AudioClip clip;

	public int stage = 1;
    private int cofactor = 5000;

    private bool isPlayer1 = true;

	private ZZGameLogic gameLogic;

    private float currDisplayedScore = -1.0f;
    private float currPlayerScore = 0.0f;
    private float scoreIncRate = 500.0f;

    public static event Action<int> OnStageUpdate;

    void Awake()
    {
        plateauMarker = cofactor;

		if (this.gameObject.name == "Score2")
		{
			isPlayer1 = false;
		}
		else
		{
			isPlayer1 = true;
		}
    }

    void Start()
    {
        if (OnStageUpdate != null)
        {
            OnStageUpdate(stage);
        }
	}

	void OnEnable()
	{
		// These are reset here, not only in Awake, so a label that is re-enabled for a new game
		// starts again from stage 1.
		cofactor = 5000;
        scoreIncRate = 500.0f;
        stage = 1;

		plateauMarker = cofactor;

		if (this.gameObject.name == "Score2")
		{
			isPlayer1 = false;
		}
		else
		{
			isPlayer1 = true;
		}

		gameLogic = ZZCache.gameLogic;
		mainCamera = ZZCache.mainCamera;

        if (isPlayer1)
        {
            GetComponent<UIAnchor>().enabled = true;
        }

        // Outside versus only one label is needed, so Score2 turns itself off. In versus, player
        // 1's label drops its anchor and moves to x 480.
        if (!gameLogic.versus && !isPlayer1)
        {
            this.gameObject.active = false;
            return;
        }
        else if(gameLogic.versus && isPlayer1)
        {
            GetComponent<UIAnchor>().enabled = false;
            transform.position = new Vector3(480.0f, transform.position.y, transform.position.z);
        }

		label = GetComponent<UILabel>();

        if (gameLogic.multiplayer)
        {
            if (!gameLogic.versus)
            {
                // Co-op sums both scores, so its plateaus start at 10000 instead of 5000.
                cofactor = cofactor * 2;
                plateauMarker = cofactor;
            }


            if (isPlayer1)
            {
                // Multiplayer begins one stage higher, at 2.
                stage++;
                if (OnStageUpdate != null)
                {
                    OnStageUpdate(stage);
                }
            }
        }

        // In multiplayer player 1's label hears both players, as co-op's sum and versus' average
        // take both scores.
        if(gameLogic.multiplayer && isPlayer1)
        {
            ZZCache.playerManager.player1.OnScoreUpdate += OnScoreUpdate;
            ZZCache.playerManager.player2.OnScoreUpdate += OnScoreUpdate;
        }
        else if (isPlayer1)
        {
		    ZZCache.playerManager.player1.OnScoreUpdate += OnScoreUpdate;
        }
        else
        {
		    ZZCache.playerManager.player2.OnScoreUpdate += OnScoreUpdate;
        }
        
        // The value -1 keeps the shown score below any real one, so the first Update writes the
        // label even at a score of 0.
        currDisplayedScore = -1.0f;
        currPlayerScore = 0;

        OnScoreUpdate();
    }

	void OnDisable()
	{
        if (isPlayer1)
		{
            ZZCache.playerManager.player1.OnScoreUpdate -= OnScoreUpdate;
		}
        if (!isPlayer1 || gameLogic.multiplayer)
        {
		    ZZCache.playerManager.player2.OnScoreUpdate -= OnScoreUpdate;
        }
	}

    void Update()
    {
        if(currDisplayedScore < currPlayerScore)
        {
            // The step is truncated to an int each frame; at 500 per second and 60 frames per
            // second it adds 8.
            int factor = (int)(scoreIncRate * Time.deltaTime);

            currDisplayedScore += factor;

            if(currDisplayedScore > currPlayerScore)
            {
                currDisplayedScore = currPlayerScore;
            }

            if (gameLogic.multiplayer)
			{
                if(gameLogic.versus)
                {
                    if (isPlayer1)
                    {
                        label.text = "[3EBFDD]"+currDisplayedScore.ToString("N0");
                    }
                    else
                    {
                        label.text = "[C66223]"+currDisplayedScore.ToString("N0");
                    }
                }
                else
                {
                    label.text = "[6B0DE9]"+currDisplayedScore.ToString("N0");
                }
			}
			else
			{
                label.text = "[3EBFDD]"+currDisplayedScore.ToString("N0");
			}				
        }
    }

	void OnScoreUpdate()
	{
        int currentPlayerScore = 0;

		if (gameLogic.multiplayer)
		{
            if(gameLogic.versus)
            {
                if (isPlayer1)
                {
                    currentPlayerScore = ZZCache.playerManager.player1.score;
                }
                else
                {
                    currentPlayerScore = ZZCache.playerManager.player2.score;
                }

                // Versus plateaus use the integer average of both scores, and only player 1's
                // label zooms, so the stage advances once per plateau.
                if ((ZZCache.playerManager.player1.score + ZZCache.playerManager.player2.score) / 2 >= plateauMarker)
                {
                    if (plateauMarker <= 15000 && isPlayer1)
                    {
                    ZoomUpdate(15000);
                    }
                }
            }
            else
            {
                currentPlayerScore = ZZCache.playerManager.player1.score + ZZCache.playerManager.player2.score;

                if (currentPlayerScore >= plateauMarker)
                {
                    if (plateauMarker <= 30000)
                    {
                        ZoomUpdate(30000);
                    }
                }
            }
        
		}
		else
		{
            currentPlayerScore = ZZCache.playerManager.player1.score;

            if (currentPlayerScore >= plateauMarker)
            {
                if (plateauMarker <= 35000)
                {
                    ZoomUpdate(35000);
                }
            }
		}

        currPlayerScore = currentPlayerScore;

        // A gap over 500 sets the rate to the gap itself, so the count catches up in about a
        // second. For example, 2000 behind counts up at 2000 per second.
        if (currPlayerScore - currDisplayedScore > 500.0f)
        {
            scoreIncRate = currPlayerScore - currDisplayedScore;
        }
        else
        {
            scoreIncRate = 500.0f;
        }
	}

	private void ZoomUpdate(int plateau)
	{
		if (isPlayer1)
		{
		    StartCoroutine(mainCamera.ZoomOut());

            if (plateauMarker <= plateau)
            {
                stage++;
                if (OnStageUpdate != null)
                {
                    OnStageUpdate(stage);
                }
		   
                gameLogic.PlayClip(clip);

				// Each marker becomes twice itself plus cofactor. With 5000 this gives 5000,
				// 15000, 35000 and 75000, so single play (limit 35000) zooms three times and
				// versus (limit 15000) twice. Co-op's 10000, 30000, 70000 with its limit of 30000
				// also zooms twice.
				plateauMarker = plateauMarker + plateauMarker + cofactor;
            }
        }
	}
}
