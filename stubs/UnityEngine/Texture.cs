// Stand-in for UnityEngine's textures: Texture2D keeps real pixels (PNG/JPG through StbImageSharp/StbImageWriteSharp); render textures hold what Graphics.Blit copied into them; the screen reads blank, as no renderer draws here.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, Default = 7 }
	public enum RenderTextureReadWrite { Default, Linear, sRGB }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		// The pixels, bottom row first, or null where nothing holds any.
		internal virtual Color[] pixelData { get { return null; } }
		/// <summary>
		/// This stub always point-samples and clamps, whatever filterMode and wrapMode say; Unity's
		/// Blit filters by the source's filterMode.
		/// </summary>
		internal Color Sample(float u, float v)
		{
			Color[] p = pixelData;
			int x = Mathf.Clamp((int)(u * width), 0, width - 1), y = Mathf.Clamp((int)(v * height), 0, height - 1);
			return p[y * width + x];
		}
	}

	public class RenderTexture : Texture
	{
		Color[] m_Pixels;
		bool m_Created;
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
		{
			base.width = width; base.height = height; this.depth = depth; this.format = format;
		}
		public static RenderTexture active { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		internal override Color[] pixelData { get { return m_Pixels; } }
		// Graphics.Blit writes here: black and opaque until then.
		internal Color[] Pixels() { if (m_Pixels == null || m_Pixels.Length != width * height) { m_Pixels = new Color[width * height]; for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.black; } m_Created = true; return m_Pixels; }
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; m_Pixels = null; }
		public bool IsCreated() { return m_Created; }
		public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
		/// <summary>
		/// This stub makes a new texture on every call; Unity keeps a pool and may hand back one
		/// released earlier, with its old contents.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { var t = new RenderTexture(width, height, depthBuffer, format); t.Create(); return t; }
		public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.Release(); }
	}

	public static class Graphics
	{
		// Copies (scaling to fit) where the source has pixels; the material's shader is not run.
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (source == null || source.pixelData == null || dest == null) return;
			Color[] d = dest.Pixels();
			for (int y = 0; y < dest.height; y++)
				for (int x = 0; x < dest.width; x++) d[y * dest.width + x] = source.Sample((x + 0.5f) / dest.width, (y + 0.5f) / dest.height);
		}
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { Blit(source, dest); }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}
		public bool Resize(int w, int h) { base.width = Math.Max(w, 1); base.height = Math.Max(h, 1); m_Pixels = new Color[base.width * base.height]; return true; }
		public bool Resize(int w, int h, TextureFormat f, bool mipmap) { format = f; return Resize(w, h); }
		internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.m_Pixels = (Color[])m_Pixels.Clone(); return t; }
		internal override Color[] pixelData { get { return m_Pixels; } }

		/// <summary>
		/// Out-of-range coordinates always clamp here; in Unity they wrap when wrapMode is Repeat.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c; }
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
		}
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var r = new Color[w * h];
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) r[j * w + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() { return Array.ConvertAll(m_Pixels, c => (Color32)c); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) if (j * w + i < colors.Length) SetPixel(x + i, y + j, colors[j * w + i]);
		}
		public void SetPixels32(Color32[] colors) { SetPixels(Array.ConvertAll(colors, c => (Color)c)); }
		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) { SetPixels(x, y, blockWidth, blockHeight, Array.ConvertAll(colors, c => (Color)c)); }
		/// <summary>
		/// The Apply overloads do nothing here, since pixels are read directly from m_Pixels; in
		/// Unity, SetPixel changes reach the GPU only when Apply uploads them.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		// Reads the active render texture's pixels; the screen, which no renderer draws, reads blank (black, opaque).
		public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, false); }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			RenderTexture rt = RenderTexture.active;
			Color[] p = rt != null ? rt.pixelData : null;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j;
					bool inside = p != null && sx >= 0 && sy >= 0 && sx < rt.width && sy < rt.height;
					SetPixel(destX + i, destY + j, inside ? p[sy * rt.width + sx] : Color.black);
				}
		}

		/// <summary>
		/// The format is left as it was; Unity's LoadImage also changes it (RGB24 for JPG, ARGB32
		/// for PNG).
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				Resize(img.Width, img.Height);
				for (int y = 0; y < img.Height; y++)
					for (int x = 0; x < img.Width; x++)
					{
						int s = ((img.Height - 1 - y) * img.Width + x) * 4; // images are stored top row first, textures bottom row first
						m_Pixels[y * img.Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
					}
				return true;
			}
			catch (Exception) { return false; }
		}
		byte[] Rgba()
		{
			var d = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = m_Pixels[y * width + x];
					int o = ((height - 1 - y) * width + x) * 4;
					d[o] = c.r; d[o + 1] = c.g; d[o + 2] = c.b; d[o + 3] = format == TextureFormat.RGB24 ? (byte)255 : c.a;
				}
			return d;
		}
		public byte[] EncodeToPNG()
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		public byte[] EncodeToJPG(int quality)
		{
			using (var ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(Rgba(), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
			var t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
			File.WriteAllBytes(path, t.EncodeToPNG());
		}
	}
}
