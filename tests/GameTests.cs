using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the Main scene as the player builds it, from fresh saved values, and drives it
// with the player's commands.
public class GameTests
{
	/// <summary>
	/// Holds everything written to the console during one test, because the constructor points
	/// Console at it.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Scenes are registered once per run, not per test.
	/// </summary>
	static GameTests() { Scenes.Register(); }
	public GameTests()
	{
		// xUnit makes a new instance for each test, so this reset runs before every test: no play
		// count, coins or opened boxes are saved, and seed 0 makes random choices repeat.
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Enums.DEBUG_HOLD_POS = false;
		UnityEngine.Random.seed = 0;
	}

	static csGameManager Game { get { return csGameManager.GetInst(); } }
	static OptionManager Options { get { return OptionManager.GetInst(); } }
	static GameObject Find(string name) { return Commands.Find(name); }
	static string Text(string name) { return Find(name).GetComponent<TextMesh>().text; }
	/// <summary>
	/// Splitting on the text gives one more piece than there are matches, so two matches give three
	/// pieces and a count of 2.
	/// </summary>
	int Count(string line) { return output.ToString().Split(line).Length - 1; }

	static void Run(params string[] commands)
	{
		foreach (string command in commands) Commands.Run(command);
	}

	// The live boxes, lowest first.
	static GameObject[] Boxes()
	{
		// Boxes are found by their csBox component among active objects only.
		return UnityEngine.Object.FindObjectsOfType<csBox>().Select(b => b.gameObject).OrderBy(g => g.transform.position.y).ToArray();
	}

	// The progress given, saved in one Main scene and read back by the next.
	static void Load(int playCount = 0, int coin = 0)
	{
		// The first load gives Options a live scene to save into, and the second starts Main again
		// so it reads those values at start-up.
		Application.LoadLevel("Main");
		for (int i = 0; i < playCount; ++i) Options.AddPlayCount();
		Options.SetCoin(coin);
		Application.LoadLevel("Main");
		// The wait lets the ready screen finish moving before callers check it.
		Run("wait 1");
	}

	// Drops the held box and runs until it has settled and scored.
	static void DropAndSettle()
	{
		int score = Game.GetScore();
		Run("tap 240 400");
		// Steps one frame at a time until the score changes, giving up after 300 frames so a box
		// that never settles cannot hang the test.
		for (int i = 0; i < 300 && Game.GetScore() == score; ++i) Engine.Frame();
	}

	// Starts with BtnBox0 and drops its box when it has swung past the land's edge.
	static void MissRound()
	{
		// The hold flag is off here, so the box swings, and the two-second wait lets it fall and
		// end the round.
		Run("tap BtnBox0", "wait 1.2", "tap 240 400", "wait 2");
	}

	[Fact]
	public void SplashShowsOneSecondThenLoadsMain()
	{
		Application.LoadLevel("Splash");
		// The splash is still there at 0.9 s and gone by 1.1 s, which pins the switch to about one
		// second.
		Run("wait 0.9");
		Assert.NotNull(Find("Splash"));
		Run("wait 0.2");
		Assert.Null(Find("Splash"));
		Assert.NotNull(Find("BtnBox0"));
	}

	[Fact]
	public void ReadyScreenZoomsSlidesTitleShowsCoinsAndFirstTimeHelp()
	{
		Load();
		Assert.Equal(Enums.ZOOM_MIN, Camera.main.orthographicSize);
		Assert.Equal(new Vector3(0, 3, 0), Find("Title").transform.position);
		Assert.NotNull(Find("ReadyFirst"));
		// With play count OPEN_COUNT and 7 coins, the first-time help is gone and the coin text
		// shows the saved 7.
		Load(Enums.OPEN_COUNT, 7);
		Assert.Null(Find("ReadyFirst"));
		Assert.Equal("7", Text("TextCoin"));
	}

