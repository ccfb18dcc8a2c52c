using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scatters objects in a repeatable, per-level layout, each one lower than or level with the
/// previous.
/// </summary>
public class Position_by_level : MonoBehaviour {

    public GameObject[] obj;
    public Text txt;
    int tt;
    public bool ready;
    IEnumerator Start() {

        Random.InitState(GameManager.me.inlevel);
        float last_y = 0;
        foreach (var item in obj)
        {
            Vector3 pos = item.transform.position;
            pos.x += Random.Range(-5, 5);
            // Ints exclude the max, so each step drops 0 to 5 units: e.g. 0, -3, -3, -7.
            pos.y = last_y + Random.Range(-5, 1);
            pos.z += Random.Range(-5, 5);
            last_y = pos.y;
            item.transform.position = pos;
        }
        yield return new WaitForSeconds(1);


    }
    public void ok() {
    }
    // Update is called once per frame
    void Update() {

    }
}
