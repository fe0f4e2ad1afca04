// Stand-in for the Unity engine (the 4.x API), as far as the game's scripts call it: objects and
// their components, behaviours with their messages, an orthographic camera, sprites, texts and plain
// 2D bodies. It has no renderer, sound, device or real physics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool Dead { get { return destroyed; } }

		// A destroyed object equals null and is false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.Dead; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || (a && ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal Object Copy() { return (Object)MemberwiseClone(); }

		// Copies the object with its children and components, active, and wakes it at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// A component passed as original throws here, where Unity clones its object and
			// returns the copied component; the copy is also always made active, while Unity keeps
			// the original's active state.
			GameObject copy = ((GameObject)original).Clone(null);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			copy.Awaken();
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.destroying.Add((GameObject)obj); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.objects)
				if (g && g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		/// <summary>
		/// Activating wakes nothing here, where Unity runs Awake on behaviours that have not had it
		/// yet.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return null;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b) Engine.Send(b, methodName, value);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component k = (Component)c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}

		// Awake for the behaviours of this active object and its children that have had none.
		internal void Awaken()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Engine.Send(b, "Awake", null);
				}
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Awaken();
		}

		internal void Kill()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		internal override bool Dead { get { return gameObject.destroyed; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in gameObject.components)
				if (c is T t) found.Add(t);
			foreach (Transform child in transform.children)
				found.AddRange(child.GetComponentsInChildren<T>());
			return found.ToArray();
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Reparenting keeps the local position, so the world position moves, unlike
				// Unity's parent property, which keeps the world position.
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		// World position is the parent's position plus the local position.
		public Vector3 position
		{
			// The parent's rotation and scale are ignored here; Unity applies both.
			get { return parentTransform ? parentTransform.position + localPosition : localPosition; }
			set { localPosition = parentTransform ? value - parentTransform.position : value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		// Runs to the first yield at once, then as the engine resumes it.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
			if (Engine.Resume(r)) Engine.routines.Add(r);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.routines.RemoveAll(r => r.routine == routine);
		}
	}

	public class Renderer : Component { public bool enabled = true; }
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public int sortingOrder;
	}
	public class TextMesh : Component { public string text = ""; }

	public class Collider2D : Component { public bool enabled = true; }
	public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

	public class Rigidbody2D : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector2 velocity;
		internal bool sleeping;
		internal Rigidbody2D contact;

		public void AddForce(Vector2 force)
		{
			if (isKinematic) return;
			velocity = velocity + force * (0.02f / mass);
			sleeping = false;
		}
		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
	}

	public class Collision2D { public GameObject gameObject; }

	public class Camera : Component
	{
		public float orthographicSize = 5;

		/// <summary>
		/// The first camera found counts here; Unity takes only a camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { Camera[] cameras = FindObjectsOfType<Camera>(); return cameras.Length > 0 ? cameras[0] : null; } }

		// Pixels, origin bottom left, to world units; z is added to the camera's z.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float unit = orthographicSize * 2 / Screen.height;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = ScreenToWorldPoint(position), direction = new Vector3(0, 0, 1) };
		}
	}

	public class AudioClip : Object { }
	public class AudioSource : Component
	{
		/// <summary>
		/// No sound plays; the clip's name goes to the console instead, where the tests count it.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("AudioSource.PlayOneShot " + clip.name); }
	}
}
