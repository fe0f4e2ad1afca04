/*
 * Handles the effects of one dropped box. Each frame, falling below y = -7 destroys it and ends
 * the game if it is in play, and first crossing y = -3.5 spawns a splash and water sound. On
 * collision, the first contact plays the drop sound and schedules one vibration unless the option
 * turns it off. A bounce-type box also gets a single upward push. Each flag keeps its effect to
 * once per box.
 */
using UnityEngine;

public class csBox : MonoBehaviour {
	/*
	 =======================================================================================================================
	    public var
	 =======================================================================================================================
	 */
	public enBoxType	boxType;

	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	private bool		wasVibrate;
	private bool		wasPlaySound;
	private bool		isFallWater;
	private bool		isBounce;

	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	void Start() {
	}

	void Update() {
		if ( transform.position.y < -7 ) {
			// Destroy takes effect at the end of the frame, so the game-mode change and the splash
			// check below still run.
			Destroy(gameObject);
			if ( csGameManager.GetInst().GetGameMode() == enGameMode.GM_PLAY ) {
				csGameManager.GetInst().SetGameMode(enGameMode.GM_END);
			}
		}

		if ( transform.position.y < -3.5 && !isFallWater ) {
			isFallWater = true;
			csGameManager.GetInst().MakeWaterDrop(transform.position);
			SoundManager.GetInst().PlayWater();
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if ( !wasPlaySound ) {
			wasPlaySound = true;
			SoundManager.GetInst().PlayDrop();
		}

		if ( !wasVibrate ) {
			wasVibrate = true;
			if ( !OptionManager.GetInst().GetOffVibrate() )
			{
				Invoke("Vibrate", 0.1f);
			}
		}

		if ( !isBounce && boxType == enBoxType.BT_BOUNCE ) {
			isBounce = true;
			// Uses the default force mode, so the 55 upward is applied as force over this physics
			// step.
			rigidbody2D.AddForce(new Vector2(0, 55));
		}
	}

	void Vibrate() {
		Handheld.Vibrate();
	}
}
