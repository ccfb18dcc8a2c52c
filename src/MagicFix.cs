using UnityEngine;

/// <summary>
/// Runs in the editor too, so placing the object snaps it onto the ground below.
/// </summary>
[ExecuteInEditMode]
public class MagicFix : MonoBehaviour {

    public LayerMask canBuildLayers;

    public float off = 1.5f;
	// Use this for initialization
    public void OnEnable() {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, canBuildLayers)) {
            // Moves onto the hit point, tilts up to match the surface normal, then sinks along the
            // new up by off so it sits into slopes.
            transform.position = hit.point;
            transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
           
            transform.position -= transform.up * off;
        }
    }
	void Start () {
		
	}
}
