/*
 * Shows obj only while the Menu singleton reports igot and is not loading, and can also deactivate
 * this object itself after a delay.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour {
    public GameObject obj;
    public bool active;
    public float after=-1;
    public bool ifigot;
    public bool ifloading;
	// Use this for initialization
	void Start () {
        // The default of -1 means never auto-hide; any other value, even 0, schedules hide.
        if (after != -1) {
            Invoke("hide", after);

        }


    }
	public void hide() {
		gameObject.SetActive(false);

	}
    // Update is called once per frame
    void Update() {
		if (Menu.me!=null){

			if(Menu.me.igot){
				active = true;
			}else{
				active = false;
			}
			if( Menu.me.isloading){
				active = false;
			}
			
		obj.SetActive(active);
		}
	}
}
