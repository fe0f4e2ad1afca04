// The player's typed commands; frames run only inside a command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Commands
{
	static bool Number(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }
	static string Format(float f) { return f.ToString("F2", CultureInfo.InvariantCulture); }

	public static void Run(string line)
	{
		// Empty entries are dropped, so runs of spaces count as one and a blank line does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		GameObject named = null;
		float x = 0, y = 0;
		// Branches are tried in order, and a word that fails to parse or to name a visible object
		// falls through to the next one. "tap 3 4" is a screen point, "tap Name" is an object's
		// centre, and anything left over ends in the message.
		if (w[0] == "wait" && w.Length == 2 && Number(w[1], out x))
			Wait(x);
		else if (w[0] == "tap" && w.Length == 3 && Number(w[1], out x) && Number(w[2], out y))
			Tap(new Vector3(x, y, 0));
		else if (w[0] == "tap" && w.Length == 2 && (named = Find(w[1])) != null)
			Tap(ScreenPoint(named));
		else if (w[0] == "drag" && w.Length == 3 && (named = Find(w[1])) != null && Number(w[2], out x))
			Drag(ScreenPoint(named), x);
		else if (w[0] == "dump" && w.Length == 1)
			Dump();
		else
			Console.WriteLine("unknown command, or nothing visible of that name: " + line);
	}

	public static void Wait(float seconds)
	{
		// Sixty frames a second, matching Time, so "wait 1.5" runs 90 frames and anything under a
		// hundred-twentieth of a second runs none.
		for (int i = (int)Math.Round(seconds * 60); i > 0; --i)
			Engine.Frame();
	}

	static void Tap(Vector3 position)
	{
		// The frame after Press lets Input see the press and send OnMouseDown. The frame after
		// Release lets it send OnMouseUp.
		Input.Press(position);
		Engine.Frame();
		Input.Release();
		Engine.Frame();
	}

	static void Drag(Vector3 from, float x)
	{
		Input.Press(from);
		Engine.Frame();
		for (int i = 1; i <= 10; ++i)
		{
			// Ten equal steps along x at the starting y, one frame each, so OnMouseDrag fires;
			// from x 100 to 200 the pointer goes 110, 120, up to 200.
			Input.Move(new Vector3(from.x + (x - from.x) * i / 10, from.y, 0));
			Engine.Frame();
		}
		Input.Release();
		Engine.Frame();
	}

	// Visible: active, with a renderer on.
	public static GameObject[] Visible()
	{
		// Distinct lists an object with several enabled renderers once.
		return UnityEngine.Object.FindObjectsOfType<Renderer>().Where(r => r.enabled).Select(r => r.gameObject).Distinct().ToArray();
	}

	public static GameObject Find(string name)
	{
		// When names repeat, the first in Visible's order wins.
		return Visible().FirstOrDefault(g => g.name == name);
	}

	public static bool IsDim(GameObject go)
	{
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		// Red at most 0.5 matches the gray that ComponentUtil.DimObject sets, not white; an object
		// without a SpriteRenderer is never dim.
		return sprite && sprite.color.r <= 0.5f;
	}

	static Vector3 ScreenPoint(GameObject go)
	{
		Camera cam = Camera.main;
		// An orthographic camera shows twice its size in world units over the screen's height. At
		// height 800 and size 5 that is 80 pixels a unit, so an object 1.5 units right of the
		// camera lands at x 240 + 120 = 360.
		float pixels = Screen.height / 2 / cam.orthographicSize;
		Vector3 p = go.transform.position - cam.transform.position;
		return new Vector3(Screen.width / 2 + p.x * pixels, Screen.height / 2 + p.y * pixels, 0);
	}

	static void Dump()
	{
		Camera cam = Camera.main;
		Console.WriteLine("camera " + Format(cam.transform.position.x) + " " + Format(cam.transform.position.y) + " size " + Format(cam.orthographicSize));
		foreach (GameObject go in Visible())
		{
			TextMesh text = go.GetComponent<TextMesh>();
			Console.WriteLine("  " + go.name + " " + Format(go.transform.position.x) + " " + Format(go.transform.position.y)
				+ (text ? " \"" + text.text + "\"" : "") + (IsDim(go) ? " dim" : ""));
		}
	}
}
