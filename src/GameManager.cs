using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kept across scenes: the chosen level, character, weapon and car, the money and the stat levels.
/// The music AudioSource sits on the same object.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager me;

    public int inlevel;
    public int inperso;
    public int inweapon;
    public int incar;
    public int ilvl;
    public int fakeloot;
    public int money;
    public int wood;
    public float life;

    [System.Serializable]
    public class item
    {
        public Sprite texture_sprite;
        public GameObject iam;
        public float speed;
        public float nitro;
        public int level;
    }
    public List<item> perso = new List<item>();
    public List<item> weapon = new List<item>();
    public List<item> car = new List<item>();

    void Awake()
    {
        if (me)
        {
            // A second copy from reloading the menu removes itself so me keeps its data.
            DestroyImmediate(gameObject);
            return;
        }
        me = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The stat's value at level ilvl.
    /// </summary>
    public float Calcul(Use.Stat s)
    {
        return s.value + s.gain * ilvl;
    }

    public string txt_int(float v)
    {
        return ((int)v).ToString();
    }
}
