/*
 * Slide-in pause menu attached to one screen edge. Start collects the background and button grid,
 * takes the pause button, shim and confirmation dialog from the parent IGM (filled during its
 * Awake), measures the screen in world units, and lays out the panel with UpdatePositions. Show
 * stops game time, refreshes the button images, replaces the pause button with the shim and slides
 * the panel in. Hide restarts time, closes the dialog and slides the panel out, and OnHideComplete
 * then deactivates it and brings the pause button back.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class IGMSidePanel : MonoBehaviour {
    void Start() {
        _oldSide = side;
        _curTransform = transform;
        _curGameObject = gameObject;
        _parentTransform = _curTransform.parent;

        foreach (Transform child in _curTransform) {
            if (child.name == "Background") {
                _menuBackgroundTransform = child;
            }
            else if (child.name == "Buttons") {
                _buttonsGrid = child.GetComponent<UIGrid>();
                _allButtons = new ArrayList();
                foreach (Transform button in child) {
                    _allButtons.Add(button.GetComponent<IGMButton>());
                }
            }
        }

        IGM parentIGM = _parentTransform.GetComponent<IGM>();
        _pauseButton = parentIGM.PauseButton;
        _shimGameObject = parentIGM.Shim;
        confirmationDialog = parentIGM.ConfirmationDialog;

        _curCamera = NGUITools.FindCameraForLayer(_curGameObject.layer);
        // The world position of the top-right screen corner gives _realWidth and _realHeight. The
        // layout doubles them for full screen spans, and the shim uses 2.5 times them.
        Vector3 actualSize = _curCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        _realWidth = actualSize.x;
        _realHeight = actualSize.y;

		_hidingLocation = Vector3.zero;
        UpdatePositions();
		
		_shimGameObject.transform.localScale = new Vector3(_realWidth * 2.5f, _realHeight * 2.5f, 1);
		_shimGameObject.SetActiveRecursively(false);
		
		BoxCollider confirmationCollider = (BoxCollider)confirmationDialog.collider;
		// The dialog's box collider is given twice the measured width and height and is shifted by
		// the panel thickness.
		confirmationCollider.center = new Vector3(-_menuBackgroundSize, -150, 0);
		confirmationCollider.size = new Vector3(_realWidth * 2, _realHeight * 2, 0);
    }

    void UpdatePositions() {
        // The smaller background scale is taken as the panel thickness. For example, a 200 by 600
        // background gives 200, and the other axis is then stretched to the full screen span.
        _menuBackgroundSize = Mathf.Min(_menuBackgroundTransform.localScale.x, _menuBackgroundTransform.localScale.y);
        Vector3 startOffset = Vector3.zero;

        if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Right) {
            _menuBackgroundTransform.localScale = new Vector3(_menuBackgroundSize, _realHeight * 2, 1);
            // The hiding point starts at the middle of the chosen edge in screen pixels, with
            // depth as z, and is converted to world space below.
            _hidingLocation = new Vector3(0, Screen.height * 0.5f, depth);
            startOffset = new Vector3(-_menuBackgroundTransform.localScale.x * 0.5f, 0, 0);
            if (side == UIAnchor.Side.Right) {
                _hidingLocation.x = Screen.width;
                startOffset *= -1;
            }
			
            _hidingLocation = _curCamera.ScreenToWorldPoint(_hidingLocation);

            _buttonsGrid.arrangement = UIGrid.Arrangement.Vertical;
            _buttonsGrid.transform.localPosition = new Vector3(0, _realHeight - _menuBackgroundSize * 0.5f);
        }
        else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Bottom) {
            _menuBackgroundTransform.localScale = new Vector3(_realWidth * 2, _menuBackgroundSize, 1);
            _hidingLocation = new Vector3(Screen.width * 0.5f, Screen.height, depth);
            startOffset = new Vector3(0, _menuBackgroundTransform.localScale.y * 0.5f, 0);
            if (side == UIAnchor.Side.Bottom) {
                _hidingLocation.y = 0;
                startOffset *= -1;
            }

            _hidingLocation = _curCamera.ScreenToWorldPoint(_hidingLocation);

            _buttonsGrid.arrangement = UIGrid.Arrangement.Horizontal;
            _buttonsGrid.transform.localPosition = new Vector3(_menuBackgroundSize * 0.5f - _realWidth, 0, 0);
        }
        else {
            // Any other UIAnchor side returns here, before the show and hide positions are set.
            Debug.LogError(side + " side is not supported!");
            return;
        }

        // startOffset is half the panel thickness pointing away from the screen (negative x for
        // Left, flipped for Right and Bottom). Subtracting it puts the panel centre half its
        // thickness inside the edge; adding it puts the centre half outside. For example,
        // thickness 200 with the left edge at world x -480 gives shown -380 and hidden -580.
        _showingLocation = _hidingLocation - startOffset;
        _hidingLocation += startOffset;
        _curTransform.position = _hidingLocation;
        _buttonsGrid.Reposition();
    }

    public void Show() {
        // The _isShown flag makes repeated Show calls do nothing until Hide runs.
        if (!_isShown) {
			// Time scale zero pauses scaled game time; the panel's tween passes ignoretimescale so
			// it still moves.
			Time.timeScale = 0;
			_isShown = true;

            foreach (IGMButton button in _allButtons) {
                button.UpdateImages();
            }

            _pauseButton.gameObject.SetActiveRecursively(false);
            _shimGameObject.SetActiveRecursively(true);
			_curGameObject.SetActiveRecursively(true);
            iTween.Stop(_curGameObject);
            iTween.MoveTo(_curGameObject, iTween.Hash("position", _showingLocation, "time", speedOfShowHide, "ignoretimescale", true));
        }
    }

    public void Hide() {
        if (_isShown) {
			Time.timeScale = 1;
			_isShown = false;
            // Closing the panel also closes the dialog, whose Hide does nothing when the dialog is
            // not showing.
            confirmationDialog.Hide();

			_shimGameObject.SetActiveRecursively(false);
            iTween.Stop(_curGameObject);
            // The panel stays active until the slide ends, so the move is visible; OnHideComplete
            // deactivates it afterwards.
            iTween.MoveTo(_curGameObject, iTween.Hash("position", _hidingLocation, "time", speedOfShowHide, "ignoretimescale", true, "oncomplete", "OnHideComplete"));
        }
    }

    void OnHideComplete() {
        _curGameObject.SetActiveRecursively(false);
        // _pauseButton is null when the parent IGM had no "Pause Button" child, and it is shown
        // again only when it was found.
        if (_pauseButton != null) {
            _pauseButton.Show();
        }
    }

    #region Editor Variables
    public UIAnchor.Side side = UIAnchor.Side.Left;
    /// <summary>
    /// This value is the tween duration in seconds, so a larger value slides more slowly.
    /// </summary>
    public float speedOfShowHide = 1.0f;
    #endregion

    #region Variables you might/might not need to set
    [HideInInspector]
    public IGMConfirmationDialog confirmationDialog;
    public bool forceUpdate;
    /// <summary>
    /// Used as the z of the hiding point in the screen-to-world conversion.
    /// </summary>
    public float depth;
    #endregion

    #region Private variables
    bool _isShown;
    Transform _menuBackgroundTransform;
    Transform _curTransform;
    Transform _parentTransform;
    Vector3 _startPosition;
    Vector3 _hidingLocation;
    Vector3 _showingLocation;
    float _realHeight;
    float _realWidth;
    float _menuBackgroundSize;
    UIGrid _buttonsGrid;
    ArrayList _allButtons;
    UIAnchor.Side _oldSide;
    Camera _curCamera;
    IGMPauseButton _pauseButton;
    GameObject _curGameObject;
    GameObject _shimGameObject;
    #endregion
}
