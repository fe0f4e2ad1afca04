/*
 * Drives a row of selectable boxes, each shown, dimmed (locked but visible) or hidden. Awake sizes
 * the per-item arrays from arrItem and writes coin and score prices into each item's label, so it
 * must run before Start calls UpdateState. UpdateState reads play count and unlock flags from
 * OptionManager to pick each item's state, then reports the visible count to the slider. Update
 * maps a clicked button to an index and SelectBox either starts play or tries a coin purchase.
 * GetBox unlocks score-gated items without refreshing the row.
 */
using UnityEngine;

public class Selector : MonoBehaviour {
	/*
	 =======================================================================================================================
	    public var
	 =======================================================================================================================
	 */
	public Transform	slider;
	public Transform[] arrItem;

	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	enItemState[]	arrItemState;
	/// <summary>
	/// Coin price per item; 0 means the item cannot be bought with coins.
	/// </summary>
	int[]			arrItemCoin;
	/// <summary>
	/// Score needed to unlock each item; 0 means no score unlock.
	/// </summary>
	int[]		    arrItemScore;

	/// <summary>
	/// Overwritten by each GetShowCount call; the initial 1 is never read.
	/// </summary>
	int				showCount = 1;
	
	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	void Awake() {
		arrItemState = new enItemState[arrItem.Length];
		arrItemCoin = new int[arrItem.Length];
	    arrItemScore =  new int [arrItem.Length];

	    SetItemScore(2, 20);
	    SetItemScore(3, 30);

		SetItemCoin(5, 50);
		SetItemCoin(6, 100);
		SetItemCoin(7, 200);
		SetItemCoin(8, 300);
	}

	/// <summary>
	/// Indexes at or past arrItem.Length are ignored, so a shorter row leaves unlisted items at
	/// price 0.
	/// </summary>
	void SetItemCoin(int index, int coin) {
		if (index >= arrItem.Length)
			return;

		arrItemCoin[index] = coin;

		Transform btnBuy;
		// Child 0 of each item holds the price, and every child of it named "text" gets the
		// number, e.g. SetItemCoin(5, 50) shows "50".
		btnBuy = arrItem[index].GetChild(0);

		for ( int i = 0; i < btnBuy.childCount; ++i ) {
			Transform child = btnBuy.GetChild(i);
			if ( child.name == "text" ) {
				ComponentUtil.ChangeText(child, arrItemCoin[index].ToString());
			}
		}
	}

	/// <summary>
	/// Same layout as SetItemCoin, but the label shows the score threshold, e.g. SetItemScore(2,
	/// 20) shows "20".
	/// </summary>
	void SetItemScore(int index, int score) {
		if (index >= arrItem.Length)
			return;

		arrItemScore[index] = score;

		Transform btnBuy;
		btnBuy = arrItem[index].GetChild(0);

		for (int i = 0; i < btnBuy.childCount; ++i)
		{
		    Transform child = btnBuy.GetChild(i);
		    if (child.name == "text")
		    {
		        ComponentUtil.ChangeText(child, arrItemScore[index].ToString());
		    }
		}
	}

	void Start() {
		UpdateState();
	}

	/// <summary>
	/// IS_SHOW hides the price child 0, IS_DIM shows it over the dimmed item, and IS_HIDE hides the
	/// whole item, child included.
	/// </summary>
	void SetState(int index, enItemState state) {
		arrItemState[index] = state;

		switch ( state ) {
			case enItemState.IS_SHOW :
				ComponentUtil.ShowObject(arrItem[index], true);
				ComponentUtil.DimObject(arrItem[index], false);
				if ( arrItem[index].childCount > 0 ) {
					Transform t = arrItem[index].GetChild(0);
					ComponentUtil.ShowObject(t, false);
				}
				break;

			case enItemState.IS_HIDE :
				ComponentUtil.ShowObject(arrItem[index], false);
				break;

			case enItemState.IS_DIM :
				ComponentUtil.ShowObject(arrItem[index], true);
				ComponentUtil.DimObject(arrItem[index], true);
				if ( arrItem[index].childCount > 0 ) {
					Transform t = arrItem[index].GetChild(0);
					ComponentUtil.ShowObject(t, true);
				}
				break;
		}
	}

