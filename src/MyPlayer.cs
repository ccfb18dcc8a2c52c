/*
 * Handles the player's input each frame. The Shoot button sets the animator's atk flag on press,
 * and sets atka and clears atk on release. CallMount disables the Stone button for 1.5 seconds and
 * moves the car to the player when it is more than 15 units away. Mask group 2 is shown when the
 * game finishes or a tracked boss is gone.
 */
using UnityEngine;

public class MyPlayer : MonoBehaviour {

    public Animator meca;
    public cible cib;
    public GameObject boss;
    public bool incombat;
  
    void Start() {
        meca = gameObject.GetComponentInChildren<Animator>();
        cib = gameObject.GetComponentInChildren<cible>();
    }

    // Update is called once per frame
    void Update() {
        if (easy.me.isfinish) {
            LinkUi.me.mask_active(2); //gameover
        }
        if (ETCInput.GetButtonDown("Shoot")) {

            meca.SetBool("atk", true);
        }
        if (ETCInput.GetButtonUp("Shoot")) {
            meca.SetBool("atka", true);
            meca.SetBool("atk", false);
        }
        if (ETCInput.GetButtonUp("CallMount")) {
            GameObject.FindWithTag("Stone").GetComponent<ETCButton>().activated = false;

            // after re-enables the Stone button 1.5 seconds after CallMount is released.
            Invoke("after", 1.5f);
        }
        // A destroyed boss compares equal to null; clearing incombat makes this run only once per
        // fight.
        if (incombat && boss == null) {
            incombat = false;
            LinkUi.me.mask_active(2);
            Debug.Log("GoOutCombat");
        }

        if ( ETCInput.GetButtonDown("CallMount") && Vector3.Distance(transform.position,easy.me.car.transform.position)>15) {

            easy.me.car.transform.position = transform.position;
            Sonman.me.boost.Play();

        }

    }

    public void after() {
        GameObject.FindWithTag("Stone").GetComponent<ETCButton>().activated = true;
    }

    public void OnTriggerEnter(Collider other) {
        
        
    }
    public void OnTriggerExit(Collider other) {
       
    }
    public void OnCollisionEnter(Collision other) {
        
    }
    public void OnCollisionExit(Collision other) {
        
    }
}
