/*
 * Reads the device compass and eases a transform toward the true heading; in the editor the
 * heading is always 0.
 */
using UnityEngine;
using UnityBase.Pattern;

public class CompasManager : SingletonObject<CompasManager>
{
    
    public void Start()
    {
        if(!Application.isEditor)
            Input.compass.enabled = true;
    }

    public float GetTrueHeading()
    {
        if(Application.isEditor)
            return 0;
        return Input.compass.trueHeading;
    }


    public void SetRotate(Transform obj, Vector3 RotateCenter)
    {
        Vector3 RotV3 = Vector3.zero;

        if (RotateCenter == Vector3.up || RotateCenter == Vector3.down)
            RotV3.y = GetTrueHeading();
        if (RotateCenter == Vector3.forward || RotateCenter == Vector3.back)
            RotV3.z = -GetTrueHeading();

        Quaternion targetRotation = Quaternion.Euler(RotV3);

        // t is deltaTime × 1.5, about 0.025 at 60 fps, so each call closes roughly 2.5% of the
        // remaining angle. Any other axis gives an identity target.
        obj.localRotation = Quaternion.Lerp(obj.transform.localRotation, targetRotation, Time.deltaTime * 1.5f);
    }
}
