/*
 * Letterboxes the camera when the screen aspect differs from the target.
 */
using UnityEngine;

public class SettingCamera : MonoBehaviour {
    void Awake () {
        Camera camera = GetComponent<Camera> ();
        float width = Screen.width;
        float height = Screen.height;
        float targetAspect = 1.7786666f;
        float windowAspect = width / height;
        // A difference of less than 0.01 from the target keeps the full viewport.
        if (Mathf.Abs (targetAspect - windowAspect) < 0.01) {
            return;
        }
        // Scales the viewport height and centres it vertically. A 1.5 aspect gives a height of
        // about 0.843 and a y offset of about 0.078.
        float scaleheight = windowAspect / targetAspect;
        Rect rect = camera.rect;
        rect.width = 1;
        rect.height = scaleheight;
        rect.x = 0;
        rect.y = (1f - scaleheight) / 2f;
        camera.rect = rect;

    }
}
