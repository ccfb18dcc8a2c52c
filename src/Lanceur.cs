/*
 * Create_Obj spawns a copy of Obj at this object's position plus offset, and makes the copy's
 * SphereCollider ignore this object's collider.
 */
using UnityEngine;

public class Lanceur : MonoBehaviour {

    public GameObject Obj;
    public Vector3 offset;
    void Start() {

    }

    public void Create_Obj() {
        var created = GameObject.Instantiate(Obj, transform.position + offset, transform.rotation);
        Physics.IgnoreCollision(created.GetComponent<SphereCollider>(), transform.GetComponent<Collider>());
    }
    // Update is called once per frame
    void Update() {

    }
}
