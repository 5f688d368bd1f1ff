using UnityEngine;

/// <summary>
/// An asteroid that flies toward a player, awards score when destroyed and updates the collision
/// counters.
/// </summary>
public class ZZAsteroid : MonoBehaviour {
	
	public Material rockMat;
	public Material silverMat;
	public Material goldMat;
	public Material platMat;
	private AsteroidType type;	
	
	[HideInInspector]
	public ZZTurret turret;
	
	private float localXRotationFactor;
	private float localYRotationFactor;
	private float localZRotationFactor;
	private int localXDirection = 1;
	private int localYDirection = 1;
	private int localZDirection = 1;
	
	private int forwardXFactor;
	private int forwardYFactor;
	
	/// <summary>
	/// Spawn height range, overwritten by each InitializeAsteroid call.
	/// </summary>
	private int YposMin = -378;
	private int YposMax = 379;
	private float Ypos;
	
	/// <summary>
	/// Random.Range with int arguments excludes the maximum, so the per-axis offset is -20..20 and
	/// the base scale is 100..300.
	/// </summary>
	private int xScaleMin = -20;
	private int yScaleMin = -20;
	private int zScaleMin = -20;
	private int xScaleMax = 21;
	private int yScaleMax = 21;
	private int zScaleMax = 21;
	private int scaleMin = 100;
	private int scaleMax = 301;
	private float XscaleMod;
	private float YscaleMod;
	private float ZscaleMod;
	private float scale;
	
	private bool IsStasisModeOn;
	private float  delayTimer = .25f;
	private bool isVelocitySlowed = false;
	
	private Transform inGameUITransform;
	
	public int size;
	public int ID;
	
	private MeshRenderer meshRenderer;
	public Mesh[] asteroidMeshes;
	private MeshFilter meshFilter;
	
	public GameObject floatingScorePrefab;
	
	private ZZAsteroidManager asteroidManager;
	private ZZShip ship;
	private Camera uiCamera;
	private Camera mainCamera;
	
	private bool fakeParent;	
	
	public void Awake()
	{
		// The collider stays off until initialization finishes so that a half-set-up asteroid
		// cannot collide.
		collider.enabled = false;
		meshRenderer = GetComponent<MeshRenderer>();
		meshFilter = GetComponent<MeshFilter>();
	}
	
	public void Start()
	{
		ship = ZZCache.ship;
		inGameUITransform = ZZCache.inGameUI.transform;
		uiCamera = NGUITools.FindCameraForLayer(inGameUITransform.gameObject.layer);
		mainCamera = NGUITools.FindCameraForLayer(this.gameObject.layer);
	}
	
