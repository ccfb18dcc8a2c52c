/*
 * Draws a counter as a row of child Image icons, painting the first N white and the rest clear.
 * Start collects the child Images except this object's own Image. Update reads the player's life
 * or energy for doo and calls change only when the value differs from last.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
public class GroupUi : MonoBehaviour {
	public int count;
	public Image[] all;
	public int max;
	/// <summary>
	/// Starting at -1 makes the first polled value, even 0, differ and trigger a redraw.
	/// </summary>
	public int last=-1;
	public enum Do {life,energie,score,money,nothing}
	public Do doo;
	// Use this for initialization
	void Start () {
	
		all = this.GetComponentsInChildren<Image>();
		if(this.gameObject.GetComponent<Image>()!=null) {
			List<Image> im  = all.ToList();
			im.Remove(this.gameObject.GetComponent<Image>());
			all = im.ToArray();
		}
	}
	/// <summary>
	/// Change the count
	/// </summary>
	public void change(int cw) {
		// If change is called before Start has filled the array, the array is fetched here and
		// includes this object's own Image; the gameObject checks below skip that one.
		if(all.Length==0) {
			all = this.GetComponentsInChildren<Image>();
		}
		count=cw;
		int i;
		for(i=0;i<all.Length;i++) {
			if(all[i].gameObject!=this.gameObject) {
				all[i].color = Color.clear;
			}
		}

		// Example: with five icons, cw 3 lights the first three, cw 8 lights all five, and a
		// negative value lights none.
		max=Mathf.Clamp(count,0,all.Length);
		int y = 0;
		for(int iy=0;iy<all.Length;iy++) {
			if(all[iy].gameObject!=this.gameObject) {
				if(y>=max) {
					break;
				} else {
					y+=1;
					all[iy].color = Color.white;
					
				}
				
			}
		}
		last=cw;
	}


	// Update is called once per frame
	void Update () {
		int a = last;
		if( doo== Do.life ) {
			if(easy.me.scriptplayer!=null) {
				a = (int)easy.me.scriptplayer.life;
			}
		} else if(doo==Do.energie) {
			if(easy.me.scriptplayer!=null) {
				a = easy.me.scriptplayer.Energie;
			}
		} else if(doo==Do.score) {
		} else if(doo==Do.money) {
		}
		if(last!= a)
		if( doo!=Do.nothing ) {
			change(a);
		}
	}
}
