// Stand-in for Unity's 2D physics messages: no physics engine is written. A collision is
// delivered by a call, Physics2D.SendCollision, as the physics engine would send it: to every
// behaviour of the object hit, as OnCollisionEnter2D or OnCollisionExit2D.
namespace UnityEngine
{
	public struct ContactPoint2D
	{
		public Vector2 normal;

		public ContactPoint2D(Vector2 normal)
		{
			this.normal = normal;
		}
	}

	public class Collision2D
	{
		public Collision2D(GameObject other, ContactPoint2D[] contacts, Vector2 relativeVelocity)
		{
			gameObject = other;
			this.contacts = contacts;
			this.relativeVelocity = relativeVelocity;
		}

		/// <summary>The other object of the collision.</summary>
		public GameObject gameObject { get; private set; }
		public ContactPoint2D[] contacts { get; private set; }
		public Vector2 relativeVelocity { get; private set; }
	}

	public static class Physics2D
	{
		/// <summary>Stand-in only: tells the object hit that the collision began (or ended, with isExit).</summary>
		public static void SendCollision(GameObject hit, Collision2D collision, bool isExit)
		{
			foreach (Component component in hit.m_components.ToArray())
			{
				if (component is MonoBehaviour && ((MonoBehaviour)component).isActiveAndEnabled)
				{
					Engine.Send(component, isExit ? "OnCollisionExit2D" : "OnCollisionEnter2D", collision);
				}
			}
		}
	}
}
