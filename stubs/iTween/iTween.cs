// Stand-in for iTween: ValueTo and MoveTo run over frames as an iTween component on the target and report through SendMessage (onupdate/oncomplete, on their *target objects).
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	Hashtable m_Args;
	bool m_IsMove, m_Began, m_Done;
	float m_Time = 1, m_Delay, m_Elapsed, m_From, m_To;
	EaseType m_Ease = EaseType.easeOutExpo;
	Path m_Path;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Tweens a number from "from" to "to", sending each value to onupdate.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, false); }

	// Moves the target through "path" (or to "position") in world space, starting where it stands.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, true); }

	public static void Stop(GameObject target)
	{
		foreach (var t in target.GetComponents<iTween>()) { t.m_Done = true; Destroy(t); }
	}

	static void Launch(GameObject target, Hashtable args, bool move)
	{
		var t = target.AddComponent<iTween>();
		t.m_Args = args; t.m_IsMove = move;
		if (args.Contains("time")) t.m_Time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.m_Delay = Convert.ToSingle(args["delay"]);
		if (args["easetype"] is EaseType e) t.m_Ease = e;
		else if (args["easetype"] is string s) t.m_Ease = (EaseType)Enum.Parse(typeof(EaseType), s, true);
		if (!move) { t.m_From = Convert.ToSingle(args["from"]); t.m_To = Convert.ToSingle(args["to"]); }
	}

	void Update()
	{
		if (m_Done) return;
		if (m_Delay > 0 && (m_Delay -= Time.deltaTime) > 0) return;
		if (!m_Began)
		{
			m_Began = true;
			if (m_IsMove)
			{
				Vector3[] pts = m_Args["path"] as Vector3[] ?? new[] { (Vector3)m_Args["position"] };
				m_Path = new Path(pts.Length > 1 ? PathType.CatmullRom : PathType.Linear, pts, pts.Length > 1 ? 10 : 1);
				m_Path.Build(transform.position);
			}
		}
		m_Elapsed += Time.deltaTime;
		float t = m_Time > 0 ? Mathf.Clamp01(m_Elapsed / m_Time) : 1;
		float e = m_Ease == EaseType.linear || t >= 1 ? t : 1 - Mathf.Pow(2, -10 * t);
		if (m_IsMove) { m_Path.Apply(transform, e, false); Send("onupdate", m_Args["onupdateparams"]); }
		else Send("onupdate", Mathf.LerpUnclamped(m_From, m_To, e));
		if (t < 1 || m_Done) return;
		m_Done = true;
		Send("oncomplete", m_Args["oncompleteparams"]);
		Destroy(this);
	}

	void Send(string key, object value)
	{
		if (!(m_Args[key] is string method)) return;
		GameObject target = m_Args[key + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}
}
