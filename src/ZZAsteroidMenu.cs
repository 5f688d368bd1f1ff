/*
 * Animates a decorative asteroid for a menu belt: each initialisation picks a random mesh, scale,
 * spin, type and material, resets the rigidbody, and pushes it along the belt's negative right
 * axis. Start runs one initialisation; afterwards ZZAsteroidBelt reinitialises it with an offset
 * when it leaves the belt's trigger, which moves it back into the belt for another pass.
 */
using System;
using UnityEngine;
public class ZZAsteroidMenu : MonoBehaviour
{
	
	// Declarations
	private AsteroidType type;
	
	public Material rockMat;
	public Material silverMat;
	public Material goldMat;
	public Material platMat;
	
	// for rotation
	private float				localXRotationFactor;
	private float 				localYRotationFactor;
	private float 				localZRotationFactor;
				
	/// <summary>
	/// Multiplied by -1 on random initialisations, so each spin direction toggles relative to its
	/// previous value rather than being drawn fresh.
	/// </summary>
	private int					localXDirection			= 1;
	private int					localYDirection			= 1;
	private int					localZDirection			= 1;
	
	// for forward x movement
	private int					forwardXFactor;
	
	// for scale
	private int					xScaleMin				= -20;
	private int					yScaleMin				= -20;
	private int					zScaleMin				= -20;
				
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so per-axis offsets run -20..20 and the
	/// base scale 100..300.
	/// </summary>
	private int					xScaleMax				= 21;
	private int					yScaleMax				= 21;
	private int					zScaleMax				= 21; // Unity's upper limit is max-1
				
	private int					scaleMin 				= 100; 
	private int					scaleMax 				= 301; // Unity's upper limit is max-1
	
	// Scale Variables
	private float XscaleMod;
	private float YscaleMod;
	private float ZscaleMod;
	private float scale;
	
	// Size Variable
	public int 					size;
	
	// Mesh Variables
	public Mesh[] asteroidMeshes;
	private MeshFilter 			meshFilter;
	
	private MeshRenderer meshRenderer;
	
	// Reference to AsteroidBelt Object
	private GameObject 			AsteroidBelt;
	
	public void Awake()
	{
		// The parent must be the belt; its right axis sets the direction of the push.
		AsteroidBelt = transform.parent.gameObject;
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	public void Start()
	{
		InitializeAsteroid(Vector3.zero);
	}
	
	public void InitializeAsteroid(Vector3 moveOffset)
	{
		// Mesh Variables
		meshFilter.mesh = 	asteroidMeshes[UnityEngine.Random.Range(0, asteroidMeshes.Length)];
		
		// Rotation Variables
		localXRotationFactor = 	UnityEngine.Random.Range(2.5f, 4.5f);
		localYRotationFactor = 	UnityEngine.Random.Range(1.5f, 3.5f);
		localZRotationFactor = 	UnityEngine.Random.Range(3.5f, 5.5f);
		
		// Forward X movement
		forwardXFactor = 		-400;
		
		// Scale Variables 
		XscaleMod	= 	UnityEngine.Random.Range(xScaleMin, xScaleMax);
		YscaleMod	= 	UnityEngine.Random.Range(yScaleMin, yScaleMax);
		ZscaleMod	= 	UnityEngine.Random.Range(zScaleMin, zScaleMax);
		scale 		= 	UnityEngine.Random.Range(scaleMin, scaleMax);
		
		// Direction Variables
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			localXDirection 	*= 	-1;
		}
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			localYDirection 	*= 	-1;
		}
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			localZDirection		*= 	-1;
		}
		
		// Determine Asteroid Type

		type = AsteroidType.ROCK;
		// Each special type has a 1 in 18 chance; the other 15 values leave ROCK.
		int chance = UnityEngine.Random.Range(0, 18);
		if (chance == 0)
		{
			type = AsteroidType.SILVER;
		}
		else if (chance == 1)
		{
			type = AsteroidType.GOLD;
		}
		else if (chance == 2)
		{
			type = AsteroidType.PLATINUM;
		}
		
		// Set material 
		if (type == AsteroidType.ROCK)
		{
			meshRenderer.material = rockMat;
		}
		else if (type == AsteroidType.SILVER)
		{
			meshRenderer.material = silverMat;
		}
		else if (type == AsteroidType.GOLD)
		{
			meshRenderer.material = goldMat;
		}
		else if (type == AsteroidType.PLATINUM)
		{
			meshRenderer.material = platMat;
		}
		
		// Resetting velocity and spin before the new torque and force stops a recycled asteroid
		// from accumulating motion across passes.
		transform.position += moveOffset;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// Each axis adds its own offset to the shared base scale, making the asteroid slightly
		// uneven.
		transform.localScale = new Vector3(scale + XscaleMod, scale + YscaleMod, scale + ZscaleMod);
		DetermineSize(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		rigidbody.AddRelativeTorque(Vector3.right * localXRotationFactor * 500 * localXDirection, ForceMode.Impulse);
		rigidbody.AddRelativeTorque(Vector3.up * localYRotationFactor * 500 * localYDirection, ForceMode.Impulse);
		rigidbody.AddRelativeTorque(Vector3.forward * localZRotationFactor * 500 * localZDirection, ForceMode.Impulse);
		rigidbody.AddForce(AsteroidBelt.transform.right * forwardXFactor, ForceMode.Impulse);
	}
	
	// Method To Determine the Size of the Asteroid
	public void DetermineSize(float xScale, float yScale, float zScale)
    {
        // The average scale is placed in one of five equal bands between the smallest possible
        // average 80 (-20 + 100) and the largest 320 (20 + 300), each 48 wide: up to 128 is size
        // 1, 176 size 2, 224 size 3, 272 size 4, above that size 5. For example scales 210, 195
        // and 201 average 202, which is size 3.
        float scaleAvg		 					= 	(xScale + yScale + zScale) / 3.0f;
        float scaleMinLimitAvg					= 	(xScaleMin + yScaleMin + zScaleMin) / 3.0f + scaleMin;
        float scaleMaxLimitAvg 					= 	((xScaleMax - 1) + (yScaleMax - 1) + (zScaleMax - 1)) / 3.0f + (scaleMax - 1);
        float differenceAvg 					=	(scaleMaxLimitAvg - scaleMinLimitAvg) / 5;
        
        if (scaleAvg <= scaleMinLimitAvg + differenceAvg)
        {
			this.size = 1;
        }
		else if (scaleAvg > scaleMinLimitAvg + differenceAvg && scaleAvg <= scaleMinLimitAvg + (2 * differenceAvg))
		{
			this.size = 2;
        }
		else if (scaleAvg > scaleMinLimitAvg + (2 * differenceAvg) && scaleAvg <= scaleMinLimitAvg + (3 * differenceAvg))
		{
			this.size = 3;
        }
		else if (scaleAvg > scaleMinLimitAvg + (3 * differenceAvg) && scaleAvg <= scaleMinLimitAvg + (4 * differenceAvg))
		{
			this.size = 4;
		}
		else
		{
			this.size = 5;
        }
    }
}
