using UnityEngine;

/// <summary>
/// Shows, as its child, a copy of the food that the parent Iwant wants.
/// </summary>
public class ChangeLook : MonoBehaviour
{
    public void refresh()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        Iwant want = GetComponentInParent<Iwant>();
        Instantiate(invo.me.all_food[want.need], transform);
    }
}
