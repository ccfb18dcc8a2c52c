/*
 * Damage data: Dmg_Multiplier starts at 1, so it scales nothing until set.
 */
using UnityEngine;

public class zmeca : MonoBehaviour
{
    public float Dmg_Multiplier = 1;
    public bool invu;
}
