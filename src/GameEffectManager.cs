/*
 * Creates and places effects for the rest of the game through one instance made on demand. Create
 * returns an empty holder at once, with its behaviour picked by EffectType, while the visual loads
 * from an asset bundle. The load callback puts the instance under the holder, calls Play and sets
 * the display layer. While Exhibition is on, new effects go to the exhibition layer and are
 * queued, and turning it off moves them back to the effect layer.
 */
using UnityEngine;
using Core.Util;
using System.Collections.Generic;

public class GameEffectManager : MonoBehaviour
{
	private static GameEffectManager _inst;
	private int _id;

	private bool exhibition = false;
	private Queue<GameObject> exhibition_queue = new Queue<GameObject>();
	public bool Exhibition
	{
		get { return exhibition; }
		set
		{
			exhibition = value;
			// Only switching off drains the queue; objects destroyed in the meantime compare equal
			// to null and are skipped.
			if(!value)
			{
				while(exhibition_queue.Count>0)
				{
					GameObject next = exhibition_queue.Dequeue();
					if(next != null)
					{
						Core.Util.Utils.ChangeLayer(next, Layers.EFFECT, true);
					}
				}
			}
		}
	}

	public static GameEffectManager GetInstance()
	{
		if (_inst == null)
		{
			// The object survives scene loads, so one manager and its child effects persist.
			GameObject m = new GameObject("_GameEffectManager");
			_inst = m.AddComponent<GameEffectManager>();
			DontDestroyOnLoad(m);
		}
		return _inst;
	}
	public GameObject Create(EffectVO evo)
	{
		GameObject base_go = new GameObject(evo.SourceName);
		string url = evo.SourceName;
		// The behaviour and EffectInfo are set before loading, so the caller can parent or move
		// the holder before Play runs.
		BaseEffect sript = AddScript(evo.EffectType, base_go);
		sript.EffectInfo = evo;
		sript.name = url;
		AssetBundleManage.GetInstance().Load(AssetBundleManage.BundleType.EFFECT, url, true, false,false, null, (a_go) =>
		{
			GameObject cgo = a_go == null ? null : GameObject.Instantiate(a_go);
			if (cgo != null)
				cgo.name = evo.SourceName;
			CallBackProcess(cgo, base_go);
		});
		return base_go;
	}
	BaseEffect AddScript(int type, GameObject go)
	{
		BaseEffect sc = go.GetComponent<BaseEffect>();
		if (sc != null)
		{
			Destroy(sc);
			sc = null;
		}

		// Types outside 1 to 10 fall back to a plain BaseEffect.
		switch (type)
		{
			//固定异常显示位置
			case 1:
				return go.AddComponent<EffectFix>();
			//固定方向移动
			case 2:
				return go.AddComponent<EffectDirection>();
			//追踪运动
			case 3:
				return go.AddComponent<EffectFollowMono>();
			//固定抛物线
			case 4:
                return go.AddComponent<EffectJump>();
            //作用于双方的特效
            case 5:
                return go.AddComponent<EffectLink>();
            //固定位置和旋转角度 
            case 6:
                return go.AddComponent<EffectFixRot>();
            case 7:
				return go.AddComponent<EffectFixedPosition>();
            case 8:
                return go.AddComponent<EffectWTF>();
            case 9:
				return go.AddComponent<EffectBoomerang>();
			case 10:
				return go.AddComponent<CoinEffect>();
			default:
				return go.AddComponent<BaseEffect>();
		}
	}

    public bool RemoveEffect(GameObject effect)
    {
        DestroyImmediate(effect);
        effect = null;
        return true;
    }

	void CallBackProcess(GameObject cgo, GameObject base_go)
	{
		// If the load gave nothing, the holder is removed. If the holder was destroyed before the
		// load finished, the new instance is removed instead.
		if (cgo == null)
		{
			TDDebug.Error("== CallBackProcess cgo is null ==");
			GameObject.Destroy(base_go);
			return;
		}
		if (base_go == null)
		{
			Destroy(cgo);
			return;
		}

		GameObject effectGo = cgo;

		effectGo.SetActive(true);
		effectGo.transform.SetParent(base_go.transform, false);

		BaseEffect eff = base_go.GetComponent<BaseEffect>();

		effectGo.tag = "Effect";

		// Play runs only after the instance is a child, since behaviours such as EffectLink look
		// up its child objects.
		eff.Play();

		if (base_go.transform.parent == null)
		{
			base_go.transform.SetParent(_inst.transform, false);
		}

		if(Exhibition)
		{
			exhibition_queue.Enqueue(eff.gameObject);
			Utils.ChangeLayer(eff.gameObject, Layers.EFFECT_EXHIBITION, true);
		}else
		{
			Utils.ChangeLayer(eff.gameObject, Layers.EFFECT, true);
		}
	}
}
