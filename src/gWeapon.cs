/*
 * Fires a weapon either from the fire button when CanUse is set, or automatically when a periodic
 * raycast sees an info. Start caches components, picks the enemy layer and the missile prefab from
 * the owner's info, and runs raycaster every 0.15 s. Update turns shoot into oneshoot calls once
 * nextFire has passed. oneshoot applies the raycast hit, spawns and configures a gMissile, handles
 * ammunition and reload, and plays sound and effects.
 */
using UnityEngine;
using System.Collections;

public class gWeapon : MonoBehaviour {
	
	[Header("Dmg")]
	public int atk=1;
	
	/// <summary>
	/// Holds the Time.time value before which no shot may fire; Start resets it to 0 so the first
	/// shot can fire at once.
	/// </summary>
	public float nextFire=0.75f;
	public float fireRate=0.75f;
	
	/// <summary>
	/// Le point d'ou viens le laser
	/// </summary>
	public GameObject shoot_pos;

	private cible cib;
	private GameObject root;
	private info inf;
	public int iam;
	/// <summary>
	/// Can use 
	/// </summary>
	public bool CanUse;
	public bool TryUse;
	
	/// <summary>
	/// Lookat the target (for turre␣)
	/// </summary>
	public bool lookat;
	public bool shoot;
	/// <summary>
	/// homming le missiles vers target
	/// </summary>
	public bool homming;
	
	public float speed = 10f;
	public int easy_Particule=-1;


	[Header("Projectile")]

	/// <summary>
	/// missile prefab
	/// </summary>
	public GameObject missile;
	public GameObject instan;
	public GameObject effect;
	public AudioClip[] sound;
	public GameObject[] missiles;

	public string taged;

	public GameObject obj_effect;
	
	
	/// <summary>
	/// A value of -1 means unlimited: munition then stays at -1, never reaches 0, and no reload
	/// happens.
	/// </summary>
	public int munition_max = -1;
	[Header("Recharge")]
	private int munition;
	public float timeRecharge;
	
	[Header("Sound")]
	public Sonnore son;
	
	[Header("RayCast")]
	/// <summary>
	/// Utilise le raycast? (non pour missile)
	/// </summary>
	public bool use_ray;
	public float range = 100f;
	private Ray shootRay;
	private RaycastHit shootHit;
	public LayerMask layer;

	[Header("Other")]
	public GameObject target;
	public Transform hand_droite;
	public Transform hand_gauche;
	private AudioSource audio_source;
	private LineRenderer gunLine;
	private Quaternion start_rotation;
	public Transform obj_ray_hit;
	
	
	public GameObject[] obj_visible_onshoot;
	public AudioSource son_onshoot;
	public AudioSource son_onshoot_continue;
	
	public ParticleSystem particle;
	
	// Use this for initialization
	void Start () {
		start_rotation = transform.rotation;
		audio_source = this.gameObject.GetComponent<AudioSource>();
		if(audio_source==null) {
			 audio_source = this.gameObject.AddComponent<AudioSource>();
		}
		if(this.gameObject.GetComponent<LineRenderer>()!=null) {
			gunLine = this.gameObject.GetComponent<LineRenderer>();
		}
		root = transform.root.gameObject;
		
		munition = munition_max;
		nextFire = 0f;
		if(shoot_pos==null) {
			shoot_pos = this.gameObject;
		}
		// The effect is spawned once, parented to the muzzle and hidden by next_frame 0.15 s
		// later; each shot shows it again.
		if(effect!=null) {
			obj_effect = Instantiate(effect,shoot_pos.transform.position,shoot_pos.transform.rotation);
			obj_effect.transform.parent = shoot_pos.transform;
			StartCoroutine("next_frame");
		}
		
		inf=this.gameObject.transform.root.GetComponentInChildren<info>();
		cib=this.gameObject.transform.root.GetComponentInChildren<cible>();

		
		
		if(inf!=null) {
			// Targets the next team in the list, wrapping around, so two teams hit each other.
			layer = easy.me.team[(inf.team+1)%easy.me.team.Count].layerMask;
			if(missiles.Length!=0) {
				// Example: with three prefabs and inf.iam 4, index 1 is chosen.
				missile=missiles[inf.iam%missiles.Length];
			}
		}
		// Starts the periodic hit check; CancelInvoke in Update stops it once the owner is dead.
		InvokeRepeating("raycaster",0.15f,0.15f);
	}
	public void raycaster() {
		if(TryUse && !easy.me.isfinish) {
			CheckHit();
		}
	}

