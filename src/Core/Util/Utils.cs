/*
 * Small helpers shared by actors, effects and wrappers: layers over a hierarchy, MD5 hex of a
 * string, colours from hex text and searches below a transform.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Core.Util
{
	public static class Utils
	{
		/// <summary>
		/// Sets the layer of go, and of every object below it when isAll is true.
		/// </summary>
		public static void ChangeLayer(GameObject go, int layer, bool isAll = false)
		{
			go.layer = layer;
			if (!isAll)
				return;
			foreach (Transform child in go.transform)
				ChangeLayer(child.gameObject, layer, true);
		}

		/// <summary>
		/// 32 lowercase hex characters of the MD5 of the UTF-8 bytes.
		/// </summary>
		public static string MD5(string str)
		{
			using (MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
				StringBuilder res = new StringBuilder();
				for (int i = 0; i < data.Length; i++)
					res.Append(data[i].ToString("x2"));
				return res.ToString();
			}
		}

		/// <summary>
		/// "RRGGBB" or "RRGGBBAA", with or without a leading '#'; alpha is 1 when not given.
		/// </summary>
		public static Color hexToColor(string hex)
		{
			hex = hex.TrimStart('#');
			byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
			byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) : (byte)255;
			return new Color32(r, g, b, a);
		}

		/// <summary>
		/// The first object named name anywhere below parent (depth first), or null.
		/// </summary>
		public static Transform GetChildTransformByName(Transform parent, string name)
		{
			foreach (Transform child in parent)
			{
				if (child.name == name)
					return child;
				Transform found = GetChildTransformByName(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Adds every T on parent and below it, active or not, to list.
		/// </summary>
		public static void GetChildComponetsEx<T>(Transform parent, List<T> list)
		{
			list.AddRange(parent.GetComponents<T>());
			foreach (Transform child in parent)
				GetChildComponetsEx<T>(child, list);
		}
	}
}
