/*
 * Runs one round of a box-stacking game: a box swings sideways above the stack, the player drops
 * it, and once it settles the score rises, the camera follows and the next box spawns above it.
 * SetGameMode drives the READY, PLAY and END phases, and Update does per-frame work only in PLAY,
 * through GameProcess and CheckGameOver. MakeBox, SwingBox, DropBox and IsStopBox share lastBox
 * and isDropping. MakeBox starts a SwingBox coroutine that moves the box until DropBox sets
 * isDropping, and GameProcess waits for IsStopBox before scoring and calling MakeBox again. srcBox
 * is assigned only in SetBox, so SetBox must run before PLAY spawns the first box.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

////////////////////////////////////////////////////////////////////////////////

public class csGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; GetInst returns null before that, and a later instance replaces it.
    /// </summary>
    static csGameManager	Instance;
    
	/// <summary>
	/// Current phase. It is read every frame by Update and by coroutines such as ShowAdLater to
	/// check whether the round is still in play.
	/// </summary>
	enGameMode	gameMode;
	/// <summary>
	/// Reused scratch position for MakeWaterDrop.
	/// </summary>
	Vector3		vecCreate = new Vector3(0,0,0);
	
	/// <summary>
	/// Every box spawned this round, including the held one; ClearStage destroys and empties it.
	/// </summary>
	ArrayList	arrBox = new ArrayList();
	GameObject	srcBox;
    public GameObject[] arrSrcBox;
	/// <summary>
	/// The box now swinging or falling; it is null between ClearStage and MakeBox and after the
	/// round ends.
	/// </summary>
	GameObject	lastBox;
    public  GameObject	srcWaterDrop;
	/// <summary>
	/// True from DropBox until IsStopBox reports the box settled; it also ends the SwingBox loop.
	/// </summary>
	bool		isDropping;
    public GameObject   land;
	/// <summary>
	/// Height of lastBox at the previous half-second sample in IsStopBox, compared against to
	/// detect that it stopped.
	/// </summary>
	float		oldY;
	/// <summary>
	/// Spawn point for the next box: SetBox sets it for the first box, and MakeBox derives it from
	/// lastBox after that.
	/// </summary>
	Vector3		vecCreateBox = new Vector3(0,0,0);
	Vector3		vecSwing;
	/// <summary>
	/// Camera target at game end; nothing reassigns it, so it stays at the origin.
	/// </summary>
	Vector3		vecCenter = new Vector3(0,0,0);
	/// <summary>
	/// +1 moves right and -1 left; it carries over between boxes, so a new box continues in the
	/// last direction.
	/// </summary>
	int			swingDir = 1;
	
	/// <summary>
	/// Spawn height of the newest box; GameProcess moves the camera only once this passes 3.
	/// </summary>
	float		boxDropY;
	int			score;
    int         bestScore;
	
	public GameObject  backGround;
	
	/// <summary>
	/// Counts toward the next 0.5 s sample in IsStopBox.
	/// </summary>
	float		timerCreate;
	/// <summary>
	/// Total time of the current drop; past STOP_TIMER the box counts as settled even if still
	/// moving.
	/// </summary>
	float		timerTotal;
	/// <summary>
	/// Raised by swingSpeedUnit for each new box in SwingBox and reset by ClearStage.
	/// </summary>
	float		swingSpeed = 0;
    float       swingSpeedUnit = 1;
    enBoxType   boxType;
    Vector3     vecLand;
	
	bool		isItemGuide;
	bool		isItemShadow;
	
	public  Transform   title;
	public  Transform   line;
    public Transform shadow;
	
	///////////////////////////////////////////////////////////////////////////////
	
	public static csGameManager GetInst()
	{
		return Instance;
	}
	
    //------------------------------------------------------------------------------
	void OnPauseGame()
	{
		Debug.Log("OnPauseGame");
	}
	
    //------------------------------------------------------------------------------
	void OnResumeGame()
	{
		Debug.Log("OnResumeGame");
	}
	
	
	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
		// for low speed device
		Application.targetFrameRate = 60;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	// Use this for initialization
	void Start () 
	{
		Debug.Log("[GameManager] Start()");
		
		// to zoom out
		CameraManager.GetInst().ZoomCamera(Enums.ZOOM_MIN, true, 10);
		
		// ui first setting
		SetGameMode(enGameMode.GM_READY);

		// move to title to top
		StartCoroutine(ComponentUtil.MoveToCo(title, new Vector3(0,3,0), 30));

        // coin show
		csUIManager.GetInst().SetCoin(OptionManager.GetInst().GetCoin());
	}
	
	//-----------------------------------------------------------------------------
	void OnApplicationQuit()
	{
		Debug.Log("[GameManager] End()");
    }
    
	//-----------------------------------------------------------------------------
    // Update is called once per frame
    void Update () {
        // Only PLAY has per-frame work. GameProcess runs first, so when a box settles the fall
        // check already sees the new box from MakeBox.
        if (gameMode == enGameMode.GM_READY) {
        }
        else if (gameMode == enGameMode.GM_PLAY) {
            GameProcess();
			CheckGameOver();
        }
        else if (gameMode == enGameMode.GM_END) {
        }
    }
	
	///////////////////////////////////////////////////////////////////////////////
	public int	GetScore()
	{
		return score;
	}
		
	//---------------------------------------------------------------------------
    public int GetBestScore()
    {
        // Reads the stored best, not the bestScore field, which is refreshed only when PLAY
        // starts.
        return OptionManager.GetInst().GetBestScore();
    }

	//---------------------------------------------------------------------------
	void ShowAd(int mode)
	{
		// Calls the banner only when an ad instance exists and NO_AD is off.
		if (GoogleAdmob.GetInst() && !GoogleAdmob.NO_AD)
			GoogleAdmob.GetInst().ShowBanner(mode);
	}
	
	//---------------------------------------------------------------------------
	void HideAd()
	{
		if (GoogleAdmob.GetInst() && !GoogleAdmob.NO_AD)
			GoogleAdmob.GetInst().HideBanner();
	}

    //---------------------------------------------------------------------------
    IEnumerator ShowAdLater()
    {
        // The banner appears only if the round is still in play after 3 s, and hides 5 s later only
        // if it still is, so an end banner shown meanwhile stays up.
        yield return new WaitForSeconds(3);

        // The banner shows only if the round is still in play after 3 s, and hides 5 s later only
        // if it still is, so an end banner shown in between stays up.
        if (gameMode == enGameMode.GM_PLAY)
        {
            ShowAd(1);

            yield return new WaitForSeconds(5);
            if (gameMode == enGameMode.GM_PLAY)
                HideAd();
        }
    }

    //---------------------------------------------------------------------------
    void ShowAdProb(int prob)
    {
        // The int Range excludes its upper bound, so with prob 4 nRand is 0 to 3 and the delayed
        // banner starts one time in four; prob 1 always starts it.
        int nRand = UnityEngine.Random.Range(0, prob);
        if (nRand <= 0)
            StartCoroutine(ShowAdLater());
    }

	//---------------------------------------------------------------------------
	public enGameMode GetGameMode()
	{
		return gameMode;	
	}

    //---------------------------------------------------------------------------
    public void MakeWaterDrop(Vector3 vec)
    {
         // Spawns half a unit below the given point and pushes it up, with a random sideways force
         // from -100 to 99.
         vecCreate.Set(vec.x, vec.y-0.5f, vec.z);
         GameObject waterDrop = Instantiate(srcWaterDrop, vecCreate, transform.rotation) as GameObject;

         int nX = UnityEngine.Random.Range(-100, 100);
         waterDrop.rigidbody2D.AddForce( new Vector2(nX, 100.0f));
    }

    //---------------------------------------------------------------------------
    private void FlyBox()
    {
        // Runs on entering READY. Boxes left from the last round turn dynamic and are thrown up
        // with a force scaled by their mass. The land gets an upward push only if at least one box
        // still existed.
        bool bFlyBox = false;
        if (gameMode == enGameMode.GM_READY)
        {
            for( int i=0; i<arrBox.Count; i++)
            {
                GameObject box = (GameObject)arrBox[i];
                if (box)
                {
                    box.rigidbody2D.isKinematic = false;
                    int nForceX = UnityEngine.Random.Range(-100, 100);
                    float fForceY = box.rigidbody2D.mass * 500.0f;
                    box.rigidbody2D.AddForce( new Vector2(nForceX, fForceY));
 
                    bFlyBox = true;
                }
            }
            if (bFlyBox)
            {
                // make pop-wave
         float fLandForceY = land.rigidbody2D.mass * 100.0f  ;
                land.rigidbody2D.AddForce( new Vector2( 0.0f , fLandForceY) );
            }
        }
    }

    //---------------------------------------------------------------------------
	public void SetGameMode(enGameMode gameMode)
	{
        Debug.Log("SetGameMode() " + gameMode);
		// The mode is stored first, so the coroutines and checks started below already see it.
		this.gameMode = gameMode;

        if (gameMode == enGameMode.GM_READY)
        {
            HideAd();
            ComponentUtil.ShowObject(line, false);
            // Players with fewer than OPEN_COUNT finished rounds get the first-time ready screen.
            if (OptionManager.GetInst().GetPlayCount() < Enums.OPEN_COUNT)
            {
                csUIManager.GetInst().ShowReadyFirst();
            }
            else
            {                
                csUIManager.GetInst().ShowReady();
            }

            FlyBox();
        }
        else if (gameMode == enGameMode.GM_PLAY)
        {
            HideAd();

            if (isItemGuide)
            {
			    ComponentUtil.ShowObject(line, true);
            }
            else
            {
                ComponentUtil.ShowObject(line, false);
            }

            ShowAdProb(GoogleAdmob.AD_PLAY_PROB);

            // ClearStage must run before MakeBox so arrBox and lastBox start empty and the first
            // box spawns at vecCreateBox.
            ClearStage();
            csUIManager.GetInst().ShowPlay();
            // Captured once per round; Kinematic uses it at every scored box.
            bestScore = OptionManager.GetInst().GetBestScore();
            csUIManager.GetInst().SetBestLine(bestScore);
            MakeBox();
        }
        else if (gameMode == enGameMode.GM_END)
        {
            // The count is raised before the test, so with AD_CPC_PROB 5 the 5th, 10th and later
            // multiples use banner mode 2 and the others use mode 0.
            OptionManager.GetInst().AddPlayCount();

            int nPlayCnt = OptionManager.GetInst().GetPlayCount();
            if (nPlayCnt % GoogleAdmob.AD_CPC_PROB == 0)
                ShowAd(2);
            else
                ShowAd(0);
            
            // A running screenshot zoom is stopped so it can't restore the old camera over the end
            // view; isScreenshot is cleared here because the coroutine's own reset no longer runs.
            if (isScreenshot)
            {
                StopCoroutine(zoomOutAndCaptureCo);
                isScreenshot = false;
            }
			// Every stacked box turns dynamic again, so the tower can collapse.
			for( int i=0; i<arrBox.Count; i++)
			{
				GameObject box = (GameObject)arrBox[i];
				if (box)
				{
					box.rigidbody2D.isKinematic = false;
				}
			}

			ComponentUtil.ShowObject(line, false);

			if (GooglePlayGame.GetInst() != null)
			{
				GooglePlayGame.GetInst().ReportScore(score);
			}

            int nBestScore = OptionManager.GetInst().GetBestScore();
            // The saved best changes only when beaten.
            if (score > nBestScore)
            {
                nBestScore = score;

                OptionManager.GetInst().SetBestScore(nBestScore);
            }
			
			csUIManager.GetInst().GetBox(score);            
			csUIManager.GetInst().ShowEnd();
            csUIManager.GetInst().ShowEndButton();
			
			// The held box is removed, and its x at height 0 becomes the first spawn point of the
			// next round.
			if (lastBox)
			{
				vecCreateBox = lastBox.transform.position;
				vecCreateBox.y = 0;
				Destroy(lastBox);
				lastBox = null;
			}
			
			// The duration passed grows with score: 10 points gives 30 frames.
			MoveCameraAndZoom(vecCenter, score * 3);
        }
	}
	
    //---------------------------------------------------------------------------
	public void ClearStage()
	{
        // swingSpeedUnit spreads the climb from SWING_SPEED_START to SWING_SPEED_END over best
        // score plus SWING_SPEED_STEP boxes, so a higher best makes the speed rise more slowly.
        // The clamp keeps the divisor at least SWING_SPEED_STEP if the best were negative.
        int moveStep = (OptionManager.GetInst().GetBestScore() + Enums.SWING_SPEED_STEP);
        if (moveStep < Enums.SWING_SPEED_STEP)
            moveStep = Enums.SWING_SPEED_STEP;
        swingSpeedUnit = (Enums.SWING_SPEED_END - Enums.SWING_SPEED_START) / moveStep;

		score = 0;
		csUIManager.GetInst().SetScore(score);
		lastBox = null;
		swingSpeed = Enums.SWING_SPEED_START;
		
		for( int i=0; i<arrBox.Count; i++)
		{
			Destroy( (GameObject)arrBox[i] );
		}
		arrBox.Clear();
		
		isDropping = false;
		timerCreate = 0;
		timerTotal = 0;
		boxDropY = 0;
		
		// The first call records where the land starts, and later calls put it back there, since
		// it is a physics body that boxes and FlyBox push. A land whose y is 0 is re-recorded on
		// each call.
		if (vecLand.y == 0)
			vecLand = land.transform.position;
		else
			land.transform.position = vecLand;
	}
	
    //---------------------------------------------------------------------------
	void GameProcess()
	{
		// Scores once per drop, because isDropping is cleared the first time IsStopBox returns
		// true.
		if (isDropping && IsStopBox())
		{
			isDropping = false;
			
			if (boxDropY > 3.0f)
			{
				Vector3 vecMoveTo = lastBox.transform.position;
                MoveCameraAndZoom(vecMoveTo, 10);
			}
			
			// Scoring and CoinUp read lastBox as the settled box, so they must run before MakeBox
			// replaces it.
			ScoreUp();
            CoinUp(lastBox.transform.position);
			csUIManager.GetInst().ReSetBestLine(score, lastBox.transform.position.y);
			MakeBox();

			csUIManager.GetInst().ShowScreenShot();
		}
	}
	
	//---------------------------------------------------------------------------
	// 게임 오버 검사
	void CheckGameOver()
	{
		// The round ends when the current box falls CHECK_GAMEOVER_DISTANCE below the camera's y.
		if (lastBox == null) 
			return;

        if (lastBox.transform.position.y < (Camera.main.transform.position.y-Enums.CHECK_GAMEOVER_DISTANCE))
        {
            SetGameMode(enGameMode.GM_END);
            SoundManager.GetInst().PlayWater();
        }
	}
		
	//---------------------------------------------------------------------------
	bool IsStopBox()
	{
		// Advances timers only while GameProcess is waiting on a drop. Every 0.5 s it compares y
		// with the last sample, and a change under 0.01 means settled: 4.000 then 4.005 stops.
		// oldY resets to 0, so a drop's first sample compares against 0.
		if (lastBox == null) 
			return false;
	    timerCreate += Time.deltaTime;
	    timerTotal += Time.deltaTime;
	    if (timerCreate > 0.5f)
	    {
            timerCreate = 0;
            if (Mathf.Abs(lastBox.transform.position.y - oldY) < 0.01f || timerTotal > Enums.STOP_TIMER )
            {
        		timerTotal = 0;
                oldY = 0;
                return true;
            }
            oldY = lastBox.transform.position.y;
        }
		return false;
	}
	
	//---------------------------------------------------------------------------
	public void SetBox(int index, Vector3 pos)
	{
		// index picks a prefab from arrSrcBox; the box type and the land mass follow that prefab.
		srcBox = arrSrcBox[index];
		boxType = srcBox.GetComponent<csBox>().boxType;
        

		vecCreateBox = pos;
		// The z is fixed at 1 whatever pos holds.
		vecCreateBox.z = 1;

        // 땅의 무게는 만든 물체의 무게에 비례함
		land.rigidbody2D.mass = srcBox.rigidbody2D.mass * Enums.LAND_MASS;
	}
	
	//---------------------------------------------------------------------------
	public enBoxType GetBoxType()
	{
		return boxType;
	}
	
    //---------------------------------------------------------------------------
	void MakeBox()
	{
		// From the second box on, the spawn is 5 units above the settled last box at its x: a box
		// at y 2.3 gives 7.3. The shadow moves there too.
		if (lastBox != null)
		{
            boxDropY =  lastBox.transform.position.y + 5.0f;
			vecCreateBox = lastBox.transform.position;
			vecCreateBox.y = boxDropY;

			shadow.transform.position = vecCreateBox;
		}
		
		lastBox = Instantiate(srcBox, vecCreateBox, transform.rotation) as GameObject;
		
		if (isItemGuide)
		{
            line.transform.position = vecCreateBox;
		}
		
		arrBox.Add(lastBox);
		// The box sleeps so it doesn't fall before SwingBox makes it kinematic.
		lastBox.rigidbody2D.Sleep();

		// One coroutine per box; its loop ends when DropBox sets isDropping or the box is
		// destroyed.
		StartCoroutine( SwingBox() );
	}
	
	
	//--------------------------------------------------------------------
	public void AddForceToLastBox()
	{
		// 터치한 쪽에 힘을 가함
		
		Vector2 vecForce = new Vector2(50.0f, 50.0f);
		// A touch on the left half pushes right by 50, the right half pushes left; the upward part
		// is always 50.
		if (Input.mousePosition.x < Screen.width/2)
		{	
			vecForce.x = 50.0f;
		}
		else
		{	
			vecForce.x = -50.0f;
		}
		
		lastBox.rigidbody2D.AddForce(vecForce);		
	}
	
	//-----------------------------------------------------------------------------
	IEnumerator	SwingBox()
	{
		// Raised once per box before it swings; the test is <=, so the speed can pass
		// SWING_SPEED_END by up to one unit.
		if (swingSpeed <= Enums.SWING_SPEED_END)
		{
			swingSpeed += swingSpeedUnit;
		}
		
		// The swing half-width grows with height: a box at y 20 swings between -5 and 5.
		float	swing = 3.0f + lastBox.transform.position.y * 0.1f;
		float 	swingLeft = -swing;
		float 	swingRight = swing;
		vecSwing = lastBox.transform.position;
		// Kinematic so gravity can't pull the box while it is positioned by hand.
		lastBox.rigidbody2D.isKinematic = true;
		while (isDropping == false && lastBox != null)
		{
			if (!Enums.DEBUG_HOLD_POS)
			{
                // The box holds still during a screenshot zoom and when DEBUG_HOLD_POS is on.
                if (!isScreenshot)
                {
				    // The direction flips only after a bound is passed, so the box can overshoot
				    // by one frame's step.
				    if (vecSwing.x < swingLeft)
				    {
    					swingDir = 1;
				    }
				    else if (vecSwing.x > swingRight)
				    {
					    swingDir = -1;
				    }
				    
				    vecSwing.x += Time.deltaTime * swingSpeed*swingDir;
				
				    if (isItemGuide)
				    {
					    line.transform.position = vecSwing;
				    }

				    lastBox.transform.position = vecSwing;
				}
			}
			yield return null;
		}
	}
	
	//---------------------------------------------------------------------------
	public void	DropBox()
	{
		// Ignores repeat taps while the box is already falling.
		if (isDropping == false)
		{
			csUIManager.GetInst().HideScreenShot();
		
			lastBox.rigidbody2D.isKinematic = false;
			lastBox.rigidbody2D.WakeUp();
			isDropping = true;		
		}
	}
	

	//---------------------------------------------------------------------------
	void ScoreUp()
	{
		score++;
		csUIManager.GetInst().SetScore(score);
		SoundManager.GetInst().PlayCoin();
		Kinematic();
	}
	
    //---------------------------------------------------------------------------
    void Kinematic()
    {
        // bestScore / 2 is integer division. Boxes lower than fH below the newest box become
        // kinematic, freezing the base of the tower. With best 20 and score 15, fY is 5 times
        // STOP_BOX_LEVEL; below half the best, fY is 0 and fH is STOP_BOX_HEIGHT.
        float fY = (score - bestScore / 2) * Enums.STOP_BOX_LEVEL;
        if (fY < 0)
            fY = 0;
		
		float fH = Enums.STOP_BOX_HEIGHT + fY;
		if (fH > Enums.STOP_BOX_HEIGHT_MAX)
			fH = Enums.STOP_BOX_HEIGHT_MAX;
		
		float posY = lastBox.transform.position.y - fH;
        for( int i=0; i<arrBox.Count; i++)
        {
            GameObject box = (GameObject)arrBox[i];
            if (box.transform.position.y < posY)
            {
                box.rigidbody2D.isKinematic = true;
            }
        }
    }
	
	///////////////////////////////////////////////////////////////////////////////
	private bool	isScreenshot;
	/// <summary>
	/// Kept so SetGameMode can stop the zoom when the round ends.
	/// </summary>
	IEnumerator		zoomOutAndCaptureCo;
	public bool		IsScreenshot()
	{
		return isScreenshot;	
	}
	
	///////////////////////////////////////////////////////////////////////////////
	public void		ZoomOutAndCapture()
	{
		// Starts only in PLAY, when no capture is running and a held box exists that isn't
		// falling.
		if (gameMode == enGameMode.GM_PLAY)
		{
			if (isScreenshot)
				return;
			
			if (lastBox == null)
				return;
			
			if (isDropping) // 들고있는 박스가 멈춰있을때만
				return;
			
			zoomOutAndCaptureCo = ZoomOutAndCaptureCo(-2.8f, lastBox.transform.position.y);
			StartCoroutine( zoomOutAndCaptureCo );
		}
	}
	
    //---------------------------------------------------------------------------
	IEnumerator	ZoomOutAndCaptureCo(float min, float max)
	{
		isScreenshot = true;
	
		csUIManager.GetInst().HideScreenShot();
		csUIManager.GetInst().HideBestLine();
        		
        float zoomOld = Camera.main.orthographicSize;
		float zoom = zoomOld;

		Vector3 vecOld = Camera.main.transform.position;
		Vector3 vecMove = vecOld;
		// Centres the camera between min and max, the held box, and sizes the zoom to half that
		// span plus 1.5. With min -2.8, a box at y 9.2 gives centre 3.2 and zoom 7.5. The camera
		// only moves when that zoom exceeds ZOOM_MIN.
		vecMove.y = (min + max)/2;
		// The box at max sets the top of the frame and -2.8 the bottom; the zoom adds 1.5 of
		// margin above half that span. With min -2.8 and a box at y 9.2 the centre is 3.2 and the
		// zoom 7.5. The camera moves only when this zoom is over ZOOM_MIN.
		zoom = (max - min)/2 + 1.5f;

		if (zoom > Enums.ZOOM_MIN)
		{
			CameraManager.GetInst().MoveCamera(vecMove, true, 10);
			CameraManager.GetInst().ZoomCamera(zoom, true, 10);
		}

		// Waits half a second for the camera to move, captures, then waits again before restoring
		// the saved position and zoom.
		yield return new WaitForSeconds(0.5f);

        if (ScreenShotManager.GetInst())
        {
		    ScreenShotManager.GetInst().CaptureScreenshot();
        }

		yield return new WaitForSeconds(0.5f);

		if  (zoom > Enums.ZOOM_MIN)
		{
			CameraManager.GetInst().MoveCamera(vecOld, true, 10);
			CameraManager.GetInst().ZoomCamera(zoomOld, true, 10);
		}

		csUIManager.GetInst().ShowScreenShot();	
		csUIManager.GetInst().ShowBestLine();
		
		isScreenshot = false;
	}

	/////////////////////////////////////////////////////////////////////////////
	// zoom도 본격적인 카메라 위치에 영향을 끼친다. 박스높이에 따라서 잘 보기 위해 height를 구하고 zoom을 추가하자		
	
	public float	GetZoomForHeight(float height)
	{
		// Linear in height and capped: with ZOOM_MIN 5 and ZOOM_PER 0.2, height 10 gives 7.
		float fZoom = Enums.ZOOM_MIN + (height*Enums.ZOOM_PER);		
		if (fZoom > Enums.ZOOM_MAX)
			fZoom = Enums.ZOOM_MAX;
			
		return fZoom;
	}
	
	/////////////////////////////////////////////////////////////////////////////////
	// zoom되면서 delta y = (Enums.ZOOM_MAX - Enums.ZOOM_MIN) / Enums.ZOOM_PER
	// zoom에 따라서 y를 증가시켜 주는것이 필요하다.
	public float	GetAddYForHeight(float height)
	{
		// fT is the height at which the zoom reaches ZOOM_MAX. The lift is positive below fT/2,
		// negative from there up to fT, and 0 at or below 0 and at or above fT. With fT 20, height
		// 4 gives 0.6 and height 15 gives -0.5.
		float fT = (Enums.ZOOM_MAX - Enums.ZOOM_MIN) / Enums.ZOOM_PER;	
		float fAdd = 0;
	
		if (fT > height && height > 0)
		{
			fAdd = (fT - height*2)/20;
		}
		
		return fAdd;
	}
	
	////////////////////////////////////////////////////////////////////////////////
	public void		MoveCameraAndZoom(Vector3 vecMoveTo, float frame)
	{
		// Negative heights clamp to 0 and x is kept, so the camera only moves vertically; the zoom
		// is taken from the height before the lift.
		if (vecMoveTo.y < 0)
			vecMoveTo.y = 0;
		vecMoveTo.x = Camera.main.transform.position.x;
		
		float fZoom = GetZoomForHeight(vecMoveTo.y);
		
		// add for user can see stage below.
		float fAddY = GetAddYForHeight(vecMoveTo.y);
		vecMoveTo.y += fAddY;

		CameraManager.GetInst().MoveCamera(vecMoveTo, true, frame);
		CameraManager.GetInst().ZoomCamera(fZoom, true, frame);
	}
	
	//------------------------------------------------------------------------
	public void EnableItem(csBoxItem.enType index, bool enable)
	{
		// BI_KNIFE is the guide line; any other index is the shadow.
		if (csBoxItem.enType.BI_KNIFE == index)
		{
            // BI_KNIFE toggles the guide line.
            isItemGuide = enable;
            ComponentUtil.ShowObject(line, isItemGuide);
		}
        else
        {
            // shadow item processing
            // go to original position
            ComponentUtil.MoveTo(shadow, new Vector3(0,0,0));
            
            isItemShadow = enable;
            ComponentUtil.ShowObject(shadow, isItemShadow);            
        }
	}
	
	//------------------------------------------------------------------------
	public bool BuyItem(int coin)
	{
		int nCoin = OptionManager.GetInst().GetCoin();
		// Coins are taken only if there are enough; on false the balance is unchanged.
		if (nCoin < coin)
			return false;
		
		nCoin -= coin;
		OptionManager.GetInst().SetCoin(nCoin);
		return true;
	}
	
	//------------------------------------------------
	public bool CancelBuyItem()
	{
		// Turns off both items; no coins are returned.
		isItemGuide = false;
		ComponentUtil.ShowObject(line, isItemGuide);
        isItemShadow = false;
        ComponentUtil.ShowObject(shadow, isItemShadow);
		return true;
	}
	
	//------------------------------------------------
	public void CoinUp(Vector3 pos)
	{
        // Each settled box has a one in COIN_PER chance of a coin.
        int nRand = UnityEngine.Random.Range(0, Enums.COIN_PER);
        if (0 == nRand)
        {
            OptionManager.GetInst().IncreaseCoin();
            
            csUIManager.GetInst().SetCoinAni(pos);
        }
	}
    
    //------------------------------------------------
    public bool BuyBox(int index, int coin)
    {
        return true;
    }
    
};

/////////////////////////////////////////////////////////////////////////
