using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using System;
using SLua;
using Codes;

/// <summary>
/// 触摸地球仪逻辑
/// </summary>
/// 
[CustomLuaClass]
public class TouchGiri : MonoBehaviour {
    public delegate void AnimStartDelegate(string anim_name);

	Animator[] _animator;
	Camera _camera;
    GameObject _model;

    public Camera MainCamera
    {
        get { return _camera; }
    }

    public AnimStartDelegate AnimStartdelegate = null;

    /// <summary>
    /// 点击后播放的额外效果
    /// </summary>
    [System.Serializable]
    public class Effect
    {
        public List<GameObject> effect = new List<GameObject>();
        public float time = 0f;
        public string AnimName = string.Empty;
        public GameObject go = null;
    }

	public List<string> OrganList = new List<string>();
	public List<string> TouchOrganAnimList = new List<string>();
    public List<Effect> effect = new List<Effect>();
    Dictionary<string, Effect> playEffect = new Dictionary<string, Effect>();

    private int MouseState = 0;
    private Vector3 MousePos = Vector3.zero;
    private bool IsTouch = true;
    public LuaFunction TouchGiriFunc;

    public void Awake()
    {

    }
    /// <summary>
    /// 已知能点击的物体，初始化动画播放回调
    /// </summary>
    public void Init(GameObject model)
    {
        _camera = gameObject.GetComponentInChildren<Camera>();
        _animator = gameObject.GetComponentsInChildren<Animator>();
        _model = model;
        for (int i = 0; i < _animator.Length; i++)
        {
            AnimationCallBack cb = _animator[i].gameObject.GetComponent<AnimationCallBack>();
            if (cb == null)
            {
                cb = _animator[i].gameObject.AddComponent<AnimationCallBack>();
            }
            cb.animStartCallback = OnAnimStart;
        }
    }

    /// <summary>
    /// 动画播放回调
    /// </summary>
    private void OnAnimStart(GameObject go, string anim_name)
    {
        if (AnimStartdelegate != null)
        {
            AnimStartdelegate(anim_name);
        }

        //如果上一个动画还没执行完毕，就切换另一个动画时，把上一个动画的特效关闭
        if (!playEffect.ContainsKey(anim_name))
        {
            foreach (var v in playEffect)
            {
                if (v.Value.go == go)
                {
                    for (int i = 0; i < v.Value.effect.Count; i++)
                    {
                        if (v.Value.effect[i] != null)
                            v.Value.effect[i].SetActive(false);
                    }
                    v.Value.go = null;
                    playEffect.Remove(v.Key);
                    break;
                }
            }
        }

        for (int i = 0; i < effect.Count; i++)
        {
            if (effect[i].AnimName.CompareTo(anim_name) == 0)
            {
                if (effect[i].time == 0)
                {
                    if (!playEffect.ContainsKey(anim_name))
                    {
                        for (int e = 0; e < effect[i].effect.Count; e++)
                        {
                            if (effect[i].effect[e] != null)
                                effect[i].effect[e].SetActive(true);
                        }
                        effect[i].go = go;
                        playEffect.Add(anim_name, effect[i]);
                    }
                }
                else
                {
                    StartCoroutine(PlayEffect(effect[i]));
                }
            }
        }
    }

    /// <summary>
    /// 截屏
    /// </summary>
    /// <param name="filename"></param>
    public void CaptureCamera(string filename)
    {
        if (_camera == null)	return;

        Rect rect = new Rect(0, 0, 720, 1280);

        //相机
        var camera = _camera;
        var rt = Resources.Load<RenderTexture>("TakePhoto");
        RenderTexture.active = rt;
        camera.targetTexture = rt;
        camera.Render();
        //截图
        Texture2D t = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        t.ReadPixels(rect, 0, 0);
        t.Apply();
        //释放
        camera.targetTexture = null;
        RenderTexture.active = null;

        //加载二维码图片
        var rec = Resources.Load<Texture2D>("qr");

        //创建展示的纹理
        var dt = new Texture2D(t.width, t.height, TextureFormat.ARGB32, true);
        Color[] colors = t.GetPixels();
        dt.SetPixels(0, 0, t.width, t.height, colors);
        //叠加二维码
        colors = rec.GetPixels();
        dt.SetPixels(0, 0, rec.width, rec.height, colors);

        SavePng(dt, filename);
        Destroy(t);
        Destroy(dt);
        Debug.Log(string.Format("截屏了一张照片: {0}", filename));
    }

