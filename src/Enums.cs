////////////////////////////////////////////////////////////////////////////////

public class Enums
{
	// Play counts at which the selector's tiers open; below OPEN_COUNT the ready screen is the
	// first-time one.
	public const int	OPEN_COUNT = 2;
	public const int	OPEN_COUNT2 = 5;
	public const int	OPEN_COUNT3 = 10;

	// The web notice server, on this machine.
	public const string	WEB_NOTI_URL = "http://localhost:8765/webnoti.xml";

	public const float	CHECK_GAMEOVER_DISTANCE = 6.0f;
	public const float	STOP_TIMER = 3.0f;
	public const float	LAND_MASS = 10.0f;

	public const float	SWING_SPEED_START = 2.0f;
	public const float	SWING_SPEED_END = 6.0f;
	public const int	SWING_SPEED_STEP = 10;

	public const float	STOP_BOX_LEVEL = 1.0f;
	public const float	STOP_BOX_HEIGHT = 3.0f;
	public const float	STOP_BOX_HEIGHT_MAX = 8.0f;

	// (ZOOM_MAX - ZOOM_MIN) / ZOOM_PER is 40.
	public const float	ZOOM_MIN = 5.0f;
	public const float	ZOOM_MAX = 15.0f;
	public const float	ZOOM_PER = 0.25f;

	// One coin in COIN_PER settled boxes.
	public const int	COIN_PER = 3;
	public const float	CLOUD_END = -10.0f;

	public static bool	DEBUG_HOLD_POS = false;
}

// GM_MENU is the mode of the ready screen, where the menu is.
public enum enGameMode
{
	GM_READY,
	GM_MENU = GM_READY,
	GM_PLAY,
	GM_END,
}

public enum enBoxType
{
	BT_NORMAL,
	BT_BOUNCE,
}

public enum enItemState
{
	IS_SHOW,
	IS_DIM,
	IS_HIDE,
}

public class csBoxItem
{
	// BI_KNIFE is the guide line.
	public enum enType
	{
		BI_KNIFE = 0,
		BI_SHADOW = 1,
	}
}
