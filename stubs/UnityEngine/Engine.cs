// A plain stand-in for the Unity engine: objects, components, the frame loop, input, camera, scenes and log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static void DontDestroyOnLoad(GameObject target) { target.keep = true; }
	}

	public class GameObject : Object
	{
		public string name;
		public Transform transform;
		internal bool keep;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			c.Send("Awake");
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		internal void Send(string message, object arg) { components.ForEach(c => c.Send(message, arg)); }

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal void Send(string message, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
			{
				m.Invoke(this, args);
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		/// <summary>
		/// Runs the whole iterator at once, within this call; Unity resumes a coroutine across
		/// frames at each yield.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { while (routine.MoveNext()) { } }
	}

	// The host: what Unity's player does around the scripts.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		public static Action<string> BuildScene;

		internal static IEnumerable<T> All<T>() { return objects.SelectMany(o => o.components).OfType<T>().ToList(); }

		public static void Clear() { objects.Clear(); }

		public static void Frame()
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.enabled))
			{
				b.Send("Update");
			}
			Physics2D.Step();
			Input.down.Clear();
			Input.up.Clear();
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Engine.objects.RemoveAll(o => !o.keep);
			Engine.BuildScene?.Invoke(name);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 here, while Unity's deltaTime is each frame's measured time.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static HashSet<int> down = new HashSet<int>(), up = new HashSet<int>();
		public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(button); }
		public static void Press(int button) { down.Add(button); }
		public static void Release(int button) { up.Add(button); }
	}

	public class Camera
	{
		public static Camera main = new Camera();
		/// <summary>
		/// Returns the world point unchanged; Unity projects it through the camera into pixels.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