	void Update() {
		if ( Input.GetButtonDown("Fire1") ) {
				Ray		ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				RaycastHit2D	hit = Physics2D.Raycast(ray.origin, ray.direction);
				// Names BtnBox1 to BtnBox8 map to their digit; any other object tagged SELECTOR
				// maps to index 0.
				if ( hit && hit.transform.tag == "SELECTOR" ) {
					if ( hit.transform.name == "BtnBox1" ) {
						SelectBox(1, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox2" ) {
						SelectBox(2, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox3" ) {
						SelectBox(3, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox4" ) {
						SelectBox(4, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox5" ) {
						SelectBox(5, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox6" ) {
						SelectBox(6, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox7" ) {
						SelectBox(7, hit.transform.position);
					}
					else if ( hit.transform.name == "BtnBox8" ) {
						SelectBox(8, hit.transform.position);
					}
					else {
						SelectBox(0, hit.transform.position);
					}
				}
		}
	}

	bool BuyBox(int index) {
		int coin = OptionManager.GetInst().GetCoin();
		// Inclusive test: with 50 coins a 50-coin item is bought and the balance becomes 0. The
		// caller must refresh the row.
		if ( arrItemCoin[index] <= coin ) {
			coin -= arrItemCoin[index];
			OptionManager.GetInst().SetCoin(coin);
			OptionManager.GetInst().OpenCharacter(index, true);
			return true;
		}
				
		return false;
	}

	/// <summary>
	/// Called only by name through Invoke, so renaming it silently stops play from starting.
	/// </summary>
	void DelayStartGame() {
		csGameManager.GetInst().SetGameMode(enGameMode.GM_PLAY);
	}

	void SelectBox(int index, Vector3 pos) {
		// Hidden items fall through both branches and the click does nothing.
		if ( arrItemState[index] == enItemState.IS_SHOW ) {
			csGameManager.GetInst().SetBox(index, pos);
			Invoke("DelayStartGame", 0.1f);
		}
		else if ( arrItemState[index] == enItemState.IS_DIM ) {
			if ( arrItemCoin[index] != 0 ) {
				// A successful purchase reruns UpdateState, which now finds the item unlocked and
				// switches it to IS_SHOW.
				if ( BuyBox(index) ) {
					UpdateState();
				}
				else {
					StartCoroutine(ComponentUtil.ShakeHorizontalCo(arrItem[index], -0.1f, 10));
				}
			}
			else if ( arrItemScore[index] != 0 ) {
				StartCoroutine(ComponentUtil.ShakeHorizontalCo(arrItem[index], -0.1f, 10));
			}
			else {
				StartCoroutine(ComponentUtil.ShakeHorizontalCo(arrItem[index], -0.1f, 10));
			}
		}
	}

	/// <summary>
	/// Unlocks every score-gated item not yet open whose threshold is reached, e.g. score 25 opens
	/// index 2 (20) but not index 3 (30).
	/// </summary>
	public void GetBox(int score) {
		for ( int i = 0; i < arrItemScore.Length; ++i ) {
			if ( arrItemScore[i] != 0 ) {
				if ( !OptionManager.GetInst().IsOpenCharacter(i) ) {
					if ( score >= arrItemScore[i] ) {
						OptionManager.GetInst().OpenCharacter(i, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Index 0 is always shown; items 1-2, 3-5 and 6-8 appear once play count reaches OPEN_COUNT,
	/// OPEN_COUNT2 and OPEN_COUNT3, dimmed until unlocked. SetState does no bounds check, so
	/// arrItem needs at least nine entries.
	/// </summary>
	public void UpdateState() {
		SetState(0, enItemState.IS_SHOW);

	    if ( OptionManager.GetInst().GetPlayCount() >= Enums.OPEN_COUNT ) {
			SetState( 1, OptionManager.GetInst().IsOpenCharacter( 1 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
			SetState( 2, OptionManager.GetInst().IsOpenCharacter( 2 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
		}
		else {
			SetState( 1, enItemState.IS_HIDE );
			SetState( 2, enItemState.IS_HIDE );
		}

		if ( OptionManager.GetInst().GetPlayCount() >= Enums.OPEN_COUNT2 ) {
			SetState( 3, OptionManager.GetInst().IsOpenCharacter( 3 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
			SetState( 4, OptionManager.GetInst().IsOpenCharacter( 4 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
			SetState( 5, OptionManager.GetInst().IsOpenCharacter( 5 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
		}
		else {
			SetState( 3, enItemState.IS_HIDE );
			SetState( 4, enItemState.IS_HIDE );
			SetState( 5, enItemState.IS_HIDE );
		}

		if ( OptionManager.GetInst().GetPlayCount() >= Enums.OPEN_COUNT3 ) {
			SetState( 6, OptionManager.GetInst().IsOpenCharacter( 6 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
			SetState( 7, OptionManager.GetInst().IsOpenCharacter( 7 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
			SetState( 8, OptionManager.GetInst().IsOpenCharacter( 8 ) ? enItemState.IS_SHOW : enItemState.IS_DIM );
		}
		else {
			SetState( 6, enItemState.IS_HIDE );
			SetState( 7, enItemState.IS_HIDE );
			SetState( 8, enItemState.IS_HIDE );
		}

		int		count = GetShowCount();
		slider.SendMessage( "UpdateShowCount", count );

		// One item shifts the row to x = 2, two or three centre it at the origin, and more than
		// three leave the position as it is.
		if ( count <= 1 ) {
			transform.position = new Vector3( 2.0f, 0, 0 );
		}
		else if ( count <= 3 ) {
			transform.position = new Vector3( 0, 0, 0 );
		}
	}

	public int GetShowCount() {
		showCount = 0;
		for ( int i = 0; i < arrItem.Length; ++i ) {
			// Dimmed items count as visible, so only hidden items are excluded.
			if ( arrItemState[i] == enItemState.IS_SHOW || arrItemState[i] == enItemState.IS_DIM ) {
				showCount++;
			}
		}

		return showCount;
	}
}
