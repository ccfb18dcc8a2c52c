/*
 * Fills empty spawn points near the player with random prefabs over time. Start seeds the random
 * generator with the level number so that each level repeats its picks. Three seconds later,
 * Refresh gathers every Respawn-tagged object and starts route. route spawns at most one item per
 * frame and schedules the next Refresh 20 seconds after it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ginstance : MonoBehaviour {

    public GameObject[] glist;
    public GameObject[] pos;
    List<GameObject> create = new List<GameObject>();
    void Start() {
        Random.InitState(GameManager.me.inlevel);

        Invoke("Refresh", 3);
    }
    public void Refresh() {
        pos = GameObject.FindGameObjectsWithTag("Respawn");
        StartCoroutine("route");
    }
    public IEnumerator route() {

        Vector3 player_position = easy.me.iam.transform.position;
        for (int i = pos.Length - 1; i >= 0; i--) {
            // Only points with no children that lie within 600 units of the player get a prefab.
            // Retagging them to Box keeps the next Refresh from finding them again.
            if (pos[i].transform.childCount == 0 && Vector3.Distance(pos[i].transform.position, player_position) < 600) {
                create.Add(Instantiate(glist[Random.Range(0, glist.Length)], pos[i].transform));
                pos[i].tag = "Box";
                yield return new WaitForEndOfFrame();
            }
        }
        Invoke("Refresh", 20);
    }
    // Update is called once per frame
    void Update() {

    }
}
