// Stand-in for the Unity engine (UnityEngine), which cannot be had here: the objects, components and
// assets that the game's scripts use, with only the members that src/ and host/ call. There is no
// renderer, sound device or art: textures and clips are named blank placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Clones a GameObject with its components, or a component's GameObject (returning the matching component)
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)", true);
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
				copy.components.Add(c.CopyTo(copy));
			copy.Enter();
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>
		/// Removes the object or component at once, unlike Unity, which destroys it after the
		/// current frame's Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
				GameObject.scene.Remove(go);
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			return GameObject.scene.Where(g => g.active).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object
	{
		// The loaded scene's objects in the order they were made; prefabs are kept out of it
		public static List<GameObject> scene = new List<GameObject>();

		public List<Component> components = new List<Component>();
		public bool active = true;
		internal bool kept;
		public readonly Transform transform;
		bool prefab;

		public GameObject(string name) : this(name, false) { }

		public GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			transform = AddComponent<Transform>();
			if (!prefab)
				scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (!prefab)
				Engine.Call(c, "Awake");
			return c;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToList())
				Engine.Call(c, methodName);
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.active && g.name == name);
		}

		// A clone leaves the prefabs and comes into the scene, where its components wake
		internal void Enter()
		{
			prefab = false;
			scene.Add(this);
			foreach (Component c in components.ToList())
				Engine.Call(c, "Awake");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Turns the position by angle degrees about the axis through point
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			double a = angle * System.Math.PI / 180, cos = System.Math.Cos(a), sin = System.Math.Sin(a);
			double n = System.Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			double kx = axis.x / n, ky = axis.y / n, kz = axis.z / n;
			double vx = position.x - point.x, vy = position.y - point.y, vz = position.z - point.z;
			double dot = (kx * vx + ky * vy + kz * vz) * (1 - cos);
			position = new Vector3((float)(point.x + vx * cos + (ky * vz - kz * vy) * sin + kx * dot),
			                       (float)(point.y + vy * cos + (kz * vx - kx * vz) * sin + ky * dot),
			                       (float)(point.z + vz * cos + (kx * vy - ky * vx) * sin + kz * dot));
		}
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0, 0, 0, 0);
		}

		public void SetColor(string propertyName, Color c)
		{
			colors[propertyName] = c;
		}

		internal Material Copy()
		{
			Material m = (Material)MemberwiseClone();
			m.colors = new Dictionary<string, Color>(colors);
			return m;
		}
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyTo(GameObject owner)
		{
			Renderer r = (Renderer)base.CopyTo(owner);
			r.material = material.Copy();
			return r;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	// The clips are blank, so a sound that does not loop is over as soon as it starts
	public class AudioSource : Component
	{
		public static System.Action<AudioClip, float> started;

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;

		public void Play()
		{
			// Only a looping source counts as playing, unlike Unity, where a source also plays for
			// the length of a clip that does not loop.
			isPlaying = loop;
			started?.Invoke(clip, volume);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			started?.Invoke(clip, volume);
		}
	}

	public class ParticleSystem : Component
	{
		public int particleCount;

		public void Emit(int count)
		{
			particleCount += count;
		}
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}
}
