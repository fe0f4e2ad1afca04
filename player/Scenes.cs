// The scenes "Splash" and "Main", built in code as the engine's scene files would hold them, with
// the scripts' public fields wired. The art is blank: sprites with no picture, clips with no sound.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Program calls this before loading "Splash", so both names are in Engine.scenes when asked
	/// for; each entry is a builder that runs when its scene loads.
	/// </summary>
	public static void Register()
	{
		// The splash sprite gets no width, so it has no collider; it only carries csSplash.
		Engine.scenes["Splash"] = () => { MakeCamera(); Sprite("Splash", null, 0, 0).AddComponent<csSplash>(); };
		Engine.scenes["Main"] = BuildMain;
	}

	static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent; with a
		// null parent they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// With a width, a box collider of that size too.
	static GameObject Sprite(string name, Transform parent, float x, float y, float z = 0, float w = 0, float h = 0, string tag = "Untagged")
	{
		GameObject go = New(name, parent, x, y, z);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>();
		// The height is used only when the width is positive, so the default 0 makes a sprite with
		// no collider, which clicks cannot reach.
		if (w > 0)
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	static Transform Text(string name, Transform parent, float x, float y, float z = 0, string text = "")
	{
		GameObject go = New(name, parent, x, y, z);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>().text = text;
		return go.transform;
	}

	static Transform MakeCamera()
	{
		GameObject cam = New("Main Camera", null, 0, 0, -10);
		// An orthographic size of 8 shows world y from -8 to 8 around the camera.
		cam.AddComponent<Camera>().orthographicSize = 8;
		return cam.transform;
	}

	static Transform Hidden(GameObject go)
	{
		// The object stays active with its scripts running; only its renderers and 2D colliders,
		// its children's included, are turned off.
		ComponentUtil.ShowObject(go.transform, false);
		return go.transform;
	}

	static Transform ShopItem(string name, Transform shop, float x)
	{
		// Shop items sit at local y 1 and z -2, with 1.5 by 1 colliders tagged "SHOP"; bgOn and
		// bgOff have no collider, so clicks land on the item.
		Transform item = Sprite(name, shop, x, 1, -2, 1.5f, 1, "SHOP").transform;
		Sprite("bgOn", item, 0, 0);
		Sprite("bgOff", item, 0, 0);
		return item;
	}

	static void BuildMain()
	{
		// UI on the camera sits at local z 9, world z -1, nearer than the world at 0.
		Transform cam = MakeCamera();

		GameObject managers = New("Managers");
		csGameManager game = managers.AddComponent<csGameManager>();
		managers.AddComponent<OptionManager>();
		managers.AddComponent<AudioSource>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		sound.clipWater = new AudioClip { name = "Water" };
		sound.clipDrop = new AudioClip { name = "Drop" };
		sound.clipCoin = new AudioClip { name = "Coin" };
		managers.AddComponent<CameraManager>();
		managers.AddComponent<ScreenShotManager>();
		csUIManager ui = managers.AddComponent<csUIManager>();
		csDebugManager debug = managers.AddComponent<csDebugManager>();
		managers.AddComponent<GoogleAdmob>();
		managers.AddComponent<GooglePlayGame>();

		// Scenery and the stage.
		game.backGround = Sprite("BackGround", null, 0, 0, 10);
		Sprite("Sea", null, 0, -4, 2).AddComponent<csSea>();
		// Cloud x is i * 4 - 6 and y is i % 2 + 1: i 1 gives (-2, 2), i 2 gives (2, 1) and i 3
		// gives (6, 2).
		for (int i = 1; i <= 3; ++i)
			Sprite("Cloud" + i, null, i * 4 - 6, i % 2 + 1, 3).AddComponent<csCloud>();
		game.land = Sprite("Land", null, 0, -3.3f, 0, 4, 1);
		// Kinematic, so physics does not move the land while boxes rest on it.
		game.land.AddComponent<Rigidbody2D>().isKinematic = true;
		game.title = Sprite("Title", null, 0, 7).transform;
		game.line = Sprite("Line", null, 0, 0, 0.5f).transform;
		game.shadow = Hidden(Sprite("Shadow", null, 0, 0, 0.5f));

		// Prefabs: the character boxes, box 2 bouncing, and the water drop.
		game.arrSrcBox = new GameObject[9];
		// Templates: each is inactive at the origin, so none takes part in play.
		for (int i = 0; i < 9; ++i)
		{
			GameObject box = Sprite("Box" + i, null, 0, 0, 0, 1, 1);
			box.AddComponent<Rigidbody2D>();
			box.AddComponent<csBox>().boxType = i == 2 ? enBoxType.BT_BOUNCE : enBoxType.BT_NORMAL;
			box.SetActive(false);
			game.arrSrcBox[i] = box;
		}
		game.srcWaterDrop = Sprite("WaterDrop", null, 0, 0);
		game.srcWaterDrop.AddComponent<Rigidbody2D>();
		game.srcWaterDrop.SetActive(false);

		// The selector: each item's first child is its buy button, with its price or score.
		GameObject selectorObject = New("Selector");
		Selector selector = selectorObject.AddComponent<Selector>();
		selector.arrItem = new Transform[9];
		for (int i = 0; i < 9; ++i)
		{
			// x is i * 2 - 2, so item 0 sits at -2 and item 8 at 14, past the screen; the slider
			// scrolls the row.
			selector.arrItem[i] = Sprite("BtnBox" + i, selectorObject.transform, i * 2 - 2, -1, 0, 1, 1, "SELECTOR").transform;
			Text("text", Sprite("BtnBuy", selector.arrItem[i], 0, -0.8f).transform, 0, 0);
		}
		GameObject sliderObject = Sprite("Slider", null, 0, -4.1f, -1, 6, 0.6f);
		csSlider slider = sliderObject.AddComponent<csSlider>();
		slider.slide = Sprite("Slide", sliderObject.transform, 0, 0).transform;
		// The thumb starts at -2, the low end of the range csSlider clamps to.
		slider.thumb = Sprite("Thumb", sliderObject.transform, -2, 0).transform;
		slider.textOneData = Text("TextOneData", sliderObject.transform, 0, 0, 0, "Tap a box");
		// The slider moves the selector's x; the selector keeps the slider in turn.
		slider.linked = selectorObject.transform;
		selector.slider = sliderObject.transform;

		// The shop, hidden at x 6.
		GameObject shopObject = Sprite("Shop", null, 6, 0);
		Shop shop = shopObject.AddComponent<Shop>();
		shop.arrItem = new Transform[] { ShopItem("ShopItemGuide", shopObject.transform, -1), ShopItem("ShopItemShadow", shopObject.transform, 1) };
		shop.textCoin = Text("ShopCoin", shopObject.transform, 0, 0, -2);
		shop.btnBuy = Sprite("shopBuy", shopObject.transform, 0, -1, -2, 1.5f, 0.8f, "SHOP").transform;
		// Hidden after its children are built, since ShowObject only reaches the renderers and
		// colliders that exist when it runs.
		Hidden(shopObject);

		// The screens.
		ui.selector = selector;
		ui.shop = shop;
		ui.readyFirst = Text("ReadyFirst", cam, 0, 1.5f, 9, "Tap a box to start");
		ui.btnShop = Sprite("BtnShop", cam, -2.2f, 4.4f, 9, 1.2f, 0.8f).transform;
		// Both buttons share one place and size.
		ui.btnScreenShot = Sprite("BtnScreenShot", cam, -2.2f, 4.4f, 9, 1.2f, 0.8f).transform;
		ui.textCoin = Text("TextCoin", cam, 2.2f, 4.4f, 9);
		ui.textScore = Text("TextScore", cam, 0, 4.4f, 9);
		ui.panelEnd = Sprite("PanelEnd", cam, 0, 1, 9).transform;
		ui.textEndScore = Text("TextEndScore", ui.panelEnd, 0, 0.4f);
		ui.textEndBest = Text("TextEndBest", ui.panelEnd, 0, -0.4f);
		ui.btnRetry = Sprite("BtnRetry", cam, 0, -2.2f, 9, 2, 0.6f).transform;
		// Not under the camera, so the best line and coin move with the world, not the screen.
		ui.bestLine = Hidden(Sprite("BestLine", null, 0, 0, 0.5f));
		ui.bestLine.gameObject.AddComponent<TextMesh>();
		ui.coin = Hidden(Sprite("Coin", null, 0, 0, -0.5f));

		// The debug panel; csDebugManager keeps it at the bottom of the screen.
		debug.UIDebug = New("UIDebug").transform;
		// Button x is i * 1.5 - 3.75, giving -2.25, -0.75, 0.75 and 2.25: 1.2 wide with gaps of
		// 0.3.
		for (int i = 1; i <= 4; ++i)
			Sprite("BtnDebug" + i, debug.UIDebug, i * 1.5f - 3.75f, 0.3f, 0, 1.2f, 0.4f);

		// The web notice banner, hidden above the screen.
		GameObject noti = Sprite("WebNoti", null, 0, 8, 0, 5, 1);
		noti.AddComponent<WebXML>().textTitle = Text("TextTitle", noti.transform, 0, 0);
		Hidden(noti);
	}
}