	/// <summary>
	/// playerIndex 1 targets player 1; any other value selects manager 2, and only exactly 2
	/// reverses the direction of travel.
	/// </summary>
	public void InitializeAsteroid(int MinY, int MaxY, AsteroidType aType, bool isStasisOn, int IDtag, int playerIndex, float finalStageFactor)
	{	
		if(playerIndex == 1)
		{
			asteroidManager = ZZCache.asteroidManager1;
		}
		else
		{
			asteroidManager = ZZCache.asteroidManager2;
		}
		
		// Asteroids under a "Fake" parent still collide and score but never add to the statistics
		// counters.
		fakeParent = transform.parent.name.StartsWith("Fake");
		
		ID = IDtag;
		
		// Cleared so that a reused asteroid can be slowed again under stasis.
		isVelocitySlowed = false;
		
		IsStasisModeOn = isStasisOn;
		
		meshFilter.mesh = asteroidMeshes[Random.Range(0, asteroidMeshes.Length)];
		
		YposMin = MinY;
		YposMax = MaxY;
		
		localXRotationFactor = Random.Range(2.5f, 4.5f);
		localYRotationFactor = Random.Range(1.5f, 3.5f);
		localZRotationFactor = Random.Range(3.5f, 5.5f);
		
		// The int maximum is exclusive, so the impulse is -500..-300 toward player 1, before
		// finalStageFactor is applied.
		forwardXFactor = Random.Range(-500, -299);
		
		if(playerIndex == 2)
		{
			//invert forwardX flow of asteroids if it is heading towards player 2
			forwardXFactor *= -1;
		}
				
		// Vertical drift is an int from -100 to 100.
		forwardYFactor = Random.Range(-100, 101);
		
		Ypos = Random.Range(YposMin, YposMax);
		
		XscaleMod = Random.Range(xScaleMin, xScaleMax);
		YscaleMod = Random.Range(yScaleMin, yScaleMax); 
		ZscaleMod = Random.Range(zScaleMin, zScaleMax);
		scale = Random.Range(scaleMin, scaleMax);
		
		// Each spin axis is flipped with 50% probability. Because the direction is flipped rather
		// than set, a reused asteroid keeps its previous sign as the starting point.
		if(Random.Range(0, 2) == 0)
			localXDirection *= -1;
		if(Random.Range(0, 2) == 0)
			localYDirection *= -1;
		if(Random.Range(0, 2) == 0)
			localZDirection *= -1;
		
		type = aType;
		
		switch(type)
		{
			case AsteroidType.ROCK:			
				meshRenderer.material = rockMat;
				break;
			case AsteroidType.SILVER:			
				meshRenderer.material = silverMat;
				break;
			case AsteroidType.GOLD:			
				meshRenderer.material = goldMat;
				break;
			case AsteroidType.PLATINUM:
				meshRenderer.material = platMat;
				break;
		}
		
		//reset local postion and local to keep asteroids in place
		transform.localPosition = Vector3.zero;
		
		//reset velocity and angular velocity to zero in prep for applying new forces
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		//change the x position of the asteroid based on the "Ypos" indicating its starting height on the y axis
		//at the "left" (where it starts) of the game frame
		transform.position = new Vector3(transform.position.x, Ypos, transform.position.z);
		//scale the asteroid to its desired size
		transform.localScale = new Vector3(scale+XscaleMod, scale+YscaleMod, scale+ZscaleMod);		
		// Size must be known before scoring. For example, 200+10, 200-5 and 200+20 average about
		// 208.3, which gives size 3.
		DetermineSize(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		
		//Once the asteroid is properly oriented, rotate it on its own axes (spin it)
		rigidbody.AddRelativeTorque((Vector3.right * localXRotationFactor * 500 * localXDirection), ForceMode.Impulse);
		rigidbody.AddRelativeTorque((Vector3.up * localYRotationFactor * 500 * localYDirection), ForceMode.Impulse);
		rigidbody.AddRelativeTorque((Vector3.forward * localZRotationFactor * 500 * localZDirection), ForceMode.Impulse);
		
		//The X factor responsible for moving the asteroid towards the player along the horizontal axis
		//is increased on each different level of difficulty to increase not only the number of asteroids
		//on the screen, but the frequency in which the asteroids fly across faster and faster
		rigidbody.AddForce(Vector3.right * forwardXFactor * finalStageFactor, ForceMode.Impulse);
		
		//The Y factor is used to increase the randomness of the asteroid throughout the game
		//by simply flowing the asteroids slightly vertically, these asteroids then hit the floor
		//or ceiling and are thus rendered destroyed
		rigidbody.AddForce(Vector3.up * forwardYFactor, ForceMode.Impulse);
		
		//finish by allowing the collider of the asteroid to be turned on for collision detection
		collider.enabled = true;
	}
	
	void Update()
	{
		if(IsStasisModeOn)
		{//All asteroids flying in, are slowed to half their velocity every now and then
		//in the duration of Stasis Power-up		
			if(!isVelocitySlowed)
			{
				delayTimer -= Time.deltaTime;
				if(delayTimer <= 0.0f)
				{
					delayTimer = .25f;
					isVelocitySlowed = true;
					// Velocity is halved only once per initialization, a quarter second after
					// stasis is seen.
					rigidbody.velocity /= 2.0f;				
				}	
			}
		}	
	}
	
	private void HideAsteroid()
	{
		gameObject.SetActiveRecursively(false);
		// Frees the turret's target so that it picks another asteroid.
		if(turret != null) {
			//only turned to be "targetAsteroid = null" when the asteroid hits an enemy turret
			turret.targetAsteroid = null;
		}
		collider.enabled = false;
	}
	
	private void HandleAsteroidScore(ZZPlayer player)
	{
		int scoreToAdd = CalculateScore();
		
		ZZFloatingLabel floatingLabel = Utils.InstantiatePrefab(floatingScorePrefab, 
					inGameUITransform).GetComponent<ZZFloatingLabel>();
					
		Vector3 positionOnScreen = mainCamera.WorldToScreenPoint(transform.position);
		// Clamps the label at least 75 px inside the screen edges so it stays readable.
		if(positionOnScreen.x < 75f)
		{
			positionOnScreen.x = 75f;
		}
		else if(positionOnScreen.x > (Screen.width - 75))
		{
			positionOnScreen.x = (Screen.width - 75);
		}
		
		if(positionOnScreen.y < 75f)
		{
			positionOnScreen.y = 75f;
		}
		else if(positionOnScreen.y > (Screen.height - 75))
		{
			positionOnScreen.y = (Screen.height - 75);
		}
		
		floatingLabel.transform.position = uiCamera.ScreenToWorldPoint(positionOnScreen);
		floatingLabel.Initialize("+" + scoreToAdd);
		
		// Score is not added while the player's startCountingAsteroidsCollided flag is set, but
		// the label still shows.
		if(!player.startCountingAsteroidsCollided)
		{
			player.UpdateScore(scoreToAdd);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		string name = collision.transform.name;
		
		if(name.Equals("Box02") || name.StartsWith("bc_ship"))
		{
			// Hits on the ship hull give no score; they damage the ship.
			ship.AsteroidHit(this);
			
			HideAsteroid();
			// Uses the first contact point. The sparks are placed after HideAsteroid, which does
			// not affect the contact data.
			asteroidManager.CreateSparks(collision.contacts[0].point);
			asteroidManager.CreateCloud(transform.position, type, transform.localScale.x, true);
			
			if(!fakeParent)
			{
				asteroidManager.numOfAsteroidsCollidedWithShip++;
			}
			
			asteroidManager.AsteroidCollided();
		}
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		string colliderName = collider.name;

		if(colliderName.StartsWith("Player"))
		{
			ZZPlayer player = collider.GetComponent<ZZPlayer>();
			player.shield.HitAsteroid();
			HandleAsteroidScore(player);
			asteroidManager.CreateCloud(transform.position, type, transform.localScale.x, false);
			HideAsteroid();
			
			if(!fakeParent)
			{
				asteroidManager.numOfAsteroidsCollidedWithPlayer++;
			}
			
			// Only the highest tier reached is unlocked on each hit. For example, a count of 150
			// unlocks the 100 tier.
			if(asteroidManager.numOfAsteroidsCollidedWithPlayer >= 1000)
			{//1 Grand Achievement
				OpenFeintFacade.UnlockAchievement(1599162);
			}
			else if(asteroidManager.numOfAsteroidsCollidedWithPlayer >= 100)
			{//1 Gold Achievement
				OpenFeintFacade.UnlockAchievement(1599152);
			}
			else if(asteroidManager.numOfAsteroidsCollidedWithPlayer >= 10)
			{//1 Silver Achievement
				OpenFeintFacade.UnlockAchievement(1599142);
			}
			
			asteroidManager.AsteroidCollided();
		}
		else if(colliderName.StartsWith("Projectile"))
		{
			ZZProjectile projectile = collider.GetComponent<ZZProjectile>();
			ZZPlayer player;
			if(projectile.playerIndex == 1)
			{
				player = ZZCache.playerManager.player1;
			}
			else
			{
				player = ZZCache.playerManager.player2;
			}
			Destroy(projectile.gameObject);
			
			asteroidManager.CreateCloud(transform.position, type, transform.localScale.x, false);
			
			HandleAsteroidScore(player);
			HideAsteroid();
			
			if(!fakeParent)
			{
				asteroidManager.numOfAsteroidsCollidedWithProjectile++;
			}
			
			asteroidManager.AsteroidCollided();
		}
		else if(colliderName.StartsWith("BombBlast"))
		{
			ZZBombBlast bombBlast = collider.GetComponent<ZZBombBlast>();
			ZZPlayer player;
			
			// An undetonated blast does not destroy the asteroid, but AsteroidCollided is still
			// reported.
			if(bombBlast.isDetonated)
			{
				if(bombBlast.playerIndex == 1)
				{
					player = ZZCache.playerManager.player1;
				}
				else
				{
					player = ZZCache.playerManager.player2;
				}
				
				player.AddAsteroidToMultiplier(this);
				
				asteroidManager.CreateCloud(transform.position, type, transform.localScale.x, false);
				
				HandleAsteroidScore(player);
				HideAsteroid();
				if(!fakeParent)
				{
					asteroidManager.numOfAsteroidsCollidedWithBomb++;
				}
			}
		
			asteroidManager.AsteroidCollided();
		}
		else if(colliderName.Equals("Turret") || colliderName.Equals("Dish")) {
			ship.AsteroidHit(this);
			asteroidManager.AsteroidHitWithShip();
			
			ZZDish dish = collider.GetComponent<ZZDish>();
			ZZTurret turret = collider.GetComponent<ZZTurret>();
			
			if(dish != null)
			{
				dish.HitDish();
			}
			else if(turret != null)
			{
				turret.HitTurret();
			}
			
			// Sparks are placed a third of the scale along the line toward the hit part, roughly
			// on the asteroid's surface.
			Vector3 normalized = (collider.transform.position - transform.position).normalized;
			asteroidManager.CreateSparks(transform.position + normalized * transform.localScale.x / 3.0f);
			asteroidManager.CreateCloud(transform.position, type, transform.localScale.x, true);
			HideAsteroid();
			
			if(!fakeParent)
			{
				asteroidManager.numOfAsteroidsCollidedWithShipPart++;
			}
			
			asteroidManager.AsteroidCollided();
		}
	}
	
	/// <summary>
	/// Leaving every camera's view hides the asteroid so it can be reused, and counts it as gone
	/// off screen.
	/// </summary>
	void OnBecameInvisible()
	{
		HideAsteroid();
		
		if(!fakeParent)
		{
			asteroidManager.numOfAsteroidsWentOffScreen++;
		}
	}
	
	public int CalculateScore()
	{	
		int basePoints = 0;
		switch(type)
		{
			case AsteroidType.ROCK: basePoints = 1; break; //rock
			case AsteroidType.SILVER: basePoints = 10; break; //silver
			case AsteroidType.GOLD: basePoints = 15; break; //gold
			case AsteroidType.PLATINUM: basePoints = 20; break; //platinum
			default: basePoints = 1; break; //mystery asteroid
		}
		
		// Points are the base value times 5 times (size + 1). For example, a gold asteroid of size
		// 3 scores 15 × 20 = 300, and a rock of size 1 scores 10.
		return basePoints * (5 + (size * 5));
	}
	
	public void DetermineSize(float xScale, float yScale, float zScale)
	{
		float scaleAvg = (xScale + yScale + zScale) / 3.0f;
		// Bounds of the possible average scale: min = -20 + 100 = 80, max = 20 + 300 = 320. The -1
		// undoes the exclusive maximum.
		float min = (xScaleMin + yScaleMin + zScaleMin) / 3.0f + scaleMin;
		float max = (xScaleMax-1 + yScaleMax-1 + zScaleMax-1) / 3.0f + scaleMax-1;
		
		// Five equal bands of 48 each: size 1 up to 128, size 2 up to 176, size 3 up to 224, size
		// 4 up to 272, size 5 above that.
		float bandWidth = (max - min) / 5.0f;
		
		if(scaleAvg <= (min + bandWidth))
			size = 1;
		else if(scaleAvg > (min + bandWidth) && scaleAvg <= (min + 2 * bandWidth))
			size = 2;
		else if(scaleAvg > (min + 2 * bandWidth) && scaleAvg <= (min + 3 * bandWidth))
			size = 3;
		else if(scaleAvg > (min + 3 * bandWidth) && scaleAvg <= (min + 4 * bandWidth))
			size = 4;
		else size = 5;
	}
}
