 /*
  * Turns this object toward a target each frame. Check_target picks the nearest living info whose
  * bot flag differs from this object's own. When no target is set, Update falls back to the player
  * object from easy.me.
  */
 using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class LookAt : MonoBehaviour {
	 
	public float speed_look = 15.0f;
	public bool fix_y = true;
	public bool auto_look_player = false;
	public info inf;
	public GameObject target;
	public GameObject child;
	void Start() {
        inf = transform.root.GetComponentInChildren<info>();
	}


    public void Check_target() {

		var others = FindObjectsOfType<info>().ToList();
		others.Remove(inf);
		// Its own info is removed first, then only others with a different bot flag that are not
		// dead are kept. If none remain, target stays as it was.
		others =  others.Where(item=>item.bot!=inf.bot && item.dead==false).ToList();
		List<GameObject> others_go = new List<GameObject>();
		others_go.AddRange(  others.Select(item=>item.gameObject));
		if( others_go.Count!=0)
		target = easy.me.proche(others_go,transform.position);

    }
	// Update is called once per frame
	void  Update () {
		if(target!= null){
            var aim = target.transform.position + Vector3.up;

			// With fix_y, the aim point stays at this object's height, so it turns only around the
			// vertical axis.
			if(fix_y)aim.y = transform.position.y;
			if( Vector3.Distance(target.transform.position,  transform.position)>30)
			{
                transform.LookAt(aim); 
			}else
			{
                transform.LookAt(aim);
			}

        }else
        {
            target = easy.me.iam;
        }

	}
}
