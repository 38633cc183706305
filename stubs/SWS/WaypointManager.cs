// Stand-in for Simple Waypoint System's path registry: a PathManager takes its waypoints from its children and is known by name in WaypointManager.Paths.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
	// Holds the scene's paths as children; wakes them all, active or not, so that each is in Paths by its name.
	public class WaypointManager : MonoBehaviour
	{
		public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();

		void Awake()
		{
			foreach (var path in GetComponentsInChildren<PathManager>(true)) path.Register();
		}
	}

	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints;

		void Awake() { Register(); }

		void OnDestroy()
		{
			if (WaypointManager.Paths.TryGetValue(name, out var p) && p == this) WaypointManager.Paths.Remove(name);
		}

		internal void Register()
		{
			if (waypoints == null || waypoints.Length == 0)
			{
				waypoints = new Transform[transform.childCount];
				for (int i = 0; i < waypoints.Length; i++) waypoints[i] = transform.GetChild(i);
			}
			WaypointManager.Paths[name] = this;
		}

		// The waypoints' positions, in world space or in this path's own space.
		public Vector3[] GetPathPoints(bool local = false)
		{
			if (waypoints == null || waypoints.Length == 0) Register();
			var pts = new Vector3[waypoints.Length];
			for (int i = 0; i < pts.Length; i++) pts[i] = local ? transform.InverseTransformPoint(waypoints[i].position) : waypoints[i].position;
			return pts;
		}
	}
}
