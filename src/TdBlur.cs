/*
 * Blurs the camera image with a downsampled Gaussian shader and caches the result in memrt. Each
 * later frame copies that cache until the source size changes or CloseBlur clears RunOnce.
 * OpenBlur and CloseBlur switch the blur camera on and off, and Awake finds the shader, this
 * camera and the NGUI camera.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class TdBlur : PostEffectsBase
{
	public enum BlurType
	{
		StandardGauss = 0,
		SgxGauss = 1,
	}

	[Range(0, 2)]
	public int downsample = 1;

	[Range(0.0f, 10.0f)]
	public float blurSize = 3.0f;

	[Range(1, 4)]
	public int blurIterations = 2;

	public BlurType blurType= BlurType.StandardGauss;

	public Shader blurShader = null;
	private Material blurMaterial = null;
	private bool RunOnce = false;
	private RenderTexture memrt;

	private Camera nguicamera;
	private Camera blurCamera;
	
	private int nguilayermask;
	private int blurlayermask;

	public override bool CheckResources()
	{
		CheckSupport(false);
		// Creates or reuses the material and records support, which OnRenderImage checks before
		// blurring.
		blurMaterial = CheckShaderAndCreateMaterial(blurShader, blurMaterial);
		if (!isSupported)
			ReportAutoDisable();
		return isSupported;
	}

	public void OnDisable()
	{
		// CheckResources recreates the material on the next rebuild.
		if (blurMaterial)
			DestroyImmediate(blurMaterial);
	}

	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		// On the first frame RunOnce is false, so the null memrt is never read. At 1920 by 1080
		// with downsample 1 the cache must be 960 by 540.
		if (!RunOnce || memrt.width != source.width >> downsample || memrt.height != source.height >> downsample)
		{
			if(CheckResources() == false)
			{
				Graphics.Blit(source, destination);
				return;
			}

			// widthMod is 1 / 2^downsample. With downsample 2 and blurSize 3 the offset is 0.75.
			float widthMod = 1.0f / (1.0f * (1 << downsample));

			blurMaterial.SetVector("_Parameter", new Vector4(blurSize * widthMod, -blurSize * widthMod, 0.0f, 0.0f));
			source.filterMode = FilterMode.Bilinear;

			int rtW = source.width >> downsample;
			int rtH = source.height >> downsample;

			if (memrt != null)
				RenderTexture.ReleaseTemporary(memrt);
			memrt = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
			memrt.filterMode = FilterMode.Bilinear;

			// Pass 0 downsamples the source into the cache.
			Graphics.Blit(source, memrt, blurMaterial, 0);


			// SgxGauss shifts the blur passes from 1 and 2 to 3 and 4.
			int pass = (blurType == BlurType.StandardGauss) ? 0 : 2;

			for(int i = 0; i < blurIterations; ++i)
			{
				// Each iteration widens the sample offset by one more unit.
				float iterationOffs = (i * 1.0f);
				blurMaterial.SetVector("_Parameter", new Vector4(blurSize * widthMod + iterationOffs, -blurSize * widthMod - iterationOffs, 0.0f, 0.0f));

				RenderTexture RT2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
				RT2.filterMode = FilterMode.Bilinear;

				Graphics.Blit(memrt, RT2, blurMaterial, 1 + pass);
				// The previous texture is released only after it has been read, so memrt always
				// holds the latest result.
				RenderTexture.ReleaseTemporary(memrt);
				memrt = RT2;
				
				RT2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
				RT2.filterMode = FilterMode.Bilinear;
				
				Graphics.Blit(memrt, RT2, blurMaterial, 2 + pass);
				RenderTexture.ReleaseTemporary(memrt);
				memrt = RT2;
				
			}

		}

		// While nothing changes, the stored blur is shown and the live image is not blurred again.
		Graphics.Blit(memrt, destination);
		RunOnce = true;
	}

	void Awake()
	{
		if(blurShader == null)
		{
			blurShader = Shader.Find("Hidden/FastBlur");
		}

		blurCamera = GetComponent<Camera>();

		// A GameObject at the path ngui_root/Camera with a Camera component is required, or this
		// line throws.
		nguicamera = GameObject.Find("ngui_root/Camera").GetComponent<Camera>();

		
		nguilayermask = LayerMask.GetMask ("ngui");
		blurlayermask = LayerMask.GetMask ("ngui_blur");
	}

	public void OpenBlur()
	{
		if(nguicamera == null || blurCamera == null)
		{
			Awake();
		}

		blurCamera.enabled = true;
		nguicamera.enabled = false;

		nguicamera.enabled = true;
	}

	public void CloseBlur()
	{
		if(nguicamera == null || blurCamera == null)
		{
			Awake();
		}
		
		blurCamera.enabled = false;
		// The next rendered frame rebuilds the blur from fresh input.
		RunOnce = false;
	}

	public void OnDestroy()
	{
		// Releases the cached blur when the object goes away.
		if(memrt != null)
			RenderTexture.ReleaseTemporary(memrt);
	}

}
