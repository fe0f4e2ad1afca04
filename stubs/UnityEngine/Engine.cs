// Stand-in for the Unity engine (the 4.x API): the frame loop, time, input, scenes, plain 2D physics
// and the small services the game's scripts call. What needs a renderer, a speaker or a device only
// prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The engine's part that the scripts never see: scenes by name and the frames.
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float time; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator routine; public float until; public WWW www; }

		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<GameObject> destroying = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool inFrame;
		static string pendingLevel;

		// Calls a message on a behaviour, private methods too; one without that method ignores it.
		internal static void Send(MonoBehaviour b, string method, object value)
		{
			(Type, string) key = (b.GetType(), method);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		// Steps a coroutine; false when it has ended.
		internal static bool Resume(Routine r)
		{
			if (!r.routine.MoveNext()) return false;
			r.until = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			r.www = r.routine.Current as WWW;
			return true;
		}

		// Replaces every object with the scene registered under that name; inside a frame, at its end.
		internal static void Load(string name)
		{
			if (inFrame) { pendingLevel = name; return; }
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			destroying.Clear();
			scenes[name]();
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) g.Awaken();
		}

		static MonoBehaviour[] Behaviours() { return Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken).ToArray(); }

		public static void Frame()
		{
			inFrame = true;
			Time.frameCount++;
			Routine[] waiting = routines.ToArray();
			Physics2D.Step();
			Input.Step();
			MonoBehaviour[] live = Behaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started) { b.started = true; Send(b, "Start", null); }
			foreach (MonoBehaviour b in live)
				Send(b, "Update", null);
			foreach (Invocation i in invokes.ToArray())
				if (i.time <= Time.time + 0.0001f)
				{
					invokes.Remove(i);
					if (i.owner) Send(i.owner, i.method, null);
				}
			foreach (Routine r in waiting)
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner) { routines.Remove(r); continue; }
				r.www?.Wait();
				if (r.until <= Time.time + 0.0001f && !Resume(r)) routines.Remove(r);
			}
			foreach (GameObject g in destroying) g.Kill();
			destroying.Clear();
			inFrame = false;
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnApplicationQuit", null);
		}
	}

	public static class Time
	{
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Time here counts a fixed sixtieth of a second per Frame call, unlike Unity, where
		/// deltaTime and time follow real elapsed time.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
		public static float time { get { return frameCount / 60f; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here; in Unity Screen.width and height come from the actual window or
		/// display.
		/// </summary>
		public static int width = 480;
		public static int height = 800;
	}

	// The pointer: Press, Move and Release come from the player between frames.
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool pressed, released, held, down;
		static GameObject target;

		/// <summary>
		/// The button name is ignored and any press counts, unlike Unity, which reads the named
		/// button from its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return down; }

		public static void Press(Vector3 position) { mousePosition = position; pressed = true; }
		public static void Move(Vector3 position) { mousePosition = position; }
		public static void Release() { released = true; }

		internal static void Step()
		{
			down = pressed;
			if (pressed)
			{
				pressed = false;
				held = true;
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePosition), Vector2.zero);
				target = hit ? hit.transform.gameObject : null;
				if (target) target.SendMessage("OnMouseDown");
			}
			else if (held && !released && target)
				target.SendMessage("OnMouseDrag");
			if (released)
			{
				if (target) target.SendMessage("OnMouseUp");
				held = released = false;
				target = null;
			}
		}
	}

	public struct RaycastHit2D
	{
		public Transform transform;
		public static implicit operator bool(RaycastHit2D hit) { return hit.transform; }
	}

	public static class Physics2D
	{
		// The enabled collider under the origin point that is nearest the camera.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (BoxCollider2D c in Object.FindObjectsOfType<BoxCollider2D>())
			{
				Vector3 p = c.transform.position;
				if (c.enabled && Mathf.Abs(origin.x - p.x) <= c.size.x / 2 && Mathf.Abs(origin.y - p.y) <= c.size.y / 2 && p.z <= nearest)
				{
					nearest = p.z;
					hit.transform = c.transform;
				}
			}
			return hit;
		}

		// Gravity, and rest on top of another body's collider where their widths overlap.
		internal static void Step()
		{
			Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>().OrderBy(b => b.transform.position.y).ToArray();
			foreach (Rigidbody2D b in bodies)
			{
				if (b.isKinematic || b.sleeping) continue;
				b.velocity.y -= 9.81f * Time.deltaTime;
				Vector3 p = b.transform.position;
				BoxCollider2D c = b.GetComponent<BoxCollider2D>();
				float half = c ? c.size.y / 2 : 0, bottom = p.y - half;
				p.x += b.velocity.x * Time.deltaTime;
				p.y += b.velocity.y * Time.deltaTime;
				Rigidbody2D on = null;
				float top = float.MinValue;
				// A body without an enabled collider of its own falls through.
				if (c && c.enabled)
					foreach (Rigidbody2D o in bodies)
					{
						BoxCollider2D oc = o.GetComponent<BoxCollider2D>();
						if (o == b || !oc || !oc.enabled) continue;
						Vector3 q = o.transform.position;
						float oTop = q.y + oc.size.y / 2;
						if (Mathf.Abs(p.x - q.x) < (c.size.x + oc.size.x) / 2 && bottom >= oTop - 0.01f && p.y - half < oTop && oTop > top)
						{
							on = o;
							top = oTop;
						}
					}
				if (on)
				{
					p.y = top + half;
					b.velocity = Vector2.zero;
					if (b.contact != on)
					{
						b.contact = on;
						b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = on.gameObject });
						on.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					}
				}
				else
					b.contact = null;
				b.transform.position = p;
			}
		}
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A real HTTP GET in the background; a coroutine that yields it resumes when it is done.
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task<string> task;

		public WWW(string url) { task = client.GetStringAsync(url, cancel.Token); }

		// Cancels a fetch still running.
		public void Dispose() { cancel.Cancel(); cancel.Dispose(); }

		internal void Wait() { ((IAsyncResult)task).AsyncWaitHandle.WaitOne(); }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
		public string error { get { Wait(); return task.IsCompletedSuccessfully ? null : task.Exception?.GetBaseException().Message ?? "timed out"; } }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void LoadLevel(string name) { Engine.Load(name); }
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }

		// Writes the named file, with no picture in it.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, new byte[0]);
			Console.WriteLine("Application.CaptureScreenshot " + filename);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, unlike Unity, where it is true only in the editor and development
		/// builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	// Values kept in a file in the current folder, written on Save.
	public static class PlayerPrefs
	{
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FILE) ? File.ReadAllLines(FILE).Select(l => l.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		public static string GetString(string key) { return Values.TryGetValue(key, out string value) ? value : ""; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Values reach the file only on Save, unlike Unity, which also writes its preferences when
		/// the application quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(FILE, Values.Select(kv => kv.Key + "=" + kv.Value)); }
	}

	// Seeded the same at every start, so a run repeats.
	public static class Random
	{
		static System.Random random = new System.Random(0);
		public static int seed { set { random = new System.Random(value); } }

		// The int range excludes its max; the float range includes both ends.
		public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
		/// <summary>
		/// Results here come in steps of a millionth of the range, unlike Unity's continuous float
		/// range.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * random.Next(0, 1000001) / 1000000f; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// This Lerp does not clamp t, unlike Unity's Vector3.Lerp, which clamps it to between 0
		/// and 1.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
	}

	public struct Quaternion { }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}
}
