using UnityEngine;

/// <summary>
/// A volley player: walks to its Target and returns the ball it touches through VolleyTeam.
/// </summary>
public class VolleyPlayer : MonoBehaviour
{
    public Animator meca;
    public bool iambot;
    public bool Ontime;
    public int team;
    public Transform Target;
    public Vector3 start_pos;

    void Start()
    {
        meca = GetComponentInChildren<Animator>();
        start_pos = transform.position;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, Target.position, Time.deltaTime * 5);
    }

    public void Resest()
    {
        transform.position = start_pos;
        Target.position = start_pos;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Ballon>() != null)
        {
            FindObjectOfType<VolleyTeam>().Shoot(this);
        }
    }
}
