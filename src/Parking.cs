/*
 * Runs a parking zone trigger. Touching a non-trigger collider tagged Ground ends the run as a
 * crash. A Player collider wins when it is inside while both end markers are present and its root
 * moves slower than 1.5.
 */
using UnityEngine;

public class Parking : MonoBehaviour {
	public Rigidbody rig;
	public GameObject obj;
	public bool front = false;
	public bool back = false;
	void Start () {
		rig = this.gameObject.GetComponent<Rigidbody>();
	}
	
	void Update () {
	
	}
	public void OnTriggerEnter(Collider Other) {
		if(!Other.isTrigger && Other.transform.tag == "Ground") {
			// C'est frapper le sol !
			easy.me.finish("Crash");
		}
	}
	public void OnTriggerExit(Collider Other) {
		if(Other.name=="frontcollider") {
			front = false;
		}
		if(Other.name=="rearcollider") {
			back = false;
		}
		
	}
	public void OnTriggerStay(Collider Other) {
		if(Other.tag == "GameController") {
			obj.SetActive(true);
			easy.me.objend = obj;
		}
		
		// front and back stay true while the colliders named frontcollider and rearcollider remain
		// inside and are cleared on exit, so the win check needs both ends in the zone at once.
		if(Other.name=="frontcollider") {
			front = true;
		}
		if(Other.name=="rearcollider") {
			back = true;
		}
		
		if(Other.tag=="Player" && front && back) {
			if(Other.transform.root.GetComponent<Rigidbody>().velocity.magnitude < 1.5f) {
				easy.me.youwin = true;
				 easy.me.finish("Parking Hit Player");
			}
			
		}
		
	}
}
