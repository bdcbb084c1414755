/// <summary>
/// Ограничивает карту по оси X или Z
/// </summary>

using UnityEngine;

public class MapBlock : MonoBehaviour
{
    public bool X;

    /// <summary>
    /// While any collider stays in this trigger, the root of its hierarchy is clamped on one axis:
    /// X to -2000..1500 when X is set, otherwise Z to -1500..650.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(X)
        {
            // For example, a root at x = 1510 is put back at x = 1500.
            other.transform.root.position = new Vector3(Mathf.Clamp(other.transform.root.position.x, -2000, 1500), other.transform.root.position.y, other.transform.root.position.z);
        }
        else
        {
            other.transform.root.position = new Vector3(other.transform.root.position.x, other.transform.root.position.y, Mathf.Clamp(other.transform.root.position.z, -1500, 650));
        }
    }
}
