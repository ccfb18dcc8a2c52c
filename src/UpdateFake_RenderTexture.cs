using UnityEngine;

public class UpdateFake_RenderTexture : MonoBehaviour {
    public Camera cam;
    public RenderTexture tex;
    // Use this for initialization
    void Start () {
        cam.targetTexture = tex;
        // Renders into tex ten times a second instead of every frame.
        InvokeRepeating("fakeupdate", 0.1f, 0.1f);
    }
    public void fakeupdate() {
        cam.Render();
    }
	// Update is called once per frame
	void Update () {
    }
}
