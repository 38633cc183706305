/*
 * Lets Lua scripts (the class is exposed through SLua) drive one NGUI GameObject: finding
 * children, setting text, sprites and atlases, running tweens, scrolling lists, positioning
 * widgets and registering input callbacks. Callers get instances from GetWraper, which keeps one
 * wrapper per GameObject in a BindWraper component and builds a new one when the stored wrapper is
 * missing, has a null go, or refers to a different object. Most instance methods fetch a component
 * from go on each call and either return early when it is absent or log through a small getter
 * helper. Event registration stores a delegate in a field and points a UIEventListener slot or an
 * onChange list at a private handler, which wraps the sender and forwards to that delegate.
 * Several getters fill and return arrays held in fields, so the next call overwrites what an
 * earlier caller holds. Release sets go to null, after which Show and Hide return immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SLua;


/// <summary>
/// CustomLuaClass makes SLua generate bindings for the public members. Members marked DoNotToLua,
/// such as the GameObject constructor, stay C#-only, so Lua gets instances through GetWraper,
/// GetRootUI, GetRoot2 or the finder methods.
/// </summary>
[CustomLuaClass]
public class NGUIWraper
{
    /// <summary>
    /// Each Reg* method below stores a callback of one of these delegate types, and the matching
    /// private On* handler calls it with the wrapper of the object that raised the event.
    /// </summary>
    public delegate void VoidDelegate(NGUIWraper wraper);
    /// <summary>
    /// Set by RegOnClick and returned unchanged by GetOnClick.
    /// </summary>
    private VoidDelegate clickcb;
    private VoidDelegate dbclickcb;

    /// <summary>
    /// Shared shape for hover, press, select and tooltip events; state carries the NGUI flag for
    /// that event.
    /// </summary>
    public delegate void BoolDelegate(NGUIWraper wraper,bool state);
    private BoolDelegate hovercb;
    private BoolDelegate presscb;
    private BoolDelegate selectcb;

    public delegate void FloatDelegate(NGUIWraper wraper,float delta);
    /// <summary>
    /// Invoked both by OnScroll (scroll delta) and by OnValueChanged (a value), so one registration
    /// serves both handlers.
    /// </summary>
    private FloatDelegate scrollcb;

    private VoidDelegate dragstarcb;
    /// <summary>
    /// pos is the dragpos field, a two-element array holding the drag delta as x then y; the same
    /// array is refilled on every drag event.
    /// </summary>
    public delegate void VectorDelegate(NGUIWraper wraper,float[] pos);
    private VectorDelegate dragcb;
    private VoidDelegate dragovercb;

    private VoidDelegate dragoutcb;
    private VoidDelegate dragendcb;

    /// <summary>
    /// Both objects are wrapped in the order UIEventListener.onDrop supplies them to OnDrop.
    /// </summary>
    public delegate void ObjectDelegate(NGUIWraper src,NGUIWraper target);
    private ObjectDelegate dropcb;

    public delegate void KeyCodeDelegate(NGUIWraper wraper,KeyCode key);
    private KeyCodeDelegate keycb;

    private BoolDelegate tooltipcb;

    /// <summary>
    /// Receives the progress-bar or slider value read by OnChange.
    /// </summary>
    private FloatDelegate valuechangedcb;

    public delegate void stringDelegate(NGUIWraper wraper,string txt);
    private stringDelegate textchangecb;

    /// <summary>
    /// Reused buffer for OnDrag, so callbacks that keep the array see later deltas.
    /// </summary>
    private float[] dragpos = new float[2];


    /// <summary>
    /// Leaves go null; within this class only the GameObject constructor is called.
    /// </summary>
    private NGUIWraper()
    {
	
    }
    /// <summary>
    /// Buffer returned by GetLocalPosition and overwritten on each call.
    /// </summary>
    private float[] _local_pos = new float[3];
    /// <summary>
    /// Hidden from Lua; GetWraper is the path that calls it. A null go only logs an error, and the
    /// wrapper is still built holding null.
    /// </summary>
    [DoNotToLua]
    public NGUIWraper(GameObject go)
    {
        if (go==null)
        {
            Debug.LogError("NGUIWraper ctor gameobject is null");
        }
        this.go = go;
	
    }

    /// <summary>
    /// Static buffers shared by every instance: _rotangle is returned by RotateRtTarget and
    /// _mousepos by GetMousePosition.
    /// </summary>
    private static float[] _rotangle=new float[3];
    private static float[] _mousepos = new float[3];

	/// <summary>
	/// Wraps NGUIManager.RootUI2 through GetWraper, so repeated calls return the cached wrapper.
	/// </summary>
	public static NGUIWraper GetRoot2(){
		return GetWraper(NGUIManager.RootUI2);
	}

    public static NGUIWraper GetRootUI()
    {
     
        return GetWraper(NGUIManager.RootUI);
    }
        

    /// <summary>
    /// Returns the general-purpose GameObjectWraper for the same object, not an NGUIWraper.
    /// </summary>
    public GameObjectWraper GetGameObject()
    {
        return GameObjectWraper.GetWraper(go);
    }
    /// <summary>
    /// Public handle to the wrapped object. Release sets it to null, and GetWraper treats a null go
    /// as a sign to build a new wrapper.
    /// </summary>
    public GameObject go;


    //加载ngui 界面
    public static void Load(string dname,NGUIManager.UiCallback cb)
    {
        // Creation is handed to the NGUIManager singleton; the loaded UI is delivered through cb
        // rather than returned here.
        NGUIManager.GetInstance().Create(dname,cb);
    }

    //销毁ngui界面
    public void Release()
    {
        // When the object has an NGUIEventPlayAnim, release goes through its PlayRelease instead
        // of NGUIManager.Release, so the component decides how the object goes away.
        NGUIEventPlayAnim playanim = go.GetComponent<NGUIEventPlayAnim>();
        if (playanim!=null)
        {
            playanim.PlayRelease();
        }
        else
        {
            NGUIManager.Release(go);    
        }
        
        // Cleared after either path, so Show and Hide no-op from now on and GetWraper will replace
        // this wrapper for the object.
        go = null;
    }

    public NGUIWraper Find(string name)
    {
        // Transform.Find resolves a name or a slash-separated path relative to this transform.
        // Only when that fails does NGUIManager.Find search by name.
        Transform trans = go.transform.Find(name);
        GameObject obj = null;
        if (trans!=null)
        {
            obj = trans.gameObject;    
        }
        else
        {
            obj = NGUIManager.Find(go,name);    
        }
        
        
        // Returns null only when both lookups fail.
        if (obj==null)
        {
            return null;
        }
        return GetWraper(obj);
    }

    //根据名字查找物体 可能会有多个物体
    public NGUIWraper[] FindAll(string name)
    {
        //遍历所有子物体
        Transform[] alltrans = go.GetComponentsInChildren<Transform>(true);

        // GetComponentsInChildren with true includes this object itself and inactive descendants,
        // so a match can be go itself or a hidden child.
        List<NGUIWraper> wraplist = new List<NGUIWraper>();
        for (int i = 0; i < alltrans.Length; i++)
        {
            // string.CompareTo is culture-sensitive, so equality here is a culture comparison
            // rather than an ordinal one.
            if (alltrans[i].name.CompareTo(name)==0)
            {
                wraplist.Add(GetWraper(alltrans[i].gameObject));
            }
        }


        // Returns an empty array, never null, when nothing matches.
        return wraplist.ToArray();
    }
    
    /// <summary>
    /// Projects a world point through GameCamera's main camera and shifts the result so (0,0) is
    /// the screen centre. Example: on a 1920x1080 screen a point landing at (1200,300) returns
    /// (240,-240). Screen.width/2 is integer division, so 1921 wide gives an offset of 960.
    /// </summary>
    public static float[] WorldToScreenPosition(float x,float y,float z)
    {
        float[] pos = new float[2];
        Vector3 localpos = new Vector3(x,y,z);

        Vector3 screenpos = GameCamera.GetInstance()._mainCamera.WorldToScreenPoint(localpos);
        pos[0] = screenpos.x-Screen.width/2;
        pos[1] = screenpos.y-Screen.height/2;
        return pos;


    }

    /// <summary>
    /// The three arguments go to ViewportToScreenPoint, so they are read as viewport coordinates of
    /// the current UI camera. Example: (0.5,0.5,z) on a 1920x1080 camera returns (960,540,z), with
    /// z passed through unchanged.
    /// </summary>
    public static  float[] WorldToUI(float x,float y,float z)
    {

        Vector3 target3D=new Vector3(x,y,z);

        Vector3 screenPoint=UICamera.currentCamera.ViewportToScreenPoint(target3D);
        float[] pos=new float[3];
        
        pos[0]=screenPoint.x;
        pos[1]=screenPoint.y;
        pos[2]=screenPoint.z;

        return pos;

    }
  
    /// <summary>
    /// Projects a world point through MobileSimpleRpgCamera's camera to screen space, maps it back
    /// into world space through the UI camera, moves go there, and returns go's resulting local
    /// position. If either camera is missing it returns {0,0,0} and leaves go where it was.
    /// </summary>
    public float[] SetUI_Position_FromActorPos(float x, float y, float z)
    {
        float[] _pos = new float[3];
        if (MobileSimpleRpgCamera.GetCamera() == null)
        {
            return _pos;
        }
        
        Camera mainCamera = MobileSimpleRpgCamera.GetCamera().GetComponent<Camera>();
        if (UICamera.currentCamera == null)
        {
            return _pos;
        }

        Vector3 orgPos = new Vector3(x, y, z);
        Vector3 orgScrPos = mainCamera.WorldToScreenPoint(orgPos);

        Vector3 wordPos = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(orgScrPos.x, orgScrPos.y, orgScrPos.z));
		// The screen z is depth from the game camera. Zeroing the world z keeps the widget on the
		// UI plane instead of carrying that depth over.
		wordPos.z=0;
        Transform trans = go.transform;
        trans.localPosition = Vector3.zero;
        trans.position = wordPos;

        // Read back after the move, so the result is in the parent's local space, which is what
        // Lua uses for later SetLocalPosition calls.
        _pos[0] = trans.localPosition.x;
        _pos[1] = trans.localPosition.y;
        _pos[2] = trans.localPosition.z;
        
        return _pos;
    }
	//旋转
	public void SetRotate(float x,float y,float z){
		// Resetting to identity first makes the angles absolute: two calls with (0,90,0) leave a
		// 90 degree turn, not 180.
		this.go.transform.rotation = Quaternion.identity;
		this.go.transform.Rotate (x,y,z);
	}

	//开启或者关闭
	public void TriggerTween(bool play)
	{
		// Acts on every UITweener on go itself, not on children. Play(true) runs forward and
		// Play(false) runs in reverse from the current point.
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++) {
			tweens[i].Play (play);
		}
    }

    //动画开关
    public void enabledTween(bool is_enabled)
    {
        // NGUI tweeners advance only while enabled, so this pauses or resumes all of them without
        // resetting progress.
        UITweener[] tweens = go.GetComponents<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].enabled = is_enabled;
        }
    }


    public void SetTweenPosTo()
    {
        // Disables each TweenPosition so it stops moving the object, then snaps localPosition to
        // its end value. With several TweenPosition components, the last one in the array decides
        // the final position.
        TweenPosition[] tweens = go.GetComponents<TweenPosition>();
        for (int i = 0; i < tweens.Length; i++)
        {
			tweens[i].enabled = false;
            Vector3 vec = tweens[i].to;
            go.transform.localPosition = vec;
        }
    }

  	public void SetTweenPosFrom()
	{
		// Same as SetTweenPosTo but snaps to each tweener's start value.
		TweenPosition[] tweens = go.GetComponents<TweenPosition>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].enabled = false;
			Vector3 vec = tweens[i].from;
			go.transform.localPosition = vec;
		}
	}

	    //开启或者关闭
	    public void TriggerTween(bool play,int index)
	    {
	        UITweener[] tweens = go.GetComponents<UITweener>();
	        // Returns when index is past the last tweener; with two tweeners, index 2 does
	        // nothing.
	        if (tweens.Length - 1 < index)
	        {
	            return;
	        }
		    tweens[index].Play (play);
	    }

	/// <summary>
	/// Only tweeners whose tweenGroup equals group are affected. Each is reset before Play so it
	/// starts from its beginning even if it was mid-run.
	/// </summary>
	public void TriggerTweenGroup(bool play,int group)
	{
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			if (tweens [i].tweenGroup == group) {
				tweens[i].ResetToBeginning();
				tweens [i].Play (play);
			}
		}
	}

	/// <summary>
	/// Rewinds every tweener on go to its start state without playing it.
	/// </summary>
	public void ResetTweenBeginning()
	{
		UITweener[] tweens = go.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].ResetToBeginning();
		}
	}

    //设置button  状态
    public void setBtnState(int state)
    {
        // state is cast directly to UIButtonColor.State, and the true argument applies the state
        // colour at once. The button step is skipped when there is no UIButton, but labels and
        // collider are still updated.
        UIButton button = go.GetComponent<UIButton>();
        if(button!=null)
			button.SetState((UIButtonColor.State)state,true);
        
        // Without the true argument, inactive child labels are not collected and keep their old
        // colours.
        UILabel[] labels = go.GetComponentsInChildren<UILabel>();

        for (int i = 0; i < labels.Length; i++)
        {
            // Disabled gets one fixed colour pair with the gradient turned off; every other state
            // gets a second pair with the gradient on.
            if(state==(int)UIButtonColor.State.Disabled)
            {
                labels[i].color = new Color(0.85098040103912f,0.85098040103912f,0.85098040103912f);
                labels[i].effectColor = new Color(0.38823530077934f,0.38823530077934f,0.38823530077934f);
                labels[i].applyGradient=false;
            }
            else
            {
                labels[i].color = new Color(0.96862745285034f,0.95686274766922f,0.69411766529083f);
                labels[i].effectColor = new Color(0f,0.43529412150383f,0.78039216995239f);
                labels[i].applyGradient =true;
            }
        }


        // The collider is turned off for Disabled so NGUI raycasts no longer hit the button, and
        // turned back on for any other state.
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if(state==(int)UIButtonColor.State.Disabled)
        {
            if(collider!=null)
                collider.enabled = false;
        }
        else
        {
            if(collider!=null)
                collider.enabled = true;
        }

    }
    public NGUIWraper GetParent()
    {
        // Returns null at the top of the hierarchy, where there is no parent.
        Transform parent= go.transform.parent;
        if (parent != null)
        {
            return GetWraper(parent.gameObject);
        }
        return null;
    }

    //显示  loadpannel的时候调用
    public void Show()
    {
        // Returns without effect after Release has cleared go.
        if (go==null)
        {
            return;
        }
        // Objects on the layer named ngui_blur also switch on their TdBlur component when shown;
        // Hide switches it off again.
        string str_layer = GetLayerName();
        if (str_layer.Equals("ngui_blur"))
        {
            OpenBlur();
        }

        // An NGUIEventPlayAnim component takes over the show step (PlayShow); otherwise
        // NGUIManager.Show does it.
        NGUIEventPlayAnim playanim = go.GetComponent<NGUIEventPlayAnim>();
        if (playanim != null)
        {
            playanim.PlayShow();
        }
        else
        {
            NGUIManager.Show(go);    
        }
        
    }

    //隐藏  loadpannel的时候h调用
    public void Hide()
    {
        // Mirror of Show: closes blur for the ngui_blur layer, then hides through
        // NGUIEventPlayAnim or NGUIManager.
        if (go==null)
        {
            return;
        }


        string str_layer=GetLayerName();
        if(str_layer.Equals("ngui_blur"))
        {
           CloseBlur();
        }

        NGUIEventPlayAnim playanim = go.GetComponent<NGUIEventPlayAnim>();
        if (playanim != null)
        {
            playanim.PlayHide();
        }
        else
        {
            NGUIManager.Hide(go);    
        }
        

    }
    //添加列表
    public void AddItem(string childname,int count)
    {
        // Hands the child name and count to NGUIManager.CloneChild, which does the cloning.
        NGUIManager.CloneChild(go, childname, count);
    }

    //移除列表
    public void RemoveItem(string childname, int removeindex)
    {
        // Removal by name and index is done by NGUIManager.RemoveChild.
        NGUIManager.RemoveChild(go, childname, removeindex);

    }

    //更新列表顺序
    public void UpdateItemSort()
    {
        // Ordering is done by NGUIManager.UpdateItemSort on this object.
        NGUIManager.UpdateItemSort(go);
    }

    //重置列表
    public void ResetScrollView()
    {
        // Does nothing when go has no UIScrollView.
        UIScrollView scrollview = go.GetComponent<UIScrollView>();
        if (scrollview != null)
        {
            scrollview.ResetPosition();
        }
    }

    /// <summary>
    /// Resets the scroll view, recomputes its bounds, and sets the drag amount to the start (0,0).
    /// The amount is applied twice, first without and then with the scrollbar update flag.
    /// RestrictWithinBounds(true) then clamps it instantly.
    /// </summary>
    public void NavigateToHead()
    {
        UIScrollView scrollview = go.GetComponent<UIScrollView>();
		Transform child = go.transform.GetChild(0);
        if (scrollview != null)
        {
            scrollview.ResetPosition();
            scrollview.InvalidateBounds();
			scrollview.SetDragAmount(0,0,false);
			scrollview.SetDragAmount(0,0,true);
			scrollview.RestrictWithinBounds(true);
        }
    }

    //滑动到底部
    public void NavigateToEnd()
    {
        // Same sequence as NavigateToHead with a vertical drag amount of 1, the far end of the
        // content. This one calls the scroll view without first checking that it exists.
        UIScrollView scrollview = go.GetComponent<UIScrollView>();
        scrollview.ResetPosition();
        scrollview.InvalidateBounds();
        scrollview.SetDragAmount(0, 1, false);
        scrollview.SetDragAmount(0,1,true);
        scrollview.RestrictWithinBounds(true);
    }

    //是否可以手动拉
    public void DisableSpring()
    {
        // Forwards to UIScrollView.DisableSpring when a scroll view is present.
        UIScrollView scrollview = go.GetComponent<UIScrollView>();
        if (scrollview!=null)
        {
           scrollview.DisableSpring();  
        }
    }

    /// <summary>
    /// Set as the SpringPanel finish callback by NavigateToIndex. It looks for the scroll view on
    /// go's parent and restricts it with instant=false, so an overshoot eases back inside the
    /// bounds.
    /// </summary>
    public void on_spring_end()
    {
        
       
        UIScrollView scrollview = go.transform.parent.GetComponent<UIScrollView>();
        if (scrollview!=null)
        {
            scrollview.RestrictWithinBounds(false);
        }
    }

    public void UIWrapContentToIndex(int index)
    {
        // Moves a UIWrapContent list to an item index through its ToIndex method.
        UIWrapContent wrapcontent = go.GetComponent<UIWrapContent>();
        wrapcontent.ToIndex(index);
             
    }

    /// <summary>
    /// Same target as UIWrapContentToIndex, but through SprineToIndex, which also takes a strength
    /// value.
    /// </summary>
    public void UIWrapContentToIndex2(int index,int strenth)
    {
        UIWrapContent wrapcontent = go.GetComponent<UIWrapContent>();
        wrapcontent.SprineToIndex(index,strenth);

    }
	
	//按照组件定位
    public void NavigateToIndex(int index)
    {
        // Scrolls the parent UIScrollView so the item at index comes into view, then turns on the
        // UIToggle components of that item. A UIGrid on go is used first, then a UITable; with
        // neither the method returns. Negative indexes become 0 and indexes past the end become
        // the last item, so with 5 children index 9 targets item 4.
        UIGrid grid = go.GetComponent<UIGrid>();
        
        
        UITable table = null;

		Transform child=null;

		UIScrollView scrollview = go.transform.parent.GetComponent<UIScrollView>();

        Vector2 item_size;
        int childlistcount=0;
		if (index < 0) {
			index = 0;
		}
        if (grid == null)
        {
            table = go.GetComponent<UITable>();
            if (table!=null)
            {
                childlistcount = table.GetChildList().Count;
                if (childlistcount==0)
                {
                    TDDebug.Error("没有子item 对象");
                    return;
                }
                if (index>=childlistcount)
                {
                    index = childlistcount-1;    
                }

                child = table.GetChildList()[index];

                // A table has no cell size, so the first child's BoxCollider size is used for
                // every row. Items of other sizes scroll by that first size.
                Vector3 size=table.GetChildList()[0].GetComponent<BoxCollider>().size;
                
                item_size=new Vector2(size.x,size.y);
            }
            else
            {
                return;
            }
            
        }
        else
        {
            childlistcount = grid.GetChildList().Count;
            if (childlistcount==0)
            {
                TDDebug.Error("没有子item 对象");
                return;
            }
            if (index >= childlistcount)
            {
                index = childlistcount - 1;
            }

            child = grid.GetChildList()[index];

            // A grid uses its configured cell size as the step per item.
            item_size = new Vector2(grid.cellWidth, grid.cellHeight);
        }
		
        if (scrollview != null && child!=null)
        {
            // The scroll view is reset before its local position is read, so the offset is
            // measured from the start of the content.
            scrollview.ResetPosition();
            Vector3 lpos = scrollview.gameObject.transform.localPosition;

          
            if(index >= childlistcount) 			
				index = childlistcount - 1;

        

            if (scrollview.movement == UIScrollView.Movement.Vertical)
            {
                // Vertical lists move the panel up by index times item height. Example: cellHeight
                // 100 and index 3 spring to y+300 at strength 100.
                float move_y=item_size.y*index;
                SpringPanel springpanel = SpringPanel.Begin(scrollview.gameObject, new Vector3(lpos.x,
                    lpos.y + move_y,
                    lpos.z), 100f);

				// When the spring stops, on_spring_end restricts the view to its bounds again.
				springpanel.onFinished = new SpringPanel.OnFinished(on_spring_end);

            }
            else
            {
                // Horizontal lists move the panel left, hence the -1 factor. Example: cellWidth
                // 120 and index 2 spring to x-240.
                float move_x = item_size.x*index*-1;
                SpringPanel springpanel = SpringPanel.Begin(scrollview.gameObject, new Vector3(lpos.x+move_x,
                    lpos.y,
                    lpos.z), 100f);

				springpanel.onFinished = new SpringPanel.OnFinished(on_spring_end);

            }
            //选中
            UIToggle[] toggles = child.GetComponents<UIToggle>();
            // GetComponents returns an empty array when there are none, so the loop then does
            // nothing.
            if (toggles != null)
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    toggles[i].value = true;
                }
            }
        }
       
    }

    /// <summary>
    /// Checks index against childCount and returns null when it is outside [0, childCount).
    /// </summary>
    public NGUIWraper GetChild(int index)
    {
        GameObject child=null;
        if (index>=0&&index<go.transform.childCount)
        {
            child = go.transform.GetChild(index).gameObject; 
        }
        if (child!=null)
        {
            return GetWraper(child);
        }
        
        return null;
    }

    public int GetChildCount()
    {
        return go.transform.childCount;
    }

    //获取UIGrid 中子对象
    public NGUIWraper GetGridItem(int index)
    {
        
        // UIGrid.GetChild indexes the grid's own child list, which follows the grid's sorting
        // rather than raw sibling order. A missing grid or child logs an error and returns null.
        UIGrid grid = go.GetComponent<UIGrid>();
        if (grid==null)
        {
            Debug.LogError(string.Format("{0} is not contains a grid component",go.name));
            return null;
        }
        Transform child = grid.GetChild(index);
        if (child == null)
        {
            Debug.LogError(string.Format("can not find index with {0}",index));
            return null;    
        }
        GameObject display = child.gameObject;
        return GetWraper(display);
    }

    /// <summary>
    /// Unlike GetChild, passes index to Transform.GetChild without first comparing it to
    /// childCount.
    /// </summary>
    public NGUIWraper GetIChildIndex(int index)
    {
        Transform item=go.transform.GetChild(index);
        if (item==null)
        {
            return null;
        }

        return GetWraper(item.gameObject);
    }
    //获取UITable 对象
    public NGUIWraper GetTableItem(int index)
    {
        // Indexes the table's child list in table order; a missing table or an out-of-range index
        // logs and returns null.
        UITable table = go.GetComponent<UITable>();
        if (table == null)
        {
            Debug.LogError(string.Format("{0} is not contains a table component", go.name));
            return null;    
        }
        List<Transform> childlist = table.GetChildList();
        if (index<0||index>=childlist.Count)
        {
            Debug.LogError(string.Format("index is out range"));
            return null;    
        }
        GameObject display = childlist[index].gameObject;
        return GetWraper(display);

    }

    /// <summary>
    /// Returns -1 when there is no UITable, which callers can tell apart from 0 for an empty table.
    /// </summary>
    public int GetTableChildCount()
    {
        UITable table = go.GetComponent<UITable>();
        if (table == null)
        {
            Debug.LogError(string.Format("can not find table component from gameobject {0}",go.name));
            return -1;    
        }
        List<Transform> childlist = table.GetChildList();
        return childlist.Count;
    }

    /// <summary>
    /// Shared lookup for label methods: it logs when go has no UILabel and returns null. Some
    /// callers check for null and others use the result directly.
    /// </summary>
    UILabel GetUILabel()
    {
        UILabel label = go.GetComponent<UILabel>();
        if (label == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UILabel",go.name));
            return null;
        }
        return label;
    }

    /// <summary>
    /// Same pattern for UIInput, used by the input getters and setters.
    /// </summary>
    private UIInput GetUIInput()
    {
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UIInput",go.name));
            return null;
        }

        return input;
    }

    public string GetText()
    {

        UILabel label = GetUILabel();
        return label.text;
    }
    /// <summary>
    /// Reads UIInput.value, the same field GetInputText returns.
    /// </summary>
    public string GetPwdValue()
    {

        UIInput input = GetUIInput();
        return input.value;
    }

    public void SetText(string text)
    {
        // The LocalizationText component is removed with DestroyImmediate, so it is gone within
        // this call rather than at the end of the frame. After that the label keeps the text given
        // here.
        LocalizationText localizationtxt = go.GetComponent<LocalizationText>();
        if (localizationtxt != null)
        {
            UnityEngine.Object.DestroyImmediate(localizationtxt);    
        }
        
        UILabel txtlabel = GetUILabel();
        txtlabel.text = text;
    }

    //设置气泡是全文显示
    public void ShowTextAll()
    {
        // Finish completes the typewriter effect so the whole text shows at once. The if relies on
        // UnityEngine.Object's bool conversion, which is false for a missing or destroyed
        // component.
        UILabel txtlabel = GetUILabel();
        TypewriterEffect  writeeffect = txtlabel.GetComponent<TypewriterEffect>();
        if(writeeffect)
            writeeffect.Finish();
    }
    
    //重设气泡的特效
    public void ResetTypeWriter()
    {
        UILabel txtlabel = GetUILabel();
        TypewriterEffect writeeffect = txtlabel.GetComponent<TypewriterEffect>();
        if (writeeffect)
            writeeffect.ResetToBeginning();
    }

    //判断气泡特效是否在播放
    public bool IsTypeWriterPlaying()
    {
        UILabel txtlabel = GetUILabel();
        TypewriterEffect writeeffect = txtlabel.GetComponent<TypewriterEffect>();
        if(writeeffect)
        {
            return writeeffect.isActive;
        }
        return false;

    }

    /// <summary>
    /// Restarts the typewriter effect for new text. Deactivating and reactivating the label runs
    /// its components' OnDisable and OnEnable before ResetToBeginning. The new speed in characters
    /// per second takes effect from that restart.
    /// </summary>
    public void SetBubble(string text,int chars_per_second)
    {
        UILabel txtlabel = GetUILabel();
        TypewriterEffect writeeffect = txtlabel.GetComponent<TypewriterEffect>();
        if (writeeffect!=null)
        {
            txtlabel.gameObject.SetActive(false);
            txtlabel.gameObject.SetActive(true);
            writeeffect.ResetToBeginning();
            writeeffect.charsPerSecond = chars_per_second;
            
        }
        

        // The text is set even when the label has no TypewriterEffect; then it simply appears at
        // once.
        if(txtlabel!=null)
		    txtlabel.text = text;
    }


    /// <summary>
    /// Clearing defaultText leaves no placeholder text alongside the value.
    /// </summary>
    public void SetInputText(string text)
    {
        UIInput input = GetUIInput();
        input.value = text;
        input.defaultText = string.Empty;
    }

    public string GetInputText()
    {
        UIInput input = GetUIInput();
        return input.value;
    }

    

    /// <summary>
    /// Logs when go has no UISprite but still returns null; each caller decides whether to check.
    /// </summary>
    private UISprite GetUISprite()
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UISprite",go.name));

        }

        return sprite;


    }   

    public void SetSprite(string spritename)
    {
        UISprite sprite = GetUISprite();
        if(sprite!=null)
            sprite.spriteName = spritename;
    }

    /// <summary>
    /// Swaps the sprite's atlas for the one named atlasname. If the current atlas already has that
    /// name nothing is loaded.
    /// </summary>
    public void SetAtlas(string atlasname, string panelname)
    {
        UISprite sprite = GetUISprite();
        if (sprite == null)
        {
            return;
        }
        if (sprite.atlas != null && sprite.atlas.name.CompareTo(atlasname) == 0)
        {
            return;
        }

        // The load is asynchronous. The sprite is captured now and assigned when the asset
        // arrives, unless the wrapper was released in the meantime, which the null check on
        // this.go detects.
        AssetBundleManage.GetInstance().LoadDepend(AssetBundleManage.BundleType.UI,
            go,
            atlasname,
            false,false,
            null,
            (UnityEngine.Object atlasobj) =>
            {
                if(this.go==null)
                {
                    return;
                }

                GameObject atlasgo = atlasobj as GameObject;

                UIAtlas uiatlas = atlasgo.GetComponent<UIAtlas>();
                sprite.atlas = uiatlas;
            });
    }
    
    //设置sprite 名字 并且 用图集
    public void SetAtlasSprite(string name, string panelname)
    {
        // name must be "atlas:sprite". Example: "common:btn_ok" gives atlas common and sprite
        // btn_ok. Any other number of colon parts, such as "btn_ok" or "a:b:c", returns without
        // change.
        UISprite sprite = GetUISprite();
        if (sprite == null)
        {
            return;
        }

        string[] str=name.Split(':');
        if(str.Length!=2)
        {
           return;
        }

        string atlasname=str[0];
        string spritename=str[1];
        // When the sprite already uses that atlas, only the sprite name changes and nothing is
        // loaded.
        if (sprite.atlas!=null&&sprite.atlas.name.CompareTo(atlasname)==0)
        {
            sprite.spriteName = spritename;
            return;
        }

        GameObject atlasgo = null;
        // Tries the already-loaded asset first; when it is found, atlas and sprite name are set in
        // this call with no callback.
        UnityEngine.Object atlasobj=AssetBundleManage.GetInstance().GetAsset(AssetBundleManage.BundleType.UI,go,atlasname);
        if (atlasobj!=null)
        {
            atlasgo = atlasobj as GameObject;
            UIAtlas atlas = atlasgo.GetComponent<UIAtlas>();
            sprite.atlas = atlas;
            sprite.spriteName = spritename;
        }
        else
        {
            //隐藏物体，避免取material会进入死循环
            go.SetActive(false);
            // The object stays inactive until the load callback runs, which reactivates it and
            // assigns atlas and sprite together. A callback after Release returns before
            // reactivating.
            AssetBundleManage.GetInstance().LoadDepend(AssetBundleManage.BundleType.UI,
            go,
            atlasname,
            false, false,
            null,
            (UnityEngine.Object atlasob) =>
            {

                if (this.go == null)
                {
                    return;
                }
                go.SetActive(true);
                atlasgo = atlasob as GameObject;

                UIAtlas uiatlas = atlasgo.GetComponent<UIAtlas>();
                sprite.atlas = uiatlas;
                sprite.spriteName = spritename;
            });    
        }

    }
	
    //设置动态加载出来的模型
    public void SetUITexture(string assetname, string panelname)
    {
        // Loads assetname as a Material and puts it on the UITexture when the load completes; a
        // released wrapper skips the assignment.
        UITexture texture = go.GetComponent<UITexture>();
        if (texture == null)
        {
            TDDebug.Error("can not find component UITexture in" + go.name);
            return;
        }
        
        AssetBundleManage.GetInstance().LoadDepend(AssetBundleManage.BundleType.UI,
                                                    go,
                                                    assetname,
                                                    false,false,
                                                    null,
                                                (UnityEngine.Object asset) =>
                                                {
                                                    if (this.go == null)
                                                    {
                                                        return;
                                                    }
                                                    Material mat = asset as Material;
                                                    if(texture.mainTexture!=mat )
                                                        texture.material = mat;
                                                });
    }

    /// <summary>
    /// Values 0, 1 and 2 are cast to UIWidget.AspectRatioSource; any other value leaves
    /// keepAspectRatio unchanged.
    /// </summary>
    public void SetWidgetAspect(int style)
    {
        
      UIWidget widget=go.GetComponent<UIWidget>();
        if (style>=0&&style<3)
        {
            widget.keepAspectRatio = (UIWidget.AspectRatioSource)style;    
        }
        
    }

    /// <summary>
    /// Does nothing when there is no UIWidget.
    /// </summary>
    public void SetWidgetAlpha(float alpha)
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget!=null)
        {
            widget.alpha = alpha;
        }
    }

    //获取精灵大小
    public int[] GetSpriteSize()
    {
        // Returns a new two-element array {width, height} in widget pixels, or null without a
        // UISprite.
        UISprite sprite = GetUISprite();
        if (sprite == null)
        {
            return null;
        }
        int[] size = new int[2];
        size[0] = sprite.width;

        size[1] = sprite.height;
        return size;
    }

    /// <summary>
    /// Only the height changes; the width stays as it was.
    /// </summary>
    public void SetSpriteheight(int _heigh)
    {
        UISprite sprite = GetUISprite();
        if (sprite == null)
        {
            return; 
        }
        sprite.height = _heigh;
    }

    //获取缩放
    public float[] GetScale()
    {
        // Returns a new array holding localScale, so earlier results are not overwritten.
        Vector3 scale = go.transform.localScale;
        float[] arr = new float[3];
        arr[0] = scale.x;
        arr[1] = scale.y;
        arr[2] = scale.z;

        return arr;
    }


    //获取宽度 高度 每行数量 组件是UIGrid
    public float[] GetGridWHL()
    {
        // Returns a new array {cellWidth, cellHeight, maxPerLine}, with the integer maxPerLine
        // stored as a float, or null when go has no UIGrid.
        UIGrid grid = go.GetComponent<UIGrid>();

        if (grid==null)
        {
            return null;
        }

        float[] arr = new float[3];
        arr[0] = grid.cellWidth;
        arr[1] = grid.cellHeight;
        arr[2] = grid.maxPerLine;

        return arr;
    }


    //UITextList

    UITextList GetUITextList()
    {
        UITextList textlist = go.GetComponent<UITextList>();
        if (textlist == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UITextList", go.name));
        }

        return textlist;
    }
    public void AddTextListRow(string content)
    {
        UITextList textlist = GetUITextList();
        // Null or empty content adds no row.
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        textlist.Add(content);
    }

    public void SetTextListScrollPos(float val)
    {
        UITextList textlist = GetUITextList();
        if (textlist!=null)
        {
            // Clamps to [0,1] before assigning: -0.3 becomes 0 and 1.7 becomes 1.
            val = val < 0 ? 0 : val;
            val = val > 1 ? 1 : val;
            textlist.scrollValue = val;
        }

    }


    //添加挂点信息  之前的版本名字 是BindCharactor
    public void BindActor(ActorWraper actor)
    {
        // Adds a BindActor component on first use and points it at the actor's MonoBaseActor
        // GameObject. A second call reuses the component and replaces the target.
        BindActor acotor_com = go.GetComponent<BindActor>();
        if (acotor_com == null)
        {
            acotor_com = go.AddComponent<BindActor>();
        }
        acotor_com.actorObject = actor.GetMonoBaseActor().gameObject;
    }

    //添加高度设置
    public void BindActor(ActorWraper actor,float height)
    {
        BindActor acotor_com = go.GetComponent<BindActor>();
        if (acotor_com == null)
        {
            acotor_com = go.AddComponent<BindActor>();
        }
        // Same as the one-argument overload, plus the height adjustment stored on the component.
        acotor_com.fAjustHeight = height;
        acotor_com.actorObject = actor.GetMonoBaseActor().gameObject;
    }

    //添加骨骼点绑定
    public void BindActor(ActorWraper actor, string childName)
    {
        BindActor acotor_com = go.GetComponent<BindActor>();
        if (acotor_com == null)
        {
            acotor_com = go.AddComponent<BindActor>();
        }
        // The BindActor component is added before the bone lookup, so a failed lookup leaves the
        // component on go with its previous target, or none.
        var trans = actor.GetChildTransform(childName);

        if (trans == null)
        {
            Debug.LogError("模型: " + actor.GetGameObject().name + " 找不到挂点: " + childName);
            return;
        }

        acotor_com.actorObject = trans.gameObject;
    }


    /// <summary>
    /// Changes only the height adjustment; without a BindActor component the call does nothing.
    /// </summary>
    public void SetBindActorHeight(float height)
    {
        BindActor acotor_com = go.GetComponent<BindActor>();
        if (acotor_com != null)
        {
            acotor_com.fAjustHeight = height;
        }
    }

    //一般用作   挂在 on_hp_value 显示下面绑定血条显示
    public void ReFreshBindPos()
    {
        // Refreshes the bound position first. Then it refreshes the nearest UIPanel found by
        // FindInParents, which also checks go itself, so the panel redraws at the new position.
        BindActor acotor_com = go.GetComponent<BindActor>();
        if (acotor_com != null)
        {
            acotor_com.Refresh();
        }
	
            UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
            if (panel != null)
            { 
                panel.Refresh();
            }
        
       
    }

    //复制自身下一级
    public NGUIWraper CloneSelf(string name)
    {
        
        // Instantiates a copy of go, parents it under go's own parent through
        // NGUIManager.SetParent, and renames it. If the copy carries a BindWraper whose wrapper
        // still refers to the original, the instance-ID check in GetWraper replaces it with a
        // wrapper for the copy.
        Transform parent = go.transform.parent;

        GameObject goTarget = GameObject.Instantiate(go);

        NGUIManager.SetParent(parent.gameObject, goTarget);
        
        goTarget.name = name;

        return GetWraper(goTarget);
    }

    //设置当前对象挂到uiwraper下
    public void SetParent(NGUIWraper ui)
    {
        
        // worldPositionStays is false, so go keeps its local position, rotation and scale under
        // the new parent.
        go.transform.SetParent(ui.go.transform,false);
    }

    /// <summary>
    /// Adds a BindUI component if missing and points it at ui's object; passing null clears the
    /// link but leaves the component in place.
    /// </summary>
    public void BindUI(NGUIWraper ui)
    {
        BindUI uicom = go.GetComponent<BindUI>();
        if (uicom==null)
        {
            uicom = go.AddComponent<BindUI>();
        }
        
        if (ui==null)
        {
            uicom.go = null;
        }
        else
        {
            uicom.go = ui.go;    
        }
        
        
    }

    /// <summary>
    /// Returns 0 when there is no Animation component or no clip with that name, so 0 also means
    /// "not found".
    /// </summary>
    public float GetAnimationLength(string anim_name)
    {
        Animation anim = go.GetComponent<Animation>();
        if (anim == null)
        {
            Debug.LogWarning(string.Format("can not find animation component from {0}", go.name));
            return 0f;
        }
        AnimationClip clip = anim.GetClip(anim_name);
        if (clip == null)
        {
            TDDebug.Error(string.Format("can not find any animation clip from {0}", go.name));
            return 0f;
        }
        return clip.length;
    }

    //设置局部坐标
    public void SetLocalPosition(float x,float y,float z)
    {
        go.transform.localPosition = new Vector3(x,y,z);
    }

    //设置世界坐标  一般设置2d的世界坐标
    public void SetPosition(float x, float y)
    {
        // z is fixed at 1 whatever the caller wants, so only x and y are chosen.
        go.transform.position = new Vector3(x, y, 1);
    }


    //把世界坐标转成ngui坐标 放在角色的顶端
    public void SetActorToUIPosition(float x, float y, float z)
    {
        // Same world-to-UI projection as SetUI_Position_FromActorPos, but through GameCamera's
        // main camera and without returning the local position.
        Vector3 tmpScapos = GameCamera.GetInstance()._mainCamera.WorldToScreenPoint(new Vector3(x,y,z));
        Vector3 pos= UICamera.currentCamera.ScreenToWorldPoint(new Vector3(tmpScapos.x, tmpScapos.y, tmpScapos.z));
        pos.z = 0;
        go.transform.localPosition = Vector3.zero;
        go.transform.position = pos;


    }
    /// <summary>
    /// Fills and returns the shared _local_pos array; copy the values if an earlier result must
    /// survive the next call.
    /// </summary>
    public float[] GetLocalPosition()
    {
        Vector3 pos = go.transform.localPosition;
        _local_pos[0] = pos.x;
        _local_pos[1] = pos.y;
        _local_pos[2] = pos.z;
        return _local_pos;
    }

    private float[] _pos = new float[3];
    /// <summary>
    /// Same buffer reuse as GetLocalPosition, with the world position in _pos.
    /// </summary>
    public float[] GetPosition()
    {
        Vector3 pos = go.transform.position;
        _pos[0] = pos.x;
        _pos[1] = pos.y;
        _pos[2] = pos.z;
        return _pos;
    }

    private float[] _screen_pos = new float[3];

    /// <summary>
    /// Projects through UICamera.mainCamera; x and y are screen pixels and z is the distance from
    /// that camera. The _screen_pos buffer is reused.
    /// </summary>
    public float[] GetScreenPos()
    {
        Vector3 scrpos = UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
        _screen_pos[0] = scrpos.x;
        _screen_pos[1] = scrpos.y;
        _screen_pos[2] = scrpos.z;
        
        return _screen_pos;
    }

    /// <summary>
    /// Inverse of GetScreenPos. z must be a distance in front of the UI camera for
    /// ScreenToWorldPoint to place the object usefully.
    /// </summary>
    public void SetScreenPos(float x,float y,float z)
    {
        Vector3 pos = UICamera.mainCamera.ScreenToWorldPoint(new Vector3(x, y, z));
        go.transform.position = pos;
    }

    /// <summary>
    /// Logs through TDDebug and returns null when go has no UIWidget.
    /// </summary>
    UIWidget GetUIWidget()
    {
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget == null)
        {
            TDDebug.Error(string.Format("can not find UIWidget from {0}",go.name));
            return null;
        }
        return widget;

    }
    //设置锚点
    public void SetWidgetSize(int x,int y)
    {
        // Sets the widget's pixel width and height; this one looks up the UIWidget directly
        // instead of through GetUIWidget.
        UIWidget widget = go.GetComponent<UIWidget>();
        widget.width = x;
        widget.height = y;
    }

    //获取尺寸
    private float[] widgetsize=new float[2];
    public float[] GetWidgetSize()
    {
        UIWidget widget = GetUIWidget();
        // localSize is the widget's own size, and the result goes into the reused widgetsize
        // buffer.
        Vector2 size = widget.localSize; //获取得到的是视图的大小
        widgetsize[0] = size.x;
        widgetsize[1] = size.y;

        return widgetsize;

    }

    //获取屏幕宽高
    public static int[] GetScreenSize()
    {
        // Returns a new array with the current Screen width and height in pixels.
        int[] size = new int[2];
        size[0] = Screen.width;
        size[1] = Screen.height;
        return size;
    }

    /// <summary>
    /// color is a packed 0xRRGGBB integer, and any alpha bits are masked away. Example: 0x336699
    /// gives r=51, g=102, b=153, i.e. (0.2,0.4,0.6) with alpha 1.
    /// </summary>
    public void SetSpriteColor(int color)
    {
        UISprite sprite = GetUISprite();
        int r = (color & 0xff0000) >> 16;
        int g = (color & 0x00ff00) >> 8;
        int b = color & 0x0000ff;
        sprite.color = new Color( r / 255f, g / 255f, b / 255f);
    }

    /// <summary>
    /// Same 0xRRGGBB unpacking as SetSpriteColor, applied to the label's colour.
    /// </summary>
    public void SetLabelColor(int color)
    {
        UILabel label = GetUILabel();
        int r = (color & 0xff0000) >> 16;
        int g = (color & 0x00ff00) >> 8;
        int b = color & 0x0000ff;

        label.color = new Color(r / 255f , g / 255f , b / 255f );
      
    }

    public float[] GetPanelSize()
    {
        // GetViewSize is the panel's visible area in pixels.
        UIPanel panel = go.GetComponent<UIPanel>();
        float[] size = new float[2];
        size[0] = panel.GetViewSize().x;
        size[1] = panel.GetViewSize().y;
        return size;
    }

    //进度条控件
    #region 进度条部分
    //打开按钮
    UIButton GetUIButton()
    {
        UIButton btn = go.GetComponent<UIButton>();
        if (btn == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UIButton", go.name));
        }

        return btn;

    }

    /// <summary>
    /// isEnabled is UIButton's interaction switch, which NGUI also uses to show the disabled
    /// colour.
    /// </summary>
    public void EnableButton(bool enable)
    {
        UIButton btn = GetUIButton();
        btn.isEnabled = enable;
    }


    
    /// <summary>
    /// Logs when go has no UIProgressBar and returns the lookup result.
    /// </summary>
    UIProgressBar GetUIProgress()
    {
        UIProgressBar progress = go.GetComponent<UIProgressBar>();
        if (progress == null)
        {
            Debug.LogError(string.Format("{0} has not contains component UIProgress",go.name));
        }

        return progress;
    }

    public void SetProgress(float value)
    {
        UIProgressBar progress = GetUIProgress();
        progress.value = value;
    }

    public float GetProgress()
    {
        UIProgressBar progress = GetUIProgress();
        return progress.value;
    }

    //设置进度条动画
    public void SetAnimProgress(float value, float duration)
    {
        // Animates the bar from its current value to value over duration through a TweenValue
        // already on go; without that component nothing happens.
        UIProgressBar uiProgressBar = GetUIProgress();
        if (uiProgressBar != null)
        {
            TweenValue tweenValue = go.GetComponent<TweenValue>();
            if (tweenValue != null)
            {
                tweenValue.LunchTween(uiProgressBar.value, value, duration);
            }
        }
    }

    /// <summary>
    /// Same as the two-argument overload, and also sets the per-step update callback after the
    /// tween is launched.
    /// </summary>
    public void SetAnimProgress(float value, float duration,TweenValue.delegateUpdate value_update)
    {
        UIProgressBar uiProgressBar = GetUIProgress();

        if (uiProgressBar != null)
        {
            TweenValue tweenValue = go.GetComponent<TweenValue>();
            if (tweenValue != null)
            {
                tweenValue.LunchTween(uiProgressBar.value, value, duration);
                tweenValue.OnValUpdate = value_update;
            }
            
        }
    }

    /// <summary>
    /// activeSelf is this object's own flag; IsActiveInHierarchy also requires every parent to be
    /// active.
    /// </summary>
    public bool IsActive()
    {
        return go.activeSelf;
    }

    public bool IsActiveInHierarchy()
    {
        return go.activeInHierarchy;
    }

    /// <summary>
    /// Stops all iTween animations on go, but only when go has a UIProgressBar.
    /// </summary>
    public void StopAnimProgress()
    {
        UIProgressBar uiProgressBar = GetUIProgress();
        if (uiProgressBar != null)
        {
            iTween.Stop(go);
        }
    }

    #endregion

    #region 数字变化
    /// <summary>
    /// Accepts an optional leading minus followed by characters Char.IsNumber accepts, which
    /// include non-ASCII numerals. Examples: "-12" is true and "12-3" is false. An empty string and
    /// a lone "-" both return true because no character fails the test.
    /// </summary>
    private static bool ValidStringNumber(string number)
    {
        for (int i = 0; i < number.Length; i++)
        {
            char digit = number[i];
            if (i == 0 && digit == '-')
            { //第一位可以使负的标记 
                continue;
            }
            if (!Char.IsNumber(digit))
            {
                return false;
            }
        }
        return true;
    }


    //变成指定数字的动画 全自动动画方法
    public void PlayAnimNumber(float from,float to,float duration,int delay)
    {
        // Adds a TweenValue on first use and sets it to drive a label rather than a progress bar.
        // Then it tweens from from to to over duration after delay.
        TweenValue tweenValue = go.GetComponent<TweenValue>();
        if (tweenValue == null)
        {
            tweenValue = go.AddComponent<TweenValue>();
        }

        tweenValue.IsForLabel = true;
        tweenValue.IsForProgbar = false;
        tweenValue.delay = delay;
        tweenValue.LunchTween(from,to,duration);
    }

    #endregion

    #region 序列动画接口

    /// <summary>
    /// Logs when go has no UISpriteAnimation and returns the lookup result.
    /// </summary>
    UISpriteAnimation GetUISpriteAnimation()
    {
        UISpriteAnimation anim = go.GetComponent<UISpriteAnimation>();

        if (anim == null)
        {
            TDDebug.Error(string.Format("{0} not contains UISpriteAnimation!",go.name));
        }
        return anim;
    }

    //播放帧动画   首先设置好精灵的开始名字
    public void PlayFrameAnim(int persecond)
    {
        // Restarts the frame animation from its first frame at persecond frames per second.
        UISpriteAnimation anim = GetUISpriteAnimation();
        anim.framesPerSecond = persecond;
        anim.ResetToBeginning();
        anim.Play();
    }

    /// <summary>
    /// Pause keeps the current frame; PlayFrameAnim later restarts from the beginning.
    /// </summary>
    public void StopFrameAnim()
    {
        UISpriteAnimation anim = go.GetComponent<UISpriteAnimation>();
        anim.Pause();
    }


    /// <summary>
    /// Read-only Lua-facing name that reads go.name through GetName.
    /// </summary>
    public string name
    {
        get
        {
            return GetName();
        }
    }

    public string GetName()
    {
        return go.name;
    }

    public void SetName(string name)
    {
        go.name = name;
    }

    /// <summary>
    /// Adds a CustomData component on first use; the string and the number below share that
    /// component.
    /// </summary>
    public void SetCustomString(string customstring)
    {
        CustomData data = go.GetComponent<CustomData>();
        if (data == null)
        {
            data = go.AddComponent<CustomData>();
        }
        data.CustomStr = customstring;
    }

    /// <summary>
    /// Returns an empty string both when the component is missing and when no string was stored.
    /// </summary>
    public string GetCustomString()
    {
        CustomData data = go.GetComponent<CustomData>();
        if (data == null || data.CustomStr==null)
        {
            return string.Empty;
        }
        return data.CustomStr;
    }

    public void SetCustomNumber(long number)
    {
        CustomData data = go.GetComponent<CustomData>();
        if (data == null)
        {
            data = go.AddComponent<CustomData>();
        }
        data.CustomNumber = number;
    }

    /// <summary>
    /// Returns 0 without a CustomData component, which reads the same as a stored 0.
    /// </summary>
    public long GetCustomNumber()
    {
        CustomData data = go.GetComponent<CustomData>();
        if (data == null)
        {
            return 0;
        }
        return data.CustomNumber;
    }

    /// <summary>
    /// A UIGrid takes precedence; the table is changed only when there is no grid.
    /// </summary>
    public void SetHideInactive(bool state)
    {
        if (go.GetComponent<UIGrid>() != null)
        { 
            go.GetComponent<UIGrid>().hideInactive=state;
            }
         else if (go.GetComponent<UITable>() != null)
        {
            go.GetComponent<UITable>().hideInactive = state;
       }
    }

    /// <summary>
    /// Destroys the list's children, again with the grid before the table. When hideInactive is
    /// false, index 0 of the child list is kept: with five children, indices 1 to 4 are destroyed.
    /// With hideInactive true the loop starts at 0.
    /// </summary>
    public void ClearItem()
    {
        if (go.GetComponent<UIGrid>() != null)
        {
            UIGrid grid = go.GetComponent<UIGrid>();
            int startIndex = 0;
            if (!grid.hideInactive)
                startIndex = 1;
            List<Transform> childs = grid.GetChildList();
            for (int i = startIndex; i < childs.Count; i++)
            {
                Transform child = childs[i];
                // Destroy takes effect at the end of the frame. Detaching first removes the child
                // from the list before repositionNow makes the grid lay out again.
                child.parent = null;
                GameObject.Destroy (child.gameObject);
            }
            grid.repositionNow = true;
        }
        else if (go.GetComponent<UITable>() != null)
        {
            UITable grid =  go.GetComponent<UITable>();
            int startIndex = 0;
            if (!grid.hideInactive)
                startIndex = 1;
            List<Transform> childs = grid.GetChildList();
            for (int i = startIndex; i < childs.Count; i++)
            {
                Transform child = childs[i];
                child.parent = null;
                GameObject.Destroy(child.gameObject);
            }
            grid.repositionNow = true;
        }
    }

    //不用时候 一定要释放 否则会内存泄漏
    public static void LoadAsset(string atlasname, string panelname, AssetBundleManage.LoadDependDelegate callback)
    {
        // Note the order: NGUIManager takes panelname before atlasname. Each load should be paired
        // with ReleaseDynamicAtlas using the same names.
        NGUIManager.DynamicLoadAsset(panelname, atlasname, callback);
    }

    public static void ReleaseDynamicAtlas(string panelname, string atlasname)
    {
        // A null atlas name is ignored, so releasing an atlas that was never loaded by name does
        // nothing.
        if (atlasname != null)
        {
            NGUIManager.ReleaseDynamicAsset(panelname, atlasname);    
        }
    }

    #endregion

    #region 按钮状态
    //设置按钮状态
    public void SetToggleState(bool state)
    {
        // Sets value on every UIToggle on go; NGUI toggles in a group react to a toggle being
        // switched on.
        UIToggle[] toggles = go.GetComponents<UIToggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].value = state;
        }
    }

    /// <summary>
    /// startsActive is the state a toggle takes when it starts.
    /// </summary>
    public void SetTogleStarActive(bool state)
    {
        UIToggle[] toggles = go.GetComponents<UIToggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].startsActive = state;
        }
    }

    public void SetTogleEnable(bool enable)
    {
        UIToggle[] toggles = go.GetComponents<UIToggle>();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].enabled = enable;
        }
    }

    /// <summary>
    /// The result depends only on the toggle group number, not on this object: it wraps whichever
    /// toggle in that group is active.
    /// </summary>
    public NGUIWraper GetActiveToggleItem(int group)
    {
        UIToggle toggle = UIToggle.GetActiveToggle(group);


        return GetWraper(toggle.gameObject);
    }

    public bool GetToggleState()
    {
        UIToggle toggle = go.GetComponent<UIToggle>();
        return toggle.value;
    }

    #endregion

    #region 路径
    /// <summary>
    /// Static; the path is built by NGUIManager from the wrapper's object.
    /// </summary>
    public static string GetHierPath(NGUIWraper wraper)
    {
        return NGUIManager.GetHierPath(wraper.go);
        
    }
    #endregion

    //尺寸碰撞UI
    public void AddBoxCollider()
    {
        // NGUITools sizes the added collider to the widget's bounds.
        NGUITools.AddWidgetCollider(go);
        return;
    }

    private float[] boxsize=new float[3];
    /// <summary>
    /// Returns the collider size in the reused boxsize buffer, or null when there is no
    /// BoxCollider.
    /// </summary>
    public float[] GetBoxSize()
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider==null)
        {
            return null;
        }
        boxsize[0] = collider.size.x;
        boxsize[1] = collider.size.y;
        boxsize[2] = collider.size.z;
        return boxsize;
    }

    public void SetBoxSize(float x,float y,float z)
    {
        BoxCollider collider = go.GetComponent<BoxCollider>();
        if (collider==null)
        {
            return;
        }
        collider.size = new Vector3(x, y, z);
    }

    public static void SetDupCameraAnim(bool bis, string name)
    {
		NGUIManager.SetDupCameraAnim (bis, name);

    }


    /// <summary>
    /// Repositions a UIGrid if present, otherwise a UITable.
    /// </summary>
    public void RefreshListPostion()
    {
        UIGrid grid = go.GetComponent<UIGrid>();
        if (grid!=null)
        {
            grid.Reposition();
        }
        else
        {
            UITable table = go.GetComponent<UITable>();
            if (table!=null)
            {
                table.Reposition();
            }
        }

           
    }

    public void ResetGridPosition()
    {
        UIGrid grid = go.GetComponent<UIGrid>();
        if(grid!=null)
        {
            grid.Reposition();
        }
    }
    /// <summary>
    /// Sets repositionNow as well as repositioning at once, so the table lays out again on its next
    /// update.
    /// </summary>
    public void ResetTabelPosition()
    {
        UITable table = go.GetComponent<UITable>();
        if (table!=null)
        {
            table.repositionNow = true;
            table.Reposition();
        }
    }

    /// <summary>
    /// Sibling order also decides UIGrid and UITable order when they do not sort.
    /// </summary>
    public void SetChildIndex(int index)
    {
        go.transform.SetSiblingIndex(index);
    }

    public void SetToLastIndex()
    {
        go.transform.SetAsLastSibling();
    }

    public void SetToFirstIndex()
    {
        go.transform.SetAsFirstSibling();
    }
   


    /// <summary>
    /// Same as ResetScrollView: returns the scroll view on go to its start position.
    /// </summary>
    public void ResetScrollViewPosition()
    {
        UIScrollView view =go.GetComponent<UIScrollView>();
        if (view!=null)
        {
            view.ResetPosition();
        }
    }

    /// <summary>
    /// Installs a comparer on the UITable and the UIGrid, whichever exist. It passes each child's
    /// CustomData number to the Lua function and converts the returned value to int: negative puts
    /// t1 first, positive puts t2 first. Every child needs a CustomData component, set for example
    /// through SetCustomNumber.
    /// </summary>
    public void SetListSortFunction(LuaFunction luafunc)
    {
        UITable table=go.GetComponent<UITable>();
        if (table!=null)
        {
            table.onCustomSort = (Transform t1, Transform t2) =>
            {
                long customnum1= t1.GetComponent<CustomData>().CustomNumber;
                long customnum2 = t2.GetComponent<CustomData>().CustomNumber;

                object ret = luafunc.call(customnum1, customnum2);
                return Convert.ToInt32(ret);

            };
        }
        UIGrid grid = go.GetComponent<UIGrid>();
        if (grid!=null)
        {
            grid.onCustomSort = (Transform t1, Transform t2) =>
                {
                    long customnum1 = t1.GetComponent<CustomData>().CustomNumber;
                    long customnum2 = t2.GetComponent<CustomData>().CustomNumber;

                    object ret = luafunc.call(customnum1, customnum2);
                    return Convert.ToInt32(ret);
                };
        }
        
    }

    /// <summary>
    /// Values 0 to 4 are cast to both UITable.Sorting and UIGrid.Sorting; values outside that range
    /// change nothing.
    /// </summary>
    public void SetSortStyle(int style)
    {
        if (style>=0&&style<=4)
        {
            UITable table = go.GetComponent<UITable>();
            if(table!=null)
                table.sorting=(UITable.Sorting)style;

            UIGrid grid = go.GetComponent<UIGrid>();
            if(grid!=null)
                grid.sorting=(UIGrid.Sorting)style;
            
        }
    }

    //state为1时从头播放，否则排队播放
    public void PlayAnimation(String animationName, int state)
    {
        // state 1 stops and rewinds all clips and then plays animationName from its start. Any
        // other value queues it behind what is playing. Either way the clip becomes the default
        // and playAutomatically is switched off; an unknown clip name does nothing.
        Animation aniamtion = go.GetComponent<Animation>();
        AnimationClip clip;
        if (aniamtion != null)
        {
            clip = aniamtion.GetClip(animationName);
            if (clip != null)
            {
                if (state == 1)
                {
                    aniamtion.Stop();
                    aniamtion.Rewind();
                    aniamtion.Play(animationName);
                }
                else
                {
                    aniamtion.PlayQueued(animationName);   // 顺序播放使用此函数,于Stop一起使用
                }
                aniamtion.clip = clip;
                aniamtion.playAutomatically = false;
            }
        }
    }

    //播放动画机
    public void PlayAnimator()
    {}

    //加载预设模型
    public void AddShowPrefab( GameObject model,
                    int subtype, float tx, float ty, float tz, float rx, float ry, float rz, float scale
                 , int type)
    {

    }

    //加载效果   参数和加载预设基本一致
    public void AddShowEffect(GameObject model,
          int subtype, float tx, float ty, float tz,float rx,float ry,float rz, float scale, int type)
    {
    }

    /// <summary>
    /// These static methods forward to Rt3DModel, which keys each render-texture model view by the
    /// type number.
    /// </summary>
    public static void DelShowEffect(int type)
    {
        Rt3DModel.DelShow_Eff(type);
    }

    public static void SetOrthographicSize(float size,int type)
    {
        Rt3DModel.SetOrthographicSize(size,type);
    }
    /// <summary>
    /// Returns the new rotation in the shared static _rotangle array, overwritten by the next call
    /// from any instance.
    /// </summary>
    public static float[] RotateRtTarget(float dx, float dy, float dz, int type)
    {
        UnityEngine.Vector3 vec = Rt3DModel.RotateTarget(dx, dy, dz, type);
        _rotangle[0] = vec.x;
        _rotangle[1] = vec.y;
        _rotangle[2] = vec.z;
        return _rotangle;
    }

    public static void MoveTarget(float dx, float dy, float dz, int type)
    {
        Rt3DModel.MoveTarget(dx, dy, dz, type);
    }

    /// <summary>
    /// Adds an RT3DModelShow on first use, gives it the actor's object, and creates its camera at
    /// (tx,ty,tz). That camera gets the field of view, near and far clip planes, an rtw x rth
    /// render size, and an orthographic flag.
    /// </summary>
    public void AddShowActor(ActorWraper actor, float tx, float ty, float tz,float fov,float clpnear,float clpfar, int type, int rtw,int rth,bool bis_ort,bool use_cb)
    {
        RT3DModelShow model = go.GetComponent<RT3DModelShow>();
        if (model==null)
        {
            model = go.AddComponent<RT3DModelShow>();
        }
        model.modelObj = actor.GetObject;
		model.CreateCameraGameObject(new Vector3(tx,ty,tz), fov, clpnear, clpfar, type, rtw, rth, bis_ort,use_cb);
    }

    public void ReleaseModel()
    {
        RT3DModelShow model = go.GetComponent<RT3DModelShow>();
        if (model!=null)
        {
            model.ReleaseModel();
        }
       
    }
	//释放全部
	public static void S3DRelease() {
		Rt3DModel.DestroyAll ();
	}

    #region 鼠标
    //获取鼠标输入信息
    static Vector3 GetMouseVec()
    {
        // The first touch takes priority over the mouse, so on touch devices the mouse position is
        // read only when no finger is down.
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position;
        }
        return Input.mousePosition;
    }

    /// <summary>
    /// Returns the shared static _mousepos buffer; z comes straight from the input position.
    /// </summary>
    public static float[] GetMousePosition() 
    {
        Vector3 vec = GetMouseVec();
        _mousepos[0] = vec.x;
        _mousepos[1] = vec.y;
        _mousepos[2] = vec.z;
        return _mousepos;
    }
    #endregion


    /// <summary>
    /// Expects a TweenAlpha already on go, unlike TweenPosition below, which adds one. It then sets
    /// the range, duration and delay, rewinds, and plays forward.
    /// </summary>
    public void TweenAlpha(float from, float to, float duration, float delay)
    {
        TweenAlpha alpha = go.GetComponent<TweenAlpha>();
        alpha.enabled = true;
        alpha.from = from;
        alpha.to = to;
        alpha.duration = duration;
        alpha.delay = delay;
        alpha.ResetToBeginning();
        alpha.PlayForward();
    }

	//前三个为起始位置  中间三个为目标位置  后两个是时间
    public void TweenPosition(float from_x,float from_y,float from_z,float to_x,float to_y,float to_z,float duration, float startdelay)
    {
        // Adds a TweenPosition on first use, then configures, rewinds and plays it forward, so
        // each call restarts from the given start point.
        TweenPosition tween = go.GetComponent<TweenPosition>();
        if (tween==null)
        {
            tween = go.AddComponent<TweenPosition>();
        }

        tween.enabled = true;
        tween.from = new Vector3(from_x,from_y,from_z);
        tween.to = new Vector3(to_x,to_y,to_z);
        tween.duration = duration;
        tween.delay = startdelay;
        tween.ResetToBeginning();
        tween.PlayForward();
        
    }

    //设置缩放
    public void SetScale(float x,float y,float z)
    {
        go.transform.localScale = new Vector3(x,y,z);
    }


    /// <summary>
    /// Sets the sprite tint to opaque black when isGray and opaque white otherwise, replacing any
    /// earlier tint.
    /// </summary>
    public void SetSpriteGray(bool isGray)
    {
        UISprite sprite = GetUISprite();
        if (sprite != null)
        {
            if (isGray)
            {
                sprite.color = new Color(0, 0, 0, 1);
            }
            else
            {
                
                sprite.color = new Color(1, 1, 1, 1);   
            }
            
        }

    }


    //获取文本的像素大小
    public float[] GetStringPixelSize()
    {
        // printedSize is the size of the text as printed, in pixels; the method returns null when
        // there is no label.
        UILabel txtLabel = GetUILabel();
        float[] size=null;
        if (txtLabel!=null)
        {
            
            Vector2 sizef=txtLabel.printedSize;
            
            size = new float[2];
            size[0] = sizef.x;
            size[1] = sizef.y;

        }
        return size;
    }

    //播放界面中的动画
    public void PlayUITween(int group)
    {
        // Sets which tween group UIPlayTween drives and passes false to its Play method.
        UIPlayTween tween = go.GetComponent<UIPlayTween>();
        if (tween!=null)
        {
            tween.tweenGroup = group;
            tween.Play(false);
        }
    }


    public void EnableSound(bool enable)
    {
        // The true argument includes inactive children, so sounds on hidden items are switched
        // too.
        UIPlaySound[] sounds = go.GetComponentsInChildren<UIPlaySound>(true);
        if (sounds!=null&&sounds.Length>0)
        {
            for (int i = 0; i < sounds.Length; i++)
            {
                sounds[i].enabled = enable;    
            }
        }
        

    }

    public void ClearPopupList()
    {
        // Empties the items of the popup list, if go has one.
        UIPopupList list = go.GetComponent<UIPopupList>();
        if (list!=null)
        {
            list.Clear();    
        }
        

    }

    public void AddPopupListItem(string item)
    {
        UIPopupList list = go.GetComponent<UIPopupList>();
        if (list!=null)
        {
            list.AddItem(item);    
        }
        
    }

    /// <summary>
    /// The total number of items is |min| + |max|, and only that many children, counted from the
    /// first, stay active. Example: min=-10 and max=0 keep 10 children active and set minIndex -9
    /// and maxIndex 0, which covers ten indexes.
    /// </summary>
    public void SetWraperRange(int min,int max)
    {
        UIWrapContent contents=go.GetComponent<UIWrapContent>();
        if (contents!=null)
        {
            int tmp_min = min;
            int tmp_max = max;

            if (tmp_min<0)
            {
                tmp_min=-tmp_min;
            }
            if (tmp_max<0)
            {
                tmp_max = -tmp_max;
            }

            int count = tmp_min + tmp_max; //给出多少个有效的对象


            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform child = go.transform.GetChild(i);
                if (i<count)
                {
                    child.gameObject.SetActive(true);    
                }
                else
                {
                    child.gameObject.SetActive(false);    
                }
            }

            contents.minIndex = min+1;
            contents.maxIndex = max;
        }
        
    }

    public void SetDragScrollViewEnable(bool enable)
    {
        // Only direct children are checked, so deeper UIDragScrollView components keep their
        // state.
        int count = go.transform.childCount;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                UIDragScrollView dragcom=go.transform.GetChild(i).GetComponent<UIDragScrollView>();
                if (dragcom!=null)
                {
                    dragcom.enabled = enable;

                }
            }

        }
    }
    //不能清空创建一个新的lau对象 因为lua 实现的对象是运行在堆上的 
    //每次调用lua.doString解释器都会创建一个新的对象，创建老的wraper的时候会设置成空对象，

    //返回wraper 对象
    public static NGUIWraper GetWraper(GameObject go)
    {
        // Returns the wrapper cached in the object's BindWraper component, adding the component on
        // first use. A new wrapper replaces the cached one when it is missing, when its go was
        // cleared by Release, or when its go has another instance ID. Otherwise the same wrapper
        // comes back each time, which keeps its registered callbacks.
        BindWraper package = go.GetComponent<BindWraper>();
        if (package==null)
        {
            package = go.AddComponent<BindWraper>();
            package.wraper =  new NGUIWraper(go);
            return package.wraper as NGUIWraper;
        }

        NGUIWraper wraper = package.wraper as NGUIWraper;
        if (wraper == null)
        {
            package.wraper = new NGUIWraper(go);
            return package.wraper as NGUIWraper;
        }
        else if (wraper.go == null)//此wraper上的go被重新创建，所以wraper的go为null
        {
            package.wraper = new NGUIWraper(go);
            return package.wraper as NGUIWraper;
        }
        else if(wraper.go.GetInstanceID()!=go.GetInstanceID())//此wrapper上的go被销毁，重新创建
        {
            package.wraper = new NGUIWraper(go);
            return package.wraper as NGUIWraper;
        }

        return wraper;
        
    }

#region 批量刷新item
   
    /// <summary>
    /// wraperindex is the position within the recycled children and realindex is the data index
    /// UIWrapContent is showing there.
    /// </summary>
    public delegate void WraperContentUpdateCallBack(NGUIWraper wraper,int wraperindex,int realindex);

    /// <summary>
    /// Adapts UIWrapContent's GameObject callback to the wrapper-based delegate stored by
    /// RegWraperListUpdate.
    /// </summary>
    void UpdateCall(GameObject go, int wrapIndex, int realIndex)
    {
        wraperContentCallBack(GetWraper(go), wrapIndex, realIndex);
    }


    private WraperContentUpdateCallBack wraperContentCallBack;
    public void RegWraperListUpdate(WraperContentUpdateCallBack cb)
    {
        // Replaces any earlier onInitializeItem handler, so each list has one Lua update callback.
        UIWrapContent wraper = go.GetComponent<UIWrapContent>();
        wraper.onInitializeItem = UpdateCall;
        this.wraperContentCallBack = cb;
    }

    /// <summary>
    /// Indexes raw sibling order, which UIWrapContent rearranges as it recycles items, so an index
    /// is not a data index.
    /// </summary>
    public NGUIWraper GetWraperItem(int index)
    {
        UIWrapContent wraper = go.GetComponent<UIWrapContent>();
        if (wraper != null)
        {
            if (index >= 0 && index < go.transform.childCount)
            {
                Transform child = go.transform.GetChild(index);
                return GetWraper(child.gameObject);
            }
            
        }
        return null;
            
    }

    /// <summary>
    /// Lays the children out in a row from 0: with itemSize 100 they go to x = 0,100,200 for
    /// horizontal movement, or y = 0,-100,-200 otherwise. It then re-sorts them and resets the
    /// scroll view. GetComponentInParent also checks go itself.
    /// </summary>
    public void ResetWraperList()
    {
        UIWrapContent wraper = go.GetComponent<UIWrapContent>();
        if (wraper!=null)
        {
            UIScrollView scrollview = go.GetComponentInParent<UIScrollView>();
            if (scrollview!=null)
            {
                int count = go.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    Transform tran = go.transform.GetChild(i);
                    tran.localPosition = scrollview.movement==UIScrollView.Movement.Horizontal ? new Vector3(i*wraper.itemSize,0,0) 
                        : new Vector3(0,-i*wraper.itemSize,0);
                }
                wraper.SortBasedOnScrollMovement();
                scrollview.ResetPosition();
            }
        }
    }

    //设置对齐方式
    public void SetPivot(int pivot)
    {
        // Values 0 to 8 are cast to UIWidget.Pivot, which has nine values; others leave the pivot
        // unchanged.
        UIGrid grid = go.GetComponent<UIGrid>();
        if (pivot >= 0 && pivot <= 8)
        {
            grid.pivot = (UIWidget.Pivot)pivot;
        }
    }

    /// <summary>
    /// Same 0 to 8 pivot range, applied to the scroll view's contentPivot.
    /// </summary>
    public void SetScrollViewPivot(int pivot)
    {
        UIScrollView scrollview = go.GetComponent<UIScrollView>();
        if (scrollview != null && pivot >= 0 && pivot <= 8)
        {
            scrollview.contentPivot = (UIWidget.Pivot)pivot;
        }
    }


    /// <summary>
    /// These three methods forward to a NavigateScrollView component on go when one is present.
    /// </summary>
    public void WraperListIndex(int index)
    {
        NavigateScrollView view = go.GetComponent<NavigateScrollView>();
        if (view!=null)
        {
            view.LocateIndex(index);
            
        }
    }

    public void WraperListReFillData()
    {
        NavigateScrollView view = go.GetComponent<NavigateScrollView>();
        if (view != null)
        {
            view.ReFillData();

        }
    }

    public void ResetWraperListIndex()
    {
        NavigateScrollView view = go.GetComponent<NavigateScrollView>();
        if (view != null)
        {
            view.ResetIndex();

        }
    }

	//NGUI 更新list
	public void UpdateWraperList()
	{
		// Sorts the children by position, then wraps them so the visible items are filled again.
		UIWrapContent wraper = go.GetComponent<UIWrapContent>();
		if (wraper!=null)
		{
			wraper.SortBasedOnScrollMovement();
			wraper.WrapContent();
		}
	}


    #endregion

    /// <summary>
    /// Looks up a URL in the label text at UICamera.lastHit.point, the world point of the last
    /// raycast hit; returns an empty string without a label.
    /// </summary>
    public string GetClickURL()
    {
        UILabel txtLabel = GetUILabel();
        if (txtLabel!=null)
        {
		    return txtLabel.GetUrlAtPosition(UICamera.lastHit.point);
        }

        return string.Empty;
    }

    /// <summary>
    /// lastEventPosition is in screen pixels, and a new array is returned each call.
    /// </summary>
    public float[] GetClickPos()
    {
        float[] pos=new float[2];
        pos[0] = UICamera.lastEventPosition.x;
        pos[1] = UICamera.lastEventPosition.y;
        return pos;

    }

    //重新播放pathtravel路径动画
    public void PlayTweenPath(PathTravel.Callback callback)
    {
        // Restarts the PathTravel animation on go with the callback; nothing happens without the
        // component.
        PathTravel travel = go.GetComponent<PathTravel>();
        if (travel == null)     return;

        travel.RePlaye(callback);
    }
    //设置渲染队列
    public void SetRenderQueue(int queueid)
    {
        // Includes inactive children, so every EffectUiQueue below go gets the same render-queue
        // offset.
        EffectUiQueue[] allComs = go.GetComponentsInChildren<EffectUiQueue>(true);

        for (int i = 0; i < allComs.Length; i++)
        {
            allComs[i].rendererQOffset = queueid;
        }

    }

    //信息广播
    public void SendMessage(string funcname)
    {
        // Unity's GameObject.SendMessage calls the named method on every MonoBehaviour on go. With
        // the default options it logs an error when no component has such a method.
        go.SendMessage(funcname);
    }

    //显示渐变色,需要打开labelshader,设置not exists material widget   color,effectColor
    public void SetLabelGradient(bool enable)
    {
        // Switches the label's gradient on or off; the existing comment lists what the label setup
        // must allow.
        UILabel label = GetUILabel();
        if (label!=null)
        {
            label.applyGradient = enable;    
        }
        
    }

    /// <summary>
    /// supportEncoding lets NGUI parse BBCode such as colour tags in the label text.
    /// </summary>
    public void EnableLabelBBCode(bool enable)
    {
        UILabel label = GetUILabel();
        if (label != null)
        {
            label.supportEncoding = enable;
        }
    }

    public void SetRichText(string richtxt)
    {
        // The text is parsed by RichTextConstructor; without that component the call logs and
        // returns.
        RichTextConstructor construct = go.GetComponent<RichTextConstructor>();
        if (construct == null)
        {
            TDDebug.Error(string.Format("can not find RichTextConstuctor Componet from  {0}",go.name));
            return;
        }
        construct.ParseRichText(richtxt);

    }
    #region 模型部分
    //设置旋转目标
    public void SetSpinMouseTarget(ActorWraper actor)
    {
        // Points SpinWithMouse on go at the actor's transform; the overload below does the same
        // for a GameObjectWraper.
        SpinWithMouse spin = go.GetComponent<SpinWithMouse>();
        spin.target = actor.GetTransform();
    }

    public void SetSpinMouseTarget(GameObjectWraper Wraper)
    {
        SpinWithMouse spin = go.GetComponent<SpinWithMouse>();
        spin.target = Wraper.GetTransform();
    }
    #endregion

    //强行性显示动画效果
    public void ShowAnim()
    {
        // Unlike Show, this goes straight to UIActivationPlay and does not call NGUIManager.
        UIActivationPlay play = go.GetComponent<UIActivationPlay>();
        if (play==null)
        {
            Debug.LogWarning(string.Format("can not find script UIActivationPlay"));
            return;
        }
        play.PlayShow();
    }

    //强行性隐藏动画效果
    public void HideAnim()
    {
        UIActivationPlay play = go.GetComponent<UIActivationPlay>();
        if (play == null)
        {
            Debug.LogWarning(string.Format("can not find script UIActivationPlay"));
            return;
        }

        play.PlayHide();
    }

    public void SetDontDestroy()
    {
        // Unity keeps only root objects across scene loads with DontDestroyOnLoad, so go should
        // have no parent.
        GameObject.DontDestroyOnLoad(go);
    }

    /// <summary>
    /// Called by Show for objects on the ngui_blur layer, and callable directly.
    /// </summary>
    public void OpenBlur()
    {
        TdBlur blur = go.GetComponent<TdBlur>();
        if (blur!=null)
        {
            blur.OpenBlur();
        }
    }

    public void CloseBlur()
    {
        TdBlur blur = go.GetComponent<TdBlur>();
        if (blur!=null)
        {
            blur.CloseBlur();       
        }
    }

    public string GetLayerName()
    {
        // LayerMask.LayerToName returns an empty string for a layer with no name, which never
        // equals "ngui_blur".
        return LayerMask.LayerToName(go.layer);
    }

    public void PlayITweenPath()
    {
        PathTravel pathTravel = go.GetComponent<PathTravel>();
        if (pathTravel == null)
        { return; }
        // Same as PlayTweenPath but without a finish callback.
        pathTravel.RePlaye(null);
    }

    //界面上的tween动画回调
    public void RegTweenFinishCallBack(EventDelegate.Callback cb, int index)
    {
        // Finds the tweener at position index among those on go and makes cb its finish handler,
        // replacing earlier handlers through SetOnFinished. An index outside the array does
        // nothing.
        UITweener[] tweens = go.GetComponents<UITweener>();
        if (tweens == null)
        {
            TDDebug.Error("can not find any tweener!");
            return;
        }

        for (int i = 0; i < tweens.Length; i++)
        {
            if (index == i)
            {
                tweens[i].SetOnFinished(new EventDelegate(cb));
                return;
            }
        }

    }

    public int GetSibLingIndex()
    {
        return go.transform.GetSiblingIndex();
    }
    

    #region 事件监听
    /*添加点击事件监听*/
    private void OnClick(GameObject obj)
    {
        // Each On* handler wraps the sender with GetWraper and calls the stored delegate.
        clickcb(GetWraper(obj));
    }

    private void OnDBClick(GameObject obj)
    {
        dbclickcb(GetWraper(obj));
    }

    private void OnHover(GameObject obj,bool state)
    {
        hovercb(GetWraper(obj), state);
    }

    private void OnPress(GameObject obj, bool state)
    {
        presscb(GetWraper(obj), state);
    }

    private void OnSelect(GameObject obj, bool state)
    {
        selectcb(GetWraper(obj), state);
    }

    private void OnScroll(GameObject obj, float delta)
    {
        scrollcb(GetWraper(obj), delta);
    }

    private void OnDrageStar(GameObject obj)
    {
        dragstarcb(GetWraper(obj));
    }

    /// <summary>
    /// The same dragpos array is refilled and passed on every drag event.
    /// </summary>
    private void OnDrag(GameObject obj, Vector2 delta)
    {
        dragpos[0] = delta.x;
        dragpos[1] = delta.y;

        dragcb(GetWraper(obj), dragpos);
    }

    private void OnDragOver(GameObject obj)
    {
        dragovercb(GetWraper(obj));
    }

    private void OnDragOut(GameObject obj)
    {
        dragoutcb(GetWraper(obj));
    }

    private void OnDragEnd(GameObject obj)
    {
        dragendcb(GetWraper(obj));
    }

    private void OnDrop(GameObject go, GameObject obj)
    {
        dropcb(GetWraper(go), GetWraper(obj));
    }

    private void OnKey(GameObject obj, KeyCode key)
    {
        keycb(GetWraper(obj), key);
    }

    /// <summary>
    /// Reads the value from a UIProgressBar first and from a UISlider otherwise, passing 0 when go
    /// has neither.
    /// </summary>
    private void OnChange()
    {

        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        float val = 0;
        if (bar != null)
        {
            val = bar.value;
        }
        else
        {
            UISlider slider = go.GetComponent<UISlider>();
            if (slider!=null)
            {
                val = slider.value;
            }
        }
        
        valuechangedcb(GetWraper(go), val);
    }

    void OnToolTip(GameObject obj, bool show)
    {
        tooltipcb(GetWraper(obj), show);
    }

    /// <summary>
    /// Forwards to scrollcb, the same delegate RegOnScroll stores.
    /// </summary>
    private void OnValueChanged(GameObject obj, float value)
    {
        scrollcb(GetWraper(obj), value);
    }


	//以下123最重要

    //点击事件
    public void RegOnClick(VoidDelegate cb)
    {
        // UIEventListener.Get adds the listener when missing. The slot is assigned with =, so it
        // replaces earlier handlers, and a later Reg call replaces the Lua callback. The listener
        // holds this wrapper's method, so events reach the callback stored in this instance.
        UIEventListener.Get(go).onClick = OnClick;
        this.clickcb = cb;
    }

    /// <summary>
    /// Returns the callback stored by RegOnClick, or null if none was registered.
    /// </summary>
    public VoidDelegate GetOnClick()
    {
        return this.clickcb;
    }


    //双击事件
    public void RegOnDoubleClick(VoidDelegate cb)
    {
        UIEventListener.Get(go).onDoubleClick = OnDBClick;
        this.dbclickcb = cb;
    }

    //悬停事件
    public void RegOnHover(BoolDelegate cb)
    {
        UIEventListener.Get(go).onHover = OnHover;
        this.hovercb = cb;
    }


    //按压
    public void RegOnPress(BoolDelegate cb)
    {
        UIEventListener.Get(go).onPress = OnPress;
        this.presscb = cb;
    }

    //选中事件
    public void RegOnSelect(BoolDelegate cb)
    {
        UIEventListener.Get(go).onSelect = OnSelect;
        this.selectcb = cb;
    }

    //滚动事件
    public void RegOnScroll(FloatDelegate cb)
    {
        UIEventListener.Get(go).onScroll = OnScroll;
        this.scrollcb = cb;
    }

    //拖拽开始事件
    public void RegOnDragStar(VoidDelegate cb)
    {
        UIEventListener.Get(go).onDragStart = OnDrageStar;
        this.dragstarcb = cb;
    }

    //拖拽事件
    public void RegOnDrag(VectorDelegate cb)
    {
        UIEventListener.Get(go).onDrag = OnDrag;
        this.dragcb = cb;
    }

    //拖拽结束和拖拽失去焦点
    public void RegOnDragOver(VoidDelegate cb)
    {
        // Same pattern as RegOnClick for each event; only the UIEventListener slot and the
        // delegate field differ.
        UIEventListener.Get(go).onDragOver = OnDragOver;
        this.dragovercb = cb;
    }

    //拖拽失去焦点
    public void RegOnDragOut(VoidDelegate cb)
    {
        UIEventListener.Get(go).onDragOut = OnDragOut;
        this.dragoutcb = cb;
    }

    //拖拽结束
    public void RegOnDragEnd(VoidDelegate cb)
    {
        UIEventListener.Get(go).onDragEnd = OnDragEnd;
        this.dragendcb = cb;
    }

    //拖拽落下 go是拖拽者 obj是落下者
    public void RegOnDrop(ObjectDelegate cb)
    {
        UIEventListener.Get(go).onDrop = OnDrop;
        this.dropcb = cb;
    }

    //键盘响应事件
    public void RegOnKey(KeyCodeDelegate cb)
    {
        UIEventListener.Get(go).onKey = OnKey;
        this.keycb = cb;
    }

    public void RegOnToolTip(BoolDelegate cb)
    {
        UIEventListener.Get(go).onTooltip = OnToolTip;
        this.tooltipcb = cb;
    }

	//进度条改变val
    public void RegOnValueChange(FloatDelegate cb)
    {
        // Clears the component's onChange list before adding OnChange, so earlier change handlers
        // on the bar or slider are removed. A UIProgressBar is used first, then a UISlider; with
        // neither, cb is not stored.
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        if (bar != null)
        {
            bar.onChange.Clear();
            EventDelegate.Add(bar.onChange, OnChange);
            this.valuechangedcb = cb;
        }
        else
        {
            UISlider slider = go.GetComponent<UISlider>();
            if (slider!=null)
            {
                slider.onChange.Clear();
                EventDelegate.Add(slider.onChange, OnChange);
                this.valuechangedcb = cb;
            }
        }
        
    }

    /// <summary>
    /// numberOfSteps makes the slider snap to that many positions; 0 means no snapping.
    /// </summary>
    public void SetUISliderSteps(int steps)
    {
        UISlider slider = go.GetComponent<UISlider>();
        if (slider!=null)
        {
            slider.numberOfSteps = steps;
        }
    }


	//输入框发生改变
    private void OnTextChange()
    {
        // Passes the input's current value along with this object's wrapper to the text-change
        // callback.
        UIInput input = go.GetComponent<UIInput>();
        textchangecb(GetWraper(go), input.value);


    }

    //text change
    public void RegOnTextChange(stringDelegate cb)
    {
        // Adds OnTextChange to the input's onChange list without clearing it, unlike
        // RegOnValueChange.
        UIInput input = go.GetComponent<UIInput>();

        if (input!=null)
        {
            EventDelegate.Add(input.onChange, OnTextChange);
            this.textchangecb = cb;
        }
        else
        {
            TDDebug.Error(go.name + " can not find uiinput component! RegOnTextChange is failed!");
        }
    }

    //检测UI是否有点点击
    public static bool IsMouseOverUI
    {
        // Static; the answer comes from NGUIManager.IsMouseOverUI.
        get
        {
            return NGUIManager.IsMouseOverUI;
        }
    }



    #endregion

    //返回屏幕坐标系
    public float[] WorldToScreenPoint()
    {

        // Same projection as GetScreenPos, but it returns a new array each call.
        Vector3 vec = UICamera.mainCamera.WorldToScreenPoint(go.transform.position);
        float[] pos=new float[3];
        pos[0] = vec.x;
        pos[1] = vec.y;
        pos[2] = vec.z;
        
        return pos;

        
    }

    #region scrollbar
    /// <summary>
    /// numberOfSteps makes the scrollbar snap to that many positions; nothing happens without a
    /// UIScrollBar.
    /// </summary>
    public void SetScrollBarSteps(int steps)
    {
        UIScrollBar bar = go.GetComponent<UIScrollBar>();
        if (bar==null)
        {
            return;
        }
        bar.numberOfSteps = steps;
    }

    public float GetScrollBarValue()
    {
        // Returns 0 without a UIScrollBar, which reads the same as a bar at its start.
        UIScrollBar bar = go.GetComponent<UIScrollBar>();
        if (bar==null)
        {
            return 0;
        }
        return bar.value;
    }

    //ugui和NGUI中存在两种ScrollBar,一种是ScrollBar用的是value,另一种是slider用的是value,所以这里是分开写的
    public void SetScrollBarValue(float value)
    {
        // Sets the value on a UIScrollBar and on a UISlider, whichever are present.
        UIScrollBar bar = go.GetComponent<UIScrollBar>();
        if (bar!=null)
        {
            bar.value = value;
        }
        UISlider bar1 = go.GetComponent<UISlider>();
        if (bar1 != null)
        {
            bar1.value = value;
        }
    }
    #endregion

	//动态添加describe文本框
	public void AddHUDText(string str, float r, float g, float b, float a)
	{
		// Fills the shared hudcolor field and adds the text with that colour, passing 0f as the
		// third argument to HUDText.Add.
		HUDText hudText = go.GetComponent<HUDText>();
		if (hudText == null)
		{
			TDDebug.Error("HUDText is null");
			return;
		}
		hudcolor.r = r;
		hudcolor.g = g;
		hudcolor.b = b;
		hudcolor.a = a;
        hudText.Add(str, hudcolor, 0f);
	}

    /// <summary>
    /// Same as the string form, for a number.
    /// </summary>
    public void AddHUDText(int num, float r, float g, float b, float a)
    {
        HUDText hudText = go.GetComponent<HUDText>();
        if (hudText == null)
        {
            TDDebug.Error("HUDText is null");
            return;
        }
        hudcolor.r = r;
        hudcolor.g = g;
        hudcolor.b = b;
        hudcolor.a = a;
        hudText.Add(num, hudcolor, 0f);
    }
    
    /// <summary>
    /// Adds a number without a colour argument, leaving the colour to HUDText.
    /// </summary>
    public void AddHUDText(int num)
    {
        HUDText hudText = go.GetComponent<HUDText>();
        if (hudText == null)
        {
            TDDebug.Error("HUDText is null");
            return;
        }
        hudText.Add(num, 0f);
    }

    public void AddHUDText(string str)
    {
        HUDText hudText = go.GetComponent<HUDText>();
        if (hudText == null)
        {
            TDDebug.Error("HUDText is null");
            return;
        }
        hudText.Add(str, 0f);
    }

    /// <summary>
    /// Reused colour for the AddHUDText overloads that take channel values.
    /// </summary>
    private Color hudcolor = new Color();

    public static void EnableUIRootFitWidth(bool enable)
    {
        // Static; the fit-width setting is applied by NGUIManager.
        NGUIManager.SetUIRootFitWidth(enable);
    }

    //设置动画机开关
    public void SetAnimatorEnabled(bool isEnabled)
    {
        // Does nothing when go has no Animator.
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = isEnabled;
        }
    }

    //获取传递的值
    //传递position 的参数
    public void TweenGet(int axis)
    {
        // axis is 1-based over TweenPosition components found in go and its active children. axis
        // 1 enables the first, and an axis larger than the count returns without change.
        TweenPosition[] tweens = go.GetComponentsInChildren<TweenPosition>();
        if (tweens.Length < axis)
        {
            return;
        }
        tweens[axis - 1].enabled = true;
    }

    //TweenHeight 传递参数
    public void TweenGetHeight(int axis)
    {
        // Same 1-based selection as TweenGet, over TweenHeight components.
        TweenHeight[] tweens=go.GetComponentsInChildren<TweenHeight>();
        if (tweens.Length<axis)
        {
            return;    
        }
        tweens[axis - 1].enabled = true;

    }

    //TweenScale 传递参数

    public void TweenGetScale(int axis)
    {
        // Same 1-based selection as TweenGet, over TweenScale components.
        TweenScale[] tweens = go.GetComponentsInChildren<TweenScale>();
        if (tweens.Length < axis)
        {
            return;
        }
        tweens[axis - 1].enabled = true;
    }

    #region Update UI Camera Depth
    public static void SetCameraDepth(float depth)
    {
    }

    /// <summary>
    /// Looks up the child named "Camera" under NGUIManager.RootUI on every get and set and reads or
    /// writes its Camera.depth.
    /// </summary>
    public static float CameraDepth
    {
        get
        {
            GameObject uiCamera = NGUIManager.RootUI.transform.Find("Camera").gameObject;
            Camera camera = uiCamera.GetComponent<Camera>();
            return camera.depth;
        }
        set
        {
            GameObject uiCamera = NGUIManager.RootUI.transform.Find("Camera").gameObject;
            Camera camera = uiCamera.GetComponent<Camera>();
            camera.depth = value;
        }
    }
    #endregion


    public void SetStartIndex(int index)
    {
        // This and the next three methods change a FruitsScript on go only when one is present.
        FruitsScript fruits = go.GetComponent<FruitsScript>();
        if (fruits!=null)
        {
            fruits.StartIndex = index;
        }
    }
    
    public void SetStopIndex(int index)
    {
        FruitsScript fruits = go.GetComponent<FruitsScript>();
        if (fruits!=null)
        {
            fruits.StopIndex = index;
        }
    }

    //设置播放结束后的回调函数
    public void SetFruitsEndCallBack(FruitsScript.CallBack callback)
    {
        FruitsScript fruits = go.GetComponent<FruitsScript>();
        if (fruits!=null)
        {
            fruits.SetEndCallBack(callback);
        }
    }

    public void PlayFruits()
    {
        FruitsScript fruits = go.GetComponent<FruitsScript>();
        if (fruits != null)
        {
            fruits.Play();
        }
    }

    public void SetTweenRotationTo(float x,float y,float z)
    {
        // Rewinds the rotation tween before changing its end value, so the next play starts from
        // the beginning towards the new angles.
        TweenRotation rotation = go.GetComponent<TweenRotation>();
        if (rotation!=null)
        {
            rotation.ResetToBeginning();
            rotation.to = new Vector3(x,y,z);
        }
    }

    /// <summary>
    /// Same shape as UIInput's validator: it gets the current text, the insert position and the
    /// typed character, and returns the character to insert.
    /// </summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    //设置检查回调
    public void RegOnValidate(OnValidate validate)
    {
        // The lambda adapts the Lua-facing delegate type to UIInput.onValidate and replaces any
        // earlier validator.
        UIInput input = go.GetComponent<UIInput>();

        input.onValidate = (string text, int charIndex, char addedChar) =>
        {
            return validate(text,charIndex,addedChar);
        };
    }

    //启用盲拖
    public void SetTopDragItemActive(bool isActive)
    {
        // IsTrigger switches the TopDragItem behaviour on or off; nothing happens without the
        // component.
        TopDragItem dragItem = go.GetComponent<TopDragItem>();
        if (dragItem!=null)
        {
            dragItem.IsTrigger = isActive;    
        }

    }

    //孩子数据中心
    /*ListData 对象是UIGrid或UITable的孩子数据
     z[1]={
      label ="Btn_1",
      callback=test_lua.drogetopitemcallback,
      sprirte="btn_bg_normal",
      wraper = ss
        
     }

     */  
    public void BindTopDragRoot(SLua.LuaTable ListData,TopDragItemRoot.CallBack callback)
    {
        // Adds a TopDragItemRoot on first use and gives it the Lua table of item data, laid out as
        // the comment above shows, and the callback.
        TopDragItemRoot rootItem = go.GetComponent<TopDragItemRoot>();
        if (rootItem==null)
        {
            rootItem =  go.AddComponent<TopDragItemRoot>();
        }
        rootItem.ListData = ListData;
        rootItem.callback = callback;
    }

    //让root刷新所有子item
    public void RefreshDragRoot()
    {
        // Asks the TopDragItemRoot to rebuild its items from the bound ListData.
        TopDragItemRoot rootItem = go.GetComponent<TopDragItemRoot>();
        rootItem.Refresh();
    }

    //获取到子orginitem
    public NGUIWraper GetTopDragRootChild(int index)
    {
        // Returns null when the root has no child at index.
        TopDragItemRoot rootItem = go.GetComponent<TopDragItemRoot>();
        Transform child=rootItem.GetChild(index);
        if (child==null)
        {
            return null;
        }

        return GetWraper(child.gameObject);
    }

    //获取item的索引
    public int GetTopDragImteIndex()
    {
        // Index read from the TopDragItem on go.
        TopDragItem dragItem = go.GetComponent<TopDragItem>();
        return dragItem.Index;
    }

    public void SetOnDargTopItem(TopDragItem.OnDargTopItem callback)
    {
        // Replaces the TopDragItem's drag callback.
        TopDragItem dragItem = go.GetComponent<TopDragItem>();
        dragItem.onDragTopItem = callback;
    }

    //改变层级
    public int GetDepth()
    {
        // Returns 0 and logs when go has no UIPanel, which reads the same as a panel at depth 0.
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel==null)
        {
            Debug.LogError("UIPanel is nil");    
            return 0;
        }

        return panel.depth;
    }

    public void SetDepth(int depth)
    {
        
        // Panel depth sets the draw order between panels; without a UIPanel the call logs and
        // changes nothing.
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel!=null)
        {
            panel.depth = depth;    
        }
        else
        {
            Debug.LogError("UIPanel is nil");    
        }
        
    }
    
    public void OpenUrl(string url)
    {
    }

    //----Update UITexture-----
	public void SetUITextureFromSA(string imagename)
    {
        // Hands the texture and image name to NGUIManager.SetUITexture, which loads and assigns
        // the image.
        UITexture texture = go.GetComponent<UITexture>();
        if (texture == null)
        {
            TDDebug.Error("can not find component UITexture in" + go.name);
            return;
        }
        NGUIManager.GetInstance().SetUITexture(texture,imagename);
    }

    public void ReleaseUITexure()
    {
        // Hands the texture back to NGUIManager.ReleaseUITexture.
        UITexture texture = go.GetComponent<UITexture>();
        if (texture == null)
        {
            TDDebug.Error("can not find component UITexture in" + go.name);
            return;
        }
        NGUIManager.GetInstance().ReleaseUITexture(texture);
    }
}
