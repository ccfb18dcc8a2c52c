/*
 * Chooses which gait loop is audible each frame from the "Speed" parameter of the child Animator,
 * and lets the CallMount button teleport the horse beside the player. OnDead dismounts whatever
 * easy.me.iam holds, restores its physics and resets the player's animator to idle, then points
 * easy.me.iam back at easy.me.player. One second later, after revives the horse.
 */
using UnityEngine;

public class HorseSound : MonoBehaviour
{
	public AudioSource walk;

	public AudioSource galop;

	public AudioSource trot;

	public AudioSource fast;

	public AudioSource soufle;

	public AudioSource crie;

	public AudioSource call;

	public Animator meca;

	public Myik myik;

	public float speed;

	public Vector3 last_pos;

	public Vector3 calcul_velocity;

	public float Magnitude;

	public string str = "magnitude";

	private void Start()
	{
		// Overrides any Animator set in the Inspector with the first one found on this object or
		// its children.
		meca = GetComponentInChildren<Animator>();
	}

	public void play_crie()
	{
		crie.Play();
	}

	public void play_soufle()
	{
		soufle.Play();
	}

	public void OnDead()
	{
		GetComponent<HorseController>().Death = true;
		GetComponent<HorseController>().Mounted = false;
		Debug.Log("Tru sdfsd e ");
		// SetParent(null) keeps the rider's world position, so it drops where the horse died.
		easy.me.iam.transform.SetParent(null);
		// Passing true includes inactive children, so scripts on disabled child objects are
		// re-enabled too.
		foreach (MonoBehaviour monoBehaviour in easy.me.iam.GetComponentsInChildren<MonoBehaviour>(true))
		{
			monoBehaviour.enabled = true;
		}
		gameObject.GetComponent<BoxCollider>().isTrigger = true;
		easy.me.iam.GetComponent<CapsuleCollider>().enabled = true;
		easy.me.iam.GetComponent<Rider>().Mounted = false;
		easy.me.iam.GetComponent<Rider>().IsInHorse = false;
		easy.me.iam.GetComponent<Rigidbody>().useGravity = true;
		easy.me.iam.GetComponent<Rigidbody>().isKinematic = false;
		// Must stay after the calls above, which all target the rider being dismounted.
		easy.me.iam = easy.me.player;
		easy.me.scriptplayer.meca.SetBool("Mount", false);
		easy.me.scriptplayer.meca.SetBool("Galloping", false);
		easy.me.scriptplayer.meca.SetBool("Mount", false);
		easy.me.scriptplayer.meca.SetFloat("Horizontal", 0f);
		easy.me.scriptplayer.meca.SetFloat("Vertical", 0f);
		easy.me.scriptplayer.meca.SetBool("OnGround", true);
		easy.me.scriptplayer.meca.SetBool("MountSide", false);
		easy.me.scriptplayer.meca.Play("Base Layer.Idle Blend");
		// Invoke looks after up by name, so renaming that method silently stops the revival.
		Invoke("after", 1f);
	}

	private void after()
	{
		meca.SetBool("dead", false);
		enabled = true;
		foreach (MonoBehaviour monoBehaviour in transform.GetComponentsInChildren<MonoBehaviour>(true))
		{
			monoBehaviour.enabled = true;
		}
		gameObject.GetComponent<BoxCollider>().isTrigger = false;
		gameObject.GetComponent<info>().dead = false;
		// Revival always restores life to 10, whatever it was before.
		gameObject.GetComponent<info>().life = 10f;
	}

	private void Update()
	{
		// A 20-unit gap to easy.me.car allows the call; a 10-unit gap ignores it.
		if (ETCInput.GetButtonDown("CallMount") && Vector3.Distance(easy.me.player.transform.position, easy.me.car.transform.position) > 15f)
		{
			if (call != null)
			{
				call.Play();
			}
			meca.Play("Base Layer.Idle Blend");
			transform.position = easy.me.player.transform.position + new Vector3(1f, 0f, 1f);
		}
		// A speed of 2.5 leaves only trot audible, and 4 or more leaves only fast.
		speed = meca.GetFloat("Speed");
		// Speeds below 1, negative ones included, mute every gait.
		if (speed >= 1f && speed < 2f)
		{
			walk.volume = 1f;
			galop.volume = 0f;
			trot.volume = 0f;
			fast.volume = 0f;
		}
		else if (speed >= 2f && speed < 3f)
		{
			walk.volume = 0f;
			galop.volume = 0f;
			trot.volume = 1f;
			fast.volume = 0f;
		}
		else if (speed >= 3f && speed < 4f)
		{
			walk.volume = 0f;
			galop.volume = 1f;
			trot.volume = 0f;
			fast.volume = 0f;
		}
		else if (speed >= 4f)
		{
			walk.volume = 0f;
			galop.volume = 0f;
			trot.volume = 0f;
			fast.volume = 1f;
		}
		else
		{
			walk.volume = 0f;
			galop.volume = 0f;
			trot.volume = 0f;
			fast.volume = 0f;
		}
	}
}
