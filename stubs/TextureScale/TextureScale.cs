// Stand-in for the TextureScale helper: resizes a texture's pixels in place with bilinear filtering.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		var pixels = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
			for (int x = 0; x < newWidth; x++)
				pixels[y * newWidth + x] = tex.GetPixelBilinear((x + 0.5f) / newWidth, (y + 0.5f) / newHeight);
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(pixels);
		tex.Apply();
	}
}
