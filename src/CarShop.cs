/*
 * Lays out the shop's car models in a row for the shop camera, waiting for the end of the first
 * frame. Each car is spaced xOffset apart, turned 35 degrees, scaled, put on the layer of
 * layerMask and has its Y position frozen. Its CarMovementController is disabled before
 * activation, so its movement code does not run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarShop : MonoBehaviour
{

	public GameObject[] listCar;


	public LayerMask layerMask;

	public Camera cameraShop;
	public float xOffset = 15.0f;

	public Vector3 startObjScale = Vector3.one;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		Init();
	}

	private void Update()
	{
	}

	private void Init()
	{
		cameraShop.enabled = true;
		int i = 0;
		foreach (GameObject car in listCar)
		{
			car.transform.localPosition = new Vector3(i * xOffset, 0f, 0f);
			car.transform.rotation = Quaternion.Euler(0, 35, 0);
			car.transform.localScale = startObjScale;
			// Log base 2 of the mask value gives the layer index only when exactly one bit is set,
			// so a value of 256 gives layer 8.
			car.layer = (int)Mathf.Log(layerMask.value, 2);
			car.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
			car.GetComponent<CarMovementController>().enabled = false;
			car.SetActive(true);
			i++;
		}
	}

}
