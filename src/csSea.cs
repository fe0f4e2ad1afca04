/*
 * Makes this object drift back and forth along x, reversing when it passes a bound and then
 * picking a new random bound and speed.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////
public class csSea : MonoBehaviour
{
    Vector3 vecMove;
    float newX;
    int dir = 1;
    float speed = 0.5f;
	float minX = -0.5f;
	float maxX = 0.5f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        // The new x is applied even past a bound, so the object can overshoot by one frame's step
        // before turning. After a left turn minX is drawn from -1 to -0.5, and each turn draws a
        // speed of 0.5 to 1 unit per second.
        newX = transform.position.x + speed*Time.deltaTime * dir;
        if (newX < minX)
        {
            dir = 1;
			minX = Random.Range(-1.0f, -0.5f);
			speed = Random.Range(0.5f, 1.0f);
        }
        else if (newX > maxX)
        {
            dir = -1;
			maxX = Random.Range(1.0f, 0.5f);
			speed = Random.Range(0.5f, 1.0f);
        }
        vecMove = transform.position;
        vecMove.x = newX;
        transform.position = vecMove;
	}
};

/////////////////////////////////////////////////////////////////////////
