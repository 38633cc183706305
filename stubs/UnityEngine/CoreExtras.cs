// Stand-in for members of UnityEngine's core classes that the core stand-in files leave out.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject
	{
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { var r = new List<Component>(); Collect(type, includeInactive, r); return r.ToArray(); }
	}

	public partial class Component
	{
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
	}
}
