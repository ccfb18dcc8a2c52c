/*
 * Carries an icon sprite; invo's food prefabs each have one.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
    public Sprite icon;
}
