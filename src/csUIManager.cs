/*
 * Switches which UI objects are shown for the ready, play and end screens, writes the score, coin
 * and best texts, and turns each Fire1 press into an action chosen by the name of the collider
 * under the pointer. ShowScreen hides the first-time panel, the end panel and the retry button,
 * then shows either the ready set or the play set; ShowReady and ShowReadyFirst add to it. The
 * best line keeps its state in bestScore and isBestLine: SetBestLine arms it, ReSetBestLine raises
 * it once a score reaches the best, and ShowBestLine restores it after a hide.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The ready, play and end screens, and the taps on their buttons. In play, a tap on none of its
/// buttons drops the box.
/// </summary>
public class csUIManager : MonoBehaviour
{
	static csUIManager	Instance;

	public Selector		selector;
	public Shop			shop;
	public Transform	readyFirst;
	public Transform	btnShop;
	public Transform	textCoin;
	public Transform	textScore;
	public Transform	btnScreenShot;
	public Transform	panelEnd;
	public Transform	textEndScore;
	public Transform	textEndBest;
	public Transform	btnRetry;
	public Transform	bestLine;
	public Transform	coin;

	/// <summary>
	/// The best that SetBestLine was given; ReSetBestLine compares each score against it.
	/// </summary>
	int			bestScore;
	/// <summary>
	/// Whether the line has been raised since the last SetBestLine; ShowBestLine shows it only
	/// then.
	/// </summary>
	bool		isBestLine;

	///////////////////////////////////////////////////////////////////////////////
	public static csUIManager GetInst()
	{
		return Instance;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
	}

	//-----------------------------------------------------------------------------
	void Start()
	{
		// The debug panel is up in a development build.
		csDebugManager.GetInst().Enable(Debug.isDebugBuild);
	}

	//-----------------------------------------------------------------------------
	// Same raycast as Selector and Shop; its buttons carry neither of their tags.
	void Update()
	{
		if (!Input.GetButtonDown("Fire1"))
			return;

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
		// An empty name on a miss matches no button, so the tap falls through to the play branch.
		string hitName = hit ? hit.transform.name : string.Empty;

		// Named buttons are checked first. Any other tap, even on another collider, drops the box
		// only in play, and does nothing here on the ready or end screen.
		if (hitName == "BtnShop")
			shop.ShowShop();
		else if (hitName == "BtnScreenShot")
			csGameManager.GetInst().ZoomOutAndCapture();
		else if (hitName == "BtnRetry")
			csGameManager.GetInst().SetGameMode(enGameMode.GM_READY);
		else if (csGameManager.GetInst().GetGameMode() == enGameMode.GM_PLAY)
			csGameManager.GetInst().DropBox();
	}

	//-----------------------------------------------------------------------------
	void ShowScreen(bool ready, bool play)
	{
		// The first-time panel, end panel and retry button are always turned off here, so every
		// screen starts from the same state; ShowReadyFirst turns the first-time panel on
		// afterwards.
		ComponentUtil.ShowObject(readyFirst, false);
		ComponentUtil.ShowObject(selector.transform, ready);
		ComponentUtil.ShowObject(selector.slider, ready);
		ComponentUtil.ShowObject(btnShop, ready);
		ComponentUtil.ShowObject(textScore, play);
		ComponentUtil.ShowObject(btnScreenShot, play);
		ComponentUtil.ShowObject(panelEnd, false);
		ComponentUtil.ShowObject(btnRetry, false);
	}

	//-----------------------------------------------------------------------------
	public void ShowReadyFirst()
	{
		ShowReady();
		ComponentUtil.ShowObject(readyFirst, true);
	}

	// Showing the selector turns all its children on, so its state is set again.
	public void ShowReady()
	{
		ShowScreen(true, false);
		selector.UpdateState();
		// The coin text is read again from the saved value, so it matches what OptionManager
		// holds.
		SetCoin(OptionManager.GetInst().GetCoin());
		// Hiding the line leaves isBestLine as it is, so ShowBestLine can bring it back.
		HideBestLine();
	}

	public void ShowPlay()
	{
		ShowScreen(false, true);
	}

	//-----------------------------------------------------------------------------
	public void SetScore(int score)
	{
		ComponentUtil.ChangeText(textScore, score.ToString());
	}

	public void SetCoin(int coin)
	{
		ComponentUtil.ChangeText(textCoin, coin.ToString());
	}

	//-----------------------------------------------------------------------------
	// The line is down until a settled box's score reaches the best.
	public void SetBestLine(int best)
	{
		bestScore = best;
		isBestLine = false;
		HideBestLine();
	}

	public void ReSetBestLine(int score, float y)
	{
		// An equal score raises the line too: with a best of 12, a settled box scoring 12 moves
		// the line to y and labels it 12.
		if (score < bestScore)
			return;

		isBestLine = true;
		// Only y changes; the line keeps its x and z.
		ComponentUtil.MoveTo(bestLine, new Vector3(bestLine.position.x, y, bestLine.position.z));
		ComponentUtil.ChangeText(bestLine, score.ToString());
		ShowBestLine();
	}

	public void HideBestLine()
	{
		ComponentUtil.ShowObject(bestLine, false);
	}

	public void ShowBestLine()
	{
		ComponentUtil.ShowObject(bestLine, isBestLine);
	}

	//-----------------------------------------------------------------------------
	// The coin text follows through OptionManager.SetCoin.
	public void SetCoinAni(Vector3 pos)
	{
		StartCoroutine(CoinAniCo(pos));
	}

	IEnumerator CoinAniCo(Vector3 pos)
	{
		ComponentUtil.MoveTo(coin, pos);
		ComponentUtil.ShowObject(coin, true);
		// The pop runs as its own coroutine, growing the coin to 1.5 times its scale at frame 5
		// and back at frame 10. The wait of 0.5 seconds, 30 frames at 60 a second, lets the pop
		// finish before the coin is hidden.
		StartCoroutine(ComponentUtil.PopCo(coin, 0.5f, 10));
		yield return new WaitForSeconds(0.5f);
		ComponentUtil.ShowObject(coin, false);
	}

	//-----------------------------------------------------------------------------
	public void ShowEnd()
	{
		ComponentUtil.ShowObject(panelEnd, true);
		// Score and best are read from csGameManager at this moment, so they must already be
		// final. The retry button stays hidden until ShowEndButton.
		ComponentUtil.ChangeText(textEndScore, csGameManager.GetInst().GetScore().ToString());
		ComponentUtil.ChangeText(textEndBest, csGameManager.GetInst().GetBestScore().ToString());
		HideScreenShot();
	}

	public void ShowEndButton()
	{
		ComponentUtil.ShowObject(btnRetry, true);
	}

	//-----------------------------------------------------------------------------
	public void GetBox(int score)
	{
		selector.GetBox(score);
	}

	public void UpdateSelector()
	{
		selector.UpdateState();
	}

	//-----------------------------------------------------------------------------
	public void ShowScreenShot()
	{
		ComponentUtil.ShowObject(btnScreenShot, true);
	}

	public void HideScreenShot()
	{
		ComponentUtil.ShowObject(btnScreenShot, false);
	}
}
