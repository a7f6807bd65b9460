// Stand-in for the Unity engine: renderers, materials, shaders, textures and meshes, kept as plain data (no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name (a blank one: there is no rendering).</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader here, even one that names no shader, whereas Unity's
            // Shader.Find returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                shaders[name] = s;
            }
            return s;
        }

        /// <summary>
        /// Does nothing here, whereas Unity prepares the loaded shaders for drawing ahead of time.
        /// </summary>
        public static void WarmupAllShaders()
        {
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        T Get<T>(string property, T fallback)
        {
            object value;
            return properties.TryGetValue(property, out value) && value is T ? (T)value : fallback;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return Get("_MainTex_Scale", Vector2.one); }
            set { properties["_MainTex_Scale"] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return Get("_MainTex_Offset", Vector2.zero); }
            set { properties["_MainTex_Offset"] = value; }
        }

        public Color GetColor(string propertyName)
        {
            return Get(propertyName, Color.white);
        }

        public void SetColor(string propertyName, Color color)
        {
            properties[propertyName] = color;
        }

        public Texture GetTexture(string propertyName)
        {
            return Get<Texture>(propertyName, null);
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            properties[propertyName] = texture;
        }

        public float GetFloat(string propertyName)
        {
            return Get(propertyName, 0f);
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public Vector4 GetVector(string propertyName)
        {
            return Get(propertyName, Vector4.zero);
        }

        public void SetVector(string propertyName, Vector4 vector)
        {
            properties[propertyName] = vector;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        /// <summary>
        /// Does nothing here, whereas Unity uploads the changed pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>Takes the size of a PNG or JPEG image (the pixels are not decoded: there is no rendering).</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24)
            {
                return false;
            }
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16);
                height = BigEndian(data, 20);
            }
            else if (data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    int marker = data[i + 1];
                    int length = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        break;
                    }
                    i += 2 + length;
                }
            }
            else
            {
                return false;
            }
            pixels = new Color[width * height];
            return true;
        }

        static int BigEndian(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public int[] triangles { get; set; } = new int[0];

        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        /// <summary>
        /// Does nothing here, whereas Unity reorders the mesh's vertices and triangles for faster
        /// drawing.
        /// </summary>
        public void Optimize()
        {
        }
    }

    public class MeshFilter : Component
    {
        Mesh meshValue;

        /// <summary>The object's own mesh (a copy of the shared one, made on first use).</summary>
        public Mesh mesh
        {
            get
            {
                if (meshValue == null)
                {
                    // The copy gets "(Clone)" added to its name by Instantiate here, whereas Unity
                    // names a filter's own copy of its mesh with " Instance" added.
                    meshValue = sharedMesh == null ? new Mesh() : (Mesh)Instantiate(sharedMesh);
                    sharedMesh = meshValue;
                }
                return meshValue;
            }
            set { meshValue = value; sharedMesh = value; }
        }

        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        Material[] sharedMaterialsValue;
        bool instanced;

        /// <summary>The world-space box of what is drawn: nothing is drawn here, so an empty box at the object.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public bool enabled { get; set; } = true;

        public bool castShadows { get; set; } = true;

        public bool receiveShadows { get; set; } = true;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set
            {
                var all = sharedMaterials;
                if (all.Length == 0)
                {
                    all = new Material[1];
                }
                all[0] = value;
                sharedMaterialsValue = all;
            }
        }

        public Material[] sharedMaterials
        {
            get
            {
                if (sharedMaterialsValue == null)
                {
                    sharedMaterialsValue = new[] { new Material(Shader.Find("Diffuse")) };
                }
                return sharedMaterialsValue;
            }
            set { sharedMaterialsValue = value; instanced = false; }
        }

        /// <summary>The renderer's own material: the shared one is copied on first use, as the engine does.</summary>
        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { sharedMaterial = value; instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    var all = sharedMaterials;
                    for (int i = 0; i < all.Length; i++)
                    {
                        if (all[i] != null)
                        {
                            all[i] = new Material(all[i]) { name = all[i].name + " (Instance)" };
                        }
                    }
                    instanced = true;
                }
                return sharedMaterials;
            }
            set { sharedMaterialsValue = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth { get; private set; } = 1f;

        public float endWidth { get; private set; } = 1f;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
