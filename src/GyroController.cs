/*
 * Turns this object about the y axis from the gyroscope's unbiased rotation rate while its BG
 * child is active, keeping the yaw within 10 degrees of zero.
 */
using UnityEngine;

public class GyroController : MonoBehaviour
{ 
    public Transform targetRotation;
    void Start()
    {
        Input.gyro.enabled = true;
    }

    void Update()
    {
        if (transform.FindChild("BG").gameObject.activeSelf == true)
        {
            targetRotation.Rotate(0, -Input.gyro.rotationRateUnbiased.y * 0.3f, 0);

            // A step that would leave the 350-to-10-degree band is undone by rotating back the
            // same amount, so the target stays where it was.
            if (targetRotation.localRotation.eulerAngles.y <= 10 || targetRotation.localRotation.eulerAngles.y >= 350)
            {
                transform.eulerAngles = new Vector3(0, targetRotation.localRotation.eulerAngles.y, 0);
            }
            else
            {
                targetRotation.Rotate(0, Input.gyro.rotationRateUnbiased.y * 0.3f, 0);
            }
        }
    }
}
