/*
 * Scrolls the RectTransform upward each frame, jumping back to resetPos once its anchored y
 * reaches 1100. Holding the primary mouse button pauses the scroll.
 */
using UnityEngine;

public class UI_Infor : MonoBehaviour
{
	public float startPos;
	public float resetPos;
	public float mSpeed = 5 ;
	public RectTransform rectTransform;
    Vector3 mPosMouseBtn ;


	// Use this for initialization
	void Start ()
	{
		rectTransform = GetComponent<RectTransform>();
	}

	void OnEnable()
	{
		// On the first enable this runs before Start, so it uses the inspector-assigned
		// rectTransform.
		rectTransform.anchoredPosition3D = new Vector3(0, startPos, 0);
	}

	// Update is called once per frame
	void Update ()
	{
        rectTransform.Translate(Vector3.up * mSpeed * Time.deltaTime);

		if (rectTransform.anchoredPosition3D.y >= 1100.0f )
		{
			rectTransform.anchoredPosition3D = new Vector3(0, resetPos, 0);
		}

        // The speed is set after the move, so a press stops movement from the next frame.
        if(Input.GetMouseButton( 0 ) )
		{
			mSpeed = 0 ;
		}
		else
		{
			mSpeed = 5f;
		}
	}
}
