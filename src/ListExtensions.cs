using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns a vehicle's renderers or colliders on and off together, leaving the object active.
/// </summary>
public static class ListExtensions
{
    public static void SetActive(this List<Renderer> renderers, bool isActive)
    {
        renderers.ForEach(renderer => renderer.enabled = isActive);
    }

    public static void SetActive(this List<Collider> colliders, bool isActive)
    {
        colliders.ForEach(collider => collider.enabled = isActive);
    }
}
