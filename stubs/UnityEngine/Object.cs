// A stand-in for the Unity engine: objects, components, sprites and audio.
// No renderer and no sound: what would be heard is printed.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		
		public string name;
		internal bool destroyed;
		
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}
		
		// Copies every component of the original onto a new object in the scene
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Component part = original as Component;
			GameObject from = part != null ? part.gameObject : (GameObject)original;
			GameObject copy = new GameObject(from.name);
			copy.tag = from.tag;
			copy.layer = from.layer;
			copy.components.Clear();
			foreach(Component c in from.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			return part != null ? copy.components[from.components.IndexOf(part)] : copy;
		}
		
		// The object leaves the scene at the end of the frame
		public static void Destroy(Object o)
		{
			Engine.destroyed.Add((GameObject)o);
		}
	}
	
	public class GameObject : Object {
		
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();
		
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		
		public Transform transform { get { return GetComponent<Transform>(); } }
		
		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		/// <summary>
		/// A message no script takes is dropped silently here, while Unity by default logs an error
		/// for it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>())
			{
				script.Call(methodName, value);
			}
		}
		
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.scene.Find(g => g.tag == tag);
		}
	}
	
	public class Component : Object {
		
		public GameObject gameObject;
		
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		
		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}
	
	public class Behaviour : Component {
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour {
		
		internal bool started;
		
		// The scripts' methods are private: reach them by name, with the argument if they take one
		internal void Call(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m != null)
			{
				m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 1 ? new object[] { value } : null, null);
			}
		}
	}
	
	public class Transform : Component {
		
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		
		public void Translate(Vector3 translation)
		{
			position = position + translation;
		}
		
		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}
	}
	
	public class Sprite : Object {
	}
	
	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
	}
	
	public class AudioClip : Object {
		public float length;
	}
	
	public class AudioSource : Behaviour {
		
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		private float end;
		
		// For the clip's length in unscaled time, or always when it loops
		public bool isPlaying { get { return Time.unscaledTime < end; } }
		
		public void Play()
		{
			PlayOneShot(clip);
			end = loop ? float.MaxValue : Time.unscaledTime + clip.length;
		}
		
		public void PlayOneShot(AudioClip clip)
		{
			System.Console.WriteLine("audio: " + clip.name);
		}
	}
}
