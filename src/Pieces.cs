/*
 * Hides a pooled debris piece a fixed delay after each enable, restarting the timer on reuse.
 */
using UnityEngine;

public class Pieces : MonoBehaviour
{
	private void OnEnable()
	{
		CancelInvoke("Deactive");
		Invoke("Deactive", Global_GamePlay.Auto_Remove_Coin);
	}

	private void Deactive()
	{
		gameObject.SetActive(false);
	}

}