	[Fact]
	public void SelectorBuysADimmedBoxWhenCoinsSufficeThenPlaysItWhereItStood()
	{
		Load(Enums.OPEN_COUNT2, 49);
		// Dragging to x 480 brings BtnBox5 into reach; 49 coins are one short, so the tap buys
		// nothing, while 50 buys it and leaves 0.
		Run("drag Slider 480", "tap BtnBox5", "wait 0.3");
		Assert.True(Commands.IsDim(Find("BtnBox5")));
		Assert.Equal(49, Options.GetCoin());
		Options.SetCoin(50);
		Run("tap BtnBox5", "wait 0.3");
		Assert.False(Commands.IsDim(Find("BtnBox5")));
		Assert.True(Options.IsOpenCharacter(5));
		Assert.Equal("0", Text("TextCoin"));
		// With the swing held, the played box stays at the x where its button stood.
		Enums.DEBUG_HOLD_POS = true;
		Vector3 stood = Find("BtnBox5").transform.position;
		Run("tap BtnBox5", "wait 0.3");
		Assert.Equal(enGameMode.GM_PLAY, Game.GetGameMode());
		Assert.Equal(stood.x, Find("Box5(Clone)").transform.position.x);
	}

	[Fact]
	public void DroppedBoxScoresOnceSettledAndTheNextComesFiveAbove()
	{
		Load();
		Enums.DEBUG_HOLD_POS = true;
		// Landed after half a second, but counted only once still between two samples.
		Run("tap BtnBox0", "wait 0.2", "tap 240 400", "wait 0.7");
		Assert.Equal(0, Game.GetScore());
		Run("wait 1.5");
		Assert.Equal("1", Text("TextScore"));
		Assert.Equal(1, Count("PlayOneShot Coin"));
		GameObject[] boxes = Boxes();
		// Checked to three decimal places.
		Assert.Equal(boxes[0].transform.position.y + 5, boxes[1].transform.position.y, 3);
		Assert.Equal(boxes[0].transform.position.y, Find("BestLine").transform.position.y);
	}

	[Fact]
	public void MissedBoxEndsTheRoundAndRetryReturnsToReady()
	{
		Load();
		Enums.DEBUG_HOLD_POS = true;
		Run("tap BtnBox0", "wait 0.2");
		DropAndSettle();
		// With the swing released, the next drop a second later misses and ends the round.
		Enums.DEBUG_HOLD_POS = false;
		Run("wait 1", "tap 240 400", "wait 2");
		Assert.Equal(enGameMode.GM_END, Game.GetGameMode());
		Assert.Equal(1, Options.GetPlayCount());
		Assert.Equal("1", Text("TextEndBest"));
		Assert.NotNull(Find("BtnRetry"));
		Assert.NotNull(Find("WaterDrop(Clone)"));
		Assert.True(Count("PlayOneShot Water") > 0);
		Run("tap BtnRetry", "wait 0.5");
		Assert.NotNull(Find("BtnBox0"));
		// After retry, the ready screen's box rests above y 0 again.
		Assert.True(Boxes()[0].transform.position.y > 0);
	}

	[Fact]
	public void FirstTouchPlaysDropAndVibratesOnceAndABounceBoxBounces()
	{
		Load();
		Enums.DEBUG_HOLD_POS = true;
		// Places box type 2 just below the origin and goes straight to play mode, skipping the
		// selector.
		Game.SetBox(2, new Vector3(0, -1, 0));
		Game.SetGameMode(enGameMode.GM_PLAY);
		Run("tap 240 400");
		// Runs for up to 120 frames until the first Drop sound, when the box first touches.
		for (int i = 0; i < 120 && Count("PlayOneShot Drop") == 0; ++i) Engine.Frame();
		float rest = Boxes()[0].transform.position.y;
		Run("wait 0.1");
		// A higher position 0.1 s after rest means it bounced.
		Assert.True(Boxes()[0].transform.position.y > rest);
		Run("wait 2");
		// Later touches during the bounce add no second Drop sound or vibration.
		Assert.Equal(1, Count("PlayOneShot Drop"));
		Assert.Equal(1, Count("Handheld.Vibrate"));
	}

	[Fact]
	public void ScreenshotZoomsOutOverTheTowerSavesAndComesBack()
	{
		Load();
		Enums.DEBUG_HOLD_POS = true;
		Run("tap BtnBox0", "wait 0.2");
		for (int i = 0; i < 3; ++i) DropAndSettle();
		// Deleting the file first makes the Exists check prove that this shot saved it.
		File.Delete("ScreenShot.png");
		Vector3 camera = Camera.main.transform.position;
		Run("tap BtnScreenShot", "wait 0.3");
		Assert.True(Camera.main.orthographicSize > Enums.ZOOM_MIN);
		Run("wait 1");
		Assert.True(File.Exists("ScreenShot.png"));
		Assert.Equal(Enums.ZOOM_MIN, Camera.main.orthographicSize);
		// Size and position return to their values from before the shot.
		Assert.Equal(camera, Camera.main.transform.position);
	}

