/*
 * Base class for vehicles, holding the renderer and color materials. SetRandomColor puts a random
 * material from materialColor at indexMaterial, but only when the renderer has more than one
 * material.
 */
using UnityEngine;

[System.Serializable]
public class TransportObject : MonoBehaviour
{
	public TransportID transportID;

	public int indexMaterial = 0;

	public bool isMuiltiColor = false;

	public Material[] materialColor;

	public Renderer carRender;

	public void SetRandomColor()
	{
		int _materialIndex = Random.Range(0, materialColor.Length);

		if(carRender.sharedMaterials.Length > 1)
		{
			// The array is copied, edited and reassigned because changing the returned array alone
			// does not update the renderer.
			Material[] m = carRender.sharedMaterials;
			m[indexMaterial] = materialColor[_materialIndex];
			carRender.sharedMaterials = m;
		}
	}
}
