using UnityEngine;

public class UI_RotationObject : MonoBehaviour
{
    Transform myTranform;
    public float speed = 50;
    // Use this for initialization
    void Start()
    {
        myTranform = this.GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        myTranform.Rotate(0, speed * Time.deltaTime, 0);
    }
}
