/*
 * On the first collision only, broadcasts the method named by brodcast to every object under the
 * other collider's root. Later collisions are ignored.
 */
using UnityEngine;

public class OnCollider : MonoBehaviour {

    public string brodcast;
    public bool onetime;
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void OnCollisionEnter(Collision o) {
       if (onetime) return;
        onetime = true;
        Debug.Log("OnCollisionEnter");
        o.transform.root.BroadcastMessage(brodcast, SendMessageOptions.DontRequireReceiver);
    }

}
