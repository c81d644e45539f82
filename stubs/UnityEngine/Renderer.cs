// Stand-in for Unity 4's UnityEngine.Renderer, MeshRenderer, MeshFilter and Material (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material current;
        bool instanced;

        // As in the engine, reading `material` gives this renderer its own copy of the material it
        // was given (shared ones stay unchanged).
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    current = current == null ? new Material() : new Material(current);
                    instanced = true;
                }
                return current;
            }
            set
            {
                current = value;
                instanced = false;
            }
        }

        // World box of a unit quad/cube scaled by the object's scale.
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        internal override Object CloneObject()
        {
            Renderer copy = (Renderer)base.CloneObject();
            copy.instanced = false;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }
    }
}
