// Stand-in of the Unity engine: 3D colliders, layers (the project's own layers take the user slots from 8 on) and ray casts (no 3D shapes exist, so rays hit nothing).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
    }

    public static class LayerMask
    {
        static readonly System.Collections.Generic.List<string> sLayers = new System.Collections.Generic.List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            if (!sLayers.Contains(layerName)) sLayers.Add(layerName);
            return sLayers.IndexOf(layerName);
        }
    }
}
