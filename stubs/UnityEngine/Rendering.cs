// Stand-in for Unity's rendering objects: nothing is drawn, but materials, property blocks, textures
// and render textures keep values that can be read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        Default
    }

    public enum RenderTextureReadWrite
    {
        Default,
        Linear,
        sRGB
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out var id))
            {
                id = _ids.Count + 1;
                _ids[name] = id;
            }
            return id;
        }

        public static Shader Find(string name)
        {
            // Unity returns null for a name it has no shader for; here any name gives a new
            // shader.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var pair in source._floats)
            {
                _floats[pair.Key] = pair.Value;
            }
        }

        public Shader shader { get; set; }

        public void SetFloat(int nameID, float value)
        {
            _floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            return _floats.TryGetValue(nameID, out var value) ? value : 0f;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> Values = new Dictionary<int, object>();

        public void SetColor(int nameID, Color value)
        {
            Values[nameID] = value;
        }

        public void SetTexture(int nameID, Texture value)
        {
            Values[nameID] = value;
        }

        public Color GetColor(int nameID)
        {
            return Values.TryGetValue(nameID, out var value) && value is Color color ? color : default;
        }

        public Texture GetTexture(int nameID)
        {
            return Values.TryGetValue(nameID, out var value) ? value as Texture : null;
        }
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        private readonly HashSet<Material> _instances = new HashSet<Material>();
        private readonly Dictionary<int, Dictionary<int, object>> _blocks = new Dictionary<int, Dictionary<int, object>>();

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get => _materials.ToArray();
            set => _materials = value.ToArray();
        }

        /// <summary>
        /// Reading gives this renderer its own copies of its materials, as in Unity.
        /// </summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    if (_materials[i] != null && !_instances.Contains(_materials[i]))
                    {
                        var instance = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
                        _instances.Add(instance);
                        _materials[i] = instance;
                    }
                }
                return _materials.ToArray();
            }
            set => _materials = value.ToArray();
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.Values.Clear();
            if (_blocks.TryGetValue(materialIndex, out var stored))
            {
                foreach (var pair in stored)
                {
                    properties.Values[pair.Key] = pair.Value;
                }
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            _blocks[materialIndex] = new Dictionary<int, object>(properties.Values);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        internal Color[] Pixels;

        internal Color Read(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return Pixels[y * width + x];
        }
    }

    public sealed class Texture2D : Texture
    {
        private bool _readable = true;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
        }

        public bool isReadable => _readable;

        public Color GetPixel(int x, int y)
        {
            if (!_readable)
            {
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            }
            return Read(x, y);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (!_readable)
            {
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
            }
            Pixels[y * width + x] = color;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            // With no active render texture Unity reads from the screen; here active is null and
            // Read throws NullReferenceException.
            var active = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x;
                    int ty = destY + y;
                    if (tx < width && ty < height)
                    {
                        Pixels[ty * width + tx] = active.Read((int)source.x + x, (int)source.y + y);
                    }
                }
            }
        }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
            // Apply uploads nothing here: SetPixel writes straight into Pixels, so Graphics.Blit
            // sees it before Apply, unlike Unity, where the GPU copy changes only on Apply.
            if (makeNoLongerReadable)
            {
                _readable = false;
            }
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        private RenderTexture(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            // Unity hands out released temporaries again from a pool; here each call makes a new
            // texture with every pixel at the default Color.
            return new RenderTexture(width, height);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            temp._destroyed = true;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies the source pixels into the render texture, scaled to its size.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            // Unity's Blit draws through a shader with filtering and makes dest the active render
            // texture; here RenderTexture.active is untouched and each pixel copies one source
            // pixel, e.g. a 4-wide source into a 2-wide target reads columns 0 and 2.
            for (int y = 0; y < dest.height; y++)
            {
                for (int x = 0; x < dest.width; x++)
                {
                    dest.Pixels[y * dest.width + x] = source.Read(x * source.width / dest.width, y * source.height / dest.height);
                }
            }
        }
    }

    public sealed class LightmapData
    {
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
