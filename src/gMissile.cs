/*
 * Moves a spawned projectile forward through its rigidbody, with an optional height curve, slowing
 * and brief homing. A hit resolves in one of three ways: a collision, a trigger against another
 * team's info, or a timed explosion that pushes nearby rigidbodies. gWeapon copies speed, atk,
 * homming and the owner's info into mono when it spawns one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gMissile : MonoBehaviour {
	public float speed = 0f;
	public bool slow;
	public int atk = 1;
	public GameObject prefab_destroy;
	public bool homming;
	public GameObject root;
	public GameObject target;
	public GameObject send;
	public info mono;
	public int Easy_Particle = 0;
	public bool Send_takedmg;

	[Header("Explosion")]
	public bool Explo_send_takedmg;
	public float Explode_After = -1f;
	public Sonnore son_start;
	public AnimationCurve curvey = new AnimationCurve(new Keyframe(0,0),new Keyframe(0.5f,3.5f),new Keyframe(1,0));
	public bool colli;
	public bool useY;

	private float elapsed;
	private Rigidbody rig;
	public bool active;
	// Use this for initialization
	IEnumerator Start () {
		rig = this.gameObject.GetComponent<Rigidbody>();
		if(Explode_After!=-1f) {
			Invoke("Explosion",Explode_After);
		}
		Sonman.me.play_sound(son_start,transform.position);
		yield return new WaitForSeconds (0.25f);
		homming = false;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		elapsed += Time.deltaTime;
		float y = 0f;
		if(useY) {
			// The curve is read over the first second only: the height velocity rises to 3.5 at
			// 0.5 s, returns to 0 at 1 s and stays 0 afterwards.
			y = curvey.Evaluate(Mathf.Clamp01(elapsed));
		}
		// Velocity is speed times the step length, so speed 500 with a 0.02 s step gives 10 units
		// per second. The rigidbody velocity is overwritten on every step.
		Vector3 vol = transform.forward*speed*Time.deltaTime;
		if(useY) {
			vol.y = y;
		}
		rig.velocity = vol;
		if(slow) {
			// Speed drops by 50 per second until it reaches 0.
			speed = Mathf.MoveTowards(speed,0f,Time.deltaTime*50f);
		}
		if(homming  && target!=null) {
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.LookRotation(target.transform.position-transform.position),35f*Time.deltaTime);
		}
		
	}
	void OnDestroy() {
		
	}
	public void OnCollisionEnter (Collision other) {
		if(colli) {
			Debug.Log("Missile other"+ other.gameObject.name);
			if(prefab_destroy!=null) {
				GameObject go = Instantiate(prefab_destroy, gameObject.transform.position, Quaternion.identity);
				Destroy (go,2f);
			}
			Destroy(gameObject);
			// Damage is sent only when the hit root carries an info other than mono, so this path
			// skips the object that fired the missile.
			if(other.gameObject.transform.root.GetComponentInChildren<info>()!=null) {
				if(other.gameObject.transform.root.GetComponentInChildren<info>() != mono ) {
					other.gameObject.SendMessage("takedmg",mono,SendMessageOptions.DontRequireReceiver);
				}
			}
			if(other.gameObject.tag!=gameObject.tag) {
				if(other.gameObject.tag=="Player") {
				}
			}
		}
	}
	public void OnImpact()
	{
		if(prefab_destroy!=null) {
			GameObject go = Instantiate(prefab_destroy, gameObject.transform.position, Quaternion.identity);
			Destroy (go,2f);
		}
		Destroy(gameObject,0f);
		
	}
	public void Explosion() {
		if(Explo_send_takedmg) {

			float sizexplosion = 2f;
			float explosionForce = 5f;







			float explosionRadius = explosionForce * sizexplosion;
			float explosionPower = 15;
			Collider[] colliders = Physics.OverlapSphere (transform.position, 7.5f);
			List<Rigidbody> rb = new List<Rigidbody>();
			foreach (Collider hit in colliders) {
				if(hit.attachedRigidbody!=null) {
					// A body with several colliders is listed once, so it is hit and pushed once.
					if(!rb.Contains(hit.attachedRigidbody)) {
						rb.Add(hit.attachedRigidbody);
					}
				}
			}
			Debug.Log ("Gmissile Explosion" + rb.Count);
			foreach (Rigidbody body in rb) {
				body.gameObject.SendMessage("takethis",(float)atk,SendMessageOptions.DontRequireReceiver);
		
				// The impulse is 15 × 2 = 30 within radius 5 × 2 = 10, with an upward modifier of
				// 2, though only bodies found within 7.5 are listed.
				body.AddExplosionForce (explosionPower*sizexplosion, transform.position, explosionRadius,sizexplosion,ForceMode.Impulse);
				
			}
			
			OnImpact();
		}
	}
	public void OnTriggerEnter (Collider other) {
		// active is set after the first enemy hit, so later trigger contacts before the destroy
		// takes effect are ignored.
		if(active) {
			return;
		}
		if(other.gameObject.transform.root.GetComponentInChildren<info>()!=null && other.gameObject.transform.root.GetComponentInChildren<info>() != mono) {
			// Only an info on a different team takes damage here. Send_takedmg below sends takedmg
			// to whatever was entered, whatever its team.
			if(other.gameObject.transform.root.GetComponentInChildren<info>().team != mono.team) {
				other.gameObject.BroadcastMessage("hits",SendMessageOptions.DontRequireReceiver);
				other.gameObject.transform.root.GetComponentInChildren<info>().takedmg(mono);
				active=true;
				Destroy(gameObject);
				if(prefab_destroy!=null) {
					GameObject go = Instantiate(prefab_destroy, gameObject.transform.position, Quaternion.identity);
					Destroy (go,2f);
					Destroy(gameObject);
				}
			}
		}
		if(Send_takedmg) {
			other.gameObject.SendMessage("takedmg",mono,SendMessageOptions.DontRequireReceiver);
		}
		if(Easy_Particle!=0) {
			
		}
		Debug.Log (" Missile OnTriggerEnter");
	}
}
