// Stand-in for the engine's physics and navigation: sphere colliders whose overlaps send
// OnTriggerEnter (EngineHost), rigid bodies with impulses and gravity, and agents that walk
// to their destination on a flat ground.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public float radius = 0.5f;
		// The radius grows with the object's own scale, as a scaled sphere does.
		internal float Size { get { return radius * transform.localScale.x; } }
	}

	public struct RaycastHit { }

	public enum ForceMode { Force, Impulse }

	/// <summary>A body of mass 1 under gravity, unless kinematic.</summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
		Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic) velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
		}
		internal void Step(float dt)
		{
			if (isKinematic) return;
			velocity += new Vector3(0, -9.81f, 0) * dt;
			transform.position += velocity * dt;
		}
	}

	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, HighQualityObstacleAvoidance }

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		/// <summary>The ground of the stand-in's navigation mesh: the plane y = groundHeight.</summary>
		public static float groundHeight = 0f;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, groundHeight, sourcePosition.z) };
			return System.Math.Abs(sourcePosition.y - groundHeight) <= maxDistance;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		Vector3 destination;
		bool moving;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			moving = true;
			return true;
		}

		// Walks on the ground toward the destination at speed, facing the way it goes.
		internal void Step(float dt)
		{
			if (!moving) return;
			Vector3 p = transform.position;
			Vector3 d = new Vector3(destination.x - p.x, 0, destination.z - p.z);
			float step = speed * dt;
			if (d.magnitude > 1e-4f) transform.rotation = Quaternion.LookRotation(d);
			p += d.magnitude <= step ? d : d.normalized * step;
			p.y = NavMesh.groundHeight + baseOffset;
			transform.position = p;
		}
	}
}
