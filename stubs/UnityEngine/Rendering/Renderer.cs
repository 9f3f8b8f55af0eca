// Stand-in for Unity: renderers, materials, meshes and textures, holding what the code sets. Not Unity's code; a plain replacement so the game runs here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material materialField;
        [NonSerialized] bool ownsMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => materialField;
            set
            {
                materialField = value;
                ownsMaterial = false;
            }
        }

        // As Unity: the first read swaps the shared material for this renderer's own copy.
        public Material material
        {
            get
            {
                if (!ownsMaterial && materialField != null)
                {
                    materialField = new Material(materialField) { name = materialField.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return materialField;
            }
            set
            {
                materialField = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        // Not in Unity (which takes a Shader): a blank white material for the host and Resources.
        public Material()
        {
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public void SetColor(string name, Color value) => colors[name] = value;

        /// <summary>
        /// A colour never set reads as clear in this stub; Unity gives the shader's default for a
        /// property that was never set.
        /// </summary>
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.clear;

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }
        public int height { get; }
    }
}
