// Stand-in for the Unity engine: objects, a plain component hierarchy, materials as named values,
// and asset bundles read as a list of asset names. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// A plain member copy here, so a copied GameObject shares its component and child lists
        /// with the original, whereas Unity clones the whole hierarchy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        protected virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component { }

    public class Texture : Object { }

    public class Mesh : Object { }

    public class Sprite : Object { }

    public struct Color
    {
        public float r, g, b, a;

        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private readonly List<GameObject> children = new List<GameObject>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            parent?.children.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    }

    public class Material : Object
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetColor(string property, Color color) => values[property] = color;

        public void SetFloat(string property, float value) => values[property] = value;

        public void SetTexture(string property, Texture texture) => values[property] = texture;

        public Texture GetTexture(string property) => values.TryGetValue(property, out var texture) ? texture as Texture : null;

        protected override Object Copy()
        {
            var copy = (Material)base.Copy();
            copy.values = new Dictionary<string, object>(values);
            return copy;
        }
    }

    public class AssetBundle
    {
        private string[] assetNames;

        /// <summary>
        /// Unity parses a binary bundle; this reads text lines as asset names, and LoadAsset makes
        /// a new empty object of that name, not a stored asset.
        /// </summary>
        public static AssetBundle LoadFromStream(Stream stream) => new AssetBundle
        {
            assetNames = new StreamReader(stream).ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries),
        };

        public T LoadAsset<T>(string name) where T : Object, new() => assetNames.Contains(name) ? new T { name = name } : null;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Assets.TryGetValue(path, out var asset) ? asset as T : null;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
