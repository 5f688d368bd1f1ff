/*
 * Base for menu buttons that react to NGUI press and click events. It finds its "Background" and
 * "Sprite" children, swaps the background sprite while the button is held down, and cycles the
 * foreground sprite through a list built from the comma-separated spriteNamesOnClick. Subclasses
 * hook in through the virtual *IGM methods, and OnClickConditionIGM chooses which sprite to show
 * when UpdateImages runs.
 */
using UnityEngine;

public class IGMButton : MonoBehaviour {
    void Start() {
        foreach (Transform child in transform) {
            if (child.name == "Background") {
                _backgroundSprite = child.GetComponent<UISprite>();
                _oldBackgroundSpriteName = _backgroundSprite.spriteName;
            }
            else if (child.name == "Sprite") {
                _sprite = child.GetComponent<UISprite>();
                _oldSpriteName = _sprite.spriteName;
            }
        }

        // Slot 0 holds the sprite name set in the scene. An empty or blank spriteNamesOnClick
        // splits into one empty entry, so only that slot exists. For "a,b" the list is [original,
        // a, b].
        string[] spriteTypes = spriteNamesOnClick.Trim().Split(',');
        _spriteNames = new string[spriteTypes[0].Length > 0 ? spriteTypes.Length + 1 : 1];
        _spriteNames[0] = _oldSpriteName;
        for (int i = 1; i < _spriteNames.Length; ++i) {
            _spriteNames[i] = spriteTypes[i - 1];
        }
        OnStartIGM();

        // Unity runs the first OnEnable before Start, while _sprite is still null and UpdateImages
        // does nothing, so it is called again here once the list exists.
        OnEnable();
    }

    #region IGM Code
    virtual protected void OnStartIGM() {}
    virtual protected void OnEnableIGM() {}
    virtual protected void OnDisableIGM() {}
    virtual protected void OnDestroyIGM() {}
    virtual protected void OnClickIGM() {}
    virtual protected int OnClickConditionIGM() { return 0; }
    #endregion
	
    public void UpdateImages() {
        if (_sprite != null) {
            // The subclass's condition decides which entry is shown, and the click cycle continues
            // from that index.
            _spriteNameIndex = OnClickConditionIGM();
            _sprite.spriteName = _spriteNames[_spriteNameIndex];
            _sprite.MakePixelPerfect();
        }
    }

    void OnEnable() {
        UpdateImages();
        OnEnableIGM();
    }

    void OnDisable() {
        OnDisableIGM();
    }

    #region On Input Events
    void OnPress(bool isDown) {
        _backgroundSprite.spriteName = isDown ? bgSpriteNameOnPressDown : _oldBackgroundSpriteName;
    }

    void OnClick() {
        if (spriteNamesOnClick != null && spriteNamesOnClick.Length > 0) {
            // The index wraps around: with three names, index 2 goes back to 0 on the next click.
            ++_spriteNameIndex;
            if (_spriteNameIndex >= _spriteNames.Length) {
                _spriteNameIndex = 0;
            }

            _sprite.spriteName = _spriteNames[_spriteNameIndex];
            _sprite.MakePixelPerfect();
        }

        OnClickIGM();
    }

    void OnDestroy() {
        OnDestroyIGM();
    }
    #endregion

	#region Inspector data
	public string bgSpriteNameOnPressDown;
	public string spriteNamesOnClick;
	#endregion

    #region Private variables
    private UISprite _backgroundSprite;
    private UISprite _sprite;
    private string _oldBackgroundSpriteName;
    private string _oldSpriteName;
    private string[] _spriteNames;
    private int _spriteNameIndex;
    #endregion
}
