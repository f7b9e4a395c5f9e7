/*
 * Component with an empty Start that does nothing on its own.
 */
using UnityEngine;

public class Cars_Pool_Menu : MonoBehaviour
{
	private void Start()
	{
	}
}
