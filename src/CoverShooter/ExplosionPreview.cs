/// <summary>
/// Preview explosion zones on the scene view with the enabled gizmos. Needs the _TestAlpha.shader to work.
/// </summary>
using UnityEngine;

namespace CoverShooter
{
    /// <summary>
    /// Passes the sphere's center and radius (X scale) to a per-object material copy every render.
    /// Runs in the editor too.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer))]
    public class ExplosionPreview : MonoBehaviour
    {
        private Renderer _renderer;
        private Material _material;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();
            // A private material copy keeps the shared asset from being modified. It is made from
            // sharedMaterial, since reading material would already make a copy of its own, and
            // it is destroyed with the component.
            _material = Instantiate(_renderer.sharedMaterial);
            _renderer.material = _material;
        }

        private void OnDestroy()
        {
            DestroyImmediate(_material);
        }

        private void OnRenderObject()
        {
            if (_material != null)
            {
                _material.SetVector("_Center", transform.position);
                _material.SetFloat("_Radius", transform.localScale.x);
            }
        }
    }

}
