using UnityEngine;

/// <summary>
/// Tiled sprite is the same as the regular Sprite, except it has its texture repeated instead of stretched.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite (Tiled)")]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Make the sprite dimensions multiple of tile size.
	/// </summary>

	override public void MakePixelPerfect ()
	{
		// Only snaps position and scale to whole units. The size is kept, not reset to the
		// sprite's own size.
		Vector3 scale = cachedTransform.localScale;
		Vector3 pos = cachedTransform.localPosition;

		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		scale.x = Mathf.RoundToInt(scale.x);
		scale.y = Mathf.RoundToInt(scale.y);
		scale.z = 1f;

		cachedTransform.localPosition = pos;
		cachedTransform.localScale = scale;
	}

	/// <summary>
	/// Convenience function -- repeat the texture instead of stretching it.
	/// </summary>

	override public void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		Texture tex = material.mainTexture;
		// With no texture no geometry is emitted, so the widget draws nothing.
		if (tex == null) return;

		Rect rect = mInner;

		if (atlas.coordinates == UIAtlas.Coordinates.TexCoords)
			rect = NGUIMath.ConvertToPixels(rect, tex.width, tex.height, true);

		// Find the offset based on the scale
		Vector2 scale = (Vector2)cachedTransform.localScale;
		float pixelSize = atlas.pixelSize;

		// Choose the smallest pixel size possible in order to avoid clipping tiles
		float pixelU = Mathf.Abs(rect.width / scale.x) * pixelSize;
		float pixelV = Mathf.Abs(rect.height / scale.y) * pixelSize;

		// The 0.01 floor caps the grid at about 100 by 100 tiles, which keeps the loops below
		// bounded.
		if (pixelU < 0.01f || pixelV < 0.01f)
		{
			Debug.LogWarning("The tiled sprite (" + NGUITools.GetHierarchy(gameObject) + ") is too small.\nConsider using a bigger one.");
			pixelU = 0.01f;
			pixelV = 0.01f;
		}

		// Calculate the dimensions of the sprite in UV space
		Vector2 minUV = new Vector2(rect.xMin / tex.width, rect.yMin / tex.height);
		Vector2 maxUV = new Vector2(rect.xMax / tex.width, rect.yMax / tex.height);
		Vector2 clippedUV = maxUV;

		float y = 0f;

		while (y < 1f)
		{
			float x = 0f;
			// Reset for each row, because the last column of the previous row may have cut it.
			clippedUV.x = maxUV.x;
			float y2 = y + pixelV;

			// The last row is shortened and its UVs are cut by the same fraction. A partial tile
			// shows part of the sprite rather than the whole sprite squashed.
			if (y2 > 1f)
			{
				// Want to keep the tile pixel-perfect, so not just clipping it
				clippedUV.y = Mathf.Lerp(minUV.y, maxUV.y, (1f - y) / pixelV);
				y2 = 1f;
			}

			while (x < 1f)
			{
				float x2 = x + pixelU;

				if (x2 > 1f)
				{
					// Same here -- keep the tile pixel-perfect
					clippedUV.x = Mathf.Lerp(minUV.x, maxUV.x, (1f - x) / pixelU);
					x2 = 1f;
				}

				verts.Add(new Vector3(x2, -y,  0f));
				verts.Add(new Vector3(x2, -y2, 0f));
				verts.Add(new Vector3(x,  -y2, 0f));
				verts.Add(new Vector3(x,  -y,  0f));

				uvs.Add(new Vector2(clippedUV.x, 1f - minUV.y));
				uvs.Add(new Vector2(clippedUV.x, 1f - clippedUV.y));
				uvs.Add(new Vector2(minUV.x, 1f - clippedUV.y));
				uvs.Add(new Vector2(minUV.x, 1f - minUV.y));

				cols.Add(color);
				cols.Add(color);
				cols.Add(color);
				cols.Add(color);

				x += pixelU;
			}
			y += pixelV;
		}
	}
}
