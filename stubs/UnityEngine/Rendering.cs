// Stand-in of the Unity engine: renderers, materials, meshes, textures, cameras and particles (state only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Renderers, materials, meshes, cameras and particles only hold state, and nothing is drawn.
    /// Unlike Unity, Shader.Find gives a shader for any name instead of null, and cameras always
    /// map points as orthographic ones.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        /// <summary>
        /// Any non-empty data gives true without being decoded, where Unity returns false for data
        /// that isn't a valid image.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mProps = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color { get => mProps.TryGetValue("_Color", out var c) ? (Color)c : Color.white; set => mProps["_Color"] = value; }
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mProps = new Dictionary<string, object>(source.mProps); name = source.name; }
        public void SetFloat(string name, float value) => mProps[name] = value;
        public void SetColor(string name, Color value) => mProps[name] = value;
        public void SetTexture(string name, Texture value) => mProps[name] = value;
        public void SetTextureScale(string name, Vector2 value) => mProps[name + "_ST"] = value;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
        public void MarkDynamic() { }
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component { public Mesh mesh; }

    public class Renderer : Component
    {
        Material mMaterial;
        bool mOwnMaterial;
        public bool enabled = true;
        public int sortingOrder;
        public Material material
        {
            get
            {
                if (!mOwnMaterial) { mMaterial = mMaterial == null ? new Material() : new Material(mMaterial) { name = mMaterial.name + " (Instance)" }; mOwnMaterial = true; }
                return mMaterial;
            }
            set { mMaterial = value; mOwnMaterial = true; }
        }
        internal override void AfterClone() => mOwnMaterial = false;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time = 5; }
    public class SpriteRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, nearClipPlane = 0.3f, depth;
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.sObjects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        float HalfWidth => orthographicSize * Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / HalfWidth + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var l = new Vector3((position.x / Screen.width * 2 - 1) * HalfWidth, (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);
            return transform.position + transform.rotation * l;
        }
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
    }

    public static class GUI
    {
        // GUI rects are measured from the top left of the screen
        public static bool Button(Rect position, string text) =>
            Input.sGUIReleased && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
    }
}
