using UnityEngine;

/// <summary>
/// Texture is used to display an arbitrary texture within the UI context.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Texture")]
public class UITexture : UIWidget
{
	public override bool keepMaterial { get { return true; } }

	/// <summary>
	/// Adjust the scale of the widget to make it pixel-perfect.
	/// </summary>

	override public void MakePixelPerfect ()
	{
		// Scale is set in texture pixels, so the unit quad below covers the texture one texel per
		// unit. With no texture only the base adjustment runs.
		Texture tex = mainTexture;

		if (tex != null)
		{
			Vector3 scale = cachedTransform.localScale;
			scale.x = tex.width;
			scale.y = tex.height;
			scale.z = 1f;
			cachedTransform.localScale = scale;
		}
		base.MakePixelPerfect();
	}

	/// <summary>
	/// Fill the buffers.
	/// </summary>

	override public void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		// Unit quad spanning x 0..1 and y 0..-1, sized by the transform scale. Each UV matches the
		// vertex at the same index and covers the whole texture.
		verts.Add(new Vector3(1f, 0f, 0f));
		verts.Add(new Vector3(1f, -1f, 0f));
		verts.Add(new Vector3(0f, -1f, 0f));
		verts.Add(new Vector3(0f, 0f, 0f));

		uvs.Add(Vector2.one);
		uvs.Add(new Vector2(1f, 0f));
		uvs.Add(Vector2.zero);
		uvs.Add(new Vector2(0f, 1f));

		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
		cols.Add(color);
	}
}
