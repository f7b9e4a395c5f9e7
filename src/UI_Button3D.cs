/*
 * Action always plays the push sound, then fires the "Pressed" trigger only when the object is
 * active and has an Animator. ActionInvoke separately runs the inspector-assigned event.
 */
using UnityEngine;
using UnityEngine.Events;

public class UI_Button3D : MonoBehaviour {

	public UnityEvent action;
	private Animator anim;

	void Start()
	{
		anim = GetComponent<Animator>();
	}
	public void Action()
	{
		Manager_Sound.s_Instance.Effect_Button_Push();

		// The sound plays even when this check returns early.
		if ( !(gameObject.activeInHierarchy == true && gameObject.activeSelf == true) )
			return ;

		if (anim != null)
		{
			anim.SetTrigger("Pressed");
		}
	}

	public void ActionInvoke()
	{
		action.Invoke ();
	}
}
