/*
 * Lua-facing component on an effect object that wraps its BaseEffect. Create fills an EffectVO
 * from plain arguments and actor attach points, hands it to GameEffectManager, and attaches a
 * wrapper to the object returned. Later calls reach the effect through the lazily cached Be. Most
 * of them do nothing when no BaseEffect is present.
 */
using SLua;
using UnityEngine;

[CustomLuaClass]
public class EffectWraper : MonoBehaviour
{
    /// <summary>
    /// Counts wrappers that have run Start and have not yet been destroyed.
    /// </summary>
    public static int current_count = 0;
    private Transform tran;
    BaseEffect _be;
    public EffectWraper()
    {
    }
    void Start()
    {
        current_count++;
        tran = gameObject.transform;
    }
    BaseEffect Be
    {
        get
        {
            // Cached after the first successful lookup; a null result is looked up again on the
            // next access.
            if (gameObject != null && _be == null)
            {
                _be = gameObject.GetComponent<BaseEffect>();
            }
            return _be;
        }
    }
    void OnDestroy()
    {
        current_count--;
    }
    /// <summary>
    /// Returns the existing wrapper or adds one, so repeated calls on the same object share one
    /// component.
    /// </summary>
    public static EffectWraper GetWraper(GameObject go)
    {
        if (go == null)
            return null;
        EffectWraper ew = go.GetComponent<EffectWraper>();
        if (ew == null)
        {
            ew = go.AddComponent<EffectWraper>();
        }
        return ew;
    }
    public static EffectWraper Create(string sourceName, int type, float[] startPoint, float[] endPoint, ActorWraper st_aw, string st_attach, ActorWraper ed_aw, string ed_attach, float speed, float lifeTime, float scale = 1f, EffectVO.ArriveCallBack arrivCallBack = null, float paroHeight = 0f, float deley = 0f)
    {
        EffectVO eo = new EffectVO();
        eo.SourceName = sourceName;
        eo.EffectType = type;
        eo.deley = deley;
        // Anything other than exactly three numbers leaves StartVector unset and marks isZero.
        if (startPoint != null && startPoint.Length == 3)
        {
            eo.isZero = false;
            eo.StartVector = new Vector3(startPoint[0], startPoint[1], startPoint[2]);
        }
        else
        {
            eo.isZero = true;
        }
        if (endPoint != null && endPoint.Length == 3)
        {
            eo.EndVector = new Vector3(endPoint[0], endPoint[1], endPoint[2]);
        }
        if (st_aw != null)
        {
            eo.StartTransform = st_aw.GetChildTransform(st_attach);
        }
        if (ed_aw != null)
        {
            eo.EndTransform = ed_aw.GetChildTransform(ed_attach);
            // A missing attach point only logs a warning; the target is still set.
            if (eo.EndTransform == null)
                Debug.LogWarning(ed_aw.GetGameObject().name + "  :找不到挂点: " + ed_attach);
            eo.Target = ed_aw;
        }
        eo.Speed = speed;
        eo.LifeTime = lifeTime;
        eo.Scale = scale;
        eo.arrivCallBack = arrivCallBack;
        eo.ParoHeight = paroHeight;

        EffectWraper ew = GetWraper(GameEffectManager.GetInstance().Create(eo));

        // Forces the BaseEffect lookup now so later calls hit the cache.
        ew._be = ew.Be;


        return ew;

    }
    public GameObjectWraper GetGameObject()
    {
        if (gameObject == null || Be == null)
            return null;
        return GameObjectWraper.GetWraper(gameObject);
    }

    public void Play()
    {
        if (Be == null)
            return;
        gameObject.SetActive(true);

        // Plays only when the object is active in the hierarchy, because an inactive parent keeps
        // it inactive even after SetActive(true).
        if (gameObject.activeInHierarchy)
            Be.Play();
    }
    public void Stop()
    {
        if (Be == null)
            return;
        Be.Stop();
    }
    public void Remove()
    {
        if (Be == null)
            return;
        Be.Destroy();
    }

    /// <summary>
    /// GetPos and GetScale reuse these arrays. Each call overwrites the same array, so a caller
    /// that keeps one sees later values. With no BaseEffect, the last values come back, which are
    /// zeros at first.
    /// </summary>
    float[] wpos = new float[3];
    float[] _scale = new float[3];
    public float[] GetPos()
    {
        if (Be == null)
        {
            return wpos;
        }
        Vector3 v3 = transform.position;
        wpos[0] = v3.x;
        wpos[1] = v3.y;
        wpos[2] = v3.z;
        return wpos;
    }
    public void SetPos(float x, float y, float z)
    {
        if (Be == null)
            return;
        transform.position = new Vector3(x, y, z);
    }
    public void SetAngles(float x, float y, float z) {
        transform.localEulerAngles = new Vector3(x, y, z);
    }
    public void SetLocalPos(float x, float y, float z)
    {
        if (Be == null)
            return;
        transform.localPosition = new Vector3(x, y, z);
    }
    public void PreInfo(float para1, float para2, float para3)
    {
        if (Be == null)
            return;
        Be.PreInfo(para1, para2, para3);
    }
    public void ChangeEVO(ActorWraper st_aw, string st_attach, ActorWraper ed_aw, string ed_attach)
    {
        if (Be == null)
            return;
        // Changes the effect's existing EffectInfo in place; only the sides with a non-null actor
        // are replaced.
        EffectVO eo = Be.EffectInfo;
        if (st_aw != null)
        {
            eo.StartTransform = st_aw.GetChildTransform(st_attach);
        }
        if (ed_aw != null)
        {
            eo.EndTransform = ed_aw.GetChildTransform(ed_attach);
            eo.Target = ed_aw;
        }
    }
    public void SetParent(ActorWraper aw)
    {
        if (Be == null)
            return;

        // A null actor puts the effect back under the effect manager's transform.
        if (aw == null)
        {
            transform.SetParent(GameEffectManager.GetInstance().transform);
        }
        else
        {
            transform.SetParent(aw.GetTransform());
        }
    }
    public static void AllPause(bool pause)
    {
    }
    public void SetRotate(float x, float y, float z)
    {
        transform.localRotation = Quaternion.Euler(x, y, z);
    }
    public void SetScale(float x, float y, float z)
    {
        if (Be == null)
            return;
        transform.localScale = new Vector3(x, y, z);
    }
    public float[] GetScale()
    {
        if (Be == null)
            return _scale;
        var sc = Be.transform.localScale;
        _scale[0] = sc.x;
        _scale[1] = sc.y;
        _scale[2] = sc.z;
        return _scale;
    }

    public void SetParent(GameObjectWraper parent)
    {
        // Keeps the local position, rotation and scale relative to the new parent.
        transform.SetParent(parent.gameObject.transform, false);
    }

    public static void EffectExhibition(bool isShow)
    {
        GameEffectManager.GetInstance().Exhibition = isShow;
    }

    public static void ClearEffects()
    {

    }
}
