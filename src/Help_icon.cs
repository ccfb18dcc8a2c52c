/*
 * Sets this object's Image sprite to the sprite of the currently selected character, weapon or car
 * in GameManager, chosen by doo; with nothing it leaves the sprite alone.
 */
using UnityEngine;
using UnityEngine.UI;
public class Help_icon : MonoBehaviour {
	
	public enum Do {nothing,perso,weapon,car}
	public Do doo;
	public Image img;
	public int iam;

	public void Set_iam(int i) {
		this.iam=i;
	}
	// Use this for initialization
	void Start () {
		img = this.gameObject.GetComponent<Image>();
		Change ();
	}
	public void Change() {
		// Each branch first copies the selected index into iam, so a value set through Set_iam is
		// overwritten here.
		if(doo==Do.perso) {
			iam=GameManager.me.inperso;
			img.sprite = GameManager.me.perso[iam].texture_sprite;
		}
		if(doo==Do.weapon) {
			iam=GameManager.me.inweapon;
			img.sprite = GameManager.me.weapon[iam].texture_sprite;
		}
		if(doo==Do.car) {
			iam=GameManager.me.incar;
			img.sprite = GameManager.me.car[iam].texture_sprite;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
