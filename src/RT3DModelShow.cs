/*
 * Renders modelObj into a RenderTexture through a dedicated camera that sees only one layer.
 * Layers come from a static pool shared by all instances, so models shown at the same time stay
 * out of each other's image. CreateCameraGameObject builds or reuses the camera, moves the model
 * onto the layer, and delivers the image either as the camera's target on a UITexture or through a
 * command buffer. ReleaseModel returns the layer and destroys the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class RT3DModelShow : MonoBehaviour
{
    public string Layer = string.Empty;
    private Camera _camera;
    public GameObject modelObj;
    /// <summary>
    /// Each layer is held by at most one instance at a time. An empty pool makes
    /// CreateCameraGameObject return without setting anything up.
    /// </summary>
    public static List<string> LayerPool = new List<string>() { "Actor2", "Actor3", "Actor4", "Actor5", "Actor6" };

    private UnityEngine.Rendering.CommandBuffer cb;

    private RenderTexture rt;
    bool _usecb = false;
    private void Start()
    {
    }

    void Update()
    {
    }

    public void CreateCameraGameObject(Vector3 point, float fov, float clpnear, float clpfar, int type, int rtw, int rth,bool bis_ort,bool use_cb)
    {
        if (LayerPool.Count == 0)
        {
            return;
        }
        _usecb = use_cb;
        if (rt != null)
        {
            rt.Release();
        }
        rt = new RenderTexture(rtw, rth, 24, RenderTextureFormat.ARGB32);
        if (_camera == null)
        {
            string cameraName = "_S3DContent_" + type;
            GameObject camera = new GameObject(cameraName);
            _camera = camera.AddComponent<Camera>();
        }
        _camera.gameObject.transform.position = point;
        _camera.gameObject.transform.rotation = Quaternion.Euler(6, 0, 0);

        // A layer is taken only when this instance holds none, so repeated calls keep the same
        // layer.
        if (Layer.CompareTo(string.Empty) == 0)
        {
            Layer = LayerPool[0];
            LayerPool.RemoveAt(0);
        }

        Core.Util.Utils.ChangeLayer(modelObj, LayerMask.NameToLayer(Layer), true);
        _camera.cullingMask = LayerMask.GetMask(Layer);
        if (use_cb)
        {
            Renderer model_rdr = modelObj.GetComponentInChildren<Renderer>();
            cb = new UnityEngine.Rendering.CommandBuffer();
            cb.SetRenderTarget(rt);
            cb.ClearRenderTarget(true, true, Color.clear);
            // Clears rt to transparent and draws only the first renderer under modelObj into it
            // after the opaque pass. Depth 3 with depth-only clearing makes this camera run after
            // lower-depth cameras without erasing their color.
            cb.DrawRenderer(model_rdr, model_rdr.sharedMaterial);
            _camera.AddCommandBuffer(UnityEngine.Rendering.CameraEvent.AfterForwardOpaque, cb);
            _camera.depth = 3;
            _camera.clearFlags = CameraClearFlags.Depth;
        }
        else
        {
            // In this mode the camera renders straight into rt, cleared to transparent, and this
            // object's UITexture shows it if one exists.
            _camera.depth = -1;
            _camera.targetTexture = rt;
            _camera.clearFlags = CameraClearFlags.SolidColor;
            UITexture ut = gameObject.GetComponent<UITexture>();
            if (ut != null)
            {
                ut.mainTexture = rt;
            }
        }
        _camera.renderingPath = RenderingPath.UsePlayerSettings;
        _camera.fieldOfView = fov;
        _camera.nearClipPlane = clpnear;
        _camera.farClipPlane = clpfar;
        if (bis_ort)
        {
            _camera.orthographic = true;
        }
        else
        {
            _camera.orthographic = false;
        }
        // Takes effect only when bis_ort is true.
        _camera.orthographicSize = 1;
        _camera.backgroundColor = Color.clear;

        SpinWithMouse swm = gameObject.GetComponent<SpinWithMouse>();
        if (swm != null)
        {
            swm.target = modelObj.transform;
        }
    }

    void OnDestroy()
    {
        if (_camera != null)
        {
            if (_usecb)
            {
                // The buffer is removed only when CreateCameraGameObject added it.
                _camera.RemoveCommandBuffer(UnityEngine.Rendering.CameraEvent.AfterForwardOpaque, cb);
                cb.Clear();
            }
            rt.Release();
        }
        ReleaseModel();
    }

    public void ReleaseModel()
    {
        if (!string.IsNullOrEmpty(Layer))
        {
            // Clearing the field after returning the layer keeps a second call from adding it to
            // the pool twice.
            LayerPool.Add(Layer);
            Layer = string.Empty;
        }
        if (_camera != null)
        {
            rt.Release();
            DestroyImmediate(_camera.gameObject);
        }
    }
}
