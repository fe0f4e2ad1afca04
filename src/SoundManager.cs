/*
 * Holds three clips assigned on the component and plays one on request. Awake registers the static
 * instance that GetInst returns and fetches the AudioSource on the same object, which plays every
 * clip.
 */
using UnityEngine;

/// <summary>
/// Plays each clip once through the AudioSource beside it.
/// </summary>
public class SoundManager : MonoBehaviour
{
	static SoundManager	Instance;

	public AudioClip	clipWater;
	public AudioClip	clipDrop;
	public AudioClip	clipCoin;

	AudioSource		audioSource;

	///////////////////////////////////////////////////////////////////////////////
	public static SoundManager GetInst()
	{
		return Instance;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
		// Fetched once, so the AudioSource must already be on this object when it wakes.
		audioSource = GetComponent<AudioSource>();
	}

	//-----------------------------------------------------------------------------
	public void PlayWater()
	{
		// PlayOneShot lets clips overlap rather than cutting off one still playing.
		audioSource.PlayOneShot(clipWater);
	}

	public void PlayDrop()
	{
		audioSource.PlayOneShot(clipDrop);
	}

	public void PlayCoin()
	{
		audioSource.PlayOneShot(clipCoin);
	}
}
