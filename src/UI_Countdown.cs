/*
 * Each enable shows "Ready", then "Go !" one second later, and after one more second calls
 * Game_Manager.Play and disables itself. Meanwhile Update shrinks the main camera's orthographic
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Countdown : MonoBehaviour 
{
	public static UI_Countdown sInstance;
	private Text text ;
	
	private float m_ZoomInTime;


	void Awake()
	{
		sInstance = this;
		text = GetComponent<Text>();
		text.text = string.Empty;
	}
	
	void OnEnable()
	{
		// Resetting here restarts the zoom on each enable.
		m_ZoomInTime = 0;
		StartGame();
	}
	
	public void StartGame()
	{
		text.text = "Ready";
		Invoke ("Countdown", 1f);
	}
	
	private void Play()
	{
		Game_Manager.sInstance.Play();
		gameObject.SetActive(false);
	}
	void Update()
	{
		m_ZoomInTime += Time.deltaTime;
		
		// The size falls by the frame time until the elapsed time passes s_CameraZoomTime. A zoom
		// time of 2 lowers the size by about 2 in total.
		if (m_ZoomInTime <= Game_Manager.s_CameraZoomTime)
			Camera.main.orthographicSize -= Time.deltaTime;
	}


	void Countdown()
	{
		text.text = "Go !" ;
		Invoke ("Play", 1.0f);
	}
}
