// Stand-ins for Unity's physics types: Collider, BoxCollider, the 2D colliders, Rigidbody2D,
// SliderJoint2D, Physics2D and LayerMask. Nothing is simulated: colliders, rigidbodies and joints
// hold their values, a raycast hits nothing, and trigger messages are sent by the host or a test
// (World.SendTrigger), as the physics engine would send them.
namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
	}

	public class BoxCollider2D : Collider2D
	{
	}

	public class CircleCollider2D : Collider2D
	{
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool fixedAngle { get; set; }
	}

	public struct JointTranslationLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class SliderJoint2D : Behaviour
	{
		public JointTranslationLimits2D limits { get; set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
	}

	public static class Physics2D
	{
		/// <summary>No physics runs here: a ray hits nothing.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}
	}

	/// <summary>Layer names are project settings: Unity's built-in ones, plus those the host or a test names.</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI",
			null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null };

		/// <summary>Names a user layer, as the project's tag manager does.</summary>
		public static void SetLayerName(int layer, string name) { names[layer] = name; }

		public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(names, layerName); }
	}
}
