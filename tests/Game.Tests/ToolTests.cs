/*
 * Exercises single game components, each built on a fresh object the way a scene would hold it,
 * and checks what they show, move or change after simulated frames or a sent "OnClick" message.
 * Objects are made inside Host.Build, through the Build helper or directly. Time advances through
 * Run, which steps at the fixed Frame length, or through Host.Run with a custom step. Shared
 * static state such as UIItemSlot.held, Time.timeScale and the item database is set by one test
 * and read back within the same test only.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Tools, widgets, inventory, effects on call and utilities, each on an object as a
// scene would hold it.
public class ToolTests : GameTest
{
    /// <summary>
    /// Creates a named object inside Host.Build and attaches T. setUp runs first, so any components
    /// or objects it creates already exist when T is added; the component is captured from the
    /// lambda because Host.Build takes no return value.
    /// </summary>
    static T Build<T>(string name, System.Action<GameObject> setUp = null) where T : Component
    {
        T component = null;
        Host.Build(() =>
        {
            GameObject go = new GameObject(name);
            if (setUp != null) setUp(go);
            component = go.AddComponent<T>();
        });
        return component;
    }

    [Fact]
    public void FpsCounterShowsTheRateWithOneDecimalAndAClickSwitchesTheTarget()
    {
        FPSCounter fps = Build<FPSCounter>("FPS", go => go.AddComponent<UILabel>());
        UILabel label = fps.GetComponent<UILabel>();
        // At the default 1/60 step, 0.3 seconds of frames report 60.0, which the counter shows in
        // green.
        Run(0.3f);
        Assert.Equal("60.0", label.text);
        Assert.Equal(Color.green, label.color);
        // A 1/20 step yields 20 frames per second, which turns the label yellow; each click then
        // toggles the target between 30 and 60.
        Host.Run(0.6f, 1f / 20);
        Assert.Equal("20.0", label.text);
        Assert.Equal(Color.yellow, label.color);
        fps.SendMessage("OnClick");
        Assert.Equal(30, Application.targetFrameRate);
        fps.SendMessage("OnClick");
        Assert.Equal(60, Application.targetFrameRate);
    }

    [Fact]
    public void ScaleRootScalesByTargetOverStartAndWarnsWhenTheStartIsUnset()
    {
        ScaleRoot both = null, width = null, unset = null;
        Host.Build(() =>
        {
            both = new GameObject("Both").AddComponent<ScaleRoot>();
            // Expected scale is target over start on each axis: 1920/960 = 2 and 960/640 = 1.5,
            // with z left at 1.
            both.startResolution = new Vector2(960, 640); both.targetResolution = new Vector2(1920, 960); both.scaleType = ScaleRoot.ScaleType.BOTH;
            width = new GameObject("Width").AddComponent<ScaleRoot>();
            // With automatic on, the expected uniform 2 over a 480 start width implies a target
            // width of 960.
            width.startResolution = new Vector2(480, 320); width.automatic = true; width.scaleType = ScaleRoot.ScaleType.WIDTH;
            // No start resolution is set, so the object keeps its 3,3,3 scale and a warning is
            // logged.
            unset = new GameObject("Unset").AddComponent<ScaleRoot>();
            unset.automatic = true;
            unset.transform.localScale = new Vector3(3, 3, 3);
        });
        Assert.Equal(new Vector3(2, 1.5f, 1), both.transform.localScale);
        Assert.Equal(new Vector3(2, 2, 2), width.transform.localScale);
        Assert.Equal(new Vector3(3, 3, 3), unset.transform.localScale);
        Assert.Contains("Warning: Start resolution of ScaleRoot script is not set!", Host.Log);
    }

    [Fact]
    public void ShowHideScalesToZeroAndBackAtOnceOrOverItsGrowTime()
    {
        ShowHideScript s = Build<ShowHideScript>("Panel", go => go.transform.localScale = new Vector3(2, 3, 1));
        // Passing true skips the animation and sets the scale at once; showing restores the scale
        // the object had at start.
        s.Hide(true);
        Assert.Equal(Vector3.zero, s.transform.localScale);
        s.Show(true);
        Assert.Equal(new Vector3(2, 3, 1), s.transform.localScale);
        s.Hide();
        // Without the flag the change is gradual: partway at 0.25 seconds and finished by 0.55,
        // which bounds the grow time.
        Run(0.25f);
        Assert.True(s.transform.localScale.x > 0 && s.transform.localScale.x < 2);
        Run(0.3f);
        Assert.Equal(Vector3.zero, s.transform.localScale);
        s.Show();
        Run(0.55f);
        Assert.Equal(new Vector3(2, 3, 1), s.transform.localScale);
    }

    [Fact]
    public void DebugGameDisablesOneObjectPerClickThenEnablesThemAll()
    {
        GameObject a = null, b = null;
        // Both target objects are created in setUp, before the component exists.
        DebugGame debug = Build<DebugGame>("Debug", go => { a = new GameObject("A"); b = new GameObject("B"); });
        debug.gameObjectsToDisable = new[] { a, b };
        debug.SendMessage("OnClick");
        Assert.False(a.active);
        Assert.True(b.active);
        debug.SendMessage("OnClick");
        Assert.False(b.active);
        // The third click, with no objects left to disable, enables all of them again.
        debug.SendMessage("OnClick");
        Assert.True(a.active && b.active);
    }

    [Fact]
    public void ViewportSetsItsCameraRectAndSizeFromTheCorners()
    {
        Camera source = null;
        Transform tl = null, br = null;
        UIViewport viewport = Build<UIViewport>("Viewport", go =>
        {
            go.AddComponent<Camera>();
            source = new GameObject("Source").AddComponent<Camera>();
            // The corners span 320 of the 640 units that an orthographic size of 320 covers,
            // giving half the height; the rect values also agree with a 960-wide screen.
            source.orthographicSize = 320;
            tl = new GameObject("TL").transform; tl.position = new Vector3(-240, 160, 0);
            br = new GameObject("BR").transform; br.position = new Vector3(240, -160, 0);
        });
        // A fullSize of 100 scaled by that half gives the expected orthographic size of 50.
        viewport.sourceCamera = source; viewport.topLeft = tl; viewport.bottomRight = br; viewport.fullSize = 100;
        Run(Frame);
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), viewport.camera.rect);
        Assert.Equal(50f, viewport.camera.orthographicSize);
    }

    [Fact]
    public void TextureFillsAQuadWithTheWholeTextureAndSizesItselfToIt()
    {
        UITexture tex = Build<UITexture>("Texture");
        tex.material = new Material("tex") { mainTexture = new Texture2D(128, 64) };
        // Pixel-perfect sizing copies the texture's 128 by 64 pixels into the local scale.
        tex.MakePixelPerfect();
        Assert.Equal(new Vector3(128, 64, 1), tex.transform.localScale);
        var verts = new BetterList<Vector3>(); var uvs = new BetterList<Vector2>(); var cols = new BetterList<Color>();
        // A single quad gives four vertices; the third sits at (0,-1,0), and the uvs run from 1 on
        // the first vertex to 0 on the third.
        tex.OnFill(verts, uvs, cols);
        Assert.Equal(4, verts.size);
        Assert.Equal(new Vector3(0, -1, 0), verts[2]);
        Assert.Equal(Vector2.one.x, uvs[0].x);
        Assert.Equal(0f, uvs[2].y);
        Assert.True(tex.keepMaterial);
    }

    [Fact]
    public void TiledSpriteRepeatsTheInnerRectAndCutsTheLastRowAndColumn()
    {
        // An 80 by 48 area over a 32-pixel tile needs 2.5 columns and 1.5 rows, rounded up to 3 by
        // 2 quads, each of four vertices.
        UITiledSprite tiled = Build<UITiledSprite>("Tiled", go => go.transform.localScale = new Vector3(80, 48, 1));
        UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
        atlas.spriteMaterial = new Material("atlas") { mainTexture = new Texture2D(128, 128) };
        atlas.spriteList.Add(new UIAtlas.Sprite { name = "tile", outer = new Rect(0, 0, 32, 32), inner = new Rect(0, 0, 32, 32) });
        tiled.atlas = atlas; tiled.spriteName = "tile";
        var verts = new BetterList<Vector3>(); var uvs = new BetterList<Vector2>(); var cols = new BetterList<Color>();
        tiled.OnFill(verts, uvs, cols);
        Assert.Equal(6 * 4, verts.size);
        // Vertex 8 is an edge of the cut last column, at x = 1. Its uv of 0.125 is the 16 covered
        // pixels over the 128-pixel texture, half a tile.
        Assert.Equal(1f, verts[8].x, 4);
        Assert.Equal(0.125f, uvs[8].x, 4);
        // The cut last row also covers 16 pixels, so its uv y stops at 1 - 16/128.
        Assert.Equal(1f - 0.125f, uvs[13].y, 4);
        tiled.transform.localPosition = new Vector3(1.4f, 2.6f, 0.2f);
        tiled.transform.localScale = new Vector3(80.4f, 47.6f, 5);
        // Position is rounded per axis (1.4 to 1, 2.6 to 3, 0.2 to 0); scale is rounded to whole
        // pixels and z set to 1.
        tiled.MakePixelPerfect();
        Assert.Equal(new Vector3(1, 3, 0), tiled.transform.localPosition);
        Assert.Equal(new Vector3(80, 48, 1), tiled.transform.localScale);
    }

    /// <summary>
    /// Adds a database to the object with a sword that rolls a level from 3 to 5 and a shield with
    /// no level range.
    /// </summary>
    static InvDatabase Database(GameObject go)
    {
        InvDatabase db = go.AddComponent<InvDatabase>();
        db.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
        db.items.Add(new InvBaseItem { id = 2, name = "Shield", slot = InvBaseItem.Slot.Shield });
        return db;
    }

    [Fact]
    public void EquipItemsEquipsItsIdsWithRandomQualityAndLevelThenRemovesItself()
    {
        EquipItems equip = Build<EquipItems>("Player", go => Database(go));
        // Id 99 is absent from the database, so it is skipped with a warning while id 1 is still
        // equipped.
        equip.itemIDs = new[] { 1, 99 };
        Run(Frame);
        InvGameItem sword = equip.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.name);
        Assert.InRange(sword.itemLevel, 3, 5);
        Assert.InRange((int)sword.quality, 0, 11);
        Assert.Contains("Warning: Can't resolve the item ID of 99", Host.Log);
        // After one more frame the component has removed itself from the object.
        Run(Frame);
        Assert.Null(equip.gameObject.GetComponent<EquipItems>());
    }

    [Fact]
    public void ARandomItemIsEquippedOnClickAndSlotsShowAndSwapTheirItems()
    {
        InvEquipment equipment = null;
        UILabel label = null;
        EquipRandomItem random = Build<EquipRandomItem>("Random", go => { Database(go); equipment = go.AddComponent<InvEquipment>(); });
        random.equipment = equipment;
        random.SendMessage("OnClick");
        // The random item may land in either slot, so either lookup may return it.
        Assert.NotNull(equipment.GetItem(InvBaseItem.Slot.Weapon) ?? equipment.GetItem(InvBaseItem.Slot.Shield));
        UIEquipmentSlot slot = Build<UIEquipmentSlot>("Slot", go => label = go.AddComponent<UILabel>());
        slot.equipment = equipment; slot.slot = InvBaseItem.Slot.Shield; slot.label = label;
        InvGameItem held = new InvGameItem(2, InvDatabase.FindByID(2));
        UIItemSlot.held = held;
        // Clicking the slot equips the held item; the label shows its name only after a frame.
        slot.SendMessage("OnClick");
        Assert.Same(held, equipment.GetItem(InvBaseItem.Slot.Shield));
        Run(Frame);
        Assert.Equal("Shield", label.text);
        UIItemStorage storage = null;
        UIStorageSlot box = Build<UIStorageSlot>("Box", go => storage = go.AddComponent<UIItemStorage>());
        box.storage = storage; box.slot = 3;
        UIItemSlot.held = held;
        // Dropping the held item into storage slot 3 stores it and clears the held item.
        box.SendMessage("OnClick");
        Assert.Same(held, storage.GetItem(3));
        Assert.Null(UIItemSlot.held);
    }

    [Fact]
    public void EffectsOnCall()
    {
        ZZBlastMarkManager marks = Build<ZZBlastMarkManager>("Marks");
        GameObject markPrefab = null;
        Host.Build(() => { markPrefab = Host.Prefab(new GameObject("Mark")); markPrefab.AddComponent<ZZBlastMark>(); });
        marks.BlastMarkPrefab = markPrefab;
        Run(Frame);
        ContactPoint contact = new ContactPoint { point = new Vector3(10, 0, 0), normal = Vector3.up };
        // The mark is placed 0.1 along the contact normal: (10,0,0) plus 0.1 up.
        marks.AddBlastMarker(new Collision { contacts = new[] { contact } });
        Assert.Equal(new Vector3(10, 0.1f, 0), Find("Mark(Clone)").transform.position);

        ZZHitMark hit = Build<ZZHitMark>("Hit", go => go.AddComponent<MeshRenderer>().sharedMaterial = new Material("hit"));
        Run(Frame);
        // For a 0.5 duration, alpha reads 0 at 0.45 seconds and 1 by 0.75.
        hit.StartHit(0.5f);
        Run(0.45f);
        Assert.Equal(0f, hit.renderer.material.color.a);
        Run(0.3f);
        Assert.Equal(1f, hit.renderer.material.color.a);

        ZZSparks sparks = Build<ZZSparks>("Sparks", go => go.AddComponent<ParticleEmitter>());
        sparks.Init(new Vector3(5, 5, 0));
        Assert.True(sparks.GetComponent<ParticleEmitter>().emittedCount > 0);
        // The sparks object still exists at 1.9 seconds and is destroyed by 2.1.
        Run(1.9f);
        Assert.NotNull(Find("Sparks"));
        Run(0.2f);
        Assert.Null(Find("Sparks"));

        ZZRockCloud cloud = Build<ZZRockCloud>("Cloud", go => { go.AddComponent<ParticleEmitter>(); go.AddComponent<ParticleAnimator>(); });
        cloud.InitCloud(Vector3.one, 100, AsteroidType.GOLD);
        // A gold cloud sets the third colour-animation entry to an orange.
        Assert.Equal(new Color(1.0f, 0.75f, 0.0f, 1.0f), cloud.GetComponent<ParticleAnimator>().colorAnimation[2]);
    }

    [Fact]
    public void AsteroidParticlesFlyToTheShipThenStopAndGo()
    {
        // The ship is cached at (-500,0,0) so particles have a target to fly to.
        Host.Build(() => { GameObject ship = new GameObject("Ship"); ship.transform.position = new Vector3(-500, 0, 0); ZZCache.ship = ship.AddComponent<ZZShip>(); });
        ZZAsteroidParticles cloud = Build<ZZAsteroidParticles>("Cloud", go => go.AddComponent<ParticleEmitter>());
        Run(Frame);
        cloud.InitializeCloud(new Vector3(300, 100, 0), AsteroidType.ROCK);
        // The cloud stays where it was placed for at least 0.45 seconds, arrives at the ship by
        // 2.05 with emission off, and is removed within three more seconds.
        Run(0.45f);
        Assert.Equal(new Vector3(300, 100, 0), cloud.transform.position);
        Run(1.6f);
        Assert.Equal(new Vector3(-500, 0, 0), cloud.transform.position);
        Assert.False(cloud.GetComponent<ParticleEmitter>().emit);
        Run(3);
        Assert.Null(Find("Cloud"));
    }

    [Fact]
    public void UtilitiesConvertTimeInstantiateFindParentsAndWait()
    {
        // 3723.9 seconds is 1 hour, 2 minutes and 3.9 seconds; the fraction is dropped.
        Assert.Equal("01:02:03", Utils.ConvertToDate(3723.9f));
        GameObject parent = null, prefab = null;
        Host.Build(() =>
        {
            parent = new GameObject("Parent");
            parent.AddComponent<IGM>();
            parent.transform.position = new Vector3(100, 0, 0);
            prefab = Host.Prefab(new GameObject("Thing"));
            prefab.transform.localPosition = new Vector3(1, 2, 3);
        });
        GameObject thing = Utils.InstantiatePrefab(prefab, parent.transform);
        // The prefab's local position (1,2,3) is applied under a parent at (100,0,0).
        Assert.Equal(new Vector3(101, 2, 3), thing.transform.position);
        Assert.Same(parent.GetComponent<IGM>(), Utils.GetParentComponent<IGM>(thing.transform));
        // The search returns null when no object up the chain has the component.
        Assert.Null(Utils.GetParentComponent<IGMSidePanel>(thing.transform));

        int ran = 0;
        MonoBehaviour host = parent.GetComponent<IGM>();
        // The action runs on the third frame, not after two.
        host.StartCoroutine(Utils.RunAfterFrames(() => ran++, 3));
        Run(2 * Frame);
        Assert.Equal(0, ran);
        Run(Frame);
        Assert.Equal(1, ran);

        // With time stopped, the wait still ends between 0.9 and 1.1 seconds because it ignores
        // the time scale.
        Time.timeScale = 0;
        bool waited = false;
        host.StartCoroutine(Wait(host, () => waited = true));
        Run(0.9f);
        Assert.False(waited);
        Run(0.2f);
        Assert.True(waited);
    }

    /// <summary>
    /// Nests the waiting coroutine so the action runs only after that wait has finished.
    /// </summary>
    static IEnumerator Wait(MonoBehaviour host, System.Action done)
    {
        yield return host.StartCoroutine(Utils.WaitForSecondsIgnoreTimeScale(1f));
        done();
    }

    [Fact]
    public void ArrayUtilsCompareShuffleAndSort()
    {
        Assert.True(ArrayUtils.ArraysEqual(new[] { 1, 2 }, new[] { 1, 2 }));
        // Two nulls count as equal, order matters, and null against an array is unequal.
        Assert.True(ArrayUtils.ArraysEqual<string>(null, null));
        Assert.False(ArrayUtils.ArraysEqual(new[] { 1, 2 }, new[] { 2, 1 }));
        Assert.False(ArrayUtils.ArraysEqual(new[] { 1 }, null));
        int[] deck = Enumerable.Range(0, 20).ToArray();
        ArrayUtils.FisherYatesShuffle(deck);
        // The shuffle keeps every element and only reorders them; an unchanged order of 20
        // elements is the 1-in-20! case the last check rejects.
        Assert.Equal(Enumerable.Range(0, 20), deck.OrderBy(x => x));
        Assert.NotEqual(Enumerable.Range(0, 20), deck);
        float[] values = { 3, 1, 2 };
        // True sorts ascending and false descending, in place through the ref array.
        ArrayUtils.InsertionSort(ref values, true);
        Assert.Equal(new[] { 1f, 2f, 3f }, values);
        ArrayUtils.InsertionSort(ref values, false);
        Assert.Equal(new[] { 3f, 2f, 1f }, values);
    }
}
