// A stand-in for the Unity engine: the host's side, the frame loop, time, input, levels and the log.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		
		// The live objects; a prefab is an object that the host takes out of it
		public static List<GameObject> scene = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		
		// One frame: Start where not yet started, FixedUpdate and a physics step while time runs,
		// Update, then the destroyed objects leave and a queued level loads
		public static void Frame()
		{
			List<MonoBehaviour> scripts = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour script in scripts.Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start", null);
			}
			if(Time.timeScale > 0)
			{
				scripts.ForEach(s => s.Call("FixedUpdate", null));
				Physics2D.Step(Time.deltaTime);
			}
			scripts.ForEach(s => s.Call("Update", null));
			destroyed.ForEach(Remove);
			destroyed.Clear();
			Time.unscaledTime += 0.02f;
			if(Application.next >= 0)
			{
				scene.ToList().ForEach(Remove);
				Application.loadedLevel = Application.next;
				Application.next = -1;
				Application.build(Application.loadedLevel);
			}
		}
		
		private static void Remove(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
		}
	}
	
	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 seconds a frame times timeScale, unlike Unity, which measures the frame's
		/// time.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
		internal static float unscaledTime;
	}
	
	public static class Input {
		
		// The host sets each axis
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		
		public static float GetAxisRaw(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}
		
		public static float GetAxis(string axisName)
		{
			// No smoothing here, unlike Unity's GetAxis.
			return GetAxisRaw(axisName);
		}
	}
	
	public static class Application {
		
		// The host gives the levels' names by index, and what builds a level
		public static string[] levels = { };
		public static Action<int> build;
		public static int loadedLevel;
		public static bool hasQuit;
		internal static int next = -1;
		
		public static void LoadLevel(int index)
		{
			next = index;
		}
		
		public static void LoadLevel(string name)
		{
			LoadLevel(Array.IndexOf(levels, name));
		}
		
		public static void Quit()
		{
			hasQuit = true;
		}
	}
	
	public static class Debug {
		
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
		
		public static void LogError(object message)
		{
			Console.WriteLine(message);
		}
	}
}
