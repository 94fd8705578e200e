// Stand-in for UnityEngine (Unity engine): Shader, Material and the blend enums of
// UnityEngine.Rendering. A material keeps its shader and the numbers set on it, so a run can read
// back how a renderer blends; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> Shaders = new Dictionary<string, Shader>();

        Shader()
        {
        }

        /// <summary>The shader of that name; the stand-in has every shader, one object per name.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (!Shaders.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        /// <summary>Unity keeps integer properties as floats.</summary>
        public void SetInt(string name, int value)
        {
            floats[name] = value;
        }

        public int GetInt(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? (int)v : 0;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        One = 1,
        DstColor = 2,
        SrcColor = 3,
        SrcAlpha = 5,
        OneMinusSrcColor = 6
    }

    public enum BlendOp
    {
        Add = 0,
        Max = 4
    }
}
