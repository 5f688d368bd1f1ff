// The host's part: each of the game's four levels built in code as its scene would hold it, with
// blank placeholder art and the object names and inspector fields that the scripts look for.
using System;
using UnityEngine;

/// <summary>
/// Builds each level's objects in code. The public helpers return the object or component they add,
/// so a caller can chain a setting onto the call, as in Box(...).size or Mesh(...).enabled.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These layer numbers serve both as object layers and as camera culling masks. Through Cam's 1
    /// &lt;&lt; layer, UILayer gives mask 256 and BackdropLayer gives 512, so each camera sees only
    /// its own layer.
    /// </summary>
    public const int UILayer = 8, BackdropLayer = 9;

    public static void Register()
    {
        // Hands Host each level index together with the method that builds it. Level 0 is the
        // disclaimer and level 3 the main scene; Program loads level 0 right after this call.
        Host.RegisterLevel(0, Disclaimer);
        Host.RegisterLevel(1, Splash);
        Host.RegisterLevel(2, Loading);
        Host.RegisterLevel(3, MainScene);
    }

    // ---- Building blocks ----
    public static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, int layer = -1)
    {
        GameObject go = new GameObject(name);
        // An explicit layer of 0 or more wins. Otherwise the object takes its parent's layer, and
        // a root object given no layer falls to 0. For example, Make("Menu Manager",
        // uiRoot.transform) inherits layer 8 from UI Root, while Make("GameLogic", null) ends on
        // layer 0.
        go.layer = layer >= 0 ? layer : parent != null ? parent.gameObject.layer : 0;
        // The parent is set before the local position. Reparenting in Unity keeps the world
        // position, so setting the parent afterwards would change the local offset just written.
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
    public static GameObject Scaled(GameObject go, float x, float y, float z = 1)
    {
        // Returns the same object, so a scale can wrap a Make or Sprite call inline.
        go.transform.localScale = new Vector3(x, y, z);
        return go;
    }
    public static BoxCollider Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        // The depth is fixed at 1. Callers that need a thicker box, such as the hull, the belt and
        // the turrets, overwrite size on the returned collider.
        b.size = new Vector3(w, h, 1);
        b.isTrigger = trigger;
        return b;
    }
    public static SphereCollider Sphere(GameObject go, float radius, bool trigger)
    {
        SphereCollider s = go.AddComponent<SphereCollider>();
        s.radius = radius;
        s.isTrigger = trigger;
        return s;
    }
    public static MeshRenderer Mesh(GameObject go, string material)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // Each call builds its own Material. Tinting one renderer, as the splash fader does with
        // black, therefore leaves every other renderer untouched.
        r.sharedMaterial = new Material(material);
        go.AddComponent<MeshFilter>().mesh = new Mesh();
        return r;
    }
    public static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0, float z = 0)
    {
        UILabel l = Make(name, parent, x, y, z).AddComponent<UILabel>();
        l.text = text;
        return l;
    }
    public static UISprite Sprite(string name, Transform parent, string spriteName, float x = 0, float y = 0, float z = 0)
    {
        UISprite s = Make(name, parent, x, y, z).AddComponent<UISprite>();
        s.spriteName = spriteName;
        return s;
    }
    public static AudioSource Audio(GameObject go, string clip, float length = 1f)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // A null clip leaves the source without one, which is how the game logic, the background
        // and the players use it. The length only matters when a clip is made.
        if (clip != null) a.clip = new AudioClip(clip, length);
        return a;
    }
    public static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }
    public static Camera Cam(string name, Transform parent, int layer, float size, float depth, float z)
    {
        GameObject go = Make(name, parent, 0, 0, z, layer);
        Camera c = go.AddComponent<Camera>();
        // orthographicSize is half the visible height, so Screen.height / 2 maps one world unit to
        // one screen pixel. The fixed 540 used for the game and backdrop cameras shows 1080 units
        // of height whatever the screen size.
        c.orthographicSize = size;
        // The camera draws a single layer: layer 0 gives mask 1 and UILayer gives 256.
        c.cullingMask = 1 << layer;
        c.depth = depth;
        return c;
    }
    // A button as NGUI scenes hold one: a collider with "Background" and "Sprite" children.
    public static T Button<T>(string name, Transform parent, float x, float y, float z = 0, string clickSprites = "", int layer = -1) where T : IGMButton
    {
        // A layer of -1 lets the button inherit its parent's layer. The disable-ads prefab has no
        // parent, so it passes UILayer instead.
        GameObject go = Make(name, parent, x, y, z, layer);
        // Every button gets the same 160 by 70 collider, whatever its art.
        Box(go, 160, 70);
        Sprite("Background", go.transform, "button_bg");
        // The icon sprite is named after the button in lower case, so "ResumeButton" looks for the
        // sprite "resumebutton".
        Sprite("Sprite", go.transform, name.ToLowerInvariant());
        T b = go.AddComponent<T>();
        // The empty string is the default. The audio and tips buttons pass comma-separated names
        // such as "music_off,sound_off".
        b.spriteNamesOnClick = clickSprites;
        b.bgSpriteNameOnPressDown = "button_bg_pressed";
        return b;
    }
    static T Option<T>(string name, Transform parent, float y) where T : Component
    {
        // Options sit at z -5, nearer the camera than their menu. Each label's text is the
        // object's own name, so the menu shows "Singleplayer", "Back" and so on.
        GameObject go = Make(name, parent, 0, y, -5);
        Box(go, 300, 60);
        go.AddComponent<UILabel>().text = name;
        return go.AddComponent<T>();
    }
    /// <summary>
    /// Depth 1 and z -100 match the camera the main scene builds under UI Root.
    /// </summary>
    static Camera UICam(string name) { return Cam(name, null, UILayer, Screen.height / 2f, 1, -100); }

    // ---- 0: disclaimer ----
    public static void Disclaimer()
    {
        UICam("UI Camera");
        GameObject go = Make("Disclaimer", null, 0, 0, 0, UILayer);
        // The collider spans the whole screen, so a touch anywhere lands on the disclaimer.
        Box(go, Screen.width, Screen.height);
        go.AddComponent<UILabel>().text = "Disclaimer";
        go.AddComponent<DisclaimerScreen>();
    }

    // ---- 1: splash and studio intro ----
    public static void Splash()
    {
        // This camera draws layer 0, where every splash object falls because none is given a layer
        // or a parent.
        Cam("Main Camera", null, 0, Screen.height / 2f, 0, -100).tag = "MainCamera";
        // Scaling to the screen size turns the 1 by 1 box added below into a full-screen collider.
        // At z -10 the fader lies in front of the texts at 0 and the glows at 1.
        GameObject fader = Scaled(Make("SplashFader", null, 0, 0, -10), Screen.width, Screen.height);
        Mesh(fader, "black").sharedMaterial.color = Color.black;
        Audio(fader, "splash_music", 8f);
        Box(fader, 1, 1);
        // The exit delay is 6 seconds, while the fader's music clip lasts 8.
        fader.AddComponent<SplashFader>().ExitDelay = 6f;

        Mesh(Make("IndustryText", null, 0, 60), "studio_text").gameObject.AddComponent<IndustryTextScript>();
        Mesh(Make("StacksText", null, 0, -60), "stacks_text");
        // Both glow renderers start switched off.
        Mesh(Make("IndustryTextGlow", null, 0, 60, 1), "glow").enabled = false;
        Mesh(Make("StacksGlow", null, 0, -60, 1), "glow").enabled = false;

        GameObject line = Make("StackLine", null, 0, -200);
        // Four stacks sit at x -300, -100, 100 and 300 under StackLine at y -200, each with its
        // own script. The line's script is added after its children exist.
        for (int i = 0; i < 4; i++) Mesh(Make("Stack" + i, line.transform, -300 + 200 * i, 0), "stack").gameObject.AddComponent<IndividualStackScript>();
        line.AddComponent<StackLineScript>();
        Mesh(Make("Reticule", null, 0, 0, 2), "reticule").gameObject.AddComponent<ReticuleScript>();
    }

    // ---- 2: loading ----
    public static void Loading()
    {
        // Depth 2 draws after any camera at depth 0 or 1. The mask shows only UILayer, which every
        // object below inherits from Loading Screen.
        Cam("Loading Camera", null, UILayer, Screen.height / 2f, 2, -100);
        GameObject screen = Make("Loading Screen", null, 0, 0, 0, UILayer);
        // The black background is scaled to the screen and set at z 1, one unit farther from the
        // camera at -100 than the logo and the text at 0.
        Scaled(Sprite("Background", screen.transform, "black", 0, 0, 1).gameObject, Screen.width, Screen.height);
        Sprite("Logo", screen.transform, "logo", 0, 80);
        Label("Loading Text", screen.transform, "Loading ", 0, -120);
        screen.AddComponent<LoadingScreen>();
    }

    // ---- 3: the main scene ----
    public static void MainScene()
    {
        GameObject uiRoot = Make("UI Root", null, 0, 0, 0, UILayer);
        Camera uiCamera = Cam("Camera", uiRoot.transform, UILayer, Screen.height / 2f, 1, -100);
        // UICamera sits on the main scene's UI camera, and Program's touch and click commands go
        // through it.
        uiCamera.gameObject.AddComponent<UICamera>();

        // Menus under the menu manager.
        GameObject manager = Make("Menu Manager", uiRoot.transform);
        GameObject mainMenu = Make("Main Menu", manager.transform);
        mainMenu.AddComponent<ZZMainMenu>();
        string[] mainOptions = { "Singleplayer", "Multiplayer", "Instructions", "HighScores", "Credits", "Exit" };
        // The option y is 180 - 70 * i, giving 180, 110, 40, -30, -100 and -170 for the six
        // entries from Singleplayer down to Exit.
        for (int i = 0; i < mainOptions.Length; i++) Option<ZZUIGameModeOption>(mainOptions[i], mainMenu.transform, 180 - 70 * i);

        // The other menus are built 2000 units to the right of the main menu at x 0.
        GameObject multi = Make("Multiplayer Menu", manager.transform, 2000);
        multi.AddComponent<ZZMultiplayerMenu>();
        Option<ZZUIMultiplayerOption>("Coop", multi.transform, 100);
        Option<ZZUIMultiplayerOption>("Versus", multi.transform, 0);
        Option<ZZUIMultiplayerOption>("Back", multi.transform, -200);

        // Instructions, high scores and credits are centred at y 520. Their children at local -420
        // and -720 therefore land at world y 100 and -200.
        GameObject instructions = Make("Instructions Menu", manager.transform, 2000, 520);
        instructions.AddComponent<ZZInstructionsMenu>();
        Label("Text", instructions.transform, "Tap to move. Smash the asteroids before they reach the ship.", 0, -420);
        Option<ZZInstructionsMenuOption>("Back", instructions.transform, -720);

        GameObject highScores = Make("HighScores Menu", manager.transform, 2000, 520);
        highScores.AddComponent<ZZHighScoresMenu>();
        string[] columns = { "Singleplayer", "Versus", "Coop" };
        for (int c = 0; c < columns.Length; c++)
        {
            // The columns sit at x -300, 0 and 300. Each holds seven labels, Score0 to Score6,
            // from local y 0 down to -240 in steps of 40, all starting at "0".
            GameObject column = Make(columns[c], highScores.transform, -300 + 300 * c, -400);
            for (int i = 0; i < 7; i++) Label("Score" + i, column.transform, "0", 0, -40 * i);
        }
        Option<ZZHighScoresMenuOption>("Back", highScores.transform, -720);

        GameObject credits = Make("Credits Menu", manager.transform, 2000, 520);
        credits.AddComponent<ZZCreditsMenu>();
        Label("Text", credits.transform, "Credits", 0, -420);
        Option<ZZCreditsMenuOption>("Back", credits.transform, -720);

        // The menus' confirmation dialog.
        IGMConfirmationDialog menuDialog = Dialog(uiRoot.transform);

        // The game's loading screen, shown while a game panel is built.
        GameObject loading = Make("ZZLoadingScreen", uiRoot.transform, 0, 0, -60);
        Label("LoadingText", loading.transform, "Loading ", 0, -120);
        Sprite("Zip", loading.transform, "zip", -100, 40);
        Sprite("Zap", loading.transform, "zap", 100, 40);
        Scaled(Sprite("Background", loading.transform, "black", 0, 0, 1).gameObject, 1, 1);
        Sprite("Logo", loading.transform, "logo", 0, 150);
        ZZLoadingScreen loadingScreen = loading.AddComponent<ZZLoadingScreen>();
        // The loading screen is built active and then switched off along with its children.
        // GameObject.Find in Program's Click returns no inactive object, so none of these can be
        // clicked until something reactivates them.
        loading.SetActiveRecursively(false);

        // The in-game UI: score labels, game-over message and the versus leader label.
        GameObject inGameUI = Make("In-Game UI", uiRoot.transform, 0, 0, -10);
        inGameUI.AddComponent<ZZInGameUI>();
        Label("GameOverMessage", inGameUI.transform, "Game Over", 0, 0);
        GameObject score = Label("Score", inGameUI.transform, "0", 0, 0).gameObject;
        score.AddComponent<UIAnchor>().side = UIAnchor.Side.Top;
        // Score and Score2 each get their own clip object of the same name, and their own anchor
        // side, Top and TopLeft.
        score.AddComponent<ZZScore>().clip = Clip("stage_up");
        GameObject score2 = Label("Score2", inGameUI.transform, "0", 0, 0).gameObject;
        score2.AddComponent<UIAnchor>().side = UIAnchor.Side.TopLeft;
        score2.AddComponent<ZZScore>().clip = Clip("stage_up");
        // WinningLabel starts empty, so Program's label listing skips it until text is set.
        Label("WinningLabel", inGameUI.transform, "", 0, 200).gameObject.AddComponent<ZZWinningLabel>();
        // Like the loading screen, the in-game UI is built active and then switched off.
        inGameUI.SetActiveRecursively(false);

        // The menu background: its camera and points, the asteroid belt, the stars and the buttons.
        GameObject backdrop = Make("Menu Backdrop", null, 0, 0, 0, BackdropLayer);
        // At depth 0 the background camera draws before the UI camera at depth 1. Its mask shows
        // only BackdropLayer, which children made without a layer inherit from the backdrop.
        Camera backCam = Cam("Background Camera", backdrop.transform, BackdropLayer, 540, 0, -1000);
        ZZMenuBackgroundCamera background = backCam.gameObject.AddComponent<ZZMenuBackgroundCamera>();
        // Four points lie 3000 units out along +x, +y, -x and -y, all at the camera's z of -1000.
        background.instructionsTransform = Make("Instructions Point", backdrop.transform, 3000, 0, -1000).transform;
        background.multiplayerTransform = Make("Multiplayer Point", backdrop.transform, 0, 3000, -1000).transform;
        background.highscoresTransform = Make("Highscores Point", backdrop.transform, -3000, 0, -1000).transform;
        background.creditsTransform = Make("Credits Point", backdrop.transform, 0, -3000, -1000).transform;
        GameObject belt = Make("Asteroid Belt", backdrop.transform);
        // The trigger spans x -7200 to 7200 and y -800 to 800. Its depth is raised to 2000 after
        // Box set it to 1.
        Box(belt, 14400, 1600, true).size = new Vector3(14400, 1600, 2000);
        belt.AddComponent<ZZAsteroidBelt>();
        for (int i = 0; i < 8; i++)
        {
            // Asteroid i sits at x -6000 + 1600 * i, running from -6000 to 5200. Its y is (i % 3 -
            // 1) * 300, cycling through -300, 0 and 300, so all eight lie inside the belt's box.
            GameObject a = Make("MenuAsteroid", belt.transform, -6000 + 1600 * i, (i % 3 - 1) * 300);
            Mesh(a, "rock");
            Sphere(a, 0.5f, false);
            a.AddComponent<Rigidbody>();
            ZZAsteroidMenu am = a.AddComponent<ZZAsteroidMenu>();
            // The out parameters fill the script's four material fields directly.
            Materials(out am.rockMat, out am.silverMat, out am.goldMat, out am.platMat);
            am.asteroidMeshes = new[] { new Mesh(), new Mesh(), new Mesh() };
        }
        GameObject stars = Make("Star Manager", backdrop.transform, 0, 0, 500);
        // The star has no parent, so its layer must be given; Image1 and Image2 then inherit
        // BackdropLayer from it.
        GameObject star = Host.Prefab(Make("Star", null, 0, 0, 0, BackdropLayer));
        Sprite("Image1", star.transform, "star1");
        Sprite("Image2", star.transform, "star2");
        star.AddComponent<ZZBackgroundStar>();
        ZZStarManager starManager = stars.AddComponent<ZZStarManager>();
        starManager.StarPrefab = star;
        // The field is set to an empty array rather than left null.
        starManager.DontPlaceStarsHere = new SphereCollider[0];
        // The buttons are given UILayer although the backdrop is on BackdropLayer. They and their
        // children are therefore drawn by the UI camera, not the background camera.
        GameObject buttons = Make("Main Menu Buttons", backdrop.transform, 0, 0, -5, UILayer);
        GameObject board = Make("Leaderboards", buttons.transform);
        board.AddComponent<UIAnchor>().side = UIAnchor.Side.TopRight;
        // The leaderboard button sits 80 left of and 60 below its TopRight anchor, with a 100 by
        // 100 collider.
        GameObject boardButton = Make("OpenFeint", board.transform, -80, -60);
        Sprite("Icon", boardButton.transform, "leaderboard");
        Box(boardButton, 100, 100);
        boardButton.AddComponent<OpenFeintButton>();
        GameObject adsAnchor = Make("Ads", buttons.transform);
        adsAnchor.AddComponent<UIAnchor>().side = UIAnchor.Side.BottomRight;
        // One DisableAds button lives in the scene, and the next line builds a parentless prefab
        // copy. The game logic receives both.
        GameObject disableAds = Button<IGMDisableAdsButton>("DisableAds", adsAnchor.transform, -100, 60).gameObject;
        GameObject disableAdsPrefab = Host.Prefab(Button<IGMDisableAdsButton>("DisableAds", null, -100, 60, layer: UILayer).gameObject);
        buttons.AddComponent<ZZMainMenuButtons>();

        // Game logic with its popup and disable-tips prefabs, the audio manager and the leaderboard facade.
        GameObject logic = Make("GameLogic", null);
        Audio(logic, null);
        ZZGameLogic gameLogic = logic.AddComponent<ZZGameLogic>();
        // The popup and tips prefabs are on UILayer at z -40 and -45, so the tips screen lies
        // nearer the UI camera.
        GameObject popup = Host.Prefab(Make("Popup Screen", null, 0, 0, -40, UILayer));
        GameObject popupWindow = Make("Popup", popup.transform, 0, 60);
        Label("Text", popupWindow.transform, "");
        popupWindow.AddComponent<ZZPopup>();
        GameObject tips = Host.Prefab(Make("Disable Tips Screen", null, 0, 0, -45, UILayer));
        GameObject tipsButton = Make("DisableTips", tips.transform, 0, -150);
        Box(tipsButton, 240, 60);
        tipsButton.AddComponent<UILabel>().text = "Disable tips";
        tipsButton.AddComponent<ZZDisableTips>();
        gameLogic.popupPrefab = popup;
        gameLogic.disableTipsPrefab = tips;
        gameLogic.disableAdsButton = disableAds;
        gameLogic.disableAdsPrefab = disableAdsPrefab;
        Make("AudioManager", null).AddComponent<ZZAudioManager>();
        OpenFeintFacade facade = Make("OpenFeintFacade", null).AddComponent<OpenFeintFacade>();
        facade.appName = "app"; facade.key = "key"; facade.secret = "secret"; facade.id = "0";

        // The menu manager is added last, once every object it is handed exists. The assignment to
        // GamePanelPrefab also builds the whole game panel prefab.
        ZZMenuManager menuManager = manager.AddComponent<ZZMenuManager>();
        menuManager.inGameUI = inGameUI;
        menuManager.menuBackdrop = backdrop;
        menuManager.confirmationDialog = menuDialog;
        menuManager.loadingScreen = loadingScreen;
        menuManager.GamePanelPrefab = GamePanel();
    }

    static void Materials(out Material rock, out Material silver, out Material gold, out Material plat)
    {
        // Each call makes four new materials, so every menu asteroid and the game's asteroid
        // prefab hold their own set.
        rock = new Material("rock"); silver = new Material("silver"); gold = new Material("gold"); plat = new Material("platinum");
    }

    // A confirmation dialog: a full-screen collider with its text and Yes and No buttons.
    static IGMConfirmationDialog Dialog(Transform parent)
    {
        // This is built twice, under UI Root for the menus and under the in-game menu, and both
        // objects carry the name "ConfirmationDialog".
        GameObject dialog = Make("ConfirmationDialog", parent, 0, 0, -20);
        Box(dialog, 600, 300);
        Label("Text", dialog.transform, "");
        // Yes and No sit 5 units nearer the camera than the dialog box, 240 units apart.
        Button<IGMConfirmationButton>("Yes", dialog.transform, -120, -80, -5);
        Button<IGMConfirmationButton>("No", dialog.transform, 120, -80, -5);
        // The dialog component is added only after its text and buttons exist.
        return dialog.AddComponent<IGMConfirmationDialog>();
    }

    static GameObject FloatingLabelPrefab(string name)
    {
        // The prefab has no parent, so its layer is given explicitly; it sits at z -8.
        GameObject label = Host.Prefab(Make(name, null, 0, 0, -8, UILayer));
        label.AddComponent<UILabel>();
        // ZZFloatingLabel.Initialize fetches the UILabel from its own object, so both components
        // must share one object, as they do here. Until Initialize runs, its Update returns at
        // once.
        label.AddComponent<ZZFloatingLabel>();
        return label;
    }

    // ---- The game panel prefab ----
    public static GameObject GamePanel()
    {
        // The panel is given no layer, so it and every child not given one fall to layer 0, the
        // only layer its camera draws.
        GameObject panel = Host.Prefab(Make("Game Panel", null));
        Transform p = panel.transform;

        // Size 540 at z -1000 with mask 1, so this camera shows layer 0 objects only.
        Camera cam = Cam("Main Camera", p, 0, 540, 0, -1000);
        cam.tag = "MainCamera";
        // The camera's own source holds the intro clip.
        Audio(cam.gameObject, "intro_whoosh", 2f);
        cam.gameObject.AddComponent<ZZCamera>();

        GameObject background = Make("Background", p);
        Audio(background, null).loop = true;
        ZZBackground bg = background.AddComponent<ZZBackground>();
        // ZZBackground receives three 120-second tracks, while its looping source starts with no
        // clip.
        bg.track1 = Clip("track1", 120); bg.track2 = Clip("track2", 120); bg.track3 = Clip("track3", 120);

        GameObject heal = Make("HealParticles", p, -700, 0);
        // Like every emitter in the panel, this one starts with emit off.
        heal.AddComponent<ParticleEmitter>().emit = false;
        heal.AddComponent<ZZHealParticles>();

        // The ship with its hull, turrets, dishes, turret triggers, health, explosion and damage effects.
        GameObject ship = Make("Ship", p);
        Audio(ship, "pulse", 2f).loop = true;
        ship.AddComponent<UIAnchor>().side = UIAnchor.Side.Left;
        ZZShip zship = ship.AddComponent<ZZShip>();
        zship.explosion = Clip("ship_explosion", 3);
        zship.healParticles = heal;
        // The hull sits at x 120 in ship space, and the turrets, triggers, explosion and decal are
        // placed around that centre.
        GameObject hull = Make("Box02", ship.transform, 120, 0);
        Mesh(hull, "hull");
        // The hull's box leaves the turrets out on both sides and the dish out of its top, so flying asteroids reach them.
        Box(hull, 140, 500).size = new Vector3(140, 500, 400);
        GameObject projectile = Host.Prefab(Make("Projectile", null));
        Mesh(projectile, "laser");
        Sphere(projectile, 15, true);
        projectile.AddComponent<Rigidbody>();
        projectile.AddComponent<ZZProjectile>();
        // The right turrets are at x 230 and the left at x 10, 110 units either side of the hull
        // centre, each pair at y 200 and -200. All four share one projectile prefab.
        ZZTurret[] right = { Turret(ship.transform, "TurretMountR1", 230, 200, projectile), Turret(ship.transform, "TurretMountR2", 230, -200, projectile) };
        ZZTurret[] left = { Turret(ship.transform, "TurretMountL1", 10, 200, projectile), Turret(ship.transform, "TurretMountL2", 10, -200, projectile) };
        GameObject turrets = Make("Turret Manager", ship.transform);
        ZZTurretManager turretManager = turrets.AddComponent<ZZTurretManager>();
        turretManager.rightTurrets = right; turretManager.leftTurrets = left; turretManager.clip = Clip("turret_fire");
        GameObject dishMount = Make("DishMount", ship.transform, 120, 340);
        GameObject dish = Make("Dish", dishMount.transform);
        Mesh(dish, "dish");
        Box(dish, 60, 60, true);
        dish.AddComponent<ZZDish>();
        // Each side box is 1 unit, scaled by 2.2 and centred at ±1.1, so it spans 0 to 2.2 in this
        // object's space. The scale of 400 turns that into 0 to 880 units on each side of x 120,
        // and 880 units tall.
        GameObject triggers = Scaled(Make("Turret Colliders", ship.transform, 120, 0), 400, 400);
        foreach (string side in new[] { "Left", "Right" })
        {
            // "Right" gets a positive offset and "Left" a negative one, so the two boxes meet at
            // the shared centre.
            GameObject t = Scaled(Make(side, triggers.transform, side == "Right" ? 1.1f : -1.1f, 0), 2.2f, 2.2f);
            Box(t, 1, 1, true);
            t.AddComponent<ZZTurretColliders>();
        }
        GameObject explosion = Make("Explosion", ship.transform, 120, 0);
        explosion.AddComponent<ParticleEmitter>().emit = false;
        GameObject blast = Make("ShipExplosion", explosion.transform);
        blast.AddComponent<ParticleEmitter>().emit = false;
        blast.AddComponent<ZZShipExplosion>();
        Make("subCloud", blast.transform).AddComponent<ParticleEmitter>().emit = false;
        ZZExplosion zexplosion = explosion.AddComponent<ZZExplosion>();
        GameObject health = Make("Health", ship.transform);
        Audio(health, "alarm", 1f);
        ZZHealth zhealth = health.AddComponent<ZZHealth>();
        zhealth.explosions = zexplosion; zhealth.danger = Clip("danger", 1); zhealth.gameOver = Clip("game_over", 2);
        GameObject decal = Make("Decal", ship.transform, 120, 0, -1);
        Mesh(decal, "decal");
        // Four 64 by 64 textures fill the decal's damageTextures array.
        decal.AddComponent<ZZShipDecalTint>().damageTextures = new Texture[] { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
        // The projector sits 200 units in front of the hull, toward the camera.
        GameObject projector = Make("DamageProjector", ship.transform, 120, 0, -200);
        projector.AddComponent<Projector>();
        projector.AddComponent<ZZDamageProjector>();

        // The players and their manager.
        GameObject floatingScore = FloatingLabelPrefab("FloatingScore");
        GameObject multiplier = FloatingLabelPrefab("Multiplier");
        // Player1 sits at x 200 and Player2 at -200, with indices 1 and 2.
        ZZPlayer player1 = Player(p, "Player1", 1, 200, multiplier);
        ZZPlayer player2 = Player(p, "Player2", 2, -200, multiplier);
        ZZPlayerManager playerManager = Make("Player Manager", p).AddComponent<ZZPlayerManager>();
        playerManager.player1 = player1; playerManager.player2 = player2;

        // Asteroid managers (real and fake, one per player) with their prefabs.
        GameObject asteroid = Host.Prefab(Make("Asteroid", null));
        Mesh(asteroid, "rock");
        Sphere(asteroid, 0.5f, false);
        asteroid.AddComponent<Rigidbody>();
        ZZAsteroid za = asteroid.AddComponent<ZZAsteroid>();
        Materials(out za.rockMat, out za.silverMat, out za.goldMat, out za.platMat);
        za.asteroidMeshes = new[] { new Mesh(), new Mesh(), new Mesh() };
        za.floatingScorePrefab = floatingScore;
        GameObject cloud = Host.Prefab(Make("RockCloud", null));
        cloud.AddComponent<ParticleEmitter>().emit = false;
        cloud.AddComponent<ParticleAnimator>();
        cloud.AddComponent<ZZRockCloud>();
        GameObject sparks = Host.Prefab(Make("Sparks", null));
        sparks.AddComponent<ParticleEmitter>().emit = false;
        sparks.AddComponent<ZZSparks>();
        GameObject stasisCloud = Host.Prefab(Make("StasisCloud", null));
        stasisCloud.AddComponent<ParticleEmitter>().emit = false;
        stasisCloud.AddComponent<ZZStasisField>().clip = Clip("stasis", 2);
        // This loop makes four managers: Asteroids1, Asteroids2, FakeAsteroids1 and
        // FakeAsteroids2. Index 1 anchors Right with its manager at x 150, index 2 anchors Left at
        // -150, and all four share one set of prefabs and clips.
        foreach (string prefix in new[] { "", "Fake" })
            for (int i = 1; i <= 2; i++)
            {
                GameObject anchor = Make(prefix + "Asteroids" + i, p);
                anchor.AddComponent<UIAnchor>().side = i == 1 ? UIAnchor.Side.Right : UIAnchor.Side.Left;
                ZZAsteroidManager m = Make(prefix + "AsteroidManager" + i, anchor.transform, i == 1 ? 150 : -150, 0).AddComponent<ZZAsteroidManager>();
                m.playerIndex = i;
                m.asteroidPrefab = asteroid; m.rockCloud = cloud; m.sparks = sparks; m.stasisCloud = stasisCloud;
                m.HullHit1 = Clip("hull_hit1"); m.HullHit2 = Clip("hull_hit2"); m.AsteroidImpact = Clip("impact");
            }

        // Power-up managers for both players with the four power-ups in type order.
        GameObject[] powerUps = { PowerUp<ZZShieldPowerUp>("ShieldPowerUp"), PowerUp<ZZRepairKit>("RepairKit"), PowerUp<ZZStasis>("Stasis"), PowerUp<ZZBomb>("Bomb") };
        // Indices 1 and 3 here and below refer to RepairKit and Bomb, by their order in the array.
        powerUps[1].GetComponent<ZZRepairKit>().clip = Clip("repair");
        Make("Particles", powerUps[1].transform).AddComponent<ParticleEmitter>().emit = false;
        GameObject bombBlast = Make("BombBlast", powerUps[3].transform);
        Mesh(bombBlast, "blast").enabled = false;
        // The bomb blast is a trigger sphere of radius 10 whose mesh starts hidden.
        Sphere(bombBlast, 10, true);
        bombBlast.AddComponent<ZZBombBlast>().clip = Clip("bomb");
        for (int i = 0; i < 2; i++) Mesh(Make("Ripple", powerUps[3].transform), "ripple").enabled = false;
        for (int i = 1; i <= 2; i++)
        {
            GameObject anchor = Make("PowerUps" + i, p);
            anchor.AddComponent<UIAnchor>().side = i == 1 ? UIAnchor.Side.Right : UIAnchor.Side.Left;
            ZZPowerUpManager m = Make("PowerUpManager" + i, anchor.transform, i == 1 ? 150 : -150, 0).AddComponent<ZZPowerUpManager>();
            m.playerIndex = i;
            // Both managers hold the same array instance.
            m.powerupPrefab = powerUps;
        }

        // Touch windows: the full screen and the limited play area.
        Box(Make("TouchWindow", p, 0, 0, -500), 1, 1).gameObject.AddComponent<ZZTouchWindow>();
        // Scaling by 1400 by 900 turns the 1 by 1 box into the play area. At z -400 it lies behind
        // the full TouchWindow at -500, as seen from the camera at -1000.
        GameObject limited = Scaled(Make("TouchWindowLimited", p, 0, 0, -400), 1400, 900);
        Box(limited, 1, 1);
        limited.AddComponent<ZZTouchWindowLimited>();

        InGameMenu(p);
        return panel;
    }

    static ZZTurret Turret(Transform ship, string mount, float x, float y, GameObject projectile)
    {
        GameObject m = Make(mount, ship, x, y);
        GameObject t = Make("Turret", m.transform);
        Mesh(t, "turret");
        // The turret's trigger is a 60-unit cube.
        Box(t, 60, 60, true).size = new Vector3(60, 60, 60);
        // FirePosition sits 40 units along z from the turret.
        Make("FirePosition", t.transform, 0, 0, 40);
        Make("turretParticleShot", t.transform).AddComponent<ParticleEmitter>().emit = false;
        ZZTurret turret = t.AddComponent<ZZTurret>();
        turret.projectilePrefab = projectile;
        return turret;
    }

    static ZZPlayer Player(Transform parent, string name, int index, float x, GameObject multiplier)
    {
        GameObject go = Make(name, parent, x, 0);
        // A trigger sphere of radius 90 with a kinematic rigidbody.
        Sphere(go, 90, true);
        go.AddComponent<Rigidbody>().isKinematic = true;
        Audio(go, null);
        ZZPlayer player = go.AddComponent<ZZPlayer>();
        player.playerIndex = index;
        player.move1 = Clip("move1"); player.move2 = Clip("move2"); player.combo1 = Clip("combo1"); player.combo2 = Clip("combo2");
        player.multiplierPrefab = multiplier;
        GameObject shield = Make("Shield", go.transform);
        Mesh(shield, "shield");
        // The shield has its own AudioSource, separate from the player's.
        Audio(shield, "shield_boost", 1f);
        shield.AddComponent<ZZShield>();
        Make("Model", go.transform).AddComponent<Animation>();
        return player;
    }

    static GameObject PowerUp<T>(string name) where T : ZZPowerUp
    {
        GameObject go = Host.Prefab(Make(name, null));
        // The material is named after the lower-cased name, so "ShieldPowerUp" uses
        // "shieldpowerup". The next line adds a trigger sphere of radius 40.
        Mesh(go, name.ToLowerInvariant());
        Sphere(go, 40, true);
        go.AddComponent<Rigidbody>();
        go.AddComponent<T>();
        return go;
    }

    // The pause menu: side panel with its buttons, pause button, shim and confirmation dialog.
    static void InGameMenu(Transform panel)
    {
        // The in-game menu is given UILayer because the panel is on 0. It is therefore drawn by
        // the UI camera rather than the panel's camera, and its children inherit layer 8.
        GameObject igm = Make("In-Game Menu", panel, 0, 0, 0, UILayer);
        GameObject side = Make("Side Panel", igm.transform, 0, 0, -10);
        Scaled(Sprite("Background", side.transform, "panel").gameObject, 200, 640);
        GameObject buttons = Make("Buttons", side.transform);
        UIGrid grid = buttons.AddComponent<UIGrid>();
        // All buttons are made at 0,0 and left to UIGrid. Its cells are 160 by 90, the same width
        // as a button's collider.
        grid.cellWidth = 160; grid.cellHeight = 90;
        Button<IGMResumeButton>("ResumeButton", buttons.transform, 0, 0);
        Button<IGMRestartButton>("RestartButton", buttons.transform, 0, 0);
        Button<IGMExitButton>("ExitButton", buttons.transform, 0, 0);
        Button<IGMAudioButton>("AudioButton", buttons.transform, 0, 0, 0, "music_off,sound_off");
        Button<IGMTipsButton>("TipsButton", buttons.transform, 0, 0, 0, "tips_off");
        Button<IGMURLButton>("WebsiteButton", buttons.transform, 0, 0).URL = "http://localhost/";
        side.AddComponent<IGMSidePanel>().speedOfShowHide = 0.5f;
        GameObject pauseAnchor = Make("Pause Button", igm.transform, 0, 0, -5);
        pauseAnchor.AddComponent<UIAnchor>().side = UIAnchor.Side.TopLeft;
        // The pause button sits 60 right of and 60 below its TopLeft anchor.
        IGMPauseButton pause = Button<IGMPauseButton>("PauseButton", pauseAnchor.transform, 60, -60);
        pause.gameObject.AddComponent<IGMPauseButtonPosition>();
        GameObject shim = Make("Shim", igm.transform, 0, 0, -2);
        shim.AddComponent<UISprite>().spriteName = "shim";
        Box(shim, 1, 1);
        Dialog(igm.transform);
        // IGM is added last, once the side panel, pause button, shim and dialog exist.
        igm.AddComponent<IGM>();
    }
}
