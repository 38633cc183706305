// Stand-in for NGUI's HUDText: floating entries that stay for their time, then rise and fade away (kept as plain entries; nothing draws them).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float stay, time, offset;
		public float alpha = 1f;
	}

	public float fadeTime = 1f;
	public float riseHeight = 40f;
	public readonly List<Entry> entries = new List<Entry>();

	public bool isVisible { get { return entries.Count > 0; } }

	// Numbers without a colour show red when negative and green otherwise; text shows white.
	public void Add(object obj, float stayDuration)
	{
		bool number = obj is int || obj is float || obj is double || obj is long;
		Add(obj, !number ? Color.white : System.Convert.ToDouble(obj) < 0 ? Color.red : Color.green, stayDuration);
	}

	public void Add(object obj, Color c, float stayDuration)
	{
		entries.Add(new Entry { text = obj == null ? "" : obj.ToString(), color = c, stay = stayDuration });
	}

	void Update()
	{
		for (int i = entries.Count - 1; i >= 0; i--)
		{
			Entry e = entries[i];
			e.time += Time.deltaTime;
			float f = fadeTime > 0 ? Mathf.Clamp01((e.time - e.stay) / fadeTime) : 1;
			e.offset = riseHeight * f;
			e.alpha = 1 - f;
			if (f >= 1) entries.RemoveAt(i);
		}
	}

	void OnDisable() { entries.Clear(); }
}
