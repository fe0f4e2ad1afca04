using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers for texts, showing, dimming and moving objects. A hidden object stays active, so its
/// scripts keep running; only its renderers and 2D colliders are off.
/// </summary>
public class ComponentUtil
{
	//---------------------------------------------------------------------------
	public static void ChangeText(Transform t, string text)
	{
		t.GetComponent<TextMesh>().text = text;
	}

	//---------------------------------------------------------------------------
	public static void ShowObject(Transform t, bool show)
	{
		foreach (Renderer r in t.GetComponentsInChildren<Renderer>())
			r.enabled = show;
		foreach (Collider2D c in t.GetComponentsInChildren<Collider2D>())
			c.enabled = show;
	}

	//---------------------------------------------------------------------------
	public static void DimObject(Transform t, bool dim)
	{
		foreach (SpriteRenderer s in t.GetComponentsInChildren<SpriteRenderer>())
			s.color = dim ? Color.gray : Color.white;
	}

	//---------------------------------------------------------------------------
	public static void MoveTo(Transform t, Vector3 pos)
	{
		t.position = pos;
	}

	//---------------------------------------------------------------------------
	public static IEnumerator MoveToCo(Transform t, Vector3 pos, int frames)
	{
		Vector3 from = t.position;
		for (int i = 1; i <= frames; ++i)
		{
			t.position = Vector3.Lerp(from, pos, (float)i / frames);
			yield return null;
		}
	}

	//---------------------------------------------------------------------------
	// Left and right by amount each frame, then back where it began.
	public static IEnumerator ShakeHorizontalCo(Transform t, float amount, int frames)
	{
		Vector3 from = t.position;
		for (int i = 0; i < frames; ++i)
		{
			t.position = from + new Vector3(i % 2 == 0 ? amount : -amount, 0, 0);
			yield return null;
		}
		t.position = from;
	}

	//---------------------------------------------------------------------------
	// Grows by amount at the middle frame and is back to its scale at the last.
	public static IEnumerator PopCo(Transform t, float amount, int frames)
	{
		Vector3 from = t.localScale;
		for (int i = 1; i <= frames; ++i)
		{
			t.localScale = from * (1 + amount * (1 - Mathf.Abs(2.0f * i / frames - 1)));
			yield return null;
		}
	}
}
