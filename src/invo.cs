using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The food prefabs, each with a Loot.
/// </summary>
public class invo : MonoBehaviour
{
    public static invo me;
    public List<GameObject> all_food = new List<GameObject>();

    void Awake()
    {
        me = this;
    }
}