	[Fact]
	public void ShopCancelsOnATapOutsideSumsItemsAndBuysOnlyWithEnoughCoins()
	{
		Load(0, 2);
		// The tap at y 700 lands outside the shop, so it cancels, and no guide Line is bought.
		Run("tap BtnShop", "wait 0.5", "tap ShopItemGuide", "tap 240 700", "wait 0.3");
		Assert.Null(Find("Line"));
		Run("tap BtnShop", "wait 0.5", "tap ShopItemGuide", "tap ShopItemShadow");
		// The two items sum to 3, one more than the 2 coins held, so the first buy leaves the
		// coins at 2; with exactly 3 the buy goes through and leaves 0.
		Assert.Equal("3", Text("ShopCoin"));
		Run("tap shopBuy", "wait 0.5");
		Assert.Equal(2, Options.GetCoin());
		Options.SetCoin(3);
		Run("tap shopBuy", "wait 0.3");
		Assert.Null(Find("shopBuy"));
		Assert.Equal("0", Text("TextCoin"));
		Run("tap BtnBox0", "wait 0.3");
		Assert.NotNull(Find("Line"));
	}

	[Fact]
	public void WebNoticeShowsANewerEnabledNoticeUntilItsLinkIsOpened()
	{
		using HttpListener server = new HttpListener();
		// Listens on the notice URL up to and including its last slash, since HttpListener
		// prefixes must end in a slash.
		server.Prefixes.Add(Enums.WEB_NOTI_URL.Substring(0, Enums.WEB_NOTI_URL.LastIndexOf('/') + 1));
		server.Start();
		byte[] notice = Encoding.UTF8.GetBytes("<WebNoti><Enable>True</Enable><Title>News</Title><Link>http://localhost/news</Link><Version>1</Version></WebNoti>");
		Task.Run(() =>
		{
			// Answers each request with the same enabled notice at version 1.
			for (HttpListenerContext c; (c = server.GetContext()) != null; c.Response.Close())
				c.Response.OutputStream.Write(notice);
		});
		Load(2);
		Assert.Equal("News", Text("TextTitle"));
		Run("tap WebNoti");
		Assert.Equal(1, Count("Application.OpenURL http://localhost/news"));
		Assert.Equal("1", EncryptedPlayerPrefs.GetString("WEBNOTI_VERSION"));
		// On reload the notice is fetched and logged again but not shown, because its version is
		// no longer newer than the saved one.
		Application.LoadLevel("Main");
		Run("wait 1");
		Assert.Equal(2, Count("WebNoti Title News"));
		Assert.Null(Find("WebNoti"));
	}

	[Fact]
	public void DebugPanelOpensAndShowsEveryBoxHoldsTheSwingAndClearsAll()
	{
		Load(0, 5);
		// The two buttons together bring the play count to OPEN_COUNT3, which opens the last tier.
		Run("tap BtnDebug2", "tap BtnDebug3");
		Assert.Equal(Enums.OPEN_COUNT3, Options.GetPlayCount());
		Assert.False(Commands.IsDim(Find("BtnBox8")));
		Run("tap BtnDebug4");
		Assert.True(Enums.DEBUG_HOLD_POS);
		// Clearing everything zeroes the coins, closes box 8 and removes its button.
		Run("tap BtnDebug1");
		Assert.Equal(0, Options.GetCoin());
		Assert.False(Options.IsOpenCharacter(8));
		Assert.Null(Find("BtnBox8"));
	}

	[Fact]
	public void CloudPastTheEndComesBackOnTheRightAndTheSeaDrifts()
	{
		Load();
		Transform cloud = Find("Cloud1").transform, sea = Find("Sea").transform;
		float seaX = sea.position.x;
		// Past CLOUD_END, the cloud must be back between x 9 and 19, on the right, within 0.1 s.
		cloud.position = new Vector3(Enums.CLOUD_END, 0, 3);
		Run("wait 0.1");
		Assert.InRange(cloud.position.x, 9f, 19f);
		Assert.NotEqual(seaX, sea.position.x);
	}

