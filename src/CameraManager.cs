/*
 * Moves Camera.main's x and y toward a target, and its orthographic size toward a target size, in
 * equal steps with one step per Update, or sets them at once. MoveCamera and ZoomCamera each
 * record the camera's current value as the start, the goal and a frame count. Update then advances
 * the move and the zoom on their own counters until each counter reaches its count.
 */
using UnityEngine;

/// <summary>
/// Moves and zooms Camera.main, over some frames or at once. A new call replaces a move or zoom
/// still under way; the camera's z stays.
/// </summary>
public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null until one instance has woken, and the last one to wake is the
	/// one returned.
	/// </summary>
	static CameraManager	Instance;

	Vector3		moveFrom;
	Vector3		moveTo;
	int			moveFrame;
	int			moveFrames;
	float		zoomFrom;
	float		zoomTo;
	int			zoomFrame;
	int			zoomFrames;

	///////////////////////////////////////////////////////////////////////////////
	public static CameraManager GetInst()
	{
		return Instance;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
	}

	//-----------------------------------------------------------------------------
	void Update()
	{
		if (moveFrame < moveFrames)
		{
			moveFrame++;
			// Linear steps that end exactly on the goal; with moveFrames 4 the fractions are 0.25,
			// 0.5, 0.75 and 1.
			Camera.main.transform.position = Vector3.Lerp(moveFrom, moveTo, (float)moveFrame / moveFrames);
		}

		if (zoomFrame < zoomFrames)
		{
			zoomFrame++;
			// The size steps the same way; from 5 to 15 over 40 frames, each frame adds 0.25.
			Camera.main.orthographicSize = zoomFrom + (zoomTo - zoomFrom) * zoomFrame / zoomFrames;
		}
	}

	//-----------------------------------------------------------------------------
	public void MoveCamera(Vector3 pos, bool smooth, float frames)
	{
		moveFrom = Camera.main.transform.position;
		moveTo = new Vector3(pos.x, pos.y, moveFrom.z);
		moveFrame = 0;
		// The frame count is truncated, so 2.9 gives 2. When smooth is false or the count is below
		// 1, the camera is set at once, and the zero count keeps Update from touching it.
		moveFrames = smooth ? (int)frames : 0;
		if (moveFrames <= 0)
			Camera.main.transform.position = moveTo;
	}

	//-----------------------------------------------------------------------------
	public void ZoomCamera(float size, bool smooth, float frames)
	{
		zoomFrom = Camera.main.orthographicSize;
		zoomTo = size;
		zoomFrame = 0;
		zoomFrames = smooth ? (int)frames : 0;
		if (zoomFrames <= 0)
			Camera.main.orthographicSize = zoomTo;
	}
}
