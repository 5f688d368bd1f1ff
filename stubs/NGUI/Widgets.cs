// Replacement for NGUI (written from what this project's scripts need): widgets, sprites, labels,
// atlas, anchor, grid, colour tween, touch camera and helpers.
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
    readonly List<T> items = new List<T>();
    public int size { get { return items.Count; } }
    public T this[int i] { get { return items[i]; } }
    public void Add(T item) { items.Add(item); }
    public void Clear() { items.Clear(); }
}

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    [SerializeField] Material widgetMaterial;

    public virtual Material material { get { return widgetMaterial; } set { widgetMaterial = value; } }
    public Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } }
    public Transform cachedTransform { get { return transform; } }
    public virtual bool keepMaterial { get { return false; } }

    // Snaps the widget to whole pixels.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = cachedTransform.localPosition, s = cachedTransform.localScale;
        cachedTransform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
        cachedTransform.localScale = new Vector3(Mathf.RoundToInt(s.x), Mathf.RoundToInt(s.y), s.z);
    }

    /// <summary>
    /// Adds nothing here, and none of the widgets in this stub overrides it, so no geometry is ever
    /// produced; in NGUI the base is abstract and sprites and labels emit their quads.
    /// </summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols) { }
}

public class UIAtlas : MonoBehaviour
{
    public enum Coordinates { Pixels, TexCoords }
    public class Sprite
    {
        public string name;
        public Rect outer, inner;
    }
    public Coordinates coordinates = Coordinates.Pixels;
    public float pixelSize = 1f;
    public Material spriteMaterial;
    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        foreach (Sprite s in spriteList) if (s.name == name) return s;
        return null;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    public override Material material { get { return atlas != null ? atlas.spriteMaterial : null; } }

    // Sizes the sprite to its outer rect in the atlas.
    public override void MakePixelPerfect()
    {
        // Takes the outer rect as stored and ignores atlas.coordinates and pixelSize; NGUI first
        // converts a texture-coordinate rect to pixels.
        UIAtlas.Sprite s = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (s != null) cachedTransform.localScale = new Vector3(s.outer.width, s.outer.height, 1f);
        base.MakePixelPerfect();
    }
}

public class UISlicedSprite : UISprite
{
    protected Rect mInner
    {
        get { UIAtlas.Sprite s = atlas != null ? atlas.GetSprite(spriteName) : null; return s != null ? s.inner : new Rect(); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public static class NGUIMath
{
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        Rect r = new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
        if (round) r = new Rect(Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
        return r;
    }
}

public static class NGUITools
{
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (Camera c in Camera.allCameras) if ((c.cullingMask & (1 << layer)) != 0) return c;
        return null;
    }
    public static string GetHierarchy(GameObject obj)
    {
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }
    // Both ends included.
    public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}

// Keeps its transform at its side of the screen, as seen by the camera that renders its layer.
public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
    public Side side = Side.Center;

    void Update()
    {
        Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
        if (cam == null) return;
        Rect r = cam.rect;
        float x0 = r.x * Screen.width, y0 = r.y * Screen.height, w = r.width * Screen.width, h = r.height * Screen.height;
        float fx = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f
                 : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 1f : 0.5f;
        float fy = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f
                 : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 1f : 0.5f;
        Vector3 p = cam.ScreenToWorldPoint(new Vector3(x0 + fx * w, y0 + fy * h, 0f));
        transform.position = new Vector3(p.x, p.y, transform.position.z);
    }
}

// Lays its active children out in a row or a column.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f, cellHeight = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.active) continue;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * i, 0f, child.localPosition.z)
                : new Vector3(0f, -cellHeight * i, child.localPosition.z);
            i++;
        }
    }
}

// Tweens a widget's colour over real time, then tells eventReceiver.
public class TweenColor : MonoBehaviour
{
    public Color from, to;
    public float duration = 1f;
    public string callWhenFinished;
    public GameObject eventReceiver;
    float startTime;

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor tween = go.GetComponent<TweenColor>() ?? go.AddComponent<TweenColor>();
        UIWidget widget = go.GetComponent<UIWidget>();
        tween.from = widget != null ? widget.color : Color.white;
        tween.to = color;
        tween.duration = duration;
        tween.startTime = Time.realtimeSinceStartup;
        tween.callWhenFinished = null;
        tween.eventReceiver = null;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float t = duration > 0 ? (Time.realtimeSinceStartup - startTime) / duration : 1f;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.color = Color.Lerp(from, to, t);
        if (t < 1f) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
    }
}

// A touch from the host goes to the nearest active collider under the point, seen by a camera that
// renders its layer (cameras of greater depth first).
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch { public Vector2 pos; }
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static GameObject Touch(Vector2 screenPos)
    {
        List<Camera> cams = new List<Camera>(Camera.allCameras);
        cams.Sort((a, b) => b.depth.CompareTo(a.depth));
        foreach (Camera cam in cams)
        {
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
            Collider best = null;
            float bestDepth = float.MaxValue;
            foreach (GameObject go in Host.Objects)
            {
                if ((cam.cullingMask & (1 << go.layer)) == 0) continue;
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled) continue;
                Bounds b = c.bounds;
                if (world.x < b.min.x || world.x > b.max.x || world.y < b.min.y || world.y > b.max.y) continue;
                float depth = cam.WorldToScreenPoint(b.center).z - b.extents.z;
                if (depth < bestDepth) { bestDepth = depth; best = c; }
            }
            if (best == null) continue;
            currentTouch = new MouseOrTouch { pos = screenPos };
            GameObject target = best.gameObject;
            // Press, release and click all arrive in one call. NGUI sends OnPress(true) when a
            // touch goes down, and OnPress(false) and OnClick when it is lifted. NGUI also finds
            // the target by a physics raycast, not by bounds.
            target.SendMessage("OnPress", true);
            target.SendMessage("OnPress", false);
            target.SendMessage("OnClick");
            return target;
        }
        return null;
    }
}
