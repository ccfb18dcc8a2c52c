using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit's target. Without one, or when it is dead, takes the nearest living unit of another team.
/// </summary>
public class cible : MonoBehaviour
{
    public GameObject Target;
    public float target_distance;

    void Update()
    {
        info inf = transform.root.GetComponent<info>();
        info target_info = Target != null ? Target.GetComponent<info>() : null;
        if (inf != null && (Target == null || (target_info != null && target_info.dead)))
        {
            List<GameObject> enemies = new List<GameObject>();
            foreach (info other in easy.me.all_info)
            {
                if (other != null && other.team != inf.team && !other.dead)
                {
                    enemies.Add(other.gameObject);
                }
            }
            Target = easy.me.proche(enemies, transform.position);
        }
        if (Target != null)
        {
            target_distance = Vector3.Distance(Target.transform.position, transform.position);
        }
    }
}
