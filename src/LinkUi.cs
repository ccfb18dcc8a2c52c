/*
 * Groups scene objects into numbered masks and toggles them. Awake publishes the component as
 * LinkUi.me. Start flattens every group in masque into all. The mask_ methods then show, hide or
 * flip one group by index, or hide everything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LinkUi : MonoBehaviour {
    [System.Serializable]
    public class control {
        public List<GameObject> list;
    }

    public static LinkUi me { get; private set; }

    void Awake() {
        me = this;
    }

    public List<string> help;
    public List<control> masque;
    public List<GameObject> all;
    void Start() {
        // Clearing first keeps entries set in the inspector from being duplicated. An object that
        // belongs to two groups appears twice in all.
        all.Clear();
        for (int i = 0; i < masque.Count; i++) {
            all.AddRange(masque[i].list);
        }
    }
    public void mask_all() {
        foreach (var item in all) {
            // Destroyed objects compare as false in Unity, so they are skipped instead of
            // throwing.
            if (item) {
                item.SetActive(false);
            }
        }
    }
    public void mask_inverse(int t) {
        foreach (var item in masque[t].list) {
            if (item) {
                item.SetActive(!item.activeSelf);
            }
        }
    }
    public void mask_hide(int t) {
        foreach (var item in masque[t].list) {
            if (item) {
                item.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Order matters: every object is hidden first, then group t is shown, so objects shared with
    /// other groups end up visible.
    /// </summary>
    public void mask_this(int t) {
        foreach (var item in all) {
            if (item) {
                item.SetActive(false);
            }
        }
        foreach (var item in masque[t].list) {
            if (item) {
                item.SetActive(true);
            }
        }
    }
    public void mask_active(int t) {
        foreach (var item in masque[t].list) {
            if (item) {
                item.SetActive(true);
            }
        }
    }
    // Update is called once per frame
    void Update() {

    }
}
