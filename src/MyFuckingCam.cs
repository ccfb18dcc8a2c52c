/*
 * Moves a camera after a target, which is taken from easy.me.iam when none is set. The camera runs
 * from whichever of Update, FixedUpdate or LateUpdate matches updateMode. In normal mode it trails
 * the target with a damped angle and height, can pin any axis through fix_pos, and turns toward
 * the target either at once or gradually. In special mode it glides toward one of the
 * Weapon-tagged objects collected at Start while looking at the target.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MyFuckingCam : MonoBehaviour {
    public bool special;
    [SerializeField]
    public MyFuckingCam.supercam[] cam;
    public Vector3 off;
    public Vector3 off_target;
    public Vector3 off_rotation;
    public float speed_look_at;
    public Vector3 fix_pos;
    public List<GameObject> super_position;
    public bool use_super;
    [System.Serializable]
    public enum UpdateMode {
        Update,
        FixedUpdate,
        LateUpdate
    }
    public UpdateMode updateMode = UpdateMode.LateUpdate;
    [SerializeField]
    public Transform target;
    [SerializeField]
    private float distance = 10;
    [SerializeField]
    private float height = 5;
    [SerializeField]
    private float rotationDamping;
    [SerializeField]
    private float heightDamping;
    public Vector3 look_offset;

    public GameObject pro;
    protected virtual void Update() {
        if (updateMode == UpdateMode.Update) {
            if (special) {
                Special_Update();
            } else {
                newUpdate();
            }
        }
    }
    protected virtual void FixedUpdate() {
        if (updateMode == UpdateMode.FixedUpdate) {
            if (special) {
                Special_Update();
            } else {
                newUpdate();
            }
        }
    }
    protected virtual void LateUpdate() {
        if (updateMode == UpdateMode.LateUpdate) {
            if (special) {
                Special_Update();
            } else {
                newUpdate();
            }
        }
    }
    // Use this for initialization
    void Start () {
        // Only with use_super is super_position filled and checkpos repeated every 0.3 seconds;
        // Special_Update indexes super_position, so special mode depends on it.
        if (use_super) {
            super_position = GameObject.FindGameObjectsWithTag("Weapon").ToList();
            InvokeRepeating("checkpos", 0, 0.3f);
        }
    }
    public void checkpos() {
        if (target != null) {
            pro = easy.me.proche(super_position, target.transform.position);
        }
    }
    public int inpos;
    public bool onuse;
    public float speed = 30;
    /// <summary>
    /// Moves at most speed units per second toward super_position[inpos]; inpos must be a valid
    /// index and target must be set.
    /// </summary>
    public void Special_Update() {
        Vector3 son_pos = super_position[inpos].transform.position ;
        transform.position = Vector3.MoveTowards(transform.position, son_pos, Time.deltaTime * speed);
        transform.LookAt(target.transform.position);
    }
    public void newUpdate() {
        // With no target the camera stays put for this frame and takes easy.me.iam as the target
        // for the next one.
        if (!target) {
            if (easy.me.iam != null) {
                target = easy.me.iam.transform;
            }
            return;
        }
        // Over 25 units away the camera jumps to 3 above its target rather than catching up
        // slowly.
        if (Vector3.Distance(transform.position, target.transform.position) > 25) {
            transform.position = target.transform.position + new Vector3(0, 3, 0);
        }

        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target

        Vector3 local_target_off = target.transform.position + off_target;
        Vector3 local_pos = local_target_off - currentRotation * Vector3.forward * distance;
		// Blends toward the spot distance behind the target using heightDamping rather than
		// rotationDamping, so position and height settle at the same rate.
		transform.position = Vector3.Lerp(transform.position, local_pos, heightDamping * Time.deltaTime);

        Vector3 finpos = new Vector3(transform.position.x, currentHeight, transform.position.z) + off;
        // Each nonzero axis of fix_pos replaces that coordinate, so (0, 8, 0) pins the height at
        // 8; a zero axis is left free, which means no coordinate can be pinned at exactly 0.
        if (fix_pos.x != 0) {
            finpos.x = fix_pos.x;
        }
        if (fix_pos.y != 0) {
            finpos.y = fix_pos.y;
        }
        if (fix_pos.z != 0) {
            finpos.z = fix_pos.z;
        }
        transform.position = finpos;
        // A speed_look_at of 0 snaps to the target at once; any other value turns speed_look_at
        // times Time.deltaTime of the way each update.
        if (speed_look_at == 0) {
            transform.LookAt(target.position + look_offset);
        } else {
            
            Vector3 _direction = target.transform.position + look_offset - transform.position;
       
            //create the rotation we need to be in to look at the target
            Quaternion _lookRotation = Quaternion.LookRotation(_direction);
      
            //rotate us over time according to speed until we are in the required rotation
            transform.rotation = Quaternion.Lerp(transform.rotation, _lookRotation, speed_look_at * Time.deltaTime);
        }

        // Added after aiming on each update; in gradual mode the next Lerp starts from this offset
        // rotation.
        if (off_rotation != Vector3.zero) {
            transform.eulerAngles += off_rotation;
        }

    }
    [System.Serializable]
    public class supercam {
        public float distance;
        public float height;

    }
}
