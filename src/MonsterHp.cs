/*
 * Shows a monster health bar under the NGUI root. CreateUI clones a cached prefab with its
 * "normal" child hidden. Each HpProgress set shows that child and updates its progress bar. Update
 * hides it again once HideUI_Time seconds pass with no new value. Timing uses
 * realtimeSinceStartup, so it ignores Time.timeScale.
 */
using UnityEngine;

public class MonsterHp : MonoBehaviour
{
    /// <summary>
    /// Fraction where 1 is full; it goes straight to UIProgressBar.value.
    /// </summary>
    float hpProgress = 1f ;

    /// <summary>
    /// Shared by all instances and loaded on the first CreateUI call.
    /// </summary>
    static GameObject resMonsterHpbar = null ;

    public float startShowUITime;
    public float HideUI_Time = 10f; //要显示  秒

    public float HpProgress
    {
        set
        {
            hpProgress = value;
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }

            gameObject.transform.Find("normal").gameObject.SetActive(true);
            //ui血条改变
            Transform progress = gameObject.transform.Find("normal/progress");
            UIProgressBar progressBar = progress.gameObject.GetComponent<UIProgressBar>();
            progressBar.value = hpProgress;

            // Restarting the clock keeps the bar visible for another HideUI_Time seconds after
            // each new value.
            startShowUITime = Time.realtimeSinceStartup;
        }
        get
        {
            return hpProgress ;
        }
    }

    public   static MonsterHp CreateUI()
    {
        if (resMonsterHpbar == null)
        {
            resMonsterHpbar = Resources.Load<GameObject>("ui_1010_monster_hp");
        }
         // Local values are saved before re-parenting, because setting parent keeps world
         // position; they are then written back so the clone keeps the prefab's own local
         // transform.
         Vector3 pos = resMonsterHpbar.transform.localPosition ;
        Quaternion rot = resMonsterHpbar.transform.localRotation;
        Vector3 scale = resMonsterHpbar.transform.localScale;

        GameObject ui = GameObject.Instantiate(resMonsterHpbar);
        GameObject parentrootUI = GameObject.Find("ngui_root");
        ui.transform.parent = parentrootUI.transform;
        ui.transform.localPosition = pos ;
        ui.transform.localRotation = rot ;
        ui.transform.localScale = scale ;
        // The bar starts hidden until HpProgress is first set.
        ui.transform.Find("normal").gameObject.SetActive(false);
        return ui.AddComponent<MonsterHp>();
    } 


    public static void ReleaseRes()
    {
        // A loaded prefab cannot be destroyed: dropping it lets the next UnloadUnusedAssets free it.
        resMonsterHpbar = null;
    }


    public void SetActor(GameObject  actor){
        // Each call adds another BindActor component.
        BindActor bmp = this.gameObject.AddComponent<BindActor>();
        bmp.actorObject = actor ;
    }

    public void Release()
    {
        // Destroys the object at once instead of at the end of the frame.
        GameObject.DestroyImmediate(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        startShowUITime = Time.realtimeSinceStartup;
    }

    // Update is called once per frame
    void Update()
    {
        //超过显示时间就不显示了
        if (Time.realtimeSinceStartup - startShowUITime > HideUI_Time)
        {
            gameObject.transform.Find("normal").gameObject.SetActive(false);
            // The clock restarts so the check repeats; with HideUI_Time 10, a hit at t=3 is hidden
            // just after t=13.
            startShowUITime = Time.realtimeSinceStartup;
        }
        
        
    } 

}
