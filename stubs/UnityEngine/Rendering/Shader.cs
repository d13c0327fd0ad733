// Stand-in for UnityEngine.Shader (Unity engine): a placeholder named by the shader's name; nothing is compiled.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
