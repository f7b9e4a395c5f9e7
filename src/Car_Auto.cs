/*
 * Moves a background car by pushing it backward along its own axis while it is slower than 10
 * units per second. When it leaves the z range -72 to 55, it is respawned at a random transform
 * taken from sListPosition.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Car_Auto : MonoBehaviour
{

	public GameObject[] sListPosition;

	private Rigidbody mRigi;

	private bool mMove;

	private void Start()
	{
		mMove = true;
		mRigi = GetComponent<Rigidbody>();
	}

	private void OnEnable()
	{
		mRigi = GetComponent<Rigidbody>();
		mRigi.velocity = Vector3.zero;
	}

	private void FixedUpdate()
	{
		if (!mMove) return;
		// A velocity change of 90 per second along local back adds 1.8 per step at a 0.02 s step.
		if (mRigi.velocity.magnitude < 10f)
			mRigi.AddRelativeForce(Vector3.back * 90 * Time.fixedDeltaTime, ForceMode.VelocityChange);
		if (transform.position.z > 55f || transform.position.z < -72f)
		{
			// Toggling the object off and on reruns OnEnable, which zeroes velocity before the car
			// is placed at its new start.
			gameObject.SetActive(false);
			ActiveObject();
		}
	}

	private Transform RandomPosition()
	{
		return sListPosition[UnityEngine.Random.Range(0, sListPosition.Length)].transform;
	}

	private void ActiveObject()
	{
		gameObject.SetActive(true);
		mMove = true;
		Transform position = RandomPosition();
		transform.position = position.position;
		transform.eulerAngles = position.eulerAngles;
	}

}
