/*
 * Keeps one static instance, set in Awake, whose CaptureScreenshot saves the screen as
 * ScreenShot.png.
 */
using UnityEngine;

/// <summary>
/// Saves the screen to a file.
/// </summary>
public class ScreenShotManager : MonoBehaviour
{
	static ScreenShotManager	Instance;

	///////////////////////////////////////////////////////////////////////////////
	public static ScreenShotManager GetInst()
	{
		return Instance;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
	}

	//-----------------------------------------------------------------------------
	public void CaptureScreenshot()
	{
		// The name is fixed, so each capture replaces the file from the one before.
		Application.CaptureScreenshot("ScreenShot.png");
	}
}
