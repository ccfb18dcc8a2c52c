/*
 * Points this object at the root's cible target, and hands it to Myik as hand_droite only while
 * the target lies within 50 degrees either side of the root's forward direction. Otherwise
 * hand_droite is cleared.
 */
using UnityEngine;

public class LookAtCloseTarget : MonoBehaviour {

	public cible cc;
	public Myik ikk;
	public Vector3 offset;
	public float angle;
	// Use this for initialization
	void Start() {
		if (transform.root.GetComponent<cible>()!=null) {
			cc = transform.root.GetComponent<cible>();
		}
		if (transform.root.GetComponent<Myik>()!=null) {
			ikk = transform.root.GetComponent<Myik>();
		}
	}

	// Update is called once per frame
	void Update() {
		if(cc!=null && cc.Target !=null){
			Vector3 localTarget = transform.root.InverseTransformPoint(cc.Target.transform.position);
			// Atan2 of local x over local z gives the signed yaw: a target straight ahead gives 0,
			// and one with equal x and z gives 45.
			angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg;
			if(Mathf.Abs(angle)<50){
				transform.LookAt(cc.Target.transform.position+offset);
				ikk.hand_droite = transform;
			}else
			{
				ikk.hand_droite = null;
			}
		} else{
			ikk.hand_droite = null;
		}
	}
}
