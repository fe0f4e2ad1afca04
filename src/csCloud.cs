/*
 * Moves a background cloud left and recycles it. Update first moves it by speed times deltaTime
 * and then checks whether it has passed Enums.CLOUD_END. On passing, ReSpawn places it at a random
 * point ahead and picks a random size that sets its speed, draw order and tint. The speed field
 * starts at 2 and is used until the first respawn.
 */
using UnityEngine;

public class csCloud : MonoBehaviour {
	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	private Vector3		vecMove;
	private float		newX;
	/// <summary>
	/// Units per second; a cloud of scale 6 moves 4 units each second.
	/// </summary>
	private float		speed = 2.0f;
	private int			scale = 5;
	private Color		newColor;

	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
		Move();
		CheckEnd();
	}

	void Move() {
		newX = transform.position.x - Time.deltaTime * speed;
		vecMove = transform.position;
		vecMove.x = newX;
		transform.position = vecMove;
	}

	void CheckEnd() {
		if ( transform.position.x < Enums.CLOUD_END ) {
			ReSpawn();
		}
	}

	void ReSpawn() {
		// The integer overload excludes the maximum, so x is a whole number from 10 to 19 and
		// scale below is 3 to 6.
		float	x = Random.Range(10, 20);
		// The float overload gives any y from 3 below to 5 above the camera.
		float	y = Random.Range(Camera.main.transform.position.y - 3, Camera.main.transform.position.y + 5);
		scale = Random.Range(3, 7);

		// Smaller clouds move slower, look greyer and scale 3 is sorted at -8, behind the others
		// at -3, giving depth.
		if ( scale == 3 ) {
			speed = 1.5f;
			SpriteRenderer	spr = GetComponent<SpriteRenderer>();
			if ( spr ) {
				spr.sortingOrder = -8;
				spr.color = new Color( 0.8f, 0.8f, 0.8f, 1.0f );
			}
		}
		else if ( scale == 4 ) {
			speed = 2.0f;
			SpriteRenderer	spr = GetComponent<SpriteRenderer>();
			if ( spr ) {
				spr.sortingOrder = -3;
				spr.color = new Color( 0.9f, 0.9f, 0.9f, 0.95f );
			}
		}
		else if ( scale == 5 ) {
			speed = 3.0f;
			SpriteRenderer	spr = GetComponent<SpriteRenderer>();
			if ( spr ) {
				spr.color = new Color( 0.95f, 0.95f, 0.95f, 0.95f );
				spr.sortingOrder = -3;
			}
		}
		else if ( scale == 6 ) {
			speed = 4.0f;
			SpriteRenderer	spr = GetComponent<SpriteRenderer>();
			if ( spr ) {
				spr.color = new Color( 1, 1, 1, 0.8f );
				spr.sortingOrder = -3;
			}
		}
		
		transform.localScale = new Vector3( scale, scale, scale );

		vecMove = transform.position;
		vecMove.x = x;
		vecMove.y = y;
		transform.position = vecMove;
	}
}
