/*
 * Reacts when a collider whose tag equals the name of the ontag value enters. In that order it can
 * set the win flag, finish, play a sound, spawn an effect, destroy itself, add a score bonus and
 * raise onenter. A collider leaving with the ontag_exit tag raises onexit.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trigger_Envent : MonoBehaviour {
	public Tagg ontag;
	public Tagg ontag_exit;
	public Sonnore son;
	public int score = 0;
	public float destroy = -1f;
	public GameObject obj;
	public bool YouWin;
	public bool end;
	public bool desactive_script;
	public UnityEvent onenter;
	public UnityEvent onexit;
	public bool debug;
	// Use this for initialization
	void Start () {
		gameObject.isStatic = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnTriggerEnter (Collider Other) {
		if(debug) {
			Debug.Log(Other.tag+"in"+ontag.ToString());
		}
		if(Other.tag == ontag.ToString()) {
			if(YouWin) {
				easy.me.youwin = true;
			}
			if(end) {
				easy.me.finish("trigger");
			}
			if(son!=Sonnore.none) {
				Sonman.me.play_sound(son,transform.position);
				
			}
			if(obj!=null) {
				GameObject go = Instantiate(obj, transform.position, transform.rotation);
				Destroy(go,3f);
			}
			if(destroy!=-1f) {
				Destroy(gameObject,destroy);
			}
			
			// Random.Range with ints excludes the upper bound, so score 10 adds 10 to 19 and score
			// 0 adds 0.
			easy.me.score += Random.Range(score,score*2);
			onenter.Invoke();
			if(desactive_script) {
				this.enabled = false;
			}
		}
	}
	public void OnTriggerExit(Collider Other) {
		if(debug) {
			Debug.Log("out");
		}
		if(Other.tag == ontag_exit.ToString()) {
			onexit.Invoke();
		}
	}
}
