/*
 * Switches this component's GameObject off through a private method.
 */
using UnityEngine;

public class DeactiveObject : MonoBehaviour
{
    private void Deactive() {
        gameObject.SetActive(false);
    }
}
