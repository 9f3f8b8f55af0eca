/*
 * Draws an outline on this object's renderer, which is disabled until shown. Selected and hovered
 * states differ only in outline color and size. Both are set on a material instance taken from
 * whichever renderer the object has.
 */
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    // Objects used to get different renderer components and color material
    private GameObject _parentObject;
    public GameObject ParentObject { get { return _parentObject; } set { _parentObject = value; } }

    private Color _selectedColor = new Color32(255, 182, 40, 255); // Gold yellow
    private Color _hoveredColor = new Color32(255, 128, 43, 255); // Soft bright orange

    private MeshRenderer _meshRenderer;
    private SkinnedMeshRenderer _skinnedMeshRenderer;
    private Material _material;

    private void Awake()
    {
        _meshRenderer = GetComponent<MeshRenderer>();
        _skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();

        // Renderer.material returns a per-renderer copy, so color changes affect only this object.
        // Without a SkinnedMeshRenderer a MeshRenderer is required, or this throws.
        _material = _skinnedMeshRenderer == null ? _meshRenderer.GetComponent<Renderer>().material : _skinnedMeshRenderer.GetComponent<Renderer>().material;
        HideMaterial();

        // Set parent upon awake
        _parentObject = gameObject.transform.parent.gameObject;
    }

    // Show when the object is selected
    public void ShowSelection()
    {
        // Selection uses size 1.05, smaller than the hover outline's 1.1.
        _material.SetColor("_outlineColor", _selectedColor);
        _material.SetFloat("_outlineSize", 1.05f);
        ShowMaterial();
    }

    // Show when object is hovered
    public void ShowHighlight()
    {
        _material.SetColor("_outlineColor", _hoveredColor);
        _material.SetFloat("_outlineSize", 1.1f);
        ShowMaterial();
    }

    public void HideMaterial()
    {
        // Disables whichever renderers exist, so the mesh draws nothing until ShowMaterial.
        if (_meshRenderer)
        {
            _meshRenderer.enabled = false;
        }

        if (_skinnedMeshRenderer)
        {
            _skinnedMeshRenderer.enabled = false;
        }
    }

    public void ShowMaterial()
    {
        if (_meshRenderer)
        {
            _meshRenderer.enabled = true;
        }

        if (_skinnedMeshRenderer)
        {
            _skinnedMeshRenderer.enabled = true;
        }
    }
}
