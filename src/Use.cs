using UnityEngine;

public class Use : MonoBehaviour
{
    /// <summary>
    /// A stat: its value at level 0 and what each level adds.
    /// </summary>
    [System.Serializable]
    public class Stat
    {
        public float value;
        public float gain;
    }
}
