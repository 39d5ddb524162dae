/*
 * Zeroes the local rotation every frame, keeping orientation identical to the parent.
 */
using UnityEngine;

public class ARCamRotate : MonoBehaviour
{
    public void Update()
    {
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
