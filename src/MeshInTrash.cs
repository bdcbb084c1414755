using UnityEngine;

/// <summary>
/// Отключает все меш коллайдеры на обьекте Awake
/// </summary>
public class MeshInTrash : MonoBehaviour
{
    /// <summary>
    /// Disables every child MeshCollider once, on Awake. Later-added colliders are not touched.
    /// </summary>
    void Awake()
    {
        MeshCollider[] mesh = GetComponentsInChildren<MeshCollider>();

        foreach (var item in mesh)
        {
            item.enabled = false;
        }
    }
}
