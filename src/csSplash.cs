using UnityEngine;

public class csSplash: MonoBehaviour 
{	
	void TimeOut()
	{
		// The name must match a scene included in the build.
		Application.LoadLevel("Main");
	}
	
	// Use this for initialization
	void Start () 
	{
        // The splash shows for one second.
        Invoke("TimeOut", 1f);
	}
};
