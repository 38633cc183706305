/*
 * Spawns a floating damage number. CreateUI clones a cached prefab under ngui_root, binds it to
 * the actor and writes the number into its Label. It then registers Release on the label's
 * TweenPosition, so the object destroys itself when the tween finishes.
 */
using UnityEngine;

public class MonsterHurtHp : MonoBehaviour
{
    static GameObject resMonsterHurtHp = null;


    public  static MonsterHurtHp CreateUI(int hurtnum, GameObject actor)
    {
        if (resMonsterHurtHp == null)
        {
            // Loaded once and shared by every damage number.
            resMonsterHurtHp = Resources.Load<GameObject>("ui_1020_damagenum");
        }
        Vector3 pos = resMonsterHurtHp.transform.localPosition ;
        Quaternion rot = resMonsterHurtHp.transform.localRotation;
        Vector3 scale = resMonsterHurtHp.transform.localScale;

        GameObject ui = GameObject.Instantiate(resMonsterHurtHp);

        GameObject parentrootUI = GameObject.Find("ngui_root");
        ui.transform.parent = parentrootUI.transform;
        ui.transform.localPosition = pos;
        ui.transform.localRotation = rot;
        ui.transform.localScale = scale;


        BindActor bmp = null ;
        // Reuses a BindActor the prefab already carries and adds one only when none exists.
        bmp = ui.GetComponent<BindActor>();
        if (bmp == null)
        {
            bmp = ui.AddComponent<BindActor>();
        }
        bmp.actorObject = actor;

        MonsterHurtHp mHp =  ui.AddComponent<MonsterHurtHp>() ;
        GameObject text = ui.transform.Find("Label").gameObject;
        UILabel l = text.GetComponent<UILabel>();
        // Plain integer text, e.g. 125 shows "125".
        l.text = hurtnum.ToString();

        //动画事件
        TweenPosition tw = text.GetComponent<TweenPosition>();
        // A private method can still be passed as the callback because the delegate is created
        // inside the class.
        tw.onFinished.Add(new EventDelegate(mHp.Release));

        return mHp;
    }

    public void SetActor(GameObject actor)
    {
    }

    void Release()
    {
        // Destroy 会在执行完Update后再Release 
        GameObject.Destroy(this.gameObject);
    }

    static void ReleaseRes()
    {
        // 在整个内存中对象资源，只释放一个
        GameObject.DestroyImmediate(resMonsterHurtHp);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
