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
        if (inf != null && (Target == null || (Target.GetComponent<info>() != null && Target.GetComponent<info>().dead)))
        {
            Target = null;
            float best = Mathf.Infinity;
            foreach (info other in easy.me.all_info)
            {
                if (other != null && other.team != inf.team && !other.dead && Vector3.Distance(other.transform.position, transform.position) < best)
                {
                    best = Vector3.Distance(other.transform.position, transform.position);
                    Target = other.gameObject;
                }
            }
        }
        if (Target != null)
        {
            target_distance = Vector3.Distance(Target.transform.position, transform.position);
        }
    }
}
