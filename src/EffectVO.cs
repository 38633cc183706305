/*
 * Holds the settings for one effect request, filled in by the caller. GameEffectManager uses
 * SourceName as both the bundle asset name and the GameObject name, and EffectType to pick the
 * behaviour. Each behaviour reads its positions, speed and timing from it. The Vector fields are
 * fixed points read when needed, while the Transform fields are followed live by the effects that
 * use them.
 */
using UnityEngine;

public class EffectVO {
	
	
	
	private string sourceName;
	
	private int effectType;
	
	private Vector3 startVector;
	
	private Vector3 endVector;
	
	private Transform startTransform;
	
	private Transform endTransform;
	
	private ActorWraper target;
	
	private float speed;
	
	private float lifeTime;

    private float scale;

    private float paroHeight;

    public bool isZero;
	
	/// <summary>
	/// Seconds to wait: CoinEffect waits this long before chasing EndTransform, and
	/// EffectFollowMono before it starts moving.
	/// </summary>
	public float deley;
	
	public delegate void ArriveCallBack(bool isArrive);
	
	private ArriveCallBack _arriveCallBack;
	
	public float Speed
	{
		get { return this.speed; }
		set { this.speed = value; }
	}
	
	public Vector3 StartVector
	{
		get { return this.startVector; }
		set { this.startVector = value; }
	}
	
	public Vector3 EndVector
	{
		get { return this.endVector; }
		set { this.endVector = value; }
	}
	
	public Transform EndTransform
	{
		get { return this.endTransform; }
		set { this.endTransform = value; }
	}
	
	public ActorWraper Target
	{
		get { return this.target; }
		set { this.target = value; }
	}
	
	public string SourceName
	{
		get { return sourceName;}
		set { sourceName = value;}
	}
	
	public ArriveCallBack arrivCallBack
	{
		get { return this._arriveCallBack;}
		set { _arriveCallBack = value; }
	}
	
	public float LifeTime
	{
		get { return this.lifeTime;}
		set { lifeTime = value; }
	}
	
	public int EffectType
	{
		get { return effectType;}
		set { effectType = value; }
	}

    public Transform StartTransform 
    {
        get { return startTransform; }
        set { startTransform = value; }
    }

    public float Scale
    {
        get { return scale; }
        set { scale = value; }
    }

    /// <summary>
    /// Arc height used by EffectJump.
    /// </summary>
    public float ParoHeight
    {
        get { return paroHeight; }
        set { paroHeight = value; }
    }
}
