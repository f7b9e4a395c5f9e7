/*
 * When the tank hits a car-layer object, it adds one point, spawns an item and a wheel two units
 * above that object, deactivates it and hands it to the pool's RemoveInactivate. Ground and coin
 * hits are ignored.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TankController : MonoBehaviour {
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.layer == Global_Layers.Ground ||
			other.gameObject.layer == Global_Layers.Coin)
		{
			return;
		}

		if (other.gameObject.layer == Global_Layers.Cars)
		{
		Game_Manager.sInstance.AddScore (1);
		Manager_Pool.sInstance.SpawnItem (other.transform.position + Vector3.up * 2.0f, 0);
		Manager_Pool.sInstance.SpawnWheel (other.transform.position + Vector3.up * 2.0f);
		other.gameObject.SetActive (false);
		Manager_Pool.sInstance.RemoveInactivate (other.gameObject);
		}
	}
}
