/*
 * Throws a grenade with an impulse and can also fly it along a DOTween jump arc to target. It
 * explodes after durer seconds or, if enabled, on collision. The explosion damages and pushes only
 * colliders whose tag matches the name of the tagg value.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ggrenade : MonoBehaviour {
	public Vector3 velo;
	private Vector3 last_pos;
	public float hauteur = 5f;
	public float durer = 2f;
	public bool start;
	public bool move = true;
	public Vector3 target;
	public bool send_dmg_info;

	public bool add_force_to_rig;
	public float explosionForce = 15f;
	public int easyparty = -1;
	public float SizeExplosion = 5;
	public float forward_power;
	public float up_power;
	public GameObject sfx;
	public Sonnore son;
	public Collider box;
	public Rigidbody rig;
	public bool explosion_on_collider;
	private bool exploded;

	public Tagg tagg;
	private string tag_name;
	
	public Sequence my;
	// Use this for initialization
	public void Start () {
		tag_name = tagg.ToString();
		box = gameObject.GetComponent<BoxCollider>();
		if(gameObject.GetComponent<Rigidbody>()!=null) {
			rig = gameObject.GetComponent<Rigidbody>();
		}
		velo = transform.forward * forward_power + Vector3.up* up_power;
		rig.AddForce(velo,ForceMode.Impulse);
		
		if(move) {
			DOTween.Init();
			my = DOTween.Sequence();
			// One jump of height hauteur reaches target in durer seconds at linear speed. stop
			// kills the jump at two thirds of the duration, so durer 2 stops it at 1.33 s and
			// explodes at 2 s.
			my.Append(rig.DOJump(target,hauteur,1,durer));
			my.SetEase(Ease.Linear);
			my.SetLoops(0);
			my.Play ();
			Invoke("stop",(durer/3)*2);

		}
		
		Invoke("boom",durer);


	}
	public void boom() {
		// Blows up once; later collisions before the deferred destruction are ignored.
		if(exploded) {
			return;
		}
		exploded = true;
		if(sfx!=null) {
			GameObject sfx_go = Instantiate(sfx,transform.position,Quaternion.identity);
			Destroy(sfx_go,5f);
		}
		if(easyparty!=-1) {
			easy.me.Draw_Particule(transform,easyparty);
		}
		Sonman.me.play_sound(son,transform.position);
		// Destroy takes effect at the end of the frame, so the rest of the explosion below still
		// runs.
		Destroy(gameObject,0f);
		
		float sizexplosion = 2f;
		
		
		
		// SizeExplosion 5 gives a radius of 10 units.
		float explosionRadius = SizeExplosion * sizexplosion;
		Collider[] colliders = Physics.OverlapSphere (transform.position, explosionRadius);
		List<Rigidbody> rb = new List<Rigidbody>();
		foreach (Collider hit in colliders) {
			if(hit.tag == tag_name) {
				
				hit.transform.root.SendMessage("takexplosion",15,SendMessageOptions.DontRequireReceiver);
				
				if(send_dmg_info) {
					if(hit.GetComponent<info>()!=null) {
						hit.GetComponent<info>().takethis(100);
						// Each matching collider with an info takes 100 damage and adds 250 money,
						// so a target with two such colliders counts twice.
						GameManager.me.money += 250;
					}
					
				}
				if(hit.attachedRigidbody!=null) {
					if(!rb.Contains(hit.attachedRigidbody)) {
						rb.Add(hit.attachedRigidbody);
					}
				}
			}
		}
		
		foreach (Rigidbody body in rb) {
			if(add_force_to_rig) {
				body.isKinematic = false;
				body.useGravity=true;
				// Matching bodies are made dynamic with gravity first, so the impulse of
				// explosionForce × 2 (30 by default) with an upward modifier of 2 can move them.
				body.AddExplosionForce (explosionForce*sizexplosion, transform.position, explosionRadius,sizexplosion,ForceMode.Impulse);
			}
		}
		
	}
	public void stop() {
		box.enabled=true;
		rig.useGravity=true;
		if(move) {
			// Kill(false) stops the tween where it is without jumping to its end, leaving the
			// rigidbody to fall under the gravity enabled above.
			my.Kill(false);
		}
	}
	public void OnCollisionEnter(Collision o) {
		if(explosion_on_collider) {
			boom();
		}
	}
	void LateUpdate () {
	}
}
