// Stand-in for the leaderboard sign-in service: prints the score it would report.
using UnityEngine;

public class GooglePlayGame : MonoBehaviour
{
	static GooglePlayGame Instance;

	public static GooglePlayGame GetInst() { return Instance; }

	void Awake() { Instance = this; }

	public void ReportScore(int score) { Debug.Log("[GooglePlayGame] score reported " + score); }
}
