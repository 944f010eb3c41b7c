/*
 * Each frame turns the object about each enabled axis at rotationMultiplier degrees per second,
 * clamping every chosen angle between minRotation and maxRotation.
 */
using UnityEngine;

public class RotateOverTime : MonoBehaviour
{
    [SerializeField]
    private bool rotateAboutX = false;

    [SerializeField]
    private bool rotateAboutY = false;

    [SerializeField]
    private bool rotateAboutZ = false;

    [SerializeField]
    [Tooltip("The amount to mulitply Time.DeltaTime by to get rotation")]
    private float rotationMultiplier = 50;

    [SerializeField]
    private float minRotation = -180;
    [SerializeField]
    private float maxRotation = 50;

    // Update is called once per frame
    void Update()
    {
        // eulerAngles reads back in the 0 to 360 range, so with the defaults a rising angle stops
        // at 50, and an angle read as 300 is clamped straight to 50.
        transform.eulerAngles = new Vector3(rotateAboutX ? Mathf.Clamp(transform.eulerAngles.x + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.x, 
            rotateAboutY ? Mathf.Clamp(transform.eulerAngles.y + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.y, 
            rotateAboutZ ? Mathf.Clamp(transform.eulerAngles.z + Time.deltaTime * rotationMultiplier, minRotation, maxRotation) : transform.eulerAngles.z);
        }
}
