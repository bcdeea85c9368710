/*
 * Each frame, turns the object toward a fixed offset (0, -60, 10) from its position.
 */
using UnityEngine;

public class HpSliderLookAtCamera : MonoBehaviour
{
    public Vector3 pos;

    void Start()
    {
    }
    void Update()
    {
        pos = transform.position;
        transform.LookAt(pos + new Vector3(0,-60 ,10));
    }
}
