/*
 * Reads and writes the color of the attached Renderer's material, using the shared material or the
 * per-object material depending on useSharedMaterial.
 */
using UnityEngine;

public class RenderColor : MonoBehaviour
{
  private Renderer _renderer;

  public bool useSharedMaterial = true;
  
  public Color color
  {
    get
    {
      if (this.useSharedMaterial)
        return this._renderer.sharedMaterial.color;

      return this._renderer.material.color;
    }
    set
    {
      if (_renderer == null)
        return;

      // If no shared material is set, this falls back to the per-object material.
      if (this.useSharedMaterial && this._renderer.sharedMaterial != null)
        this._renderer.sharedMaterial.color = value;
      else
        this._renderer.material.color = value;
    }
  }

  private void Awake()
  {
    this._renderer = this.GetComponent<Renderer>();
  }
}
