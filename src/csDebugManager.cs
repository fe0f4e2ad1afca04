/*
 * Runs a debug panel as a singleton set in Awake, hidden until Enable(true) is called. While
 * enabled, Update keeps the panel at the bottom centre of the screen every frame. Clicks on four
 * named buttons clear saved options, unlock all boxes, show all boxes, or flip
 * Enums.DEBUG_HOLD_POS. The first three then refresh the selector through csUIManager.
 */
using UnityEngine;

public class csDebugManager : MonoBehaviour {
	/*
	 =======================================================================================================================
	    static var
	 =======================================================================================================================
	 */
	static csDebugManager	Instance;

	/*
	 =======================================================================================================================
	    public var
	 =======================================================================================================================
	 */
	public Transform		UIDebug;

	/*
	 =======================================================================================================================
	    local var
	 =======================================================================================================================
	 */
	bool					isEnable = false;

	Vector3					vecMove;

	/*
	 =======================================================================================================================
	    main function
	 =======================================================================================================================
	 */
	public static csDebugManager GetInst() {
		// Returns null until this component's Awake has run, and the most recent Awake replaces
		// any earlier instance.
		return Instance;
	}

	void Awake() {
		Instance = this;
		Enable(false);
	}

	void Start() {
	}

	public void Enable(bool enable) {
		isEnable = enable;
		ComponentUtil.ShowObject(UIDebug, isEnable);
	}

	void Update() {
		if ( !isEnable ) {
			return;
		}

		// The screen point is 10 pixels above the bottom, centred, and one unit in front of the
		// camera.
		vecMove = Camera.main.ScreenToWorldPoint( new Vector3( Screen.width / 2, 10, 1 ) );
		UIDebug.transform.position = vecMove;

		// 调试系统 如果进游戏日志系统 所有输入都会失效
		if ( InGameLog.show ) return;

		if ( Input.GetButtonDown("Fire1") ) {
				Ray	ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				RaycastHit2D	hit = Physics2D.Raycast( ray.origin, ray.direction );
				// Hits are matched only by name, with no tag filter, so any collider with one of
				// these names triggers its action.
				if ( hit ) {
					if ( hit.transform.name == "BtnDebug1" ) {
						OptionManager.GetInst().ClearAll();
						csUIManager.GetInst().UpdateSelector();
					}
					else if ( hit.transform.name == "BtnDebug2" ) {
						OptionManager.GetInst().GetAllBox();
						csUIManager.GetInst().UpdateSelector();
					}
					else if ( hit.transform.name == "BtnDebug3" ) {
						OptionManager.GetInst().ShowAllBox();
						csUIManager.GetInst().UpdateSelector();
					}
					else if ( hit.transform.name == "BtnDebug4" ) {
						// The flag is static on Enums, so the change persists for the session
						// until this button flips it back.
						if ( Enums.DEBUG_HOLD_POS ) {
							Enums.DEBUG_HOLD_POS = false;
						}
						else {
							Enums.DEBUG_HOLD_POS = true;
						}
					}
				}
		}
	}
}
