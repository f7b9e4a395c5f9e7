/*
 * Shows or hides left and right navigation arrows for a horizontal ScrollRect, depending on how
 * far it is scrolled, and offers buttons that jump to either end. OnEnable caches the ScrollRect
 * and sets the arrows at once. A value-changed handler can instead pass the scrollbar value to
 * Scrollbar_litmit_detect.
 */
using UnityEngine;

using UnityEngine.UI;

public class UI_ScrollScreen : MonoBehaviour {

    private ScrollRect ScrRect;
    public GameObject sImgNavigaLeft;
    public GameObject sImgNavigaRight;
    /// <summary>
    /// Tolerance for the ends: a position at or below 0.01 counts as the left edge, and one at or
    /// above 0.99 as the right edge.
    /// </summary>
    private float esp = 0.01f;

    private void OnEnable()
    {
        ScrRect = this.GetComponent<ScrollRect>();
        Scrollrect_litmit_detect();
    }

    public void Scrollrect_litmit_detect()
    {
        Debug.Log(ScrRect.horizontalNormalizedPosition);
        if (ScrRect.horizontalNormalizedPosition <= esp)
        {
            sImgNavigaLeft.SetActive(false);
            sImgNavigaRight.SetActive(true);
        }
        else if (ScrRect.horizontalNormalizedPosition >= (1-esp))
        {
            sImgNavigaLeft.SetActive(true);
            sImgNavigaRight.SetActive(false);
        }
        else {

            sImgNavigaLeft.SetActive(true);
            sImgNavigaRight.SetActive(true);
        }
    }

    /// <summary>
    /// Jumps to an end, then refreshes the arrows, because setting the position here does not
    /// update them by itself.
    /// </summary>
    public void Scrollrect_to_left()
    {
        ScrRect.horizontalNormalizedPosition = 0;
        Scrollrect_litmit_detect();
    }

    public void Scrollrect_to_right()
    {
        ScrRect.horizontalNormalizedPosition = 1;
        Scrollrect_litmit_detect();
    }

    /// <summary>
    /// Unlike the ScrollRect check, this uses exact equality, so a value of 0.999 still shows both
    /// arrows.
    /// </summary>
    public void Scrollbar_litmit_detect(float value)
    {
        if (value == 0)
        {
            sImgNavigaLeft.SetActive(false);
            sImgNavigaRight.SetActive(true);
        }
        else if (value == 1)
        {
            sImgNavigaLeft.SetActive(true);
            sImgNavigaRight.SetActive(false);
        }
        else
        {
            sImgNavigaLeft.SetActive(true);
            sImgNavigaRight.SetActive(true);
        }
    }
}
