// Stand-in for UnityEngine.AI navigation: the whole world is walkable, paths are straight lines, and an agent moves its transform straight to its destination at its speed.
namespace UnityEngine.AI
{
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public bool hit { get; set; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		[SerializeField] float m_Speed = 3.5f, m_AngularSpeed = 120f, m_Acceleration = 8f, m_StoppingDistance, m_Radius = 0.5f, m_Height = 2f;
		[SerializeField] int m_AvoidancePriority = 50;
		[SerializeField] bool m_UpdateRotation = true;
		Vector3 m_Destination;
		bool m_HasPath, m_Stopped;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float acceleration { get { return m_Acceleration; } set { m_Acceleration = value; } }
		public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int avoidancePriority { get { return m_AvoidancePriority; } set { m_AvoidancePriority = value; } }
		public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; } }
		public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
		public Vector3 velocity { get { return Moving ? (m_Destination - transform.position).normalized * m_Speed : Vector3.zero; } }
		bool Moving { get { return m_HasPath && !m_Stopped && isActiveAndEnabled && remainingDistance > m_StoppingDistance; } }

		public bool SetDestination(Vector3 target)
		{
			// Only being active and enabled is checked; any point is accepted as reachable.
			if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_Destination = target; m_HasPath = true;
			return true;
		}
		public void Stop() { m_Stopped = true; }
		public void Resume() { m_Stopped = false; }
		/// <summary>Nothing blocks the line: the trace reaches the target.</summary>
		public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(transform.position, targetPosition) };
			return false;
		}

		/// <summary>
		/// Unlike a Unity agent, which follows a NavMesh path with acceleration, turning speed and
		/// avoidance, this one moves in a straight line at full speed, ignores acceleration,
		/// angularSpeed, radius and avoidancePriority, and faces its heading at once.
		/// </summary>
		void Update()
		{
			if (!Moving) return;
			Vector3 pos = transform.position, to = m_Destination - pos;
			// full steps until inside the stopping distance (never past the destination), as an agent brakes within it
			float step = m_Speed * Time.deltaTime;
			transform.position = pos + to.normalized * Mathf.Min(step, to.magnitude);
			Vector3 flat = new Vector3(to.x, 0, to.z);
			if (m_UpdateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
