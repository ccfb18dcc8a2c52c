/*
 * Rolls a random request with stats and shows its icon. After a short delay, Start picks need and
 * four stat values. It then takes the sprite either from the inventory's food list when Check_loot
 * is set, or from spr. change rerolls a food request. Otherwise it shows spr[4] and restarts the
 * After cycle, which shows a random one of the first four sprites every few seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Iwant : MonoBehaviour {

    public int need;
    public int atk;
    public int def;
    public int speed;
    public int nitro;
    public string str;
    public Image img;
    public Sprite[] spr;
    public bool Check_loot;
    IEnumerator Start() {
        yield return new WaitForSeconds(0.1f);
        // need from 0 to 4 indexes spr, and each stat rolls 0 to 49, because the int max is
        // exclusive.
        need = Random.Range(0, 5);
        atk = Random.Range(0, 50);
        def = Random.Range(0, 50);
        speed = Random.Range(0, 50);
        nitro = Random.Range(0, 50);

        if (Check_loot)
        {
            // The int max is exclusive, so any food entry can be picked.
            need = Random.Range(0, invo.me.all_food.Count);
            img.sprite = invo.me.all_food[need].GetComponent<Loot>().icon;
        }
        else if (img != null)
        {
            img.sprite = spr[need];
        }
    }

    public void After() {
        need = Random.Range(0, 4);
        img.sprite = spr[need];
        // The int max is exclusive, so the next reroll comes after 3, 4 or 5 seconds.
        Invoke("After", Random.Range(3, 6));
    }
    public void change() {
        

        if (Check_loot) {
            need = Random.Range(0, invo.me.all_food.Count);
            img.sprite = invo.me.all_food[need].GetComponent<Loot>().icon;
            ///refresh look

            if (gameObject.GetComponentInChildren<ChangeLook>() != null)
            {
                gameObject.GetComponentInChildren<ChangeLook>().refresh();
            }

        } else {
            img.sprite = spr[4];
            // Cancelling first keeps only one pending After chain, so a second change does not
            // double the rerolls.
            CancelInvoke("After");
            Invoke("After", Random.Range(3, 6));
        }
    }
    // Update is called once per frame
    void Update() {

    }
}
