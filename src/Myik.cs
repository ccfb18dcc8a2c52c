/*
 * Holds one transform reference, hand_droite, and runs no code.
 */
using UnityEngine;

public class Myik : MonoBehaviour
{
    public Transform hand_droite;
}
