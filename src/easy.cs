/*
 * Holds the level's shared state behind the static me, which Awake sets so that other scripts such
 * as cible can read all_info and call proche. Each frame, Update records the mouse drag. bot_dead
 * searches all_info for a surviving enemy and, if it finds none, marks the win and calls finish,
 * which acts only on its first call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's hub: the unit under control, the teams, the score and the end of the match.
/// </summary>
public class easy : MonoBehaviour
{
    public static easy me;

    public bool youwin;
    public bool isfinish;
    public int score;
    public float dmg_total;

    public GameObject iam;
    public GameObject player;
    public GameObject car;
    public GameObject objend;
    public info scriptplayer;
    public Vector2 Drag_vector;

    [System.Serializable]
    public class input
    {
        public float h;
        public float v;
    }
    public input[] inpot;

    [System.Serializable]
    public class team_unit
    {
        public LayerMask layerMask;
        public List<GameObject> unit = new List<GameObject>();
    }
    public List<team_unit> team = new List<team_unit>();
    public List<info> all_info = new List<info>();
    public ParticleSystem[] particule;

    void Awake()
    {
        me = this;
    }

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Mouse X and Mouse Y give this frame's movement, so Drag_vector is the per-frame drag
            // while the left button is held, and zero otherwise.
            Drag_vector = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }
        else
        {
            Drag_vector = Vector2.zero;
        }
    }

    /// <summary>
    /// Ends the match once; a second call changes nothing.
    /// </summary>
    public void finish(string why)
    {
        if (isfinish)
        {
            return;
        }
        Debug.Log("Finish " + why);
        isfinish = true;
    }

    public GameObject proche(List<GameObject> list, Vector3 p)
    {
        GameObject best = null;
        // Starting at infinity means an empty or all-null list returns null. The strict < keeps
        // the first of equal distances, so items at 3 and 2 units give the second.
        float dist = Mathf.Infinity;
        foreach (GameObject item in list)
        {
            if (item == null)
            {
                continue;
            }
            float d = Vector3.Distance(item.transform.position, p);
            if (d < dist)
            {
                dist = d;
                best = item;
            }
        }
        return best;
    }

    public void Draw_Particule(Transform t, int i)
    {
        particule[i].transform.position = t.position;
        particule[i].Emit(1);
    }

    public void Calcul_dmg(float d)
    {
        dmg_total += d;
    }

    /// <summary>
    /// The player wins when no living unit of a team other than 0 is left.
    /// </summary>
    public void bot_dead()
    {
        // An empty all_info finds no survivor, so it counts as a win.
        foreach (info i in all_info)
        {
            if (i.team != 0 && !i.dead)
            {
                return;
            }
        }
        youwin = true;
        finish("All bots dead");
    }
}
