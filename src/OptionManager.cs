using UnityEngine;

/// <summary>
/// The saved progress. Each change is saved at once, so it is there at the next start.
/// </summary>
public class OptionManager : MonoBehaviour
{
	static OptionManager	Instance;

	// The characters of the selector, BtnBox0 to BtnBox8.
	const int	CHARACTER_COUNT = 9;

	///////////////////////////////////////////////////////////////////////////////
	public static OptionManager GetInst()
	{
		return Instance;
	}

	//-----------------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
	}

	//-----------------------------------------------------------------------------
	int GetInt(string key)
	{
		string value = EncryptedPlayerPrefs.GetString(key);
		return value == string.Empty ? 0 : int.Parse(value);
	}

	//-----------------------------------------------------------------------------
	void SetInt(string key, int value)
	{
		EncryptedPlayerPrefs.SetString(key, value.ToString());
		EncryptedPlayerPrefs.Save();
	}

	//-----------------------------------------------------------------------------
	public int GetCoin()
	{
		return GetInt("COIN");
	}

	// The coin text follows every change, purchases included.
	public void SetCoin(int coin)
	{
		SetInt("COIN", coin);
		csUIManager.GetInst().SetCoin(coin);
	}

	public void IncreaseCoin()
	{
		SetCoin(GetCoin() + 1);
	}

	//-----------------------------------------------------------------------------
	public int GetBestScore()
	{
		return GetInt("BEST_SCORE");
	}

	public void SetBestScore(int score)
	{
		SetInt("BEST_SCORE", score);
	}

	//-----------------------------------------------------------------------------
	public int GetPlayCount()
	{
		return GetInt("PLAY_COUNT");
	}

	public void AddPlayCount()
	{
		SetInt("PLAY_COUNT", GetPlayCount() + 1);
	}

	//-----------------------------------------------------------------------------
	public bool IsOpenCharacter(int index)
	{
		return GetInt("OPEN_CHARACTER" + index) == 1;
	}

	public void OpenCharacter(int index, bool open)
	{
		SetInt("OPEN_CHARACTER" + index, open ? 1 : 0);
	}

	//-----------------------------------------------------------------------------
	// Off by default, so boxes vibrate.
	public bool GetOffVibrate()
	{
		return GetInt("OFF_VIBRATE") == 1;
	}

	//-----------------------------------------------------------------------------
	// Debug panel: everything back to a new game.
	public void ClearAll()
	{
		EncryptedPlayerPrefs.DeleteAll();
		SetCoin(0);
	}

	// Debug panel: every character open.
	public void GetAllBox()
	{
		for (int i = 0; i < CHARACTER_COUNT; ++i)
			OpenCharacter(i, true);
	}

	// Debug panel: every tier shown.
	public void ShowAllBox()
	{
		if (GetPlayCount() < Enums.OPEN_COUNT3)
			SetInt("PLAY_COUNT", Enums.OPEN_COUNT3);
	}
}
