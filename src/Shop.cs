/*
 * Lets the player toggle pre-game items and pay their combined coin cost. ShowShop waits 0.1 s and
 * calls ShowShopInvoke, which resets the total, reapplies each item's stored selection to
 * csGameManager and slides the panel in from x = 6. While isShowShop is set, clicks on SHOP
 * colliders toggle an item and recompute the total, or try to buy. A click anywhere else cancels,
 * clears the selections and hides the panel.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	/*
	 =======================================================================================================================
	    public var
	 =======================================================================================================================
	 */
	public Transform[]	arrItem;
	public Transform	textCoin;
	public Transform	btnBuy;

	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	bool[]				isArrItem;
	/// <summary>
	/// Indexed by the csBoxItem.enType value cast to int, so arrItem must follow that enum order;
	/// unset slots cost 0.
	/// </summary>
	int[]				coinOfItem;
	bool				isShowShop;

	int					coin = 0;

	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	void Start() {
		isArrItem = new bool[arrItem.Length];

		// setting coin
		coinOfItem = new int[ arrItem.Length ];
		coinOfItem[ (int)csBoxItem.enType.BI_KNIFE ] = 1;
		coinOfItem[ (int)csBoxItem.enType.BI_SHADOW ] = 2;
	}
	
	/// <summary>
	/// Sums the costs of the selected items, e.g. both selected gives 1 + 2 = 3. The buy button is
	/// hidden while the total is 0.
	/// </summary>
	void CalcCoin() {
		coin = 0;
		for ( int i = 0; i < arrItem.Length; ++i ) {
			if ( isArrItem[i] ) {
				coin += coinOfItem[i];
			}
		}

		ComponentUtil.ChangeText(textCoin, coin.ToString());

		StartCoroutine( ComponentUtil.PopCo(textCoin, 0.5f, 10) );

		if ( coin <= 0 ) {
			ComponentUtil.ShowObject(btnBuy, false);
		}
		else {
			ComponentUtil.ShowObject(btnBuy, true);
		}
	}

	void Update() {
		if ( !isShowShop ) {
			return;
		}

		if ( Input.GetButtonDown("Fire1") ) {
			Ray		ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit2D	hit = Physics2D.Raycast(ray.origin, ray.direction);
			if ( hit && hit.transform.tag == "SHOP" )
			{
				if ( hit.transform.name == "ShopItemGuide" ) {
					// The selection is flipped and sent to the game manager at once; coin is only
					// spent later through BuyItem.
					isArrItem[ (int)csBoxItem.enType.BI_KNIFE ] = !isArrItem[ (int)csBoxItem.enType.BI_KNIFE ];
					csGameManager.GetInst().EnableItem(csBoxItem.enType.BI_KNIFE, isArrItem[ (int)csBoxItem.enType.BI_KNIFE ]);
					CalcCoin();
					ToggleBG( (int)csBoxItem.enType.BI_KNIFE );
				}
				else if ( hit.transform.name == "ShopItemShadow" ) {
					isArrItem[ (int)csBoxItem.enType.BI_SHADOW ] = !isArrItem[ (int)csBoxItem.enType.BI_SHADOW ];
					csGameManager.GetInst().EnableItem(csBoxItem.enType.BI_SHADOW, isArrItem[ (int)csBoxItem.enType.BI_SHADOW ]);
					CalcCoin();
					ToggleBG( (int)csBoxItem.enType.BI_SHADOW );
				}
				else if ( hit.transform.name == "shopBuy" ) {
					if ( csGameManager.GetInst().BuyItem(coin) ) {
						// Clearing the flag before the delayed hide blocks further clicks in the
						// 0.1 s gap. Selections are kept and re-enabled on the next show.
						isShowShop = false;
						Invoke("HideInvoke", 0.1f);
					}
					else {
						// A failed purchase keeps the shop open and shakes the buy button.
						StartCoroutine( ComponentUtil.ShakeHorizontalCo(hit.transform, 0.1f, 20) );
					}
				}
			}
			else {
				isShowShop = false;
				csGameManager.GetInst().CancelBuyItem();

				// Backgrounds are not redrawn here; ShowShopInvoke redraws them from the cleared
				// flags on the next show.
				for ( int i = 0; i < arrItem.Length; ++i ) {
					isArrItem[i] = false;
				}

				Invoke("HideInvoke", 0.1f);
			}
		}
	}

	/// <summary>
	/// Only children named bgOn and bgOff change; exactly one of them is visible, matching the
	/// item's selection.
	/// </summary>
	public void ToggleBG(int index) {
		// check bg
		for ( int i = 0; i < arrItem[index].childCount; ++i ) {
			Transform t = arrItem[index].GetChild(i);
			if ( isArrItem[index] ) {
				if ( t.name == "bgOn" ) {
					ComponentUtil.ShowObject(t, true);
				}
				else if ( t.name == "bgOff" ) {
					ComponentUtil.ShowObject(t, false);
				}
			}
			else {
				if ( t.name == "bgOn" ) {
					ComponentUtil.ShowObject(t, false);
				}
				else if ( t.name == "bgOff" ) {
					ComponentUtil.ShowObject(t, true);
				}
			}
		}
	}

	public void ShowShopInvoke() {
		ComponentUtil.ShowObject( this.transform, true );

		isShowShop = true;

		// Clears the total so the total from the last visit is never shown; CalcCoin below
		// recomputes it.
		coin = 0;

		// check bg
		for ( int i = 0; i < arrItem.Length; ++i ) {
			csGameManager.GetInst().EnableItem( (csBoxItem.enType)i, isArrItem[i] );
			ToggleBG(i);
		}

		transform.position = new Vector3( 6.0f, 0, 0 );
		StartCoroutine(ComponentUtil.MoveToCo(this.transform, new Vector3(0, 0, 0), 20));

		CalcCoin();
	}

	public void ShowShop() {
		Invoke( "ShowShopInvoke", 0.1f );
	}

	public void HideInvoke() {
		isShowShop = false;
		ComponentUtil.ShowObject( this.transform, false );
	}
}
