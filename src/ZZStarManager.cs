/*
 * Spawns 200 background stars under this transform at Start, handing each the DontPlaceStarsHere
 * spheres through SetUnplaceableArea.
 */
using UnityEngine;

public class ZZStarManager : MonoBehaviour {
    
    private Transform theTransform;
    
    public GameObject StarPrefab;
    
    private GameObject[] theStars;
    private int NumStars = 200;
    
    public SphereCollider[] DontPlaceStarsHere;
    
    void Awake() {
        theTransform = transform;
    }
    
    void Start() {
        theStars = new GameObject[NumStars];
        
        for (int i = 0; i < NumStars; ++i) {
            theStars[i] = Utils.InstantiatePrefab(StarPrefab, theTransform);
            
            theStars[i].GetComponent<ZZBackgroundStar>().SetUnplaceableArea(DontPlaceStarsHere);
        }
    }
}
