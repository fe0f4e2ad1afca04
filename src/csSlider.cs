/*
 * Drives a horizontal slider: dragging maps the pointer to world x, clamps the thumb to -2..2 and
 * moves the linked transform in proportion. UpdateShowCount decides whether the slider is used at
 * all. At slideOpenCount items or fewer the single-entry text shows instead and drags are ignored.
 */
using UnityEngine;

public class csSlider : MonoBehaviour 
{	
	public Transform slide;
	public Transform thumb;
	public Transform textOneData;
	public Transform linked;
	
	Vector3 vecMouse;
	Vector3 vecThumb;
	Vector3 vecLinked;
	public float widthOfItem = -2;
    private int countOfShow = 1;
    private float thumbPosition = -2;
	private float scaleOfItem = 1;
    private int slideOpenCount = 3;

	// Use this for initialization
	void Start () 
	{	
	}

	void Awake()
	{
	}
	
	void UpdateShowCount(int count)
	{
		countOfShow = count;

		// With the default widthOfItem -2 and 5 items the scale is (5 - 3) / -2 = -1, so a thumb
		// at 2 puts linked at x -4 and a thumb at -2 puts it at 0.
		scaleOfItem = (countOfShow - slideOpenCount) / widthOfItem;

		if (countOfShow <= slideOpenCount)
		{
			ComponentUtil.ShowObject(textOneData, true);
			ComponentUtil.ShowObject(slide, false);
			ComponentUtil.ShowObject(thumb, false);
		}
		else
		{
			ComponentUtil.ShowObject(textOneData, false);
			ComponentUtil.ShowObject(slide, true);
			ComponentUtil.ShowObject(thumb, true);
		}
		
		SetThumbPosition(thumbPosition);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetThumbPosition(float pos)
	{
		thumbPosition = pos;
	
		if (thumbPosition > 2)
			thumbPosition = 2;
		if (thumbPosition < -2)
			thumbPosition = -2;
			
		vecThumb = thumb.transform.position;
		vecThumb.x = thumbPosition;
		thumb.transform.position = vecThumb;
	
		vecLinked = linked.transform.position;
		// Adding 2 maps the thumb's left end to linked x 0.
		vecLinked.x = (thumbPosition + 2) * scaleOfItem;
		linked.transform.position = vecLinked;
	}
	
	void OnMouseUp()
	{
	}
	
	void OnMouseDown()
	{
	}
	
	void OnMouseDrag()
	{
		if (countOfShow <= slideOpenCount)
			return;
		
		vecMouse = Input.mousePosition;
		
		// move thumb with slider input
		SwipeMove();
	}
	
	void SwipeMove()
	{
		// The thumb follows the pointer's world x directly; SetThumbPosition clamps it.
		vecThumb = Camera.main.ScreenToWorldPoint(vecMouse);
		SetThumbPosition(vecThumb.x);
	}
};
