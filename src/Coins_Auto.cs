using UnityEngine;

public class Coins_Auto : MonoBehaviour {

  // Sound for coin
  public AudioSource effect;

  public ParticleSystem particle;

  //the function will run when it is got called, it will run Deactivate after Global_GamePlay.Auto_Remove_Coin secconds
  void OnEnable() {
    CancelInvoke("Deactive");
    Invoke("Deactive", Global_GamePlay.Auto_Remove_Coin);
  }


  // the functions that set coin's active to false
  void Deactive() {
    effect.Stop();
    gameObject.SetActive(false);
  }

  // play sound when coin collected by car
  void OnCollisionEnter() {
    if (!gameObject.activeInHierarchy || !gameObject.activeSelf) {
        return;
    }
    effect.Play();
  }
}
