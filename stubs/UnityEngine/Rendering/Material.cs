// Stand-in for UnityEngine.Material (Unity engine): keeps its shader and the property values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        const string MainColor = "_Color";
        const string MainTexture = "_MainTex";

        Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        Dictionary<string, float> _floats = new Dictionary<string, float>();
        Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

        public Shader shader;
        public int renderQueue = 2000;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
            _scales = new Dictionary<string, Vector2>(source._scales);
        }

        public Color color
        {
            get { return GetColor(MainColor); }
            set { SetColor(MainColor, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MainTexture); }
            set { SetTexture(MainTexture, value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale(MainTexture); }
            set { SetTextureScale(MainTexture, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTexture); }
            set { SetTextureOffset(MainTexture, value); }
        }

        // True for a property once set, and for the main colour and texture most shaders have.
        public bool HasProperty(string propertyName)
        {
            return propertyName == MainColor || propertyName == MainTexture
                || _colors.ContainsKey(propertyName) || _floats.ContainsKey(propertyName)
                || _textures.ContainsKey(propertyName) || _offsets.ContainsKey(propertyName)
                || _scales.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return _colors.TryGetValue(propertyName, out value) ? value : new Color(1f, 1f, 1f, 1f);
        }

        public void SetColor(string propertyName, Color value)
        {
            _colors[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            _floats[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return _textures.TryGetValue(propertyName, out value) ? value : null;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            _textures[propertyName] = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 value;
            return _offsets.TryGetValue(propertyName, out value) ? value : new Vector2(0f, 0f);
        }

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            _offsets[propertyName] = value;
        }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 value;
            return _scales.TryGetValue(propertyName, out value) ? value : new Vector2(1f, 1f);
        }

        public void SetTextureScale(string propertyName, Vector2 value)
        {
            _scales[propertyName] = value;
        }
    }
}