	public void SavePng(Texture2D texture, string filename)
	{
		byte[] bytes = texture.EncodeToPNG();
        string path = FileUtil.GetWritePath(filename + ".png");

        System.IO.File.WriteAllBytes(path, bytes);
	}
    void Start()
    {
    }

    void Update()
    {
        if (!IsTouch)
            return;

#if !UNITY_EDITOR

		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began) 
			{
                MouseState = 1;
                MousePos = Input.GetTouch(0).position;
			}
		}
		if(MouseState == 1 && Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)//鼠标谈起
			{
				MouseState = 2;
			}
		}

		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				//触摸偏移太大就不触发点击事件
				float offsetx = MousePos.x - Input.GetTouch(0).position.x;
				float offsety = MousePos.y - Input.GetTouch(0).position.y;
				if(offsetx > 32 || offsetx < -32 || offsety > 32 || offsety < -32)
				{
					MouseState = 0;
				}
			}
		}
		
#else
        if (Input.GetMouseButtonDown(0))
        {
            MouseState = 1;
        }
        if (Input.GetMouseButtonUp(0) && MouseState == 1)
        {
            MouseState = 2;
        }
#endif
        
        if (MouseState == 2)
        {
            if (TDDebug.CheckUGuiRaycastObjects() || NGUIManager.IsMouseOverUI)
            {
                MouseState = 0;
                return;
            }
            if (_camera != null)
            {
                Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10000))
                {
                    StartCoroutine(WaitTocch());
                    GameObject go = hit.collider.gameObject;
                    for (int i = 0; i < OrganList.Count; i++)
                    {
                        if (go.name == OrganList[i])
                        {
                            if (i < TouchOrganAnimList.Count)
                                if (_animator != null)  
                                    PlayAnim(TouchOrganAnimList[i]);
                        }
                    }
                    if(TouchGiriFunc != null)
                        TouchGiriFunc.call(go.name, hit.point.x, hit.point.y, hit.point.z);
                }
            }
            MouseState = 0;
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnim(string anim_name, bool isPlay = false)
    {
        if (_animator != null)
        {
            for (int i = 0; i < _animator.Length; i++)
            {
                if (_animator[i] != null)
                {
                    if (_animator[i].gameObject.activeInHierarchy)
                    {
                        int stateHash = Animator.StringToHash(anim_name);
                        if (_animator[i].HasState(0, stateHash))
                        {
                            _animator[i].Play(anim_name, 0, 0);
                        }
                    }
                }
            }
        }
    }
	
	void OnDisable()
	{
		for(int i=0; i<effect.Count; i++)
		{
			for(int e=0; e<effect[i].effect.Count; e++)
            {
                if(effect[i].effect[e] != null)
				    effect[i].effect[e].SetActive(false);
			}
		}
	}

    public void SetTouch(bool istouch)
    {
        IsTouch = istouch;
    }

    IEnumerator WaitTocch()
    {
        IsTouch = false;
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
            IsTouch = true;
            break;
        }
        yield return null;
    }

    IEnumerator PlayEffect(Effect eff)
    {
        if(eff.effect == null)
            yield return null;

        for (int i = 0; i < eff.effect.Count; i++)
        {
            if (eff.effect[i] != null)
                eff.effect[i].SetActive(true);
        }
        while (true)
        {
            yield return new WaitForSeconds(eff.time);
            for (int i = 0; i < eff.effect.Count; i++)
            {
                if (eff.effect[i] != null)
                    eff.effect[i].SetActive(false);
            }
            break;
        }
        yield return null;
    }

    /// <summary>
    /// 镜头移动
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void PlayCamera(float from, float to, float delay, float duration)
    {
        TweenValue value = _camera.GetComponent<TweenValue>();
        if (value != null)
        {
            value.from = from;
            value.to = to;
            value.delay = delay;
            value.duration = duration;
            value.Play();
        }
    }

    /// <summary>
    /// 模型移动
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void PlayModel(float from, float to, float delay, float duration)
    {
        TweenValue value = _model.GetComponent<TweenValue>();
        if (value != null)
        {
            value.from = from;
            value.to = to;
            value.delay = delay;
            value.duration = duration;
            value.Play();
        }
    }
}
