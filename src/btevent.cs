/*
 * A button with a cooldown. A press runs the button's onClick, starts an easy.me coroutine named
 * by doo unless doo is Normaaalll, and plays a sound. The Image fill then refills over FinishTime
 * seconds, and the button stays disabled until it is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class btevent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    public Image img;
    public Button bt;
    public Sonnore son;
    public doEvent doo;
    public int action;
    public string trigger;
    public string str;
    public void OnPointerUp(PointerEventData eventData) {
    }
    public float t;
    public void OnPointerDown(PointerEventData eventData) {
        if (!bt.interactable) {
            return;
        }
        if (doo != doEvent.Normaaalll) {
            easy.me.StartCoroutine(doo.ToString(), 0);
        }
        Debug.Log("re" + doo.ToString());
            ElapsedTime = 0;
            bt.onClick.Invoke();
            Sonman.me.play_sound(son, Camera.main.transform.position);
    }
    // Use this for initialization
    void Start () {
        img = gameObject.GetComponent<Image>();
        bt = gameObject.GetComponent<Button>();
    }
    private float ElapsedTime;
    public float FinishTime = 1f;
    // Update is called once per frame
    void Update () {
        ElapsedTime += Time.deltaTime;
        // MoveTowards from 0 caps ElapsedTime / FinishTime at 1, so FinishTime 1 and 0.5 seconds
        // give a half fill.
        t = Mathf.MoveTowards(0f, 1f, ElapsedTime / FinishTime);
        img.fillAmount = t;
        if (t == 1) {
            bt.interactable = true;
        } else {
            bt.interactable = false;
        }
    }
}
