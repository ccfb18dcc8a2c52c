/*
 * Plays Sonnore sounds for one object: son once on start and again whenever the attached Text's
 * number changes, and son_ondestroy or son_ondisable on teardown. The change and teardown sounds
 * play only after a one-second warm-up and stop once the game finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class soundmaker : MonoBehaviour {

	public Text txt;
	public int old;
    public bool ready = false;
    public Sonnore  son_ondestroy;
    public Sonnore son_ondisable;
    public Sonnore son;
	IEnumerator Start () {
		txt = GetComponent<Text>();
		Sonman.me.play_sound(son,transform.position);
        yield return new WaitForSeconds(1);
        ready = true;
    }
    private void OnDestroy()
    {
        if(ready) Sonman.me.play_sound(son_ondestroy,transform.position);

    }
    private void OnDisable()
    {
        if (ready) Sonman.me.play_sound(son_ondisable, transform.position);
    }

    // Update is called once per frame
    void Update() {
        if (txt != null) {
			// int.Parse needs the text to be a whole number, and old is updated even while the
			// sound is not ready, so no change is replayed later.
			int check = int.Parse( txt.text);
			if(check!=old && ready) Sonman.me.play_sound(son,transform.position);
			old = check;
		}
        if (easy.me.isfinish) {
            ready = false;
        }

	}
}
