/*
 * Holds the game-wide settings and glue logic. In Awake it registers itself in ZZCache, loads the
 * music, SFX and tips preferences, records the start time and creates the popup and disable-tips
 * objects. In Start it picks up the audio and menu managers from the cache and shows or removes
 * the disable-ads button, depending on a platform Java query. The music and SFX properties save
 * every change to PlayerPrefs at once and pass it on to the audio manager. Update maps the Escape
 * key to either an exit-confirmation dialog or a menu switch.
 */
using UnityEngine;

public class ZZGameLogic : MonoBehaviour {

    public GameObject disableTipsPrefab;
    public GameObject popupPrefab;
    public GameObject disableAdsButton;
    public GameObject disableAdsPrefab;

    // Reset these values
    //
    [HideInInspector]
    public bool multiplayer;

    [HideInInspector]
    public bool versus;

    // False by default
    [HideInInspector]
    public bool beginHints;

    private float startTime;
    private Transform parentOfDisableAds;

    // Player high scores
    //
    public float[] singlePlayerHighScore;
    public float[] versesHighScore;
    public float[] coopHighScore;

    // Cached singletons...
    private ZZBackground background;
    private ZZMenuManager menuManager;

    /**
     * Player preferences...
     */
    private bool _isMusicEnabled;
    private bool _isSFXEnabled;

    private AudioSource audioSource;
    private ZZAudioManager audioManager;

    private string pp_MusicEnabled = "MusicEnabled";
    private string pp_SFXEnabled = "SFXEnabled";


    // Check if the game is in an ad-driven mode
    //
    private bool isAdsEnabled() {
        // The result comes from a platform Java method reached through Utils, with false as the
        // fallback argument.
        return Utils.CallJavaMethod<bool>("isAdsEnabled", false);
    }

    // Create the ad VIEW for the game...
    //
    private void InitAds() {
        Utils.CallJavaMethod("InitAds", false);
    }

    /// <summary>
    /// The setter saves the value and passes it on. Turning music on calls EnableAll, and turning
    /// it off silences only the music.
    /// </summary>
    public bool isMusicEnabled {
        get {
            return _isMusicEnabled;
        }
        set {
            _isMusicEnabled = value;
            // This will auto-save :D
            PlayerPrefs.SetInt(pp_MusicEnabled, _isMusicEnabled ? 1 : 0);
            if (_isMusicEnabled) {
                audioManager.EnableAll();
            }
            else {
                audioManager.DisableMusic();
            }
        }
    }

    /// <summary>
    /// Only turning SFX off calls the audio manager, and turning it on just saves the flag.
    /// </summary>
    public bool isSFXEnabled {
        get {
            return _isSFXEnabled;
        }
        set {
            _isSFXEnabled = value;
            // This will auto-save :D
            PlayerPrefs.SetInt(pp_SFXEnabled, _isSFXEnabled ? 1 : 0);
            if (!_isSFXEnabled) {
                audioManager.DisableSFX();
            }
        }
    }

    /**
     * Ads Code
     */
    private void UpdateAdState(string enabled) {
    	
        Debug.Log("CHECKING IF ADS ARE ENABLED");

        // Do things when ads enabled/disabled...
        if (enabled == "true") {
            // Do this first
            InitAds();

            if (disableAdsButton == null) {
                // The button is created under the parent recorded in Awake, so a button that was
                // destroyed earlier is recreated in the same place.
                disableAdsButton = Utils.InstantiatePrefab(disableAdsPrefab, parentOfDisableAds);
            }
        }
        else {
            if (disableAdsButton != null) {
                Destroy(disableAdsButton);
                // The field is cleared so that a later enable call knows it has to create the
                // button again.
                disableAdsButton = null;
            }
        }
    }

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        ZZCache.gameLogic = this;
        // A stored TipsEnabled of 0 marks the tutorial as already done. A missing key counts as 1,
        // which keeps tips on.
        ZZTutorial.SetTutorialDoneOnce((PlayerPrefs.GetInt("TipsEnabled", 1) == 0));

        // Missing keys default to 1, so music and SFX start enabled on a first run.
        _isMusicEnabled = (PlayerPrefs.GetInt(pp_MusicEnabled, 1) == 1);
        _isSFXEnabled = (PlayerPrefs.GetInt(pp_SFXEnabled, 1) == 1);

        startTime = Time.time;

        Instantiate(popupPrefab);
        Instantiate(disableTipsPrefab);
        // The disable-ads button must be assigned in the inspector before this point, because its
        // parent is read here.
        parentOfDisableAds = disableAdsButton.transform.parent;
    }

    // Use this for initialization
    void Start() {

        // Audio initialization...
        audioManager = ZZCache.audioManager;
        // These managers are read in Start, not Awake, so that their own Awake calls have already
        // placed them in ZZCache.
        menuManager = ZZCache.menuManager;
        audioManager.AddAudioSource(audioSource, true);

        if (isAdsEnabled()) {
            Debug.Log("ADS ARE ENABLED!!!"); // Ads are enabled...
            UpdateAdState("true");
        }
        else {
            Debug.Log("ADS ARE DISABLED!!!"); // Ads are disabled...
            UpdateAdState("false");
        }
    }

    void OnDestroy() {
        audioManager.RemoveAudioSource(audioSource);
    }

    public AudioSource PlayClip(AudioClip clip) {
        // The one shared AudioSource is returned, so callers can adjust the clip that is now
        // playing.
        audioSource.PlayOneShot(clip);
        return audioSource;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {

            // Just to be safe...
            if (ZZLoadingScreen.isLoading) {
                // Escape is ignored while the loading screen is up.
                return;
            }

            // In game...
            //
            if (menuManager.gamePanel != null) {
                IGMSidePanel sidePanel = null;
                // The in-game menu is found by the exact child name "In-Game Menu".
                foreach (Transform child in menuManager.gamePanel.transform) {
                    if (child.name == "In-Game Menu") {
                        sidePanel = child.GetComponent<IGM>().SidePanel;
                        break;
                    }
                }
                sidePanel.Show();
                // Choosing Yes in the dialog calls ExitToMainMenu on the menu manager.
                sidePanel.confirmationDialog.Show(
                    IGMConfirmationDialog.ConfirmationType.EXITTOMAINMENU,
                    new IGMConfirmationDialog.MethodToCallOnClickYes(menuManager.ExitToMainMenu));
            }
            // In menus...
            //
            else {
                menuManager.SwitchMenus();
            }
        }
    }

    void OnApplicationQuit() {
        // The reported total is the time since this component's Awake.
        Lumos.Event("Total Time", Time.time - startTime);
    }
}
