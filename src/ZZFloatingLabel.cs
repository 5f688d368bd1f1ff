using UnityEngine;

/// <summary>
/// Score or combo text shown over a hit. It rises and fades out over lifeTime seconds, then
/// removes itself.
/// </summary>
public class ZZFloatingLabel : MonoBehaviour {

    private float lifeTime = 1.0f;
    private float riseSpeed = 60.0f;
    private float timer;
    private UILabel label;

    public void Initialize(string text) {
        label = GetComponent<UILabel>();
        label.text = text;
        timer = lifeTime;
    }

    void Update() {
        if (label == null) {
            return;
        }

        timer -= Time.deltaTime;
        transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;

        Color c = label.color;
        label.color = new Color(c.r, c.g, c.b, Mathf.Clamp01(timer / lifeTime));

        if (timer <= 0) {
            Destroy(gameObject);
        }
    }
}
