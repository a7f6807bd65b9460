/*
 * Each frame turns the object to face the camera's way, then zeroes its Y rotation; TargetCamera
 * must be set before Update.
 */
using UnityEngine;

public class UIBillboard : MonoBehaviour {
    
    [HideInInspector]
    public Camera TargetCamera;

    private void Update()
    {
		this.transform.LookAt(this.transform.position + (TargetCamera.transform.rotation * Vector3.back),
									TargetCamera.transform.rotation * Vector3.up);
        Vector3 euler = this.transform.eulerAngles;
        euler.y = 0f;
        this.transform.eulerAngles = euler;
    }
}
