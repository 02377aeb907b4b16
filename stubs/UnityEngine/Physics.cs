// A stand-in for the Unity engine: 2D box physics, collision messages and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}
	
	public class Collider2D : Behaviour {
	}
	
	public class BoxCollider2D : Collider2D {
		
		public Vector2 size = new Vector2(1, 1);
		public Vector2 center;
		
		// Left, bottom, right and top, scaled by the object's size
		internal float[] Edges()
		{
			float w = Mathf.Abs(transform.localScale.x), h = Mathf.Abs(transform.localScale.y);
			float x = transform.position.x + (center.x - size.x / 2) * w;
			float y = transform.position.y + (center.y - size.y / 2) * h;
			return new float[] { x, y, x + size.x * w, y + size.y * h };
		}
	}
	
	public class Collision2D {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}
	
	public struct ContactPoint2D {
	}
	
	public struct RaycastHit2D {
		
		public Transform transform;
		
		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.transform != null;
		}
	}
	
	public static class LayerMask {
		
		private static string[] names = { "Default", "Ground" };
		
		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}
	
	public static class Physics2D {
		
		private static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();
		
		// The nearest enabled collider on a layer in the mask that the line meets
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = 2;
			foreach(BoxCollider2D box in Colliders().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
			{
				float near = 0, far = 1;
				float[] e = box.Edges(), from = { start.x, start.y }, along = { end.x - start.x, end.y - start.y };
				for(int i = 0; i < 2; i++)
				{
					if(along[i] != 0)
					{
						float t1 = (e[i] - from[i]) / along[i], t2 = (e[i + 2] - from[i]) / along[i];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					}
					else if(from[i] < e[i] || from[i] > e[i + 2])
					{
						far = -1;
					}
				}
				if(near <= far && near < nearest)
				{
					nearest = near;
					hit.transform = box.transform;
				}
			}
			return hit;
		}
		
		// Gravity moves each body, which is then pushed out of what it overlaps;
		// each pair that overlaps gets OnCollisionEnter2D, then OnCollisionStay2D, then OnCollisionExit2D
		internal static void Step(float dt)
		{
			List<BoxCollider2D> boxes = Colliders();
			HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
			// Only bodies with a BoxCollider2D move here. In Unity a Rigidbody2D falls without a
			// collider too.
			foreach(BoxCollider2D box in boxes.Where(b => b.rigidbody2D))
			{
				Rigidbody2D body = box.rigidbody2D;
				body.velocity.y -= 9.81f * dt;
				box.transform.Translate(body.velocity * dt);
				foreach(BoxCollider2D other in boxes)
				{
					float[] a = box.Edges(), b = other.Edges();
					float dx = Math.Min(a[2], b[2]) - Math.Max(a[0], b[0]);
					float dy = Math.Min(a[3], b[3]) - Math.Max(a[1], b[1]);
					if(other == box || dx <= 0 || dy <= 0)
					{
						continue;
					}
					if(!now.Contains((other.gameObject, box.gameObject)))
					{
						now.Add((box.gameObject, other.gameObject));
					}
					Vector2 push = dx < dy
						? new Vector2(a[0] + a[2] < b[0] + b[2] ? -dx : dx, 0)
						: new Vector2(0, a[1] + a[3] < b[1] + b[3] ? -dy : dy);
					box.transform.Translate(push);
					if(push.x * body.velocity.x < 0) body.velocity.x = 0;
					if(push.y * body.velocity.y < 0) body.velocity.y = 0;
				}
			}
			foreach(var (a, b) in now)
			{
				Send(a, b, contacts.Contains((a, b)) || contacts.Contains((b, a)) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
			}
			foreach(var (a, b) in contacts.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))))
			{
				Send(a, b, "OnCollisionExit2D");
			}
			contacts = now;
		}
		
		private static void Send(GameObject a, GameObject b, string message)
		{
			a.SendMessage(message, new Collision2D { gameObject = b });
			b.SendMessage(message, new Collision2D { gameObject = a });
		}
		
		private static List<BoxCollider2D> Colliders()
		{
			// Only the first BoxCollider2D of each object counts here. Unity uses all of an
			// object's colliders.
			return Engine.scene.Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b && b.enabled).ToList();
		}
	}
}
