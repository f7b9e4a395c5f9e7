/*
 * Slides a RectTransform vertically from its starting anchored position. The direction is chosen
 * on each enable: it moves up toward 720 units above the start at 1440 units per second, or back
 * down to the start at 720 units per second.
 */
using UnityEngine;

public class UI_Effect_Up : MonoBehaviour 
{
	private RectTransform rect ;
	public Vector2 sAnchorRoot ;
	private bool mIsUp ;
	
	// Use this for initialization
	void Start () 
	{
		mIsUp = true;
		rect = GetComponent<RectTransform>();
		// The start position is captured once here. The first OnEnable runs before this, with
		// sAnchorRoot still at its inspector value.
		sAnchorRoot = rect.anchoredPosition;
		Debug.Log( rect.anchoredPosition );
	}

	void OnEnable()
	{
		rect = GetComponent<RectTransform>();
		// Enabled at y 720 above a root of 0, it moves down and arrives after 1 s. Enabled at or
		// below 200, it moves up.
		if (rect.anchoredPosition.y > 200.0f) 
		{
			mIsUp = false ;
		} 
		else 
		{
			mIsUp = true ;
		}
	}

	void Update()
	{
		if (mIsUp) 
		{
			rect.anchoredPosition = Vector2.MoveTowards( rect.anchoredPosition, sAnchorRoot + 720.0f * Vector2.up, 1440.0f * Time.deltaTime );
		} 
		else 
		{
			if (rect.anchoredPosition.y == sAnchorRoot.y)
				return ;
			rect.anchoredPosition = Vector2.MoveTowards( rect.anchoredPosition, sAnchorRoot, 720.0f * Time.deltaTime );
		}
	}
}
