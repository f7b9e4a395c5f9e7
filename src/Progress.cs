/*
 * Spins this object at sSpeed degrees per second and switches sPanelFill off every six seconds.
 */
using UnityEngine;

public class Progress : MonoBehaviour {
    public GameObject sPanelFill;
    public float sSpeed;
    private float mCountTime = 6;
    void Update()
    {
        transform.Rotate(Vector3.forward * sSpeed * Time.deltaTime);
        mCountTime -= Time.deltaTime;
        if(mCountTime <= 0)
        {
            // The countdown restarts at 6, so the panel is switched off again on each cycle.
            mCountTime = 6;
            sPanelFill.SetActive(false);
        }
    }
}
