/*
 * Central sound hub kept across scenes as Sonman.me. Start records the music volume and routes
 * every child AudioSource to the mixer's first sfx group. oneshot plays one named UI source.
 * play_sound picks a random source from the All entry for a Sonnore value and plays it with a
 * slight random pitch and volume.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;



public class Sonman : MonoBehaviour {
    /// <summary>
    /// All must be ordered so that each entry's index equals the int value of its typ, because
    /// play_sound indexes All by that value.
    /// </summary>
    [System.Serializable]
    public class all_son {
        public Sonnore typ;
        public List<AudioSource> son;
    }
    public List<all_son> All;


    public static Sonman me { get; private set; }

    public AudioMixer mix;
    AudioSource musique;
    public float musique_volume;
    public Vector2 range_volume;
    public Vector2 range_pitch;
    [Header("Sound")]
    public AudioSource son_take_bonus;
    public AudioSource son_push_bonus;
    public AudioSource son_bonus;
    public AudioSource son_best;
    public  AudioSource action;
    public AudioSource buy;
    public AudioSource buynot;
    public AudioSource boost;
    public List<AudioSource> sonatk;
    public List<AudioSource> sonhit;
    public List<AudioSource> sonbonus;
    public List<AudioSource> sonclick;
    public bool force_play;
    public bool debug = false;

    void Awake() {
        if (me) {
            // A second hub from reloading its scene removes itself so me stays the first.
            DestroyImmediate(gameObject);
            return;
        }
        me = this;
        // Survives scene loads.
        DontDestroyOnLoad(this);
    }

    void Start() {

       // Music is the AudioSource on the GameManager object, so GameManager.me must already be set
       // when this Start runs.
       musique = GameManager.me.gameObject.GetComponent<AudioSource>();
        musique_volume = musique.volume;
        foreach (var item in gameObject.GetComponentsInChildren<AudioSource>()) {
            // FindMatchingGroups returns every group matching the path, and index 0 takes the
            // first match.
            item.outputAudioMixerGroup = mix.FindMatchingGroups("sfx")[0];
        }
    }



    public void oneshot(sonone so ) {
        AudioSource source=null;
        if (so == sonone.click) { source = action; }
        if (so == sonone.buy) { source = buy; }
        if (so == sonone.buynot) { source = buynot; }
        // money reuses the click source, and any other value plays nothing.
        if (so == sonone.money) { source = action; }
        if (source != null) { source.Play(); }


    }
    void sample() {
        me.play_sound(Sonnore.atk, transform.position);
        me.play_sound(Sonnore.bonus, transform.position);
        me.play_sound(Sonnore.click, transform.position);
        me.play_sound(Sonnore.hit, transform.position);

    }


    // Update is called once per frame
    void Update() {

    }
    public void sound_click() {
        if (son_push_bonus != null) {

            son_push_bonus.Play();
        }
    }


    public void play_sound(Sonnore so, Vector3 pp = new Vector3()) {
        if (so == Sonnore.none) return;
        List<AudioSource> all = null;
        AudioSource only = null;


        // For example, if Sonnore.hit casts to 3, then All[3].son is used; an empty list plays
        // nothing.
        all = All[(int)so].son;
         
        if (all.Count == 0) return;
        only = all[Random.Range(0, all.Count)];

        // Unless force_play is set, a source that is still sounding is skipped rather than
        // restarted.
        if (only.isPlaying && force_play == false) return; //stop son 

        // Float ranges include both ends, so pitch varies from 0.9 to 1.1 and volume from 0.6 to
        // 0.8, making repeats sound different.
        only.pitch = Random.Range(0.9f, 1.1f);
        only.volume = Random.Range(.6f, .8f);
        only.PlayOneShot(only.clip);
    }
}
