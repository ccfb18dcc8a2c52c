/*
 * Forwards a pointer press on this object to the Menu singleton. It names the Menu method by the
 * doo value and passes the object's name as text or as an integer, or it calls Menu.Boost. ready
 * stays true while the pointer is held.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class bouton : MonoBehaviour , IPointerDownHandler, IPointerUpHandler {

    [SerializeField]
    public enum Do {
        Golevel,
        Facebook,
        Tweeter,
        Gauche,
        Droite,
        Buy,
        Pooandplay,
        GolevelNumber,
        Buy_all,
        Boost,
        GoToThisLevel,
        ThisGame,
        BuyInapp,
    }
    [SerializeField]
    public enum Make {
        stringg,
        intt,
        routine,
        boost
    }
    public Do doo;
    public Make by;
    public Menu.Boost_type Boost_type;
    public Menu.Money_type Money_type;

    // Use this for initialization
    void Start () {
       
    }
    public void OnPointerUp(PointerEventData eventData) {
        Debug.Log("OnPointerUp");
        ready = false;
    }
    public bool ready;
    /// <summary>
    /// Only ready changes when Menu.me is null. Make.intt and Make.routine parse the object's name,
    /// so that name must be an integer or int.Parse throws.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log("OnPointerDown");
        ready = true;
        if (Menu.me != null) {
            Sonman.me.sound_click();
            if (by == Make.stringg ) {
                Menu.me.gameObject.SendMessage(doo.ToString(), gameObject.name, SendMessageOptions.DontRequireReceiver);
            }
            if (by == Make.intt) {
                Menu.me.gameObject.SendMessage(doo.ToString(), int.Parse(gameObject.name), SendMessageOptions.DontRequireReceiver);
            }
            if (by == Make.routine) {
                Menu.me.StartCoroutine(doo.ToString(), int.Parse(gameObject.name));
            }
            if (by == Make.boost) {
                Menu.me.Boost(Boost_type);
            }
        }
    }
    public float next_time;
    public int type = 0;
    public bool routine;
    public string info;
    public int cost;
    public float t;
    private float ElapsedTime;
    public float FinishTime = 1f;
    // Update is called once per frame
    void Update () {
        // While the pointer is held, this moves next_time forward in 0.1-second steps; it changes
        // nothing else.
        if (next_time <= Time.time && ready) {
            next_time = Time.time + 0.1f;
        }
    }
}