	[Fact]
	public void EachRoundEndReportsTheScoreAndEveryAdCpcProbThShowsBannerMode2()
	{
		Load();
		for (int round = 1; round <= GoogleAdmob.AD_CPC_PROB; ++round)
		{
			// Clearing the buffer makes the counts apply to one round: each round reports score 0
			// once, and only round AD_CPC_PROB shows banner mode 2, the rest mode 0.
			output.GetStringBuilder().Clear();
			MissRound();
			Assert.Equal(1, Count("score reported 0"));
			Assert.Equal(1, Count("banner shown, mode " + (round == GoogleAdmob.AD_CPC_PROB ? 2 : 0)));
			Run("tap BtnRetry", "wait 0.5");
		}
	}

	[Fact]
	public void SelectorTiersOpenByPlayCountAndScoreOpensOnlyReachedThresholds()
	{
		Load();
		// Each play-count threshold adds one tier, whose first and last buttons appear dimmed
		// because they are not yet bought.
		int[] tiers = { Enums.OPEN_COUNT, Enums.OPEN_COUNT2, Enums.OPEN_COUNT3 };
		string[] first = { "BtnBox1", "BtnBox3", "BtnBox6" }, last = { "BtnBox2", "BtnBox5", "BtnBox8" };
		for (int t = 0; t < 3; ++t)
		{
			Assert.Null(Find(first[t]));
			while (Options.GetPlayCount() < tiers[t]) Options.AddPlayCount();
			csUIManager.GetInst().UpdateSelector();
			Assert.True(Commands.IsDim(Find(first[t])));
			Assert.True(Commands.IsDim(Find(last[t])));
		}
		// A score of 25 opens box 2 but not box 3.
		csUIManager.GetInst().GetBox(25);
		Assert.True(Options.IsOpenCharacter(2));
		Assert.False(Options.IsOpenCharacter(3));
	}

	[Fact]
	public void KinematicFreezesBoxesBelowTheBestScoreHeightAndTheCameraFollows()
	{
		Load();
		Options.SetBestScore(10);
		Enums.DEBUG_HOLD_POS = true;
		Run("tap BtnBox0", "wait 0.2");
		for (int i = 0; i < 8; ++i) DropAndSettle();
		// Score 8 with best 10 freezes below STOP_BOX_HEIGHT + 3 under the eighth box: only the first.
		GameObject[] boxes = Boxes();
		Assert.True(boxes[0].rigidbody2D.isKinematic);
		Assert.False(boxes[2].rigidbody2D.isKinematic);
		// With eight boxes the tower is tall enough for the camera to widen and rise.
		Assert.True(Camera.main.orthographicSize > Enums.ZOOM_MIN);
		Assert.True(Camera.main.transform.position.y > 0);
	}

	[Fact]
	public void ZoomGrowsWithHeightUpToItsCapAndAddYChangesSign()
	{
		Load();
		// Height 10 gives ZOOM_MIN plus ten steps of ZOOM_PER; height 100 is held at ZOOM_MAX.
		Assert.Equal(Enums.ZOOM_MIN + 10 * Enums.ZOOM_PER, Game.GetZoomForHeight(10));
		Assert.Equal(Enums.ZOOM_MAX, Game.GetZoomForHeight(100));
		// The added y is +1 at height 10, -1 at 30 and exactly 0 at 50.
		Assert.Equal(1, Game.GetAddYForHeight(10), 3);
		Assert.Equal(-1, Game.GetAddYForHeight(30), 3);
		Assert.Equal(0, Game.GetAddYForHeight(50));
	}

	[Fact]
	public void SliderShowsOnlyAboveThreeItemsAndClampsTheThumb()
	{
		Load();
		// With only the starting boxes, a text shows in place of the slider, and a drag moves
		// nothing, so BtnBox0 stays at x 0.
		Assert.NotNull(Find("TextOneData"));
		Run("drag Slider 480");
		Assert.Null(Find("Thumb"));
		Assert.Equal(0, Find("BtnBox0").transform.position.x);
		// At OPEN_COUNT3 the slider appears, and a drag to 480 stops the thumb at x 2 and shifts
		// BtnBox0 to x -14.
		Load(Enums.OPEN_COUNT3);
		Assert.Null(Find("TextOneData"));
		Run("drag Slider 480");
		Assert.Equal(2, Find("Thumb").transform.position.x);
		Assert.Equal(-14, Find("BtnBox0").transform.position.x);
	}
}
