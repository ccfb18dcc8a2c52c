/*
 * Counts goals per goal name and, on each goal, restarts the Ballon and clears controler.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Goals by goal name, and who holds the ball.
/// </summary>
public class sport : MonoBehaviour
{
    public static sport me;
    public Basic_anim controler;
    public Basic_anim pp;
    public Dictionary<string, int> goals = new Dictionary<string, int>();

    void Awake()
    {
        me = this;
    }

    public void but(string goal)
    {
        // TryGetValue leaves n at 0 for a new goal, so its first score stores 1.
        goals.TryGetValue(goal, out int n);
        goals[goal] = n + 1;
        resest();
    }

    public void resest()
    {
        FindObjectOfType<Ballon>().restart();
        controler = null;
    }
}
