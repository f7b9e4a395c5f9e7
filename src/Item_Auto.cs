/*
 * Pooled flying item: on each enable it gets a random push and schedules its own hiding after
 * timeToAlive seconds, so the pool can reuse it.
 */
using UnityEngine;

public class Item_Auto : MonoBehaviour {

  public Rigidbody myRigid;

  public float timeToAlive = 3.0f;

  public float force = 50;

  // Use this for initialization
  void OnEnable() {
    Vector3 AddForceVector = new Vector3(
      Random.Range(-10f, 10f),
      Random.Range(-10f, 10f),
      Random.Range(-10f, 10f));
    if (myRigid != null) {
      myRigid.AddForce(AddForceVector * force);
    }
    // Cancelling first keeps an earlier timer from hiding a re-enabled item too soon.
    CancelInvoke("Deactive");
    Invoke("Deactive", timeToAlive);
  }

  void Deactive() {
    gameObject.SetActive(false);
  }

}
