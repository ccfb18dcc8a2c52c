using UnityEngine;

public class Cam_follow : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	// Update is called once per frame
	void LateUpdate() {
        // Early out if we don't have a target
        if (easy.me.iam == null) {
            return;
        }
        if (target == null) {
            // With no target set, follows easy.me.iam and does nothing until that exists.
            target = easy.me.iam.transform;
        }


        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
	
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
	
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.smoothDeltaTime);
	
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.smoothDeltaTime);
	
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
	
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
        Vector3 pos = transform.position;
        pos.y = currentHeight;
        transform.position = pos;
	
		// Always look at the target
		transform.LookAt (target);
		 
	}
	void OnCollisionEnter( Collision other ){
        Debug.Log("cam hit");
        // Clears the velocity from physics contacts so a hit does not push the camera away.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }
}