	public void use_by_name(string ready) {
		if(ready=="shoot") {
			// Fires after 0.3 seconds, still subject to the nextFire check inside oneshoot.
			Invoke("oneshoot",0.3f);
		}
	}
	public void oneshoot() {
		if(Time.time>nextFire)
		{
			
			Debug.Log ("oneShoot");
			if(cib!=null) {
				if(cib.Target!=null) {
					target = cib.Target;
				}
			}
			if(lookat && target!=null)
			{
				transform.LookAt(target.transform.position+Vector3.up);
			}
			easy.me.score+=1;
			
			if(use_ray) {
				raycast();
				
				
			}

			
			if(munition_max!=-1) {	
				munition-=1;
			}
			// Example: with fireRate 0.75, munition_max 3 and timeRecharge 2, the third shot sets
			// nextFire to now + 0.75, and the refill below adds 2, giving a 2.75 s pause.
			nextFire = Time.time + fireRate;
			if(missile!=null) {
				
				GameObject go=Instantiate(missile,shoot_pos.transform.position,shoot_pos.transform.rotation);
				go.SetActive(true);
				
				// The spawned missile inherits this weapon's speed, damage, owner root, homing
				// flag and owner's info, which gMissile uses to skip its own shooter and compare
				// teams.
				if(go.GetComponent<gMissile>()!=null) {
					go.GetComponent<gMissile>().speed = speed;
					go.GetComponent<gMissile>().atk=atk;
					go.GetComponent<gMissile>().root=root;
					go.GetComponent<gMissile>().homming=homming;
					if(inf!=null) {
						go.GetComponent<gMissile>().mono=inf;
					}
					
				}
				Destroy(go,15f);
				
			}
			if(easy_Particule!=-1) {
				easy.me.Draw_Particule(shoot_pos.transform,easy_Particule);
			}
			
			
			Sonman.me.play_sound(son,transform.position);
			transform.root.SendMessage("isshoot",SendMessageOptions.DontRequireReceiver);
			
			
			if(son_onshoot!=null) {
				son_onshoot.pitch = Random.Range(0.9f,1.1f);
				son_onshoot.Play();
			}
			if(instan!=null) {
				GameObject o = Instantiate(instan,shoot_pos.transform.position,shoot_pos.transform.rotation);
				o.transform.SetParent(shoot_pos.transform);
				Destroy(o,1f);
				}
			// Reaching exactly zero adds the reload time once and refills the magazine.
			if(munition==0) {
				munition = munition_max;
				nextFire+=timeRecharge;
			}
			if (sound.Length!=0) {
				int i = Random.Range(0,sound.Length);
				
				// audio_source is the weapon's own AudioSource, added in Start when it has none.
				audio_source.clip = sound[i];
				audio_source.pitch = Random.Range (0.9f,1.1f);
				audio_source.volume = Random.Range (0.2f,0.3f);
				audio_source.Play();
			}
			if(obj_effect!=null) {
				obj_effect.SetActive(true);
				StartCoroutine("next_frame");
			}
			
		}
	}

	public void raycast()
	{
		// The ray starts at this transform, not at shoot_pos, and follows its forward direction.
		shootRay.origin = this.transform.position;
		shootRay.direction =this.transform.forward;
		
		if(particle!=null) {
			particle.Emit(1);
		}
		if(Physics.Raycast (shootRay,out shootHit,range,layer)) {

			Debug.Log("HIT SHOOT "+shootHit.transform.name);
			// The info must be on the hit collider itself; if it sits only on a parent, it is not
			// found and no damage is dealt.
			info i = shootHit.collider.GetComponent<info>();
			if(i!=null) {
				i.takethis(atk);
			}
			if(obj_ray_hit!=null) {
				obj_ray_hit.position = shootHit.point;
			}
			if(gunLine!=null) {

				
				// Only the line's end point is set; point 0 keeps whatever value it already had.
				gunLine.SetPosition (1, shootHit.point);
			}
		} else {
			if(obj_ray_hit!=null) {
				obj_ray_hit.position = shootRay.origin + shootRay.direction * range;
			}
			if(gunLine!=null) {
				gunLine.SetPosition(1,shootRay.origin + shootRay.direction * range);
			}
		}
	}
	IEnumerator next_frame() {
		yield return new WaitForSeconds(0.15f);
		obj_effect.SetActive(false);
		yield break;
	}
	/// <summary>
	/// Casts the same ray as raycast but without side effects: shoot becomes true only if a
	/// collider carrying an info lies within range on the enemy layer.
	/// </summary>
	public void CheckHit() {
		shootRay.origin = this.transform.position;
		shootRay.direction =this.transform.forward;
		
		if(Physics.Raycast (shootRay,out shootHit,range,layer)) {
			
			info i = shootHit.collider.GetComponent<info>();
			if(i!=null) {
				shoot=true;
			} else {
				shoot=false;
			}
		} else {
			shoot=false;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// A dead owner stops firing for good: pending invokes such as raycaster and a delayed
		// oneshoot are cancelled, and the component disables itself.
		if(inf!=null && inf.dead)
		{
			shoot = false;
			CancelInvoke();
			this.enabled=false;
		}
		
		if(CanUse) {
			if(!easy.me.isfinish) {
				// Player-controlled weapons follow the fire button until the match is finished;
				// others rely on CheckHit to set shoot.
				if (ETCInput.GetButton ("fire")) {
					shoot=true;
				} else {
					shoot=false;
				}
			} else {
				shoot=false;
			}
		}
		// While shoot stays true, oneshoot repeats every fireRate seconds, because each call
		// pushes nextFire forward.
		if(Time.time>nextFire && shoot)
		{
			oneshoot();
			
		}
		
	}
}
