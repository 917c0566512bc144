// Stand-in for the Unity engine: only what the game calls, with no renderer and no physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return a + b * -1;
		}

		public static Vector3 operator *(Vector3 a, float f)
		{
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Quaternion
	{
	}

	public enum ForceMode
	{
		VelocityChange
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeAll = 126
	}

	public static class Time
	{
		public static float time, timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(Time.time.ToString("0.00 ") + message);
		}
	}

	public static class Random
	{
		public static float Range(float min, float max)
		{
			return min + (float)System.Random.Shared.NextDouble() * (max - min);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static Action<string> build;

		public static void LoadLevel(string name)
		{
			Debug.Log("load level " + name);
			loadedLevelName = name;
			GameObject.all.Clear();
			MonoBehaviour.invokes.Clear();
			// The scene comes from the build callback, not from a scene file as Unity loads it.
			build(name);
		}
	}

	public static class PlayerPrefs
	{
		public static float GetFloat(string key)
		{
			// Values live in files named after the key in the working directory; Unity keeps them
			// in platform storage.
			return File.Exists("PlayerPrefs." + key) ? float.Parse(File.ReadAllText("PlayerPrefs." + key)) : 0;
		}

		public static void SetFloat(string key, float value)
		{
			File.WriteAllText("PlayerPrefs." + key, value.ToString());
		}
	}

	public class Object
	{
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The copy is an empty object with only a transform; Unity's Instantiate clones the
			// original's components and children.
			GameObject copy = new GameObject(original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Debug.Log("show " + copy.name);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new();
		public string name, tag;
		public bool activeSelf = true;
		public List<Component> components = new();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public static GameObject Find(string name)
		{
			return all.Find(o => o.name == name && o.activeSelf);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Debug.Log((value ? "show " : "hide ") + name);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SendMessage(string method)
		{
			foreach (Component component in components.ToArray()) {
				component.Call(method);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive objects under this transform are included too; Unity's
			// GetComponentsInChildren skips them unless asked.
			return GameObject.all.Where(o => Below(o.transform)).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		bool Below(Transform part)
		{
			return part != null && (part == transform || Below(part.parent));
		}

		internal void Call(string method)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (info != null) info.Invoke(this, null);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, forward;
		public Quaternion localRotation, rotation;

		public Vector3 position
		{
			// Only parent offsets are added; Unity also applies parent rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public void LookAt(Transform target)
		{
			forward = target.position - position;
		}
	}

	public class MonoBehaviour : Component
	{
		public static List<Tuple<float, MonoBehaviour, string>> invokes = new();

		public void Invoke(string method, float time)
		{
			invokes.Add(Tuple.Create(Time.time + time, this, method));
		}

		// One frame for the host: Update on the active objects, then the invokes that are due.
		public static void Frame(float step)
		{
			Time.time += step * Time.timeScale;
			foreach (GameObject o in GameObject.all.ToArray()) {
				if (o.activeSelf) o.SendMessage("Update");
			}
			foreach (var invoke in invokes.ToArray()) {
				if (invoke.Item1 <= Time.time && invokes.Remove(invoke)) invoke.Item2.Call(invoke.Item3);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public bool useGravity, isKinematic;
		public Vector3 position { get { return transform.position; } }
		public Quaternion rotation { get { return transform.rotation; } }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic) velocity = velocity + force;
		}
	}

	public class Camera : Component
	{
	}

	public class AudioSource : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("play sound of " + name);
		}
	}
}
