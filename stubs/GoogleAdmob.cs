// Stand-in for the ad service: prints the banner it would show, with its mode, or hide.
using UnityEngine;

public class GoogleAdmob : MonoBehaviour
{
	static GoogleAdmob Instance;

	public static bool NO_AD = false;
	// One chance in AD_PLAY_PROB of a banner in play; banner mode 2 at every AD_CPC_PROB-th end.
	public const int AD_PLAY_PROB = 3;
	public const int AD_CPC_PROB = 2;

	public static GoogleAdmob GetInst() { return Instance; }

	void Awake() { Instance = this; }

	public void ShowBanner(int mode) { Debug.Log("[GoogleAdmob] banner shown, mode " + mode); }
	public void HideBanner() { Debug.Log("[GoogleAdmob] banner hidden"); }
}
