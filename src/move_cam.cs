/*
 * Lets a drag zoom and pan the camera: the drag's y changes the field of view within Fields_clamp,
 * and its x slides the camera along world x within maxx.
 */
using UnityEngine;

public class move_cam : MonoBehaviour {

    private Camera cam;
    public Vector2 maxx = new Vector2(-100, 100);
    public Vector2 Fields_clamp = new Vector2(40, 60);
    public float speed_Fields = 5;
    public float Fields = 50;
    public float speed = 5;
    // Use this for initialization
    void Start () {
        cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
        Fields = Mathf.Clamp(Fields + easy.me.Drag_vector.y * Time.deltaTime * speed_Fields, Fields_clamp.x, Fields_clamp.y);
        cam.fieldOfView = Fields;
        float x = transform.position.x;
        x = Mathf.Clamp(x + easy.me.Drag_vector.x * Time.deltaTime * speed, maxx.x, maxx.y);
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }
}
