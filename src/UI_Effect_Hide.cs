/*
 * Hides HideObj whenever this object becomes enabled.
 */
using UnityEngine;

public class UI_Effect_Hide : MonoBehaviour 
{
	public GameObject HideObj ;
	
	void OnEnable()
	{
		HideObj.SetActive (false);
	}
}
