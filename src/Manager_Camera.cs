/*
 * Animates the main camera's orthographic size over one second: CameraZoom shrinks it by about 10
 * units and CameraZoomOut grows it by about 10, with Update applying the change each frame until
 * the timer runs out.
 */
using UnityEngine;

public class Manager_Camera : MonoBehaviour {
  public static Manager_Camera s_Instance;

  private float mTimeZoom;

  private bool mIsZoom;

  private float mSpeedZoom;

  void Awake() {
    s_Instance = this;
  }

  void Start() {
    mIsZoom = false;
  }

  // decrease camera's world size when zoom flag is set to true
  void Update() {
    if (mIsZoom == false) {
      return;
    }

    mTimeZoom -= Time.deltaTime;
    if (mTimeZoom >= 0) {
      Camera.main.orthographicSize -= Time.deltaTime * mSpeedZoom;
    }
    else {
      mIsZoom = false;
    }
  }

  public void CameraZoom() {
    mSpeedZoom = 10;
    mTimeZoom = 1;
    mIsZoom = true;
  }

  public void CameraZoomOut() {
    mSpeedZoom = -10;
    mTimeZoom = 1;
    mIsZoom = true;
  }
}
