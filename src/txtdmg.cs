using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floating damage number.
/// </summary>
public class txtdmg : MonoBehaviour
{
    public string st;
    public bool iscritique;

    void Start()
    {
        GetComponent<Text>().text = st;
    }
}
