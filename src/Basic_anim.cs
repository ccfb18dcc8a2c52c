/*
 * Plain data: a team number, a car and a fake target.
 */
using UnityEngine;

public class Basic_anim : MonoBehaviour
{
    public int team;
    public GameObject car;
    public Transform fake_target;
}
