/*
 * Exposes an inspector-assigned Button array through a static instance that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllButtonColor : MonoBehaviour 
{
	public static ControllButtonColor s_Instance;
    public Button[] buttonColor;
	// Use this for initialization
	void Awake () 
	{
		s_Instance = this;
	}
}
