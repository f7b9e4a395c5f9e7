/*
 * Debris piece that hides itself timeToLive seconds after each enable and takes its particle start
 * color from the material passed in, so the pool can tint it before showing it.
 */
using System;
using UnityEngine;

[Serializable]
public class Piece_Auto : MonoBehaviour {

  public MeshRenderer mesh;
  // Add force to power
  public float addForce = 1000;

  public float timeToLive = 3.0f;

  public Rigidbody rigid;

  public ParticleSystem particle;

  // random vector to add
  private Vector3 vectorRand;

  void OnEnable() {
    CancelInvoke("Deactive");
    Invoke("Deactive", timeToLive);
  }

  void Deactive() { gameObject.SetActive(false); }

  public void ChangeColorOfPiece(Material mat) {
    var mainModule = particle.main;
    mainModule.startColor = mat.color;
  }
}
