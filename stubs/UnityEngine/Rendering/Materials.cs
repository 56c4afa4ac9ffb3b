// Stand-in for the Unity engine: Shader, Material, textures and Sprite; they keep their values and render nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always gives a new shader, even for a name no shader has, while Unity's Shader.Find
            // returns null when it finds none.
            return new Shader { name = name };
        }

        public static void SetGlobalInt(string name, int value)
        {
        }

        public static void SetGlobalFloat(string name, float value)
        {
        }

        public static void SetGlobalColor(string name, Color value)
        {
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
        }

        public static void SetGlobalVectorArray(string name, Vector4[] values)
        {
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public bool HasProperty(string name)
        {
            // True only for colours set through SetColor on this material, while Unity answers
            // from the properties the shader declares.
            return _colors.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return _colors.TryGetValue(name, out Color c) ? c : default(Color);
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        private Color[] _pixels = new Color[0];

        private Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                _pixels[y * width + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0)
            {
                return default(Color);
            }
            // Out-of-range coordinates are always clamped here, whatever wrapMode says, while
            // Unity clamps or repeats them according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return _pixels[y * width + x];
        }

        public void Apply()
        {
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Rect rect { get; private set; }
    }
}
