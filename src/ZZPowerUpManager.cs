/*
 * Spawns power-ups for one player when the asteroid manager raises TriggerPowerUp. It picks a
 * type, instantiates that type's prefab under this object and gives it a random height inside a
 * range that follows the camera size. Each instance registers itself in ZZCache by playerIndex,
 * and power-ups read that slot to count pickups. GameOverBlast pushes every active spawned
 * power-up away from the ship.
 */
using UnityEngine;
using System.Collections;

public class ZZPowerUpManager : MonoBehaviour
{
	[HideInInspector]
	public int numOfPowerupsCollected = 0;

    private float Ypos;

    //Y position range of power-up
    private int YposMin = -378;
    private int YposMax = 379; 

    public GameObject[] powerupPrefab;

    private int prevPuType;
    private int prevPuType2;

	public int playerIndex = 1;

    private ZZGameLogic gameLogic;

	public ArrayList listOfPowerups;
    
    void Awake()
    {
        // playerIndex must already be set before Awake, from the inspector, or the manager lands
        // in the wrong cache slot.
        if (playerIndex == 1)
        {
            ZZCache.powerUpManager1 = this;
        }
        else
        {
            ZZCache.powerUpManager2 = this;
        }

        listOfPowerups = new ArrayList();

        ZZCamera.OnOrthoSizeChanged += OnOrthoSizeChanged;

        ZZAsteroidManager.TriggerPowerUp += TriggerPowerUp;
    }

    void Start()
    {
		gameLogic = ZZCache.gameLogic;
        if (!gameLogic.multiplayer && playerIndex == 2)
        {
            // Disabling here also runs OnDisable, which unsubscribes both events, so player 2's
            // manager ignores triggers in single player.
            this.enabled = false;
        }
    }


    void OnDisable()
    {
		ZZCamera.OnOrthoSizeChanged -= OnOrthoSizeChanged;

        ZZAsteroidManager.TriggerPowerUp -= TriggerPowerUp;
    }

    void TriggerPowerUp(int powerUpType, int player)
    {
        if(player != playerIndex)
        {
            return;
        }

        if (powerUpType == 0)
        {
            // Type 0 means random. The int overload of Random.Range excludes the max, so this
            // gives 1 to 4, and the loop rerolls until the type differs from the last two picks.
            powerUpType = Random.Range(1, 5);
            while (powerUpType == prevPuType || powerUpType == prevPuType2)
            {
                powerUpType = Random.Range(1, 5);
            }

            prevPuType2 = prevPuType;
            prevPuType = powerUpType;
        }

        // The prefab order must match the type numbers in the switch below: index 0 shield, 1
        // repair, 2 stasis, 3 bomb.
        GameObject powerUp = Utils.InstantiatePrefab(powerupPrefab[powerUpType - 1], this.transform);
     
        Ypos = Random.Range(YposMin, YposMax);

        ZZPowerUp scriptRef = null;

		switch(powerUpType)
        {
            case 1://Shield
                scriptRef = powerUp.GetComponent<ZZShieldPowerUp>();
                break;
            case 2://Repair
                scriptRef = powerUp.GetComponent<ZZRepairKit>();
                break;
            case 3://Stasis
                scriptRef = powerUp.GetComponent<ZZStasis>();
                break;
            case 4://Bomb
                scriptRef = powerUp.GetComponent<ZZBomb>();
                break;
            default:
                break;
        }

        scriptRef.InitializePowerUp(Ypos, player);
		listOfPowerups.Add(scriptRef);
    }

    public void OnOrthoSizeChanged(float orthoSize)
    {
        YposMin = (int)(orthoSize * -0.7f);
        // The +1 makes up for Random.Range's exclusive max. An orthoSize of 540 gives -378 to 379,
        // which are the starting values.
        YposMax = (int)(orthoSize * 0.7f) + 1;
    }

    public void GameOverBlast()
    {
        Vector3 shipPosition = GameObject.Find("Ship").transform.position;

        foreach (Transform child in transform)
		{
            if (child.gameObject.active)
			{
                Vector3 dir = child.position - shipPosition;
                child.GetComponent<Rigidbody>().AddForce(dir.normalized * 200000);

                //Stop Relative Velocity
                ZZRepairKit repair;
                if((repair = child.GetComponent<ZZRepairKit>()) != null)
                {
                    repair.GameOver();
                }
            }
        }
    }

}
