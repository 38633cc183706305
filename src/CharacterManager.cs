/*
 * Builds characters from asset bundles under one persistent manager object. CreateActor asks the
 * bundle loader for a model, and in the load callback it creates an empty parent at the origin,
 * scales it evenly, attaches a MonoBaseActor keyed by the bundle name, runs the shader pass and
 * adds the model, then hands the caller a wrapper. GetInstance creates the manager object on first
 * use and keeps it across scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.Util;

public class CharacterManager : MonoBehaviour
{
    private static CharacterManager _inst;
    private static GameObject _go;
    private Vector3 VecInitScale = new Vector3();

    public const string PUPPET_NAME = "puppet";
    private Dictionary<string, List<GameObject>> _CharacterPool = new Dictionary<string, List<GameObject>>();
    private static int POOL_LIMITED = 20;

    public enum ACTOR_TYPE
    {
        BASE = 0,
        MONSTER,
        TOWER
    }

	public CharacterManager ()
	{

	}

    public static CharacterManager GetInstance()
    {
        if (_inst == null)
        {
            _go = new GameObject("_CharacterManager");
            _inst = _go.AddComponent<CharacterManager>();
            DontDestroyOnLoad(_go);
        }
        return _inst;
    }

    static List<SkinnedMeshRenderer> skrenderlist = new List<SkinnedMeshRenderer>();

    /// <summary>
    /// For every skinned renderer under actor, each shared material that uses either of two player
    /// shaders gets the shader of the same name from Shader.Find, and its _Color becomes white
    /// where that property exists. Shared materials are the assets themselves, so the change
    /// reaches every renderer that uses them. skrenderlist is a static buffer cleared and reused on
    /// each call.
    /// </summary>
    public static void AjustModelDiffuseLight(GameObject actor)
    {
        skrenderlist.Clear();
        Utils.GetChildComponetsEx<SkinnedMeshRenderer>(actor.transform, skrenderlist);
        Shader newss = Shader.Find("D3/Player/playershowPBR");
        Shader newss_opacity = Shader.Find("D3/Player/playershow_PBR_OpacityClip");

        for (int i = 0; i < skrenderlist.Count; i++)
        {
            Material[] materiallist = skrenderlist[i].sharedMaterials;
            for (int ss = 0; ss < materiallist.Length; ++ss)
            {
                Shader shader = materiallist[ss].shader;
                bool change = false;
                if (shader.name.Equals("D3/Player/playershow_PBR_OpacityClip"))
                {
                    materiallist[ss].shader = newss_opacity;
                    change = true;
                }
                else if (shader.name.Equals("D3/Player/playershowPBR"))
                {
                    materiallist[ss].shader = newss;
                    change = true;
                }

                if (change == true)
                {
                    if (materiallist[ss].HasProperty("_Color"))
                    {
                        materiallist[ss].SetColor("_Color", Color.white);
                    }
                }
            }
        }
    }
    /*
	 * 以全称加载Actor到全局CharacterManager中
	 */
	public delegate void ActorComplete(ActorWraper actor);
    public void CreateActor(string full_name, float scale, ActorComplete callback)
    {
        AssetBundleManage.GetInstance().Load(AssetBundleManage.BundleType.ACTOR, full_name, true, false, false, null, delegate (GameObject go) {
            GameObject actor = new GameObject(full_name);
            // Passing false keeps the local values, so the new object sits at the local origin
            // under the manager.
            actor.transform.SetParent(_inst.transform, false);

            // VecInitScale is a reused field; Vector3 is a struct, so localScale gets its own
            // copy.
            VecInitScale.Set(scale, scale, scale);
            actor.transform.localScale = VecInitScale;
            actor.transform.position = Vector3.zero;

            MonoBaseActor base_actor = AddScript(actor, ACTOR_TYPE.BASE, full_name);
            // Records the parent's rotation before the model is added.
            base_actor.BaseEulerAngles = actor.transform.eulerAngles;

            AjustModelDiffuseLight(actor);
            base_actor.AddModel(go);

            if (callback != null)
				callback(new ActorWraper(actor));
		});
    }

    /// <summary>
    /// Reuses an existing MonoBaseActor or adds one and tags it with key; a NavMeshAgent with
    /// radius 0.3 is added only when needNav is true.
    /// </summary>
    MonoBaseActor AddScript(GameObject go, ACTOR_TYPE type, string key, bool needNav = false)
    {
        MonoBaseActor monoActor = go.GetComponent<MonoBaseActor>();
        if (monoActor == null)
            monoActor = go.AddComponent<MonoBaseActor>();
        monoActor.TypeKey = key;

        if (needNav)
        {
            UnityEngine.AI.NavMeshAgent nav = go.AddComponent<UnityEngine.AI.NavMeshAgent>();
            nav.radius = 0.3f;
        }

        return monoActor;
    }

    /// <summary>
    /// Destroys the object at once rather than at the end of the frame. Clearing go affects only
    /// the local copy, so references held by callers still point at the destroyed object. Always
    /// returns true.
    /// </summary>
    public bool DestroyActor(GameObject go)
    {
        DestroyImmediate(go);
        go = null;
        return true;
    }

    public void ReleasePool()
    {

    }
}
