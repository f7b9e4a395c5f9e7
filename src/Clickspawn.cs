/*
 * Spawns a brick at the mouse on each left click, with a random width, a mass scaled to its size,
 * and a lifetime of 1.4 seconds.
 */
using UnityEngine;

public class Clickspawn : MonoBehaviour {

	// Update is called once per frame

	public GameObject Brick;

	void Update () {

		if (Input.GetMouseButtonDown (0)) 
		{
			
			// Adding 10 to z places the brick 10 units in front of the camera.
			GameObject BrickClone = Instantiate(Brick, Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0,0,10)),  Brick.transform.rotation);
			BrickClone.transform.Rotate(new Vector3(0,0,Random.Range(0,0)));
			BrickClone.transform.localScale = new Vector3(Random.Range(1.0f,2.0f),0.6f,1.0f) * 0.4f;
			// Width 0.6 and height 0.24 give a mass of 0.6 × 0.24 × 5 = 0.72.
			BrickClone.GetComponent<Rigidbody2D>().mass = BrickClone.transform.localScale.x * BrickClone.transform.localScale.y * 5;
			Destroy(BrickClone, 1.4f);
		}
	}

}
