// Stand-in for UnityEngine (Unity engine): Shader, Material and the blend enums of
// UnityEngine.Rendering. Nothing is drawn, so a material keeps nothing that is set on it.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        Shader()
        {
        }

        /// <summary>The shader of that name; the stand-in has every shader.</summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }

        public void SetInt(string name, int value)
        {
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
