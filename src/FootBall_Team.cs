using UnityEngine;

/// <summary>
/// The football rules' state: who touched the ball last, and the restarts after it leaves play.
/// </summary>
public class FootBall_Team : MonoBehaviour
{
    public static FootBall_Team me;
    public foot ff;
    public GameObject Last_Hit;
    Ballon ballon;

    void Awake()
    {
        me = this;
    }

    void Start()
    {
        ballon = FindObjectOfType<Ballon>();
    }

    void Update()
    {
        if (ballon.follow != null)
        {
            Last_Hit = ballon.follow;
        }
        // Play resumes once the ball is ready again.
        if (ff != foot.Runne && ballon.ready)
        {
            ff = foot.Runne;
        }
    }

    public void intouche()
    {
        ff = foot.Touche;
        ballon.restart();
    }

    public void incorner()
    {
        ff = foot.Corner;
        ballon.restart();
    }

    public void SixMetre()
    {
        ff = foot.SixMetre;
        ballon.restart();
    }

    public void but()
    {
        ff = foot.But;
        ballon.restart();
    }

    public void reset()
    {
        ff = foot.Runne;
    }
}
