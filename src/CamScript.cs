/*
 * Turns the attached object with the mouse and moves it with the axis inputs each frame, and logs
 * two GPU capability flags at startup.
 */
using UnityEngine;

public class CamScript : MonoBehaviour
{

	const float lookSpeed = 3.0f;
	const float moveSpeed = 0.3f;

	float rotationX = 0.0f;
	float rotationY = 0.0f;
		
	// Use this for initialization
	void Start ()
	{
		Debug.Log("SystemInfo.supportsInstancing: " + SystemInfo.supportsInstancing);
		Debug.Log("SystemInfo.supportsComputeShaders: " + SystemInfo.supportsComputeShaders);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// mouselook
		rotationX += Input.GetAxis("Mouse X") * lookSpeed;
		rotationY += Input.GetAxis("Mouse Y") * lookSpeed;

		// Pitch is clamped to plus or minus 90 degrees so the view cannot flip over the top, while
		// yaw accumulates without limit.
		rotationY = Mathf.Clamp (rotationY, -90, 90);
		
		transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
		
		// translation
		transform.position += transform.forward * moveSpeed * Input.GetAxis("Vertical");
		transform.position += transform.right * moveSpeed * Input.GetAxis("Horizontal");
	}
}
