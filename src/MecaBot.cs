/*
 * An empty component with no fields or messages.
 */
using UnityEngine;

public class MecaBot : MonoBehaviour
{
}
