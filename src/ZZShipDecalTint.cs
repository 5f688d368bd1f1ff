/*
 * Picks a ship damage decal texture from health and sets it on the shared material, following the
 * static ZZShip.OnHealthUpdate event from Start until destruction.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ZZShipDecalTint : MonoBehaviour {
    public Texture[] damageTextures;
    private Material theMaterial;
    private void Awake() {
        theMaterial = GetComponent<Renderer>().sharedMaterial;
    }

    private void OnEnable() {
        SetAlpha(0.0f);
    }
    
    private void Start() {
        ZZShip.OnHealthUpdate += OnHealthUpdate;
    }

    private void OnDestroy() {
        // The event is static, so a destroyed decal must leave it.
        ZZShip.OnHealthUpdate -= OnHealthUpdate;
    }
    
    private void OnHealthUpdate(int health) {
        SetAlpha(1.0f - health / 20.0f);
    }
    
    public void SetAlpha(float newAlpha) {
        float clampedAlpha = Mathf.Clamp(newAlpha, 0.0f, 1.0f);
        // With 4 textures and health 10, alpha is 0.5 and the index is 2; alpha 1 gives 4, which
        // the next line clamps to 3.
        int dmgTextureIndex = (int)(damageTextures.Length * clampedAlpha);
        dmgTextureIndex = Mathf.Clamp(dmgTextureIndex, 0, damageTextures.Length - 1);
        theMaterial.SetTexture("_DecalTex", damageTextures[dmgTextureIndex]);
    }
}
